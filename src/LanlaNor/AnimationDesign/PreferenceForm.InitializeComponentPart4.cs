/*
 * Sets ranges, defaults and tooltips for numeric fields, wires colour swatches to one click
 * handler, and lays out the preference tabs.
 */
using System;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : FrontOperationForm
    {
        /// <summary>
        /// Each decimal's fourth int holds the scale in bits 16–23, so 65536 means one decimal
        /// place ({1,0,0,65536} is 0.1) and 131072 means two ({15,0,0,131072} is 0.15).
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreferenceForm));
            // 
            // nudTextFontScale
            // 
            this.nudTextFontScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudTextFontScale.Location = new System.Drawing.Point(310, 12);
            this.nudTextFontScale.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudTextFontScale.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudTextFontScale.Name = "nudTextFontScale";
            this.nudTextFontScale.Size = new System.Drawing.Size(68, 20);
            this.nudTextFontScale.TabIndex = 260;
            this.toolTip1.SetToolTip(this.nudTextFontScale, "Default: 1");
            this.nudTextFontScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudSplineTangentSize
            // 
            this.nudSplineTangentSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSplineTangentSize.Location = new System.Drawing.Point(322, 55);
            this.nudSplineTangentSize.Maximum = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.nudSplineTangentSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSplineTangentSize.Name = "nudSplineTangentSize";
            this.nudSplineTangentSize.Size = new System.Drawing.Size(68, 20);
            this.nudSplineTangentSize.TabIndex = 227;
            this.toolTip1.SetToolTip(this.nudSplineTangentSize, "Default: 6");
            this.nudSplineTangentSize.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // nudMouseWheelSpeed
            // 
            this.nudMouseWheelSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudMouseWheelSpeed.DecimalPlaces = 2;
            this.nudMouseWheelSpeed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMouseWheelSpeed.Location = new System.Drawing.Point(322, 323);
            this.nudMouseWheelSpeed.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMouseWheelSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMouseWheelSpeed.Name = "nudMouseWheelSpeed";
            this.nudMouseWheelSpeed.Size = new System.Drawing.Size(68, 20);
            this.nudMouseWheelSpeed.TabIndex = 229;
            this.toolTip1.SetToolTip(this.nudMouseWheelSpeed, "Default: 1");
            this.nudMouseWheelSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudRotationGizmoScale
            // 
            this.nudRotationGizmoScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRotationGizmoScale.DecimalPlaces = 2;
            this.nudRotationGizmoScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudRotationGizmoScale.Location = new System.Drawing.Point(8, 177);
            this.nudRotationGizmoScale.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRotationGizmoScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudRotationGizmoScale.Name = "nudRotationGizmoScale";
            this.nudRotationGizmoScale.Size = new System.Drawing.Size(68, 20);
            this.nudRotationGizmoScale.TabIndex = 231;
            this.toolTip1.SetToolTip(this.nudRotationGizmoScale, "Default: 1");
            this.nudRotationGizmoScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudFineSpeed
            // 
            this.nudFineSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFineSpeed.DecimalPlaces = 2;
            this.nudFineSpeed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFineSpeed.Location = new System.Drawing.Point(322, 177);
            this.nudFineSpeed.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFineSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudFineSpeed.Name = "nudFineSpeed";
            this.nudFineSpeed.Size = new System.Drawing.Size(68, 20);
            this.nudFineSpeed.TabIndex = 233;
            this.toolTip1.SetToolTip(this.nudFineSpeed, "Default: 0.1");
            this.nudFineSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // nudTweakSpeed
            // 
            this.nudTweakSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudTweakSpeed.DecimalPlaces = 2;
            this.nudTweakSpeed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudTweakSpeed.Location = new System.Drawing.Point(8, 246);
            this.nudTweakSpeed.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudTweakSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudTweakSpeed.Name = "nudTweakSpeed";
            this.nudTweakSpeed.Size = new System.Drawing.Size(68, 20);
            this.nudTweakSpeed.TabIndex = 235;
            this.toolTip1.SetToolTip(this.nudTweakSpeed, "Default: 1");
            this.nudTweakSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudFineNavigationSpeed
            // 
            this.nudFineNavigationSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFineNavigationSpeed.DecimalPlaces = 2;
            this.nudFineNavigationSpeed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFineNavigationSpeed.Location = new System.Drawing.Point(322, 154);
            this.nudFineNavigationSpeed.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFineNavigationSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudFineNavigationSpeed.Name = "nudFineNavigationSpeed";
            this.nudFineNavigationSpeed.Size = new System.Drawing.Size(68, 20);
            this.nudFineNavigationSpeed.TabIndex = 237;
            this.toolTip1.SetToolTip(this.nudFineNavigationSpeed, "Default: 0.1");
            this.nudFineNavigationSpeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // nudAutoSubdCreaseWeight
            // 
            this.nudAutoSubdCreaseWeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudAutoSubdCreaseWeight.DecimalPlaces = 2;
            this.nudAutoSubdCreaseWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudAutoSubdCreaseWeight.Location = new System.Drawing.Point(322, 101);
            this.nudAutoSubdCreaseWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAutoSubdCreaseWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudAutoSubdCreaseWeight.Name = "nudAutoSubdCreaseWeight";
            this.nudAutoSubdCreaseWeight.Size = new System.Drawing.Size(68, 20);
            this.nudAutoSubdCreaseWeight.TabIndex = 239;
            this.toolTip1.SetToolTip(this.nudAutoSubdCreaseWeight, "Default: 1");
            this.nudAutoSubdCreaseWeight.UseWaitCursor = false;
            this.nudAutoSubdCreaseWeight.Value = new decimal(new int[] {
            15,
            0,
            0,
            131072});
            // 
            // nudHighlightHardOpenEdgeWidth
            // 
            this.nudHighlightHardOpenEdgeWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHighlightHardOpenEdgeWidth.Location = new System.Drawing.Point(8, 78);
            this.nudHighlightHardOpenEdgeWidth.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudHighlightHardOpenEdgeWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHighlightHardOpenEdgeWidth.Name = "nudHighlightHardOpenEdgeWidth";
            this.nudHighlightHardOpenEdgeWidth.Size = new System.Drawing.Size(68, 20);
            this.nudHighlightHardOpenEdgeWidth.TabIndex = 241;
            this.toolTip1.SetToolTip(this.nudHighlightHardOpenEdgeWidth, "Default: 2");
            this.nudHighlightHardOpenEdgeWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudKeyStrokeScale
            // 
            this.nudKeyStrokeScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudKeyStrokeScale.DecimalPlaces = 2;
            this.nudKeyStrokeScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudKeyStrokeScale.Location = new System.Drawing.Point(117, 130);
            this.nudKeyStrokeScale.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudKeyStrokeScale.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.nudKeyStrokeScale.Name = "nudKeyStrokeScale";
            this.nudKeyStrokeScale.Size = new System.Drawing.Size(67, 20);
            this.nudKeyStrokeScale.TabIndex = 164;
            this.nudKeyStrokeScale.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.label32);
            this.groupBox10.Controls.Add(this.lblHUDColor);
            this.groupBox10.Controls.Add(this.label34);
            this.groupBox10.Controls.Add(this.lblclrLastExecutedCommand);
            this.groupBox10.Controls.Add(this.lblTransformationValueDisplayColor);
            this.groupBox10.Controls.Add(this.label36);
            this.groupBox10.Controls.Add(this.label38);
            this.groupBox10.Controls.Add(this.lblclrKeyStates);
            this.groupBox10.Location = new System.Drawing.Point(212, 675);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(173, 125);
            this.groupBox10.TabIndex = 9;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Screen String Colors";
            // 
            // label32
            // 
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(10, 88);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(112, 19);
            this.label32.TabIndex = 77;
            this.label32.Text = "HUD";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHUDColor
            // 
            this.lblHUDColor.AllowDrop = true;
            this.lblHUDColor.BackColor = System.Drawing.Color.Green;
            this.lblHUDColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHUDColor.Location = new System.Drawing.Point(125, 88);
            this.lblHUDColor.Name = "lblHUDColor";
            this.lblHUDColor.Size = new System.Drawing.Size(38, 19);
            this.lblHUDColor.TabIndex = 78;
            this.lblHUDColor.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // label34
            // 
            this.label34.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.Location = new System.Drawing.Point(10, 70);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(112, 18);
            this.label34.TabIndex = 63;
            this.label34.Text = "Last Command";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblclrLastExecutedCommand
            // 
            this.lblclrLastExecutedCommand.AllowDrop = true;
            this.lblclrLastExecutedCommand.BackColor = System.Drawing.Color.Green;
            this.lblclrLastExecutedCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblclrLastExecutedCommand.Location = new System.Drawing.Point(125, 70);
            this.lblclrLastExecutedCommand.Name = "lblclrLastExecutedCommand";
            this.lblclrLastExecutedCommand.Size = new System.Drawing.Size(38, 18);
            this.lblclrLastExecutedCommand.TabIndex = 64;
            this.lblclrLastExecutedCommand.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // label36
            // 
            this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(10, 52);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(96, 18);
            this.label36.TabIndex = 59;
            this.label36.Text = "Transform";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label38
            // 
            this.label38.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.Location = new System.Drawing.Point(10, 33);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(112, 19);
            this.label38.TabIndex = 57;
            this.label38.Text = "Tool/Key/Mouse";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblclrKeyStates
            // 
            this.lblclrKeyStates.AllowDrop = true;
            this.lblclrKeyStates.BackColor = System.Drawing.Color.Green;
            this.lblclrKeyStates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblclrKeyStates.Location = new System.Drawing.Point(125, 33);
            this.lblclrKeyStates.Name = "lblclrKeyStates";
            this.lblclrKeyStates.Size = new System.Drawing.Size(38, 19);
            this.lblclrKeyStates.TabIndex = 58;
            this.lblclrKeyStates.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpOptions1);
            this.tabControl1.Controls.Add(this.tpOptions2);
            this.tabControl1.Controls.Add(this.tpColor);
            this.tabControl1.Controls.Add(this.tpFilter);
            this.tabControl1.Controls.Add(this.tpGrid);
            this.tabControl1.Controls.Add(this.tpClipPlane);
            this.tabControl1.Controls.Add(this.tpKeyStroke);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(4, 65);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 835);
            this.tabControl1.TabIndex = 10;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.tpGeneral.Controls.Add(this.nudHighlightHardOpenEdgeWidth);
            this.tpGeneral.Controls.Add(this.label200);
            this.tpGeneral.Controls.Add(this.nudAutoSubdCreaseWeight);
            this.tpGeneral.Controls.Add(this.label157);
            this.tpGeneral.Controls.Add(this.nudFineNavigationSpeed);
            this.tpGeneral.Controls.Add(this.label199);
            this.tpGeneral.Controls.Add(this.nudTweakSpeed);
            this.tpGeneral.Controls.Add(this.label196);
            this.tpGeneral.Controls.Add(this.nudFineSpeed);
            this.tpGeneral.Controls.Add(this.label195);
            this.tpGeneral.Controls.Add(this.nudRotationGizmoScale);
            this.tpGeneral.Controls.Add(this.label190);
            this.tpGeneral.Controls.Add(this.label77);
            this.tpGeneral.Controls.Add(this.nudMouseWheelSpeed);
            this.tpGeneral.Controls.Add(this.nudSplineTangentSize);
            this.tpGeneral.Controls.Add(this.label189);
            this.tpGeneral.Controls.Add(this.nudCurveUnselectionWidth);
            this.tpGeneral.Controls.Add(this.label164);
            this.tpGeneral.Controls.Add(this.lblEdgeWith1);
            this.tpGeneral.Controls.Add(this.nudEdgeWidthOneMinEdgeNumber);
            this.tpGeneral.Controls.Add(this.nudEdgeWidthUnselectedMesh);
            this.tpGeneral.Controls.Add(this.label156);
            this.tpGeneral.Controls.Add(this.nudEdgeWidthSelectedMesh);
            this.tpGeneral.Controls.Add(this.label155);
            this.tpGeneral.Controls.Add(this.nudManipulatorSizeDefault);
            this.tpGeneral.Controls.Add(this.label152);
            this.tpGeneral.Controls.Add(this.nudCubeMapResolution);
            this.tpGeneral.Controls.Add(this.label146);
            this.tpGeneral.Controls.Add(this.nudFileSnapShotSize);
            this.tpGeneral.Controls.Add(this.label142);
            this.tpGeneral.Controls.Add(this.nudCurveSelectionWidth);
            this.tpGeneral.Controls.Add(this.label141);
            this.tpGeneral.Controls.Add(this.lblSubdWarningPolysAmount);
            this.tpGeneral.Controls.Add(this.nudMaxSubdPolyNumber);
            this.tpGeneral.Controls.Add(this.nudGridAxisWidth);
            this.tpGeneral.Controls.Add(this.label127);
            this.tpGeneral.Controls.Add(this.nudHierarchArrowSize);
            this.tpGeneral.Controls.Add(this.label124);
            this.tpGeneral.Controls.Add(this.nudPivotManipulatorSize);
            this.tpGeneral.Controls.Add(this.label122);
            this.tpGeneral.Controls.Add(this.nudStreamLineMBEventTiming);
            this.tpGeneral.Controls.Add(this.label121);
            this.tpGeneral.Controls.Add(this.nudStreamLineClickEventTiming);
            this.tpGeneral.Controls.Add(this.groupBox19);
            this.tpGeneral.Controls.Add(this.label120);
            this.tpGeneral.Controls.Add(this.groupBox16);
            this.tpGeneral.Controls.Add(this.nudBGImgTransparency);
            this.tpGeneral.Controls.Add(this.label119);
            this.tpGeneral.Controls.Add(this.groupBox1);
            this.tpGeneral.Controls.Add(this.nudHighlightEdgeWidth);
            this.tpGeneral.Controls.Add(this.groupBox9);
            this.tpGeneral.Controls.Add(this.label109);
            this.tpGeneral.Controls.Add(this.nudDefaultPresentDecimalPlaces);
            this.tpGeneral.Controls.Add(this.label98);
            this.tpGeneral.Controls.Add(this.groupBox21);
            this.tpGeneral.Controls.Add(this.nudManipulatorSize);
            this.tpGeneral.Controls.Add(this.nudHardEdgeThresholdAngle);
            this.tpGeneral.Controls.Add(this.label97);
            this.tpGeneral.Controls.Add(this.label3);
            this.tpGeneral.Controls.Add(this.nudTooltipElapseTime);
            this.tpGeneral.Controls.Add(this.label17);
            this.tpGeneral.Controls.Add(this.label94);
            this.tpGeneral.Controls.Add(this.nudVertexSize);
            this.tpGeneral.Controls.Add(this.nudPolygonExtrusionAutoWeldThresholdAngle);
            this.tpGeneral.Controls.Add(this.label28);
            this.tpGeneral.Controls.Add(this.label90);
            this.tpGeneral.Controls.Add(this.nudExtrudeThreshold);
            this.tpGeneral.Controls.Add(this.label31);
            this.tpGeneral.Controls.Add(this.nudStartupSubdivisionLevel);
            this.tpGeneral.Controls.Add(this.label29);
            this.tpGeneral.Controls.Add(this.nudSubdIncCapLevel);
            this.tpGeneral.Controls.Add(this.label62);
            this.tpGeneral.Controls.Add(this.nudSelectSimilar);
            this.tpGeneral.Controls.Add(this.label63);
            this.tpGeneral.Controls.Add(this.nudSelectSimilarFacing);
            this.tpGeneral.Controls.Add(this.label76);
            this.tpGeneral.Controls.Add(this.nudSplineVertexSize);
            this.tpGeneral.Controls.Add(this.nudStreamLineDelayEventTiming);
            this.tpGeneral.Controls.Add(this.lblSplineVertexSize);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(600, 809);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // label200
            // 
            this.label200.AutoSize = true;
            this.label200.Location = new System.Drawing.Point(80, 80);
            this.label200.Name = "label200";
            this.label200.Size = new System.Drawing.Size(116, 13);
            this.label200.TabIndex = 240;
            this.label200.Text = "Hard/Open edge width";
            this.label200.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label157
            // 
            this.label157.AutoSize = true;
            this.label157.Location = new System.Drawing.Point(393, 103);
            this.label157.Name = "label157";
            this.label157.Size = new System.Drawing.Size(124, 13);
            this.label157.TabIndex = 238;
            this.label157.Text = "Auto subd crease weight";
            this.label157.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label199
            // 
            this.label199.AutoSize = true;
            this.label199.Location = new System.Drawing.Point(393, 156);
            this.label199.Name = "label199";
            this.label199.Size = new System.Drawing.Size(128, 13);
            this.label199.TabIndex = 236;
            this.label199.Text = "Fine view navigate speed";
            this.label199.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label196
            // 
            this.label196.AutoSize = true;
            this.label196.Location = new System.Drawing.Point(79, 248);
            this.label196.Name = "label196";
            this.label196.Size = new System.Drawing.Size(72, 13);
            this.label196.TabIndex = 234;
            this.label196.Text = "Tweak speed";
            this.label196.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label195
            // 
            this.label195.AutoSize = true;
            this.label195.Location = new System.Drawing.Point(393, 179);
            this.label195.Name = "label195";
            this.label195.Size = new System.Drawing.Size(105, 13);
            this.label195.TabIndex = 232;
            this.label195.Text = "Fine transform speed";
            this.label195.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label190
            // 
            this.label190.AutoSize = true;
            this.label190.Location = new System.Drawing.Point(79, 179);
            this.label190.Name = "label190";
            this.label190.Size = new System.Drawing.Size(156, 13);
            this.label190.TabIndex = 230;
            this.label190.Text = "Rotation manipulator core scale";
            this.label190.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(393, 325);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(102, 13);
            this.label77.TabIndex = 228;
            this.label77.Text = "Mouse wheel speed";
            this.label77.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label189
            // 
            this.label189.AutoSize = true;
            this.label189.Location = new System.Drawing.Point(393, 57);
            this.label189.Name = "label189";
            this.label189.Size = new System.Drawing.Size(118, 13);
            this.label189.TabIndex = 226;
            this.label189.Text = "Spline tangent flow size";
            this.label189.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label164
            // 
            this.label164.AutoSize = true;
            this.label164.Location = new System.Drawing.Point(393, 34);
            this.label164.Name = "label164";
            this.label164.Size = new System.Drawing.Size(119, 13);
            this.label164.TabIndex = 224;
            this.label164.Text = "Unselected spline width";
            this.label164.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEdgeWith1
            // 
            this.lblEdgeWith1.Location = new System.Drawing.Point(80, 124);
            this.lblEdgeWith1.Name = "lblEdgeWith1";
            this.lblEdgeWith1.Size = new System.Drawing.Size(214, 34);
            this.lblEdgeWith1.TabIndex = 220;
            this.lblEdgeWith1.Text = "Edge width 1 if mesh\'s number of edges exceeds this amount";
            this.lblEdgeWith1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label156
            // 
            this.label156.AutoSize = true;
            this.label156.Location = new System.Drawing.Point(393, 80);
            this.label156.Name = "label156";
            this.label156.Size = new System.Drawing.Size(147, 13);
            this.label156.TabIndex = 218;
            this.label156.Text = "Edge width unselected object";
            this.label156.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label155
            // 
            this.label155.AutoSize = true;
            this.label155.Location = new System.Drawing.Point(80, 103);
            this.label155.Name = "label155";
            this.label155.Size = new System.Drawing.Size(135, 13);
            this.label155.TabIndex = 216;
            this.label155.Text = "Edge width selected object";
            this.label155.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label152
            // 
            this.label152.AutoSize = true;
            this.label152.Location = new System.Drawing.Point(79, 202);
            this.label152.Name = "label152";
            this.label152.Size = new System.Drawing.Size(107, 13);
            this.label152.TabIndex = 214;
            this.label152.Text = "Manipulator core size";
            this.label152.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label146
            // 
            this.label146.AutoSize = true;
            this.label146.Location = new System.Drawing.Point(394, 402);
            this.label146.Name = "label146";
            this.label146.Size = new System.Drawing.Size(120, 13);
            this.label146.TabIndex = 212;
            this.label146.Text = "Cube MatCap resolution";
            this.label146.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label142
            // 
            this.label142.AutoSize = true;
            this.label142.Location = new System.Drawing.Point(393, 379);
            this.label142.Name = "label142";
            this.label142.Size = new System.Drawing.Size(118, 13);
            this.label142.TabIndex = 206;
            this.label142.Text = "Save file snap shot size";
            this.label142.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label141
            // 
            this.label141.AutoSize = true;
            this.label141.Location = new System.Drawing.Point(80, 34);
            this.label141.Name = "label141";
            this.label141.Size = new System.Drawing.Size(107, 13);
            this.label141.TabIndex = 204;
            this.label141.Text = "Selected spline width";
            this.label141.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubdWarningPolysAmount
            // 
            this.lblSubdWarningPolysAmount.Location = new System.Drawing.Point(394, 245);
            this.lblSubdWarningPolysAmount.Name = "lblSubdWarningPolysAmount";
            this.lblSubdWarningPolysAmount.Size = new System.Drawing.Size(198, 35);
            this.lblSubdWarningPolysAmount.TabIndex = 200;
            this.lblSubdWarningPolysAmount.Text = "Show warning if subd polygons exceeds this amount";
            this.lblSubdWarningPolysAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudMaxSubdPolyNumber
            // 
            this.nudMaxSubdPolyNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudMaxSubdPolyNumber.Location = new System.Drawing.Point(322, 246);
            this.nudMaxSubdPolyNumber.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudMaxSubdPolyNumber.Name = "nudMaxSubdPolyNumber";
            this.nudMaxSubdPolyNumber.Size = new System.Drawing.Size(68, 20);
            this.nudMaxSubdPolyNumber.TabIndex = 201;
            // 
            // label127
            // 
            this.label127.AutoSize = true;
            this.label127.Location = new System.Drawing.Point(79, 379);
            this.label127.Name = "label127";
            this.label127.Size = new System.Drawing.Size(75, 13);
            this.label127.TabIndex = 198;
            this.label127.Text = "Grid axis width";
            this.label127.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label124
            // 
            this.label124.AutoSize = true;
            this.label124.Location = new System.Drawing.Point(393, 356);
            this.label124.Name = "label124";
            this.label124.Size = new System.Drawing.Size(121, 13);
            this.label124.TabIndex = 196;
            this.label124.Text = "Hierarchy line arrow size";
            this.label124.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label122
            // 
            this.label122.AutoSize = true;
            this.label122.Location = new System.Drawing.Point(79, 225);
            this.label122.Name = "label122";
            this.label122.Size = new System.Drawing.Size(52, 13);
            this.label122.TabIndex = 194;
            this.label122.Text = "Pivot size";
            this.label122.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label121
            // 
            this.label121.AutoSize = true;
            this.label121.Location = new System.Drawing.Point(393, 433);
            this.label121.Name = "label121";
            this.label121.Size = new System.Drawing.Size(154, 13);
            this.label121.TabIndex = 192;
            this.label121.Text = "StreamLine mouse event timing";
            this.label121.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.ptxManipulatorTolerance);
            this.groupBox19.Controls.Add(this.nudManipulatorTolerance);
            this.groupBox19.Location = new System.Drawing.Point(300, 644);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(126, 156);
            this.groupBox19.TabIndex = 10;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Manipulator Tolerance";
            // 
            // ptxManipulatorTolerance
            // 
            this.ptxManipulatorTolerance.Image = ((System.Drawing.Image)(resources.GetObject("ptxManipulatorTolerance.Image")));
            this.ptxManipulatorTolerance.Location = new System.Drawing.Point(34, 38);
            this.ptxManipulatorTolerance.Name = "ptxManipulatorTolerance";
            this.ptxManipulatorTolerance.Size = new System.Drawing.Size(57, 55);
            this.ptxManipulatorTolerance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ptxManipulatorTolerance.TabIndex = 1;
            this.ptxManipulatorTolerance.TabStop = false;
            // 
            // nudManipulatorTolerance
            // 
            this.nudManipulatorTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudManipulatorTolerance.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudManipulatorTolerance.Location = new System.Drawing.Point(34, 125);
            this.nudManipulatorTolerance.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nudManipulatorTolerance.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudManipulatorTolerance.Name = "nudManipulatorTolerance";
            this.nudManipulatorTolerance.Size = new System.Drawing.Size(57, 20);
            this.nudManipulatorTolerance.TabIndex = 0;
            this.nudManipulatorTolerance.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudManipulatorTolerance.ValueChanged += new System.EventHandler(this.nudManipulatorTolerance_ValueChanged);
            this.nudManipulatorTolerance.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudManipulatorTolerance_KeyUp);
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.ptxSnappingTolerance);
            this.groupBox16.Controls.Add(this.nudSnappingTolerance);
            this.groupBox16.Location = new System.Drawing.Point(553, 325);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(126, 156);
            this.groupBox16.TabIndex = 9;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Snapping Tolerance";
            this.groupBox16.Visible = false;
            // 
            // ptxSnappingTolerance
            // 
            this.ptxSnappingTolerance.Image = ((System.Drawing.Image)(resources.GetObject("ptxSnappingTolerance.Image")));
            this.ptxSnappingTolerance.Location = new System.Drawing.Point(13, 17);
            this.ptxSnappingTolerance.Name = "ptxSnappingTolerance";
            this.ptxSnappingTolerance.Size = new System.Drawing.Size(100, 100);
            this.ptxSnappingTolerance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ptxSnappingTolerance.TabIndex = 1;
            this.ptxSnappingTolerance.TabStop = false;
            // 
            // nudSnappingTolerance
            // 
            this.nudSnappingTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSnappingTolerance.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudSnappingTolerance.Location = new System.Drawing.Point(34, 120);
            this.nudSnappingTolerance.Maximum = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.nudSnappingTolerance.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudSnappingTolerance.Name = "nudSnappingTolerance";
            this.nudSnappingTolerance.Size = new System.Drawing.Size(57, 20);
            this.nudSnappingTolerance.TabIndex = 0;
            this.nudSnappingTolerance.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudSnappingTolerance.ValueChanged += new System.EventHandler(this.nudSnappingTolerance_ValueChanged);
            this.nudSnappingTolerance.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudSnappingTolerance_KeyUp);
            // 
            // tpOptions1
            // 
            this.tpOptions1.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.tpOptions1.Controls.Add(this.groupBox36);
            this.tpOptions1.Controls.Add(this.groupBox35);
            this.tpOptions1.Controls.Add(this.groupBox33);
            this.tpOptions1.Controls.Add(this.cbxSwitchMarqueeSelectThroughFromMMBToLMB);
            this.tpOptions1.Controls.Add(this.groupBox32);
            this.tpOptions1.Controls.Add(this.groupBox8);
            this.tpOptions1.Controls.Add(this.groupBox7);
            this.tpOptions1.Controls.Add(this.groupBox29);
            this.tpOptions1.Location = new System.Drawing.Point(4, 22);
            this.tpOptions1.Name = "tpOptions1";
            this.tpOptions1.Size = new System.Drawing.Size(600, 809);
            this.tpOptions1.TabIndex = 5;
            this.tpOptions1.Text = "Options 1";
            // 
            // groupBox36
            // 
            this.groupBox36.Controls.Add(this.cbxAutoSaveEnabled);
            this.groupBox36.Controls.Add(this.label154);
            this.groupBox36.Controls.Add(this.nudMaxNumAutoSaveFiles);
            this.groupBox36.Controls.Add(this.label153);
            this.groupBox36.Controls.Add(this.nudAutoSaveTimeInterval);
            this.groupBox36.Location = new System.Drawing.Point(6, 509);
            this.groupBox36.Name = "groupBox36";
            this.groupBox36.Size = new System.Drawing.Size(586, 70);
            this.groupBox36.TabIndex = 18;
            this.groupBox36.TabStop = false;
            this.groupBox36.Text = "Scene Auto Save";
            // 
            // cbxAutoSaveEnabled
            // 
            this.cbxAutoSaveEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAutoSaveEnabled.Location = new System.Drawing.Point(7, 31);
            this.cbxAutoSaveEnabled.Name = "cbxAutoSaveEnabled";
            this.cbxAutoSaveEnabled.Size = new System.Drawing.Size(112, 17);
            this.cbxAutoSaveEnabled.TabIndex = 195;
            this.cbxAutoSaveEnabled.Text = "Auto save enabled";
            // 
            // label154
            // 
            this.label154.Location = new System.Drawing.Point(466, 33);
            this.label154.Name = "label154";
            this.label154.Size = new System.Drawing.Size(89, 13);
            this.label154.TabIndex = 84;
            this.label154.Text = "Num files in cycle";
            this.label154.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudMaxNumAutoSaveFiles
            // 
            this.nudMaxNumAutoSaveFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudMaxNumAutoSaveFiles.Location = new System.Drawing.Point(395, 31);
            this.nudMaxNumAutoSaveFiles.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nudMaxNumAutoSaveFiles.Name = "nudMaxNumAutoSaveFiles";
            this.nudMaxNumAutoSaveFiles.Size = new System.Drawing.Size(67, 20);
            this.nudMaxNumAutoSaveFiles.TabIndex = 85;
            // 
            // label153
            // 
            this.label153.Location = new System.Drawing.Point(239, 32);
            this.label153.Name = "label153";
            this.label153.Size = new System.Drawing.Size(108, 13);
            this.label153.TabIndex = 82;
            this.label153.Text = "Time interval (Minute)";
            this.label153.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudAutoSaveTimeInterval
            // 
            this.nudAutoSaveTimeInterval.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudAutoSaveTimeInterval.Location = new System.Drawing.Point(168, 30);
            this.nudAutoSaveTimeInterval.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.nudAutoSaveTimeInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAutoSaveTimeInterval.Name = "nudAutoSaveTimeInterval";
            this.nudAutoSaveTimeInterval.Size = new System.Drawing.Size(67, 20);
            this.nudAutoSaveTimeInterval.TabIndex = 83;
            this.nudAutoSaveTimeInterval.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // groupBox35
            // 
            this.groupBox35.Controls.Add(this.cbxReplaceMainMenuWithMenuStrip);
            this.groupBox35.Controls.Add(this.cbxToolTipEnabled);
            this.groupBox35.Controls.Add(this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime);
            this.groupBox35.Controls.Add(this.cbxKeepSteppingsInfoInManipulationWindwo);
            this.groupBox35.Controls.Add(this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled);
            this.groupBox35.Controls.Add(this.cbxHideImagePlaneUIInPlaneTool);
            this.groupBox35.Controls.Add(this.cbxMeshHierarchyModeUIHidden);
            this.groupBox35.Controls.Add(this.cbxWindowDockingDisabled);
            this.groupBox35.Controls.Add(this.cbxShowHUDInbiggestViewport);
            this.groupBox35.Controls.Add(this.cbxUserToolWindowCustomizeEnabled);
            this.groupBox35.Controls.Add(this.cbxKeepObjectListInSceneExplorer);
            this.groupBox35.Controls.Add(this.cbxKeepSceneHierarchyInSceneExplorer);
            this.groupBox35.Controls.Add(this.cbxKeepRetopoInSceneExplorer);
            this.groupBox35.Location = new System.Drawing.Point(6, 6);
            this.groupBox35.Name = "groupBox35";
            this.groupBox35.Size = new System.Drawing.Size(586, 173);
            this.groupBox35.TabIndex = 17;
            this.groupBox35.TabStop = false;
            this.groupBox35.Text = "GUI";
            // 
            // cbxReplaceMainMenuWithMenuStrip
            // 
            this.cbxReplaceMainMenuWithMenuStrip.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxReplaceMainMenuWithMenuStrip.Location = new System.Drawing.Point(7, 147);
            this.cbxReplaceMainMenuWithMenuStrip.Name = "cbxReplaceMainMenuWithMenuStrip";
            this.cbxReplaceMainMenuWithMenuStrip.Size = new System.Drawing.Size(187, 17);
            this.cbxReplaceMainMenuWithMenuStrip.TabIndex = 211;
            this.cbxReplaceMainMenuWithMenuStrip.Text = "Replace main menu with menustrip";
            this.cbxReplaceMainMenuWithMenuStrip.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxToolTipEnabled
            // 
            this.cbxToolTipEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxToolTipEnabled.Location = new System.Drawing.Point(275, 105);
            this.cbxToolTipEnabled.Name = "cbxToolTipEnabled";
            this.cbxToolTipEnabled.Size = new System.Drawing.Size(146, 17);
            this.cbxToolTipEnabled.TabIndex = 210;
            this.cbxToolTipEnabled.Text = "Tooltip on toolbar enabled";
            this.cbxToolTipEnabled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime
            // 
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Location = new System.Drawing.Point(486, 126);
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Name = "cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime";
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Size = new System.Drawing.Size(372, 17);
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.TabIndex = 209;
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Text = "Maintain MatCap window and material windows not show at the same time";
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Visible = false;
            this.cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxKeepSteppingsInfoInManipulationWindwo
            // 
            this.cbxKeepSteppingsInfoInManipulationWindwo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxKeepSteppingsInfoInManipulationWindwo.Location = new System.Drawing.Point(7, 105);
            this.cbxKeepSteppingsInfoInManipulationWindwo.Name = "cbxKeepSteppingsInfoInManipulationWindwo";
            this.cbxKeepSteppingsInfoInManipulationWindwo.Size = new System.Drawing.Size(228, 17);
            this.cbxKeepSteppingsInfoInManipulationWindwo.TabIndex = 208;
            this.cbxKeepSteppingsInfoInManipulationWindwo.Text = "Keep steppings info in manipulation window";
            this.cbxKeepSteppingsInfoInManipulationWindwo.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled
            // 
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Location = new System.Drawing.Point(7, 126);
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Name = "cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled";
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Size = new System.Drawing.Size(306, 17);
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.TabIndex = 207;
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Text = "Link soft selection enabled and soft selection window visible";
            this.cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxHideImagePlaneUIInPlaneTool
            // 
            this.cbxHideImagePlaneUIInPlaneTool.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxHideImagePlaneUIInPlaneTool.Location = new System.Drawing.Point(7, 84);
            this.cbxHideImagePlaneUIInPlaneTool.Name = "cbxHideImagePlaneUIInPlaneTool";
            this.cbxHideImagePlaneUIInPlaneTool.Size = new System.Drawing.Size(177, 17);
            this.cbxHideImagePlaneUIInPlaneTool.TabIndex = 206;
            this.cbxHideImagePlaneUIInPlaneTool.Text = "Hide image planeUI in Plane tool";
            this.cbxHideImagePlaneUIInPlaneTool.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxWindowDockingDisabled
            // 
            this.cbxWindowDockingDisabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxWindowDockingDisabled.Location = new System.Drawing.Point(7, 22);
            this.cbxWindowDockingDisabled.Name = "cbxWindowDockingDisabled";
            this.cbxWindowDockingDisabled.Size = new System.Drawing.Size(203, 17);
            this.cbxWindowDockingDisabled.TabIndex = 205;
            this.cbxWindowDockingDisabled.Text = "Window-Bar docking change disabled";
            this.cbxWindowDockingDisabled.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxShowHUDInbiggestViewport
            // 
            this.cbxShowHUDInbiggestViewport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShowHUDInbiggestViewport.Location = new System.Drawing.Point(7, 43);
            this.cbxShowHUDInbiggestViewport.Name = "cbxShowHUDInbiggestViewport";
            this.cbxShowHUDInbiggestViewport.Size = new System.Drawing.Size(169, 17);
            this.cbxShowHUDInbiggestViewport.TabIndex = 203;
            this.cbxShowHUDInbiggestViewport.Text = "Show HUD in Biggest viewport";
            this.cbxShowHUDInbiggestViewport.CheckStateChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxUserToolWindowCustomizeEnabled
            // 
            this.cbxUserToolWindowCustomizeEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUserToolWindowCustomizeEnabled.Location = new System.Drawing.Point(275, 22);
            this.cbxUserToolWindowCustomizeEnabled.Name = "cbxUserToolWindowCustomizeEnabled";
            this.cbxUserToolWindowCustomizeEnabled.Size = new System.Drawing.Size(195, 17);
            this.cbxUserToolWindowCustomizeEnabled.TabIndex = 193;
            this.cbxUserToolWindowCustomizeEnabled.Text = "User tool window customize enabled";
            this.cbxUserToolWindowCustomizeEnabled.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxKeepObjectListInSceneExplorer
            // 
            this.cbxKeepObjectListInSceneExplorer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxKeepObjectListInSceneExplorer.Location = new System.Drawing.Point(7, 63);
            this.cbxKeepObjectListInSceneExplorer.Name = "cbxKeepObjectListInSceneExplorer";
            this.cbxKeepObjectListInSceneExplorer.Size = new System.Drawing.Size(178, 17);
            this.cbxKeepObjectListInSceneExplorer.TabIndex = 182;
            this.cbxKeepObjectListInSceneExplorer.Text = "Keep object list in scene explorer";
            this.cbxKeepObjectListInSceneExplorer.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxKeepSceneHierarchyInSceneExplorer
            // 
            this.cbxKeepSceneHierarchyInSceneExplorer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxKeepSceneHierarchyInSceneExplorer.Location = new System.Drawing.Point(275, 63);
            this.cbxKeepSceneHierarchyInSceneExplorer.Name = "cbxKeepSceneHierarchyInSceneExplorer";
            this.cbxKeepSceneHierarchyInSceneExplorer.Size = new System.Drawing.Size(209, 17);
            this.cbxKeepSceneHierarchyInSceneExplorer.TabIndex = 190;
            this.cbxKeepSceneHierarchyInSceneExplorer.Text = "Keep scene hierarchy in scene explorer";
            this.cbxKeepSceneHierarchyInSceneExplorer.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxKeepRetopoInSceneExplorer
            // 
            this.cbxKeepRetopoInSceneExplorer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxKeepRetopoInSceneExplorer.Location = new System.Drawing.Point(275, 84);
            this.cbxKeepRetopoInSceneExplorer.Name = "cbxKeepRetopoInSceneExplorer";
            this.cbxKeepRetopoInSceneExplorer.Size = new System.Drawing.Size(227, 17);
            this.cbxKeepRetopoInSceneExplorer.TabIndex = 188;
            this.cbxKeepRetopoInSceneExplorer.Text = "Keep retopo reference list in scene explorer";
            this.cbxKeepRetopoInSceneExplorer.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox33
            // 
            this.groupBox33.Controls.Add(this.cbxMultiThreadingDisabled);
            this.groupBox33.Controls.Add(this.cbxAutoSaveLoad);
            this.groupBox33.Controls.Add(this.cbxClearClipboardOnShutDown);
            this.groupBox33.Controls.Add(this.cbxActivateViewportOnMouseEnter);
            this.groupBox33.Controls.Add(this.cbxClearViewportLayoutOnNewScene);
            this.groupBox33.Location = new System.Drawing.Point(6, 590);
            this.groupBox33.Name = "groupBox33";
            this.groupBox33.Size = new System.Drawing.Size(586, 90);
            this.groupBox33.TabIndex = 15;
            this.groupBox33.TabStop = false;
            this.groupBox33.Text = "Application";
            // 
            // cbxClearClipboardOnShutDown
            // 
            this.cbxClearClipboardOnShutDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxClearClipboardOnShutDown.Location = new System.Drawing.Point(7, 43);
            this.cbxClearClipboardOnShutDown.Name = "cbxClearClipboardOnShutDown";
            this.cbxClearClipboardOnShutDown.Size = new System.Drawing.Size(160, 17);
            this.cbxClearClipboardOnShutDown.TabIndex = 181;
            this.cbxClearClipboardOnShutDown.Text = "Clear clipboard on shut down";
            this.cbxClearClipboardOnShutDown.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxActivateViewportOnMouseEnter
            // 
            this.cbxActivateViewportOnMouseEnter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxActivateViewportOnMouseEnter.Location = new System.Drawing.Point(7, 22);
            this.cbxActivateViewportOnMouseEnter.Name = "cbxActivateViewportOnMouseEnter";
            this.cbxActivateViewportOnMouseEnter.Size = new System.Drawing.Size(181, 17);
            this.cbxActivateViewportOnMouseEnter.TabIndex = 196;
            this.cbxActivateViewportOnMouseEnter.Text = "Activate viewport on mouse enter";
            this.cbxActivateViewportOnMouseEnter.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // groupBox32
            // 
            this.groupBox32.Controls.Add(this.cbxOptimizePolygonsWithOverlapFacesOnExporting);
            this.groupBox32.Controls.Add(this.cbxSaveBGImageWithFile);
            this.groupBox32.Controls.Add(this.cbxSaveFileSnapShotFileEnabled);
            this.groupBox32.Controls.Add(this.cbxLoadViewportLayoutFromFile);
            this.groupBox32.Controls.Add(this.cbxLoadLightSettingsFromFile);
            this.groupBox32.Controls.Add(this.cbxLoadSceneWarningMsgDisabled);
            this.groupBox32.Controls.Add(this.cbxLoadDefaultSettingsOnStart);
            this.groupBox32.Controls.Add(this.cbxShowFormatOptionsOnImportExport);
            this.groupBox32.Location = new System.Drawing.Point(6, 389);
            this.groupBox32.Name = "groupBox32";
            this.groupBox32.Size = new System.Drawing.Size(586, 109);
            this.groupBox32.TabIndex = 14;
            this.groupBox32.TabStop = false;
            this.groupBox32.Text = "File";
            // 
            // cbxOptimizePolygonsWithOverlapFacesOnExporting
            // 
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.Location = new System.Drawing.Point(232, 84);
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.Name = "cbxOptimizePolygonsWithOverlapFacesOnExporting";
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.Size = new System.Drawing.Size(258, 17);
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.TabIndex = 195;
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.Text = "Optimize polygons with overlap faces on exporting";
            this.cbxOptimizePolygonsWithOverlapFacesOnExporting.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxSaveBGImageWithFile
            // 
            this.cbxSaveBGImageWithFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveBGImageWithFile.Location = new System.Drawing.Point(7, 84);
            this.cbxSaveBGImageWithFile.Name = "cbxSaveBGImageWithFile";
            this.cbxSaveBGImageWithFile.Size = new System.Drawing.Size(156, 17);
            this.cbxSaveBGImageWithFile.TabIndex = 194;
            this.cbxSaveBGImageWithFile.Text = "Save BG image in scene file";
            this.cbxSaveBGImageWithFile.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxSaveFileSnapShotFileEnabled
            // 
            this.cbxSaveFileSnapShotFileEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveFileSnapShotFileEnabled.Location = new System.Drawing.Point(290, 63);
            this.cbxSaveFileSnapShotFileEnabled.Name = "cbxSaveFileSnapShotFileEnabled";
            this.cbxSaveFileSnapShotFileEnabled.Size = new System.Drawing.Size(180, 17);
            this.cbxSaveFileSnapShotFileEnabled.TabIndex = 193;
            this.cbxSaveFileSnapShotFileEnabled.Text = "Save snap shot when save to file";
            this.cbxSaveFileSnapShotFileEnabled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLoadLightSettingsFromFile
            // 
            this.cbxLoadLightSettingsFromFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoadLightSettingsFromFile.Location = new System.Drawing.Point(7, 43);
            this.cbxLoadLightSettingsFromFile.Name = "cbxLoadLightSettingsFromFile";
            this.cbxLoadLightSettingsFromFile.Size = new System.Drawing.Size(147, 17);
            this.cbxLoadLightSettingsFromFile.TabIndex = 179;
            this.cbxLoadLightSettingsFromFile.Text = "Load light settings from file";
            this.cbxLoadLightSettingsFromFile.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLoadDefaultSettingsOnStart
            // 
            this.cbxLoadDefaultSettingsOnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoadDefaultSettingsOnStart.Location = new System.Drawing.Point(290, 43);
            this.cbxLoadDefaultSettingsOnStart.Name = "cbxLoadDefaultSettingsOnStart";
            this.cbxLoadDefaultSettingsOnStart.Size = new System.Drawing.Size(171, 17);
            this.cbxLoadDefaultSettingsOnStart.TabIndex = 192;
            this.cbxLoadDefaultSettingsOnStart.Text = "Load default settings on startup";
            // 
            // groupBox29
            // 
            this.groupBox29.Controls.Add(this.panel1);
            this.groupBox29.Controls.Add(this.label160);
            this.groupBox29.Controls.Add(this.label159);
            this.groupBox29.Controls.Add(this.nudMultisampleQuality);
            this.groupBox29.Controls.Add(this.cmbxMultisampleType);
            this.groupBox29.Controls.Add(this.label158);
            this.groupBox29.Controls.Add(this.cbxMoveGizmoToScreenCenterIsOffSight);
            this.groupBox29.Controls.Add(this.cbxViewSpinCircleVisible);
            this.groupBox29.Controls.Add(this.cbxViewportVewTypeLablesVisible);
            this.groupBox29.Controls.Add(this.cbxActiveToolNameViewportDisplayEnabled);
            this.groupBox29.Controls.Add(this.cbxOrthographicViewportGradientBackColorEnabled);
            this.groupBox29.Controls.Add(this.cbxCameraRenderingEnabled);
            this.groupBox29.Controls.Add(this.cbxActiveToolNameViewportDisplayNearPivot);
            this.groupBox29.Location = new System.Drawing.Point(6, 189);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(586, 189);
            this.groupBox29.TabIndex = 11;
            this.groupBox29.TabStop = false;
            this.groupBox29.Text = "Display and Render ";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 112);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(574, 1);
            this.panel1.TabIndex = 212;
            // 
            // label160
            // 
            this.label160.Location = new System.Drawing.Point(4, 162);
            this.label160.Name = "label160";
            this.label160.Size = new System.Drawing.Size(385, 13);
            this.label160.TabIndex = 211;
            this.label160.Text = "Toggle this option Off/On to verify and take effect, View > Anti-Aliasing Enabled" +
    ".";
            // 
            // label159
            // 
            this.label159.Location = new System.Drawing.Point(340, 130);
            this.label159.Name = "label159";
            this.label159.Size = new System.Drawing.Size(97, 13);
            this.label159.TabIndex = 210;
            this.label159.Text = "Multisample Quality";
            // 
            // nudMultisampleQuality
            // 
            this.nudMultisampleQuality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudMultisampleQuality.Location = new System.Drawing.Point(486, 128);
            this.nudMultisampleQuality.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudMultisampleQuality.Name = "nudMultisampleQuality";
            this.nudMultisampleQuality.Size = new System.Drawing.Size(67, 20);
            this.nudMultisampleQuality.TabIndex = 209;
            this.nudMultisampleQuality.ValueChanged += new System.EventHandler(this.nudMultisampleQuality_ValueChanged);
            // 
            // cmbxMultisampleType
            // 
            this.cmbxMultisampleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMultisampleType.FormattingEnabled = true;
            this.cmbxMultisampleType.Location = new System.Drawing.Point(134, 127);
            this.cmbxMultisampleType.Name = "cmbxMultisampleType";
            this.cmbxMultisampleType.Size = new System.Drawing.Size(173, 21);
            this.cmbxMultisampleType.TabIndex = 208;
            this.cmbxMultisampleType.SelectedIndexChanged += new System.EventHandler(this.cmbxMultisampleType_SelectedIndexChanged);
            // 
            // label158
            // 
            this.label158.Location = new System.Drawing.Point(4, 130);
            this.label158.Name = "label158";
            this.label158.Size = new System.Drawing.Size(89, 13);
            this.label158.TabIndex = 207;
            this.label158.Text = "Multisample Type";
            // 
            // cbxMoveGizmoToScreenCenterIsOffSight
            // 
            this.cbxMoveGizmoToScreenCenterIsOffSight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMoveGizmoToScreenCenterIsOffSight.Location = new System.Drawing.Point(7, 84);
            this.cbxMoveGizmoToScreenCenterIsOffSight.Name = "cbxMoveGizmoToScreenCenterIsOffSight";
            this.cbxMoveGizmoToScreenCenterIsOffSight.Size = new System.Drawing.Size(280, 17);
            this.cbxMoveGizmoToScreenCenterIsOffSight.TabIndex = 205;
            this.cbxMoveGizmoToScreenCenterIsOffSight.Text = "Render manipulator at scene center if it is out of scene";
            this.cbxMoveGizmoToScreenCenterIsOffSight.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxViewSpinCircleVisible
            // 
            this.cbxViewSpinCircleVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxViewSpinCircleVisible.Location = new System.Drawing.Point(7, 22);
            this.cbxViewSpinCircleVisible.Name = "cbxViewSpinCircleVisible";
            this.cbxViewSpinCircleVisible.Size = new System.Drawing.Size(128, 17);
            this.cbxViewSpinCircleVisible.TabIndex = 184;
            this.cbxViewSpinCircleVisible.Text = "View spin circle visible";
            this.cbxViewSpinCircleVisible.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxViewportVewTypeLablesVisible
            // 
            this.cbxViewportVewTypeLablesVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxViewportVewTypeLablesVisible.Location = new System.Drawing.Point(7, 43);
            this.cbxViewportVewTypeLablesVisible.Name = "cbxViewportVewTypeLablesVisible";
            this.cbxViewportVewTypeLablesVisible.Size = new System.Drawing.Size(174, 17);
            this.cbxViewportVewTypeLablesVisible.TabIndex = 195;
            this.cbxViewportVewTypeLablesVisible.Text = "Viewport view type labels visible";
            this.cbxViewportVewTypeLablesVisible.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxActiveToolNameViewportDisplayEnabled
            // 
            this.cbxActiveToolNameViewportDisplayEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxActiveToolNameViewportDisplayEnabled.Location = new System.Drawing.Point(260, 43);
            this.cbxActiveToolNameViewportDisplayEnabled.Name = "cbxActiveToolNameViewportDisplayEnabled";
            this.cbxActiveToolNameViewportDisplayEnabled.Size = new System.Drawing.Size(221, 17);
            this.cbxActiveToolNameViewportDisplayEnabled.TabIndex = 199;
            this.cbxActiveToolNameViewportDisplayEnabled.Text = "Active tool name viewport display enabled";
            this.cbxActiveToolNameViewportDisplayEnabled.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxOrthographicViewportGradientBackColorEnabled
            // 
            this.cbxOrthographicViewportGradientBackColorEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOrthographicViewportGradientBackColorEnabled.Location = new System.Drawing.Point(260, 22);
            this.cbxOrthographicViewportGradientBackColorEnabled.Name = "cbxOrthographicViewportGradientBackColorEnabled";
            this.cbxOrthographicViewportGradientBackColorEnabled.Size = new System.Drawing.Size(260, 17);
            this.cbxOrthographicViewportGradientBackColorEnabled.TabIndex = 204;
            this.cbxOrthographicViewportGradientBackColorEnabled.Text = "Orthographic vewport gradient back color enabled";
            this.cbxOrthographicViewportGradientBackColorEnabled.CheckStateChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // cbxCameraRenderingEnabled
            // 
            this.cbxCameraRenderingEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCameraRenderingEnabled.Location = new System.Drawing.Point(7, 63);
            this.cbxCameraRenderingEnabled.Name = "cbxCameraRenderingEnabled";
            this.cbxCameraRenderingEnabled.Size = new System.Drawing.Size(147, 17);
            this.cbxCameraRenderingEnabled.TabIndex = 173;
            this.cbxCameraRenderingEnabled.Text = "Camera rendering enabled";
            this.cbxCameraRenderingEnabled.CheckedChanged += new System.EventHandler(this.cbxCameraRenderingEnabled_CheckedChanged);
            // 
            // cbxActiveToolNameViewportDisplayNearPivot
            // 
            this.cbxActiveToolNameViewportDisplayNearPivot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxActiveToolNameViewportDisplayNearPivot.Location = new System.Drawing.Point(260, 63);
            this.cbxActiveToolNameViewportDisplayNearPivot.Name = "cbxActiveToolNameViewportDisplayNearPivot";
            this.cbxActiveToolNameViewportDisplayNearPivot.Size = new System.Drawing.Size(187, 17);
            this.cbxActiveToolNameViewportDisplayNearPivot.TabIndex = 200;
            this.cbxActiveToolNameViewportDisplayNearPivot.Text = "Active tool name display near pivot";
            this.cbxActiveToolNameViewportDisplayNearPivot.CheckedChanged += new System.EventHandler(this.checkControl2_CheckedChanged);
            // 
            // tpOptions2
            // 
            this.tpOptions2.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.tpOptions2.Controls.Add(this.groupBox34);
            this.tpOptions2.Controls.Add(this.groupBox31);
            this.tpOptions2.Controls.Add(this.groupBox30);
            this.tpOptions2.Location = new System.Drawing.Point(4, 22);
            this.tpOptions2.Name = "tpOptions2";
            this.tpOptions2.Size = new System.Drawing.Size(600, 809);
            this.tpOptions2.TabIndex = 6;
            this.tpOptions2.Text = "Options 2";
            // 
            // groupBox34
            // 
            this.groupBox34.Controls.Add(this.cbxDisableSnappingBySpace);
            this.groupBox34.Controls.Add(this.cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType);
            this.groupBox34.Controls.Add(this.cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects);
            this.groupBox34.Controls.Add(this.cbxMatCapAssignmentUndoRedoEnabled);
            this.groupBox34.Controls.Add(this.cbxSnapToFrozenObjectEnabled);
            this.groupBox34.Controls.Add(this.cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool);
            this.groupBox34.Controls.Add(this.cbxTemporarySnappingHotKeyStickyEnabled);
            this.groupBox34.Controls.Add(this.cbxOnNoActionMouseUpReversedHotKey);
            this.groupBox34.Controls.Add(this.cbxSubdivisionSmoothing);
            this.groupBox34.Controls.Add(this.cbxOnNoActionMouseUpReversed);
            this.groupBox34.Controls.Add(this.cbxUsingSavedManualTransform);
            this.groupBox34.Controls.Add(this.cbxSurfaceAlignIsDefaultCircularize);
            this.groupBox34.Controls.Add(this.cbxEvenEdgeSpacingOnCreaseSubdivision);
            this.groupBox34.Controls.Add(this.cbxProportionalSubobjectSlide);
            this.groupBox34.Controls.Add(this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType);
            this.groupBox34.Controls.Add(this.cbxRMBActionCancelEnabled);
        }
    }
}
