/*
 * Sets layout, defaults and shared click handlers for preference-form controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : FrontOperationForm
    {
        /// <summary>
        /// Each decimal array's fourth int holds the scale, so {15,0,0,131072} means 0.15.
        /// </summary>
        private void InitializeComponentPart2()
        {
            label137.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label137.Location = new System.Drawing.Point(10, 125);
            label137.Name = "label137";
            label137.Size = new System.Drawing.Size(69, 13);
            label137.TabIndex = 81;
            label137.Text = "Bar Checked";
            label137.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBarBtnColor
            // 
            this.lblBarBtnColor.AllowDrop = true;
            lblBarBtnColor.BackColor = Color.Green;
            lblBarBtnColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBarBtnColor.Location = new System.Drawing.Point(104, 125);
            lblBarBtnColor.Name = "lblBarBtnColor";
            lblBarBtnColor.Size = new System.Drawing.Size(38, 18);
            lblBarBtnColor.TabIndex = 82;
            lblBarBtnColor.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label193
            // 
            label193.AutoSize = true;
            label193.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label193.Location = new System.Drawing.Point(10, 20);
            label193.Name = "label193";
            label193.Size = new System.Drawing.Size(28, 13);
            label193.TabIndex = 79;
            label193.Text = "Text";
            label193.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBtnColor_Fore
            // 
            this.lblBtnColor_Fore.AllowDrop = true;
            lblBtnColor_Fore.BackColor = Color.Green;
            lblBtnColor_Fore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBtnColor_Fore.Location = new System.Drawing.Point(104, 20);
            lblBtnColor_Fore.Name = "lblBtnColor_Fore";
            lblBtnColor_Fore.Size = new System.Drawing.Size(38, 18);
            lblBtnColor_Fore.TabIndex = 80;
            lblBtnColor_Fore.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label191
            // 
            label191.AutoSize = true;
            label191.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label191.Location = new System.Drawing.Point(10, 100);
            label191.Name = "label191";
            label191.Size = new System.Drawing.Size(50, 13);
            label191.TabIndex = 77;
            label191.Text = "Checked";
            label191.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBtnColor_Checked
            // 
            this.lblBtnColor_Checked.AllowDrop = true;
            lblBtnColor_Checked.BackColor = Color.Green;
            lblBtnColor_Checked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBtnColor_Checked.Location = new System.Drawing.Point(104, 100);
            lblBtnColor_Checked.Name = "lblBtnColor_Checked";
            lblBtnColor_Checked.Size = new System.Drawing.Size(38, 18);
            lblBtnColor_Checked.TabIndex = 78;
            lblBtnColor_Checked.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label194
            // 
            label194.AutoSize = true;
            label194.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label194.Location = new System.Drawing.Point(10, 82);
            label194.Name = "label194";
            label194.Size = new System.Drawing.Size(45, 13);
            label194.TabIndex = 63;
            label194.Text = "Pressed";
            label194.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBtnColor_Pressed
            // 
            this.lblBtnColor_Pressed.AllowDrop = true;
            lblBtnColor_Pressed.BackColor = Color.Green;
            lblBtnColor_Pressed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBtnColor_Pressed.Location = new System.Drawing.Point(104, 82);
            lblBtnColor_Pressed.Name = "lblBtnColor_Pressed";
            lblBtnColor_Pressed.Size = new System.Drawing.Size(38, 18);
            lblBtnColor_Pressed.TabIndex = 64;
            lblBtnColor_Pressed.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // lblBtnColor_Hover
            // 
            this.lblBtnColor_Hover.AllowDrop = true;
            lblBtnColor_Hover.BackColor = Color.Green;
            lblBtnColor_Hover.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBtnColor_Hover.Location = new System.Drawing.Point(104, 64);
            lblBtnColor_Hover.Name = "lblBtnColor_Hover";
            lblBtnColor_Hover.Size = new System.Drawing.Size(38, 18);
            lblBtnColor_Hover.TabIndex = 76;
            lblBtnColor_Hover.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label197
            // 
            label197.AutoSize = true;
            label197.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label197.Location = new System.Drawing.Point(10, 64);
            label197.Name = "label197";
            label197.Size = new System.Drawing.Size(36, 13);
            label197.TabIndex = 59;
            label197.Text = "Hover";
            label197.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label198
            // 
            label198.AutoSize = true;
            label198.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label198.Location = new System.Drawing.Point(10, 45);
            label198.Name = "label198";
            label198.Size = new System.Drawing.Size(40, 13);
            label198.TabIndex = 57;
            label198.Text = "Normal";
            label198.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBtnColor_Normal
            // 
            this.lblBtnColor_Normal.AllowDrop = true;
            lblBtnColor_Normal.BackColor = Color.Green;
            lblBtnColor_Normal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblBtnColor_Normal.Location = new System.Drawing.Point(104, 45);
            lblBtnColor_Normal.Name = "lblBtnColor_Normal";
            lblBtnColor_Normal.Size = new System.Drawing.Size(38, 18);
            lblBtnColor_Normal.TabIndex = 58;
            lblBtnColor_Normal.Click += new System.EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // cbxIsDarkScheme
            // 
            this.cbxIsDarkScheme.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxIsDarkScheme.Location = new System.Drawing.Point(11, 123);
            this.cbxIsDarkScheme.Name = "cbxIsDarkScheme";
            this.cbxIsDarkScheme.Size = new System.Drawing.Size(113, 17);
            this.cbxIsDarkScheme.TabIndex = 76;
            this.cbxIsDarkScheme.Text = "Is Dark Scheme";
            this.cbxIsDarkScheme.UseVisualStyleBackColor = true;
            // 
            // label117
            // 
            this.label117.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label117.Location = new System.Drawing.Point(10, 99);
            this.label117.Name = "label117";
            this.label117.Size = new System.Drawing.Size(112, 18);
            this.label117.TabIndex = 74;
            this.label117.Text = "Tree Node Check";
            this.label117.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTreeNodeCheckColor
            // 
            this.lblTreeNodeCheckColor.AllowDrop = true;
            this.lblTreeNodeCheckColor.BackColor = System.Drawing.Color.Green;
            this.lblTreeNodeCheckColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTreeNodeCheckColor.Location = new System.Drawing.Point(125, 99);
            this.lblTreeNodeCheckColor.Name = "lblTreeNodeCheckColor";
            this.lblTreeNodeCheckColor.Size = new System.Drawing.Size(38, 18);
            this.lblTreeNodeCheckColor.TabIndex = 75;
            this.lblTreeNodeCheckColor.Click += new System.EventHandler(this.lblTreeNodeCheckColor_Click);
            // 
            // cbxUseVisualStyleBackColor
            // 
            this.cbxUseVisualStyleBackColor.Enabled = false;
            this.cbxUseVisualStyleBackColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUseVisualStyleBackColor.Location = new System.Drawing.Point(26, 166);
            this.cbxUseVisualStyleBackColor.Name = "cbxUseVisualStyleBackColor";
            this.cbxUseVisualStyleBackColor.Size = new System.Drawing.Size(111, 32);
            this.cbxUseVisualStyleBackColor.TabIndex = 67;
            this.cbxUseVisualStyleBackColor.Text = "Use Visual Style Back Color";
            this.cbxUseVisualStyleBackColor.UseVisualStyleBackColor = true;
            this.cbxUseVisualStyleBackColor.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(118, 281);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(113, 13);
            this.label24.TabIndex = 66;
            this.label24.Text = "(Restart to take effect)";
            this.label24.Visible = false;
            // 
            // cbxEnableVisualStyle
            // 
            this.cbxEnableVisualStyle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEnableVisualStyle.Location = new System.Drawing.Point(11, 147);
            this.cbxEnableVisualStyle.Name = "cbxEnableVisualStyle";
            this.cbxEnableVisualStyle.Size = new System.Drawing.Size(113, 17);
            this.cbxEnableVisualStyle.TabIndex = 65;
            this.cbxEnableVisualStyle.Text = "Enable Visual Style";
            this.cbxEnableVisualStyle.UseVisualStyleBackColor = true;
            this.cbxEnableVisualStyle.CheckedChanged += new System.EventHandler(this.cbxEnableVisualStyle_CheckedChanged);
            // 
            // nudDockHideSpeed
            // 
            this.nudDockHideSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudDockHideSpeed.Location = new System.Drawing.Point(120, 204);
            this.nudDockHideSpeed.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudDockHideSpeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDockHideSpeed.Name = "nudDockHideSpeed";
            this.nudDockHideSpeed.ReadOnly = true;
            this.nudDockHideSpeed.Size = new System.Drawing.Size(38, 20);
            this.nudDockHideSpeed.TabIndex = 64;
            this.nudDockHideSpeed.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudDockHideSpeed.ValueChanged += new System.EventHandler(this.nudSubdIncCapLevel_ValueChanged);
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(8, 206);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(92, 13);
            this.label23.TabIndex = 63;
            this.label23.Text = "Dock Hide Speed";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 231);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(114, 13);
            this.label21.TabIndex = 62;
            this.label21.Text = "Dock Caption Scheme";
            // 
            // cmbxDxpScheme
            // 
            this.cmbxDxpScheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDxpScheme.FormattingEnabled = true;
            this.cmbxDxpScheme.Items.AddRange(new object[] {
            "Standard",
            "Caramel",
            "iMaginary",
            "Lilian",
            "Money Twins",
            "Black",
            "Blue",
            "Dark",
            "WindowsXP"});
            this.cmbxDxpScheme.Location = new System.Drawing.Point(13, 250);
            this.cmbxDxpScheme.Name = "cmbxDxpScheme";
            this.cmbxDxpScheme.Size = new System.Drawing.Size(145, 21);
            this.cmbxDxpScheme.TabIndex = 61;
            this.cmbxDxpScheme.SelectedIndexChanged += new System.EventHandler(this.cmbxDxpScheme_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 18);
            this.label2.TabIndex = 59;
            this.label2.Text = "Fore Color";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormForeColor
            // 
            this.lblFormForeColor.AllowDrop = true;
            this.lblFormForeColor.BackColor = System.Drawing.Color.Green;
            this.lblFormForeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormForeColor.Location = new System.Drawing.Point(125, 76);
            this.lblFormForeColor.Name = "lblFormForeColor";
            this.lblFormForeColor.Size = new System.Drawing.Size(38, 18);
            this.lblFormForeColor.TabIndex = 60;
            this.lblFormForeColor.Click += new System.EventHandler(this.lblFormBackColor_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 19);
            this.label1.TabIndex = 57;
            this.label1.Text = "Back Color";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormBackColor
            // 
            this.lblFormBackColor.AllowDrop = true;
            this.lblFormBackColor.BackColor = System.Drawing.Color.Green;
            this.lblFormBackColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormBackColor.Location = new System.Drawing.Point(125, 57);
            this.lblFormBackColor.Name = "lblFormBackColor";
            this.lblFormBackColor.Size = new System.Drawing.Size(38, 18);
            this.lblFormBackColor.TabIndex = 58;
            this.lblFormBackColor.Click += new System.EventHandler(this.lblFormBackColor_Click);
            // 
            // label111
            // 
            this.label111.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label111.Location = new System.Drawing.Point(10, 147);
            this.label111.Name = "label111";
            this.label111.Size = new System.Drawing.Size(108, 18);
            this.label111.TabIndex = 72;
            this.label111.Text = "Border";
            this.label111.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblViewportBorderHighlightColor
            // 
            this.lblViewportBorderHighlightColor.AllowDrop = true;
            this.lblViewportBorderHighlightColor.BackColor = System.Drawing.Color.Green;
            this.lblViewportBorderHighlightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblViewportBorderHighlightColor.Location = new System.Drawing.Point(125, 147);
            this.lblViewportBorderHighlightColor.Name = "lblViewportBorderHighlightColor";
            this.lblViewportBorderHighlightColor.Size = new System.Drawing.Size(38, 18);
            this.lblViewportBorderHighlightColor.TabIndex = 73;
            this.lblViewportBorderHighlightColor.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // label30
            // 
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(10, 39);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(108, 19);
            this.label30.TabIndex = 70;
            this.label30.Text = "Color2";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblViewportColor2
            // 
            this.lblViewportColor2.AllowDrop = true;
            this.lblViewportColor2.BackColor = System.Drawing.Color.Green;
            this.lblViewportColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblViewportColor2.Location = new System.Drawing.Point(125, 39);
            this.lblViewportColor2.Name = "lblViewportColor2";
            this.lblViewportColor2.Size = new System.Drawing.Size(38, 19);
            this.lblViewportColor2.TabIndex = 71;
            this.lblViewportColor2.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(10, 21);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(108, 18);
            this.label25.TabIndex = 68;
            this.label25.Text = "Color1";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblViewportColor1
            // 
            this.lblViewportColor1.AllowDrop = true;
            this.lblViewportColor1.BackColor = System.Drawing.Color.Green;
            this.lblViewportColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblViewportColor1.Location = new System.Drawing.Point(125, 21);
            this.lblViewportColor1.Name = "lblViewportColor1";
            this.lblViewportColor1.Size = new System.Drawing.Size(38, 18);
            this.lblViewportColor1.TabIndex = 69;
            this.lblViewportColor1.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label135);
            this.groupBox3.Controls.Add(this.lblModelSilhouetteColor);
            this.groupBox3.Controls.Add(this.nudHierarchyLineColorAlpha);
            this.groupBox3.Controls.Add(label125);
            this.groupBox3.Controls.Add(label123);
            this.groupBox3.Controls.Add(this.lblClrHierarchyLineColor);
            this.groupBox3.Controls.Add(label61);
            this.groupBox3.Controls.Add(this.lblModelHighlightColor2);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.lblModelVertexColor);
            this.groupBox3.Controls.Add(this.btnResetModelColor);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.lblModelingSoftColor2);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.lblModelingSoftColor);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.lblModelingSelectionColor);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.lblModelBackFaceColor);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.lblModelHighlightColor);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.lblPrimitiveObjectColor);
            this.groupBox3.Location = new System.Drawing.Point(212, 9);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(173, 271);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Object Colors";
            // 
            // label135
            // 
            this.label135.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label135.Location = new System.Drawing.Point(10, 148);
            this.label135.Name = "label135";
            this.label135.Size = new System.Drawing.Size(112, 18);
            this.label135.TabIndex = 174;
            this.label135.Text = "Silhouette Color";
            this.label135.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelSilhouetteColor
            // 
            this.lblModelSilhouetteColor.AllowDrop = true;
            this.lblModelSilhouetteColor.BackColor = System.Drawing.Color.Green;
            this.lblModelSilhouetteColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelSilhouetteColor.Location = new System.Drawing.Point(125, 148);
            this.lblModelSilhouetteColor.Name = "lblModelSilhouetteColor";
            this.lblModelSilhouetteColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelSilhouetteColor.TabIndex = 173;
            this.lblModelSilhouetteColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // nudHierarchyLineColorAlpha
            // 
            this.nudHierarchyLineColorAlpha.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHierarchyLineColorAlpha.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudHierarchyLineColorAlpha.Location = new System.Drawing.Point(103, 211);
            this.nudHierarchyLineColorAlpha.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudHierarchyLineColorAlpha.Name = "nudHierarchyLineColorAlpha";
            this.nudHierarchyLineColorAlpha.Size = new System.Drawing.Size(60, 20);
            this.nudHierarchyLineColorAlpha.TabIndex = 172;
            this.nudHierarchyLineColorAlpha.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label125
            // 
            label125.AutoSize = true;
            label125.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label125.Location = new System.Drawing.Point(10, 193);
            label125.Name = "label125";
            label125.Size = new System.Drawing.Size(112, 13);
            label125.TabIndex = 80;
            label125.Text = "Hierarchy Line opacity";
            label125.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label123
            // 
            label123.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label123.Location = new System.Drawing.Point(10, 173);
            label123.Name = "label123";
            label123.Size = new System.Drawing.Size(112, 18);
            label123.TabIndex = 79;
            label123.Text = "Hierarchy Line";
            label123.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrHierarchyLineColor
            // 
            this.lblClrHierarchyLineColor.AllowDrop = true;
            this.lblClrHierarchyLineColor.BackColor = System.Drawing.Color.Green;
            this.lblClrHierarchyLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrHierarchyLineColor.Location = new System.Drawing.Point(125, 173);
            this.lblClrHierarchyLineColor.Name = "lblClrHierarchyLineColor";
            this.lblClrHierarchyLineColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrHierarchyLineColor.TabIndex = 78;
            this.lblClrHierarchyLineColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label61
            // 
            label61.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label61.Location = new System.Drawing.Point(10, 111);
            label61.Name = "label61";
            label61.Size = new System.Drawing.Size(112, 19);
            label61.TabIndex = 77;
            label61.Text = "Highlight Color2";
            label61.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelHighlightColor2
            // 
            this.lblModelHighlightColor2.AllowDrop = true;
            this.lblModelHighlightColor2.BackColor = System.Drawing.Color.Green;
            this.lblModelHighlightColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelHighlightColor2.Location = new System.Drawing.Point(125, 111);
            this.lblModelHighlightColor2.Name = "lblModelHighlightColor2";
            this.lblModelHighlightColor2.Size = new System.Drawing.Size(38, 18);
            this.lblModelHighlightColor2.TabIndex = 76;
            this.lblModelHighlightColor2.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(10, 19);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(112, 18);
            this.label19.TabIndex = 75;
            this.label19.Text = "Vertex Color";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelVertexColor
            // 
            this.lblModelVertexColor.AllowDrop = true;
            this.lblModelVertexColor.BackColor = System.Drawing.Color.Green;
            this.lblModelVertexColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelVertexColor.Location = new System.Drawing.Point(125, 19);
            this.lblModelVertexColor.Name = "lblModelVertexColor";
            this.lblModelVertexColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelVertexColor.TabIndex = 74;
            this.lblModelVertexColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // btnResetModelColor
            // 
            this.btnResetModelColor.Location = new System.Drawing.Point(53, 240);
            this.btnResetModelColor.Name = "btnResetModelColor";
            this.btnResetModelColor.Size = new System.Drawing.Size(63, 25);
            this.btnResetModelColor.TabIndex = 73;
            this.btnResetModelColor.Text = "Reset";
            this.btnResetModelColor.Click += new System.EventHandler(this.btnResetModelColor_Click);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(10, 74);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(112, 19);
            this.label11.TabIndex = 72;
            this.label11.Text = "Soft Color2";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelingSoftColor2
            // 
            this.lblModelingSoftColor2.AllowDrop = true;
            this.lblModelingSoftColor2.BackColor = System.Drawing.Color.Green;
            this.lblModelingSoftColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelingSoftColor2.Location = new System.Drawing.Point(125, 74);
            this.lblModelingSoftColor2.Name = "lblModelingSoftColor2";
            this.lblModelingSoftColor2.Size = new System.Drawing.Size(38, 18);
            this.lblModelingSoftColor2.TabIndex = 71;
            this.lblModelingSoftColor2.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(10, 56);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(112, 18);
            this.label18.TabIndex = 70;
            this.label18.Text = "Soft Color1";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelingSoftColor
            // 
            this.lblModelingSoftColor.AllowDrop = true;
            this.lblModelingSoftColor.BackColor = System.Drawing.Color.Green;
            this.lblModelingSoftColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelingSoftColor.Location = new System.Drawing.Point(125, 56);
            this.lblModelingSoftColor.Name = "lblModelingSoftColor";
            this.lblModelingSoftColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelingSoftColor.TabIndex = 69;
            this.lblModelingSoftColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(10, 37);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(112, 19);
            this.label9.TabIndex = 68;
            this.label9.Text = "Selection Color";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelingSelectionColor
            // 
            this.lblModelingSelectionColor.AllowDrop = true;
            this.lblModelingSelectionColor.BackColor = System.Drawing.Color.Green;
            this.lblModelingSelectionColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelingSelectionColor.Location = new System.Drawing.Point(125, 37);
            this.lblModelingSelectionColor.Name = "lblModelingSelectionColor";
            this.lblModelingSelectionColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelingSelectionColor.TabIndex = 67;
            this.lblModelingSelectionColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(10, 130);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(112, 18);
            this.label15.TabIndex = 66;
            this.label15.Text = "Back Face Color";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelBackFaceColor
            // 
            this.lblModelBackFaceColor.AllowDrop = true;
            this.lblModelBackFaceColor.BackColor = System.Drawing.Color.Green;
            this.lblModelBackFaceColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelBackFaceColor.Location = new System.Drawing.Point(125, 130);
            this.lblModelBackFaceColor.Name = "lblModelBackFaceColor";
            this.lblModelBackFaceColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelBackFaceColor.TabIndex = 65;
            this.lblModelBackFaceColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(10, 93);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(112, 18);
            this.label7.TabIndex = 64;
            this.label7.Text = "Highlight Color1";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelHighlightColor
            // 
            this.lblModelHighlightColor.AllowDrop = true;
            this.lblModelHighlightColor.BackColor = System.Drawing.Color.Green;
            this.lblModelHighlightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblModelHighlightColor.Location = new System.Drawing.Point(125, 93);
            this.lblModelHighlightColor.Name = "lblModelHighlightColor";
            this.lblModelHighlightColor.Size = new System.Drawing.Size(38, 18);
            this.lblModelHighlightColor.TabIndex = 63;
            this.lblModelHighlightColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(116, 243);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 19);
            this.label5.TabIndex = 62;
            this.label5.Text = "Creation Color";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label5.Visible = false;
            // 
            // lblPrimitiveObjectColor
            // 
            this.lblPrimitiveObjectColor.AllowDrop = true;
            this.lblPrimitiveObjectColor.BackColor = System.Drawing.Color.Green;
            this.lblPrimitiveObjectColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrimitiveObjectColor.Location = new System.Drawing.Point(140, 246);
            this.lblPrimitiveObjectColor.Name = "lblPrimitiveObjectColor";
            this.lblPrimitiveObjectColor.Size = new System.Drawing.Size(39, 18);
            this.lblPrimitiveObjectColor.TabIndex = 61;
            this.lblPrimitiveObjectColor.Visible = false;
            this.lblPrimitiveObjectColor.Click += new System.EventHandler(this.lblPrimitiveObjectColor_Click);
            // 
            // nudStreamLineClickEventTiming
            // 
            this.nudStreamLineClickEventTiming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudStreamLineClickEventTiming.DecimalPlaces = 2;
            this.nudStreamLineClickEventTiming.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudStreamLineClickEventTiming.Location = new System.Drawing.Point(322, 454);
            this.nudStreamLineClickEventTiming.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStreamLineClickEventTiming.Name = "nudStreamLineClickEventTiming";
            this.nudStreamLineClickEventTiming.Size = new System.Drawing.Size(68, 20);
            this.nudStreamLineClickEventTiming.TabIndex = 191;
            this.toolTip1.SetToolTip(this.nudStreamLineClickEventTiming, "Default: 0.15");
            this.nudStreamLineClickEventTiming.Value = new decimal(new int[] {
            15,
            0,
            0,
            131072});
            // 
            // label120
            // 
            this.label120.AutoSize = true;
            this.label120.Location = new System.Drawing.Point(393, 456);
            this.label120.Name = "label120";
            this.label120.Size = new System.Drawing.Size(145, 13);
            this.label120.TabIndex = 190;
            this.label120.Text = "StreamLine click event timing";
            this.label120.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudBGImgTransparency
            // 
            this.nudBGImgTransparency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudBGImgTransparency.DecimalPlaces = 2;
            this.nudBGImgTransparency.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBGImgTransparency.Location = new System.Drawing.Point(8, 400);
            this.nudBGImgTransparency.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBGImgTransparency.Name = "nudBGImgTransparency";
            this.nudBGImgTransparency.Size = new System.Drawing.Size(68, 20);
            this.nudBGImgTransparency.TabIndex = 189;
            this.toolTip1.SetToolTip(this.nudBGImgTransparency, "Default: 0.0");
            // 
            // label119
            // 
            this.label119.AutoSize = true;
            this.label119.Location = new System.Drawing.Point(79, 402);
            this.label119.Name = "label119";
            this.label119.Size = new System.Drawing.Size(130, 13);
            this.label119.TabIndex = 188;
            this.label119.Text = "New BG img transparency";
            this.label119.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudHighlightEdgeWidth
            // 
            this.nudHighlightEdgeWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHighlightEdgeWidth.Location = new System.Drawing.Point(8, 55);
            this.nudHighlightEdgeWidth.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudHighlightEdgeWidth.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudHighlightEdgeWidth.Name = "nudHighlightEdgeWidth";
            this.nudHighlightEdgeWidth.Size = new System.Drawing.Size(68, 20);
            this.nudHighlightEdgeWidth.TabIndex = 187;
            this.toolTip1.SetToolTip(this.nudHighlightEdgeWidth, "Default: 2");
            this.nudHighlightEdgeWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Location = new System.Drawing.Point(80, 57);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(115, 13);
            this.label109.TabIndex = 186;
            this.label109.Text = "Highlighted edge width";
            this.label109.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDefaultPresentDecimalPlaces
            // 
            this.nudDefaultPresentDecimalPlaces.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudDefaultPresentDecimalPlaces.Location = new System.Drawing.Point(8, 354);
            this.nudDefaultPresentDecimalPlaces.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudDefaultPresentDecimalPlaces.Name = "nudDefaultPresentDecimalPlaces";
            this.nudDefaultPresentDecimalPlaces.Size = new System.Drawing.Size(68, 20);
            this.nudDefaultPresentDecimalPlaces.TabIndex = 185;
            this.toolTip1.SetToolTip(this.nudDefaultPresentDecimalPlaces, "Default: 4");
            this.nudDefaultPresentDecimalPlaces.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label98
            // 
            this.label98.AutoSize = true;
            this.label98.Location = new System.Drawing.Point(79, 356);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(112, 13);
            this.label98.TabIndex = 184;
            this.label98.Text = "Value dispay precision";
            this.label98.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudManipulatorSize
            // 
            this.nudManipulatorSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudManipulatorSize.Location = new System.Drawing.Point(8, 154);
            this.nudManipulatorSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudManipulatorSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudManipulatorSize.Name = "nudManipulatorSize";
            this.nudManipulatorSize.Size = new System.Drawing.Size(68, 20);
            this.nudManipulatorSize.TabIndex = 183;
            this.toolTip1.SetToolTip(this.nudManipulatorSize, "Default: 128");
            this.nudManipulatorSize.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // 
            // label97
            // 
            this.label97.AutoSize = true;
            this.label97.Location = new System.Drawing.Point(79, 156);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(83, 13);
            this.label97.TabIndex = 182;
            this.label97.Text = "Manipulator size";
            this.label97.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudTooltipElapseTime
            // 
            this.nudTooltipElapseTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudTooltipElapseTime.Location = new System.Drawing.Point(8, 431);
            this.nudTooltipElapseTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTooltipElapseTime.Name = "nudTooltipElapseTime";
            this.nudTooltipElapseTime.Size = new System.Drawing.Size(68, 20);
            this.nudTooltipElapseTime.TabIndex = 181;
            this.toolTip1.SetToolTip(this.nudTooltipElapseTime, "Default: 500");
            this.nudTooltipElapseTime.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // label94
            // 
            this.label94.AutoSize = true;
            this.label94.Location = new System.Drawing.Point(79, 433);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(95, 13);
            this.label94.TabIndex = 180;
            this.label94.Text = "Tooltip elapse time";
            this.label94.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudPolygonExtrusionAutoWeldThresholdAngle
            // 
            this.nudPolygonExtrusionAutoWeldThresholdAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Location = new System.Drawing.Point(8, 323);
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Name = "nudPolygonExtrusionAutoWeldThresholdAngle";
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Size = new System.Drawing.Size(68, 20);
            this.nudPolygonExtrusionAutoWeldThresholdAngle.TabIndex = 179;
            this.toolTip1.SetToolTip(this.nudPolygonExtrusionAutoWeldThresholdAngle, "Used to determine smoothing on new generated geometries by operations like extrud" +
        "ing. Default: 30");
            this.nudPolygonExtrusionAutoWeldThresholdAngle.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label90
            // 
            this.label90.AutoSize = true;
            this.label90.Location = new System.Drawing.Point(79, 325);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(214, 13);
            this.label90.TabIndex = 178;
            this.label90.Text = "Polygon extrusion auto weld threshold angle";
            this.label90.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudSplineVertexSize
            // 
            this.nudSplineVertexSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSplineVertexSize.Location = new System.Drawing.Point(322, 9);
            this.nudSplineVertexSize.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nudSplineVertexSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSplineVertexSize.Name = "nudSplineVertexSize";
            this.nudSplineVertexSize.Size = new System.Drawing.Size(68, 20);
            this.nudSplineVertexSize.TabIndex = 167;
            this.toolTip1.SetToolTip(this.nudSplineVertexSize, "Default: 6");
            this.nudSplineVertexSize.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // lblSplineVertexSize
            // 
            this.lblSplineVertexSize.AutoSize = true;
            this.lblSplineVertexSize.Location = new System.Drawing.Point(393, 11);
            this.lblSplineVertexSize.Name = "lblSplineVertexSize";
            this.lblSplineVertexSize.Size = new System.Drawing.Size(89, 13);
            this.lblSplineVertexSize.TabIndex = 166;
            this.lblSplineVertexSize.Text = "Spline vertex size";
            this.lblSplineVertexSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudStreamLineDelayEventTiming
            // 
            this.nudStreamLineDelayEventTiming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudStreamLineDelayEventTiming.DecimalPlaces = 2;
            this.nudStreamLineDelayEventTiming.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudStreamLineDelayEventTiming.Location = new System.Drawing.Point(8, 454);
            this.nudStreamLineDelayEventTiming.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudStreamLineDelayEventTiming.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudStreamLineDelayEventTiming.Name = "nudStreamLineDelayEventTiming";
            this.nudStreamLineDelayEventTiming.Size = new System.Drawing.Size(68, 20);
            this.nudStreamLineDelayEventTiming.TabIndex = 165;
            this.toolTip1.SetToolTip(this.nudStreamLineDelayEventTiming, "Default: 0.5");
            this.nudStreamLineDelayEventTiming.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // label76
            // 
            this.label76.AutoSize = true;
            this.label76.Location = new System.Drawing.Point(79, 456);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(148, 13);
            this.label76.TabIndex = 164;
            this.label76.Text = "StreamLine delay event timing";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.groupBox22);
            this.groupBox21.Controls.Add(this.cmbxViewCornerGadget4Position);
            this.groupBox21.Controls.Add(this.label71);
            this.groupBox21.Controls.Add(this.cmbxViewCornerGadget3Position);
            this.groupBox21.Controls.Add(this.label72);
            this.groupBox21.Controls.Add(this.cmbxViewCornerGadget2Position);
            this.groupBox21.Controls.Add(this.label70);
            this.groupBox21.Controls.Add(this.cmbxViewCornerGadget1Position);
            this.groupBox21.Controls.Add(this.label69);
            this.groupBox21.Location = new System.Drawing.Point(8, 496);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(584, 142);
            this.groupBox21.TabIndex = 163;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Viewport Corner Gadget Settings";
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.cmbxRMBViewNavigateType);
            this.groupBox22.Controls.Add(this.label75);
            this.groupBox22.Controls.Add(this.cmbxMMBViewNavigateType);
            this.groupBox22.Controls.Add(this.label74);
            this.groupBox22.Controls.Add(this.cmbxLMBViewNavigateType);
            this.groupBox22.Controls.Add(this.label73);
            this.groupBox22.Location = new System.Drawing.Point(350, 27);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(221, 100);
            this.groupBox22.TabIndex = 8;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "Navigation";
            // 
            // cmbxRMBViewNavigateType
            // 
            this.cmbxRMBViewNavigateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRMBViewNavigateType.FormattingEnabled = true;
            this.cmbxRMBViewNavigateType.Items.AddRange(new object[] {
            "Rotate",
            "Pan",
            "Zoom"});
            this.cmbxRMBViewNavigateType.Location = new System.Drawing.Point(64, 69);
            this.cmbxRMBViewNavigateType.Name = "cmbxRMBViewNavigateType";
            this.cmbxRMBViewNavigateType.Size = new System.Drawing.Size(138, 21);
            this.cmbxRMBViewNavigateType.TabIndex = 13;
            this.cmbxRMBViewNavigateType.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(24, 73);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(31, 13);
            this.label75.TabIndex = 12;
            this.label75.Text = "RMB";
            // 
            // cmbxMMBViewNavigateType
            // 
            this.cmbxMMBViewNavigateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMMBViewNavigateType.FormattingEnabled = true;
            this.cmbxMMBViewNavigateType.Items.AddRange(new object[] {
            "Rotate",
            "Pan",
            "Zoom"});
            this.cmbxMMBViewNavigateType.Location = new System.Drawing.Point(64, 45);
            this.cmbxMMBViewNavigateType.Name = "cmbxMMBViewNavigateType";
            this.cmbxMMBViewNavigateType.Size = new System.Drawing.Size(138, 21);
            this.cmbxMMBViewNavigateType.TabIndex = 11;
            this.cmbxMMBViewNavigateType.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(24, 48);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(32, 13);
            this.label74.TabIndex = 10;
            this.label74.Text = "MMB";
            // 
            // cmbxLMBViewNavigateType
            // 
            this.cmbxLMBViewNavigateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxLMBViewNavigateType.FormattingEnabled = true;
            this.cmbxLMBViewNavigateType.Items.AddRange(new object[] {
            "Rotate",
            "Pan",
            "Zoom"});
            this.cmbxLMBViewNavigateType.Location = new System.Drawing.Point(64, 21);
            this.cmbxLMBViewNavigateType.Name = "cmbxLMBViewNavigateType";
            this.cmbxLMBViewNavigateType.Size = new System.Drawing.Size(138, 21);
            this.cmbxLMBViewNavigateType.TabIndex = 9;
            this.cmbxLMBViewNavigateType.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(24, 24);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(29, 13);
            this.label73.TabIndex = 8;
            this.label73.Text = "LMB";
            // 
            // cmbxViewCornerGadget4Position
            // 
            this.cmbxViewCornerGadget4Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxViewCornerGadget4Position.FormattingEnabled = true;
            this.cmbxViewCornerGadget4Position.Items.AddRange(new object[] {
            "Top-Left",
            "Top-Right",
            "Bottom-Left",
            "Bottom-Right",
            "None"});
            this.cmbxViewCornerGadget4Position.Location = new System.Drawing.Point(91, 99);
            this.cmbxViewCornerGadget4Position.Name = "cmbxViewCornerGadget4Position";
            this.cmbxViewCornerGadget4Position.Size = new System.Drawing.Size(226, 21);
            this.cmbxViewCornerGadget4Position.TabIndex = 7;
            this.cmbxViewCornerGadget4Position.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(17, 103);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(49, 13);
            this.label71.TabIndex = 6;
            this.label71.Text = "Min/Max";
            // 
            // cmbxViewCornerGadget3Position
            // 
            this.cmbxViewCornerGadget3Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxViewCornerGadget3Position.FormattingEnabled = true;
            this.cmbxViewCornerGadget3Position.Items.AddRange(new object[] {
            "Top-Left",
            "Top-Right",
            "Bottom-Left",
            "Bottom-Right",
            "None"});
            this.cmbxViewCornerGadget3Position.Location = new System.Drawing.Point(91, 74);
            this.cmbxViewCornerGadget3Position.Name = "cmbxViewCornerGadget3Position";
            this.cmbxViewCornerGadget3Position.Size = new System.Drawing.Size(226, 21);
            this.cmbxViewCornerGadget3Position.TabIndex = 5;
            this.cmbxViewCornerGadget3Position.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(17, 77);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(32, 13);
            this.label72.TabIndex = 4;
            this.label72.Text = "Snap";
            // 
            // cmbxViewCornerGadget2Position
            // 
            this.cmbxViewCornerGadget2Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxViewCornerGadget2Position.FormattingEnabled = true;
            this.cmbxViewCornerGadget2Position.Items.AddRange(new object[] {
            "Top-Left",
            "Top-Right",
            "Bottom-Left",
            "Bottom-Right",
            "None"});
            this.cmbxViewCornerGadget2Position.Location = new System.Drawing.Point(91, 48);
            this.cmbxViewCornerGadget2Position.Name = "cmbxViewCornerGadget2Position";
            this.cmbxViewCornerGadget2Position.Size = new System.Drawing.Size(226, 21);
            this.cmbxViewCornerGadget2Position.TabIndex = 3;
            this.cmbxViewCornerGadget2Position.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(17, 52);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(58, 13);
            this.label70.TabIndex = 2;
            this.label70.Text = "Navigation";
            // 
            // cmbxViewCornerGadget1Position
            // 
            this.cmbxViewCornerGadget1Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxViewCornerGadget1Position.FormattingEnabled = true;
            this.cmbxViewCornerGadget1Position.Items.AddRange(new object[] {
            "Top-Left",
            "Top-Right",
            "Bottom-Left",
            "Bottom-Right",
            "None"});
            this.cmbxViewCornerGadget1Position.Location = new System.Drawing.Point(91, 23);
            this.cmbxViewCornerGadget1Position.Name = "cmbxViewCornerGadget1Position";
            this.cmbxViewCornerGadget1Position.Size = new System.Drawing.Size(226, 21);
            this.cmbxViewCornerGadget1Position.TabIndex = 1;
            this.cmbxViewCornerGadget1Position.SelectedIndexChanged += new System.EventHandler(this.cmbxViewCornerGadget1Position_SelectedIndexChanged);
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(17, 27);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(42, 13);
            this.label69.TabIndex = 0;
            this.label69.Text = "Best Fit";
            // 
            // nudSelectSimilarFacing
            // 
            this.nudSelectSimilarFacing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSelectSimilarFacing.DecimalPlaces = 2;
            this.nudSelectSimilarFacing.Location = new System.Drawing.Point(322, 300);
            this.nudSelectSimilarFacing.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.nudSelectSimilarFacing.Name = "nudSelectSimilarFacing";
            this.nudSelectSimilarFacing.Size = new System.Drawing.Size(68, 20);
            this.nudSelectSimilarFacing.TabIndex = 162;
            this.toolTip1.SetToolTip(this.nudSelectSimilarFacing, "Default: 45");
            this.nudSelectSimilarFacing.Value = new decimal(new int[] {
            45,
            0,
            0,
            0});
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(393, 302);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(146, 13);
            this.label63.TabIndex = 161;
            this.label63.Text = "Select similar facing threshold";
            this.label63.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudSelectSimilar
            // 
            this.nudSelectSimilar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSelectSimilar.DecimalPlaces = 2;
            this.nudSelectSimilar.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSelectSimilar.Location = new System.Drawing.Point(322, 277);
            this.nudSelectSimilar.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSelectSimilar.Name = "nudSelectSimilar";
            this.nudSelectSimilar.Size = new System.Drawing.Size(68, 20);
            this.nudSelectSimilar.TabIndex = 158;
            this.toolTip1.SetToolTip(this.nudSelectSimilar, "Default: 0.75");
            this.nudSelectSimilar.Value = new decimal(new int[] {
            75,
            0,
            0,
            131072});
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(393, 279);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(114, 13);
            this.label62.TabIndex = 157;
            this.label62.Text = "Select similar threshold";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.rdbUnitCM);
            this.groupBox9.Controls.Add(this.label161);
            this.groupBox9.Controls.Add(this.txtUnitCM);
            this.groupBox9.Controls.Add(this.rdbUnitMM);
            this.groupBox9.Controls.Add(this.label33);
            this.groupBox9.Controls.Add(this.txtUnitMM);
            this.groupBox9.Controls.Add(this.rdbUnitInch);
            this.groupBox9.Controls.Add(this.rdbUnitMeter);
            this.groupBox9.Controls.Add(this.rdbUnitGeneric);
            this.groupBox9.Controls.Add(this.lblUnitInch);
            this.groupBox9.Controls.Add(this.txtUnitInch);
            this.groupBox9.Controls.Add(this.lblUnitMeter);
            this.groupBox9.Controls.Add(this.txtUnitMeter);
            this.groupBox9.Location = new System.Drawing.Point(8, 643);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(284, 156);
            this.groupBox9.TabIndex = 8;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Unit Setup";
            // 
            // rdbUnitCM
            // 
            this.rdbUnitCM.Location = new System.Drawing.Point(18, 78);
            this.rdbUnitCM.Name = "rdbUnitCM";
            this.rdbUnitCM.Size = new System.Drawing.Size(14, 13);
            this.rdbUnitCM.TabIndex = 38;
            this.rdbUnitCM.UseVisualStyleBackColor = true;
            this.rdbUnitCM.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // label161
            // 
            this.label161.Location = new System.Drawing.Point(191, 80);
            this.label161.Name = "label161";
            this.label161.Size = new System.Drawing.Size(86, 13);
            this.label161.TabIndex = 37;
            this.label161.Text = "as one CM";
            this.label161.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnitCM
            // 
            this.txtUnitCM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUnitCM.Location = new System.Drawing.Point(36, 75);
            this.txtUnitCM.Name = "txtUnitCM";
            this.txtUnitCM.Size = new System.Drawing.Size(142, 20);
            this.txtUnitCM.TabIndex = 36;
            this.txtUnitCM.Text = "1";
            this.txtUnitCM.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnitInch_KeyPress);
            // 
            // rdbUnitMM
            // 
            this.rdbUnitMM.Location = new System.Drawing.Point(18, 51);
            this.rdbUnitMM.Name = "rdbUnitMM";
            this.rdbUnitMM.Size = new System.Drawing.Size(14, 13);
            this.rdbUnitMM.TabIndex = 35;
            this.rdbUnitMM.UseVisualStyleBackColor = true;
            this.rdbUnitMM.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(191, 55);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(88, 13);
            this.label33.TabIndex = 34;
            this.label33.Text = "as one MM";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnitMM
            // 
            this.txtUnitMM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUnitMM.Location = new System.Drawing.Point(36, 50);
            this.txtUnitMM.Name = "txtUnitMM";
            this.txtUnitMM.Size = new System.Drawing.Size(142, 20);
            this.txtUnitMM.TabIndex = 33;
            this.txtUnitMM.Text = "1";
            this.txtUnitMM.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnitInch_KeyPress);
            // 
            // rdbUnitInch
            // 
            this.rdbUnitInch.Location = new System.Drawing.Point(18, 127);
            this.rdbUnitInch.Name = "rdbUnitInch";
            this.rdbUnitInch.Size = new System.Drawing.Size(14, 13);
            this.rdbUnitInch.TabIndex = 32;
            this.rdbUnitInch.UseVisualStyleBackColor = true;
            this.rdbUnitInch.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbUnitMeter
            // 
            this.rdbUnitMeter.Location = new System.Drawing.Point(18, 102);
            this.rdbUnitMeter.Name = "rdbUnitMeter";
            this.rdbUnitMeter.Size = new System.Drawing.Size(14, 13);
            this.rdbUnitMeter.TabIndex = 31;
            this.rdbUnitMeter.UseVisualStyleBackColor = true;
            this.rdbUnitMeter.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbUnitGeneric
            // 
            this.rdbUnitGeneric.Checked = true;
            this.rdbUnitGeneric.Location = new System.Drawing.Point(18, 26);
            this.rdbUnitGeneric.Name = "rdbUnitGeneric";
            this.rdbUnitGeneric.Size = new System.Drawing.Size(62, 17);
            this.rdbUnitGeneric.TabIndex = 30;
            this.rdbUnitGeneric.TabStop = true;
            this.rdbUnitGeneric.Text = "Generic";
            this.rdbUnitGeneric.UseVisualStyleBackColor = true;
            this.rdbUnitGeneric.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // lblUnitInch
            // 
            this.lblUnitInch.Location = new System.Drawing.Point(191, 127);
            this.lblUnitInch.Name = "lblUnitInch";
            this.lblUnitInch.Size = new System.Drawing.Size(91, 13);
            this.lblUnitInch.TabIndex = 29;
            this.lblUnitInch.Text = "as one Inch";
            this.lblUnitInch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnitInch
            // 
            this.txtUnitInch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUnitInch.Location = new System.Drawing.Point(36, 126);
            this.txtUnitInch.Name = "txtUnitInch";
            this.txtUnitInch.Size = new System.Drawing.Size(142, 20);
            this.txtUnitInch.TabIndex = 28;
            this.txtUnitInch.Text = "1";
            this.txtUnitInch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnitInch_KeyPress);
            // 
            // lblUnitMeter
            // 
            this.lblUnitMeter.Location = new System.Drawing.Point(191, 105);
            this.lblUnitMeter.Name = "lblUnitMeter";
            this.lblUnitMeter.Size = new System.Drawing.Size(97, 13);
            this.lblUnitMeter.TabIndex = 27;
            this.lblUnitMeter.Text = "as one Meter";
            this.lblUnitMeter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnitMeter
            // 
            this.txtUnitMeter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUnitMeter.Location = new System.Drawing.Point(36, 101);
            this.txtUnitMeter.Name = "txtUnitMeter";
            this.txtUnitMeter.Size = new System.Drawing.Size(142, 20);
            this.txtUnitMeter.TabIndex = 26;
            this.txtUnitMeter.Text = "100";
            this.txtUnitMeter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnitInch_KeyPress);
            // 
            // panelParentRetopoZOffset
            // 
            this.panelParentRetopoZOffset.BackColor = System.Drawing.Color.Gray;
            this.panelParentRetopoZOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentRetopoZOffset.Controls.Add(this.panelChildRetopoZOffset);
            this.panelParentRetopoZOffset.Location = new System.Drawing.Point(508, 906);
            this.panelParentRetopoZOffset.Name = "panelParentRetopoZOffset";
            this.panelParentRetopoZOffset.Size = new System.Drawing.Size(60, 23);
            this.panelParentRetopoZOffset.TabIndex = 156;
            this.panelParentRetopoZOffset.Visible = false;
            // 
            // panelChildRetopoZOffset
            // 
            this.panelChildRetopoZOffset.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildRetopoZOffset.Location = new System.Drawing.Point(0, 0);
            this.panelChildRetopoZOffset.Name = "panelChildRetopoZOffset";
            this.panelChildRetopoZOffset.Size = new System.Drawing.Size(29, 23);
            this.panelChildRetopoZOffset.TabIndex = 6;
            // 
            // nudRetopoZOffset
            // 
            this.nudRetopoZOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRetopoZOffset.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudRetopoZOffset.Location = new System.Drawing.Point(451, 931);
            this.nudRetopoZOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRetopoZOffset.Name = "nudRetopoZOffset";
            this.nudRetopoZOffset.Size = new System.Drawing.Size(57, 20);
            this.nudRetopoZOffset.TabIndex = 155;
            this.nudRetopoZOffset.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudRetopoZOffset.Visible = false;
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(347, 933);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(81, 13);
            this.label60.TabIndex = 86;
            this.label60.Text = "Retopo Z offset";
            this.label60.Visible = false;
            // 
            // nudSubdIncCapLevel
            // 
            this.nudSubdIncCapLevel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSubdIncCapLevel.Location = new System.Drawing.Point(322, 223);
            this.nudSubdIncCapLevel.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudSubdIncCapLevel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSubdIncCapLevel.Name = "nudSubdIncCapLevel";
            this.nudSubdIncCapLevel.Size = new System.Drawing.Size(68, 20);
            this.nudSubdIncCapLevel.TabIndex = 81;
            this.toolTip1.SetToolTip(this.nudSubdIncCapLevel, "Default: 2");
            this.nudSubdIncCapLevel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(393, 225);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(156, 13);
            this.label29.TabIndex = 80;
            this.label29.Text = "Subdivision increment cap level";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudStartupSubdivisionLevel
            // 
            this.nudStartupSubdivisionLevel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudStartupSubdivisionLevel.Location = new System.Drawing.Point(322, 200);
            this.nudStartupSubdivisionLevel.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudStartupSubdivisionLevel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStartupSubdivisionLevel.Name = "nudStartupSubdivisionLevel";
            this.nudStartupSubdivisionLevel.Size = new System.Drawing.Size(68, 20);
            this.nudStartupSubdivisionLevel.TabIndex = 79;
            this.toolTip1.SetToolTip(this.nudStartupSubdivisionLevel, "Default: 2");
            this.nudStartupSubdivisionLevel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(393, 202);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(121, 13);
            this.label31.TabIndex = 78;
            
        }
    }
}
