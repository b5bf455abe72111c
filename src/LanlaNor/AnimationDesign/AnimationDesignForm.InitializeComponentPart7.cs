/*
 * Sets up part of the form's controls: view toggle buttons, tooltips, and toolbar dropdown buttons
 * that open popup containers holding the selection, culling and snapping buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Data.SqlTypes;
using DevExpress.XtraEditors;
using System.Media;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Only assigns properties and handlers to existing control fields, so those controls must
        /// already be constructed before this runs.
        /// </summary>
        private void InitializeComponentPart7()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDesignForm));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem26 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem27 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem28 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem29 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem30 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            this.cbxHideSelectedObject.Size = new System.Drawing.Size(24, 24);
            this.cbxHideSelectedObject.TabIndex = 77;
            this.cbxHideSelectedObject.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxHideSelectedObject, "Hide object   RMB: Hide unselected");
            this.cbxHideSelectedObject.Click += new System.EventHandler(this.animationControl_Click_NotStopAnimationPlaying_NotReturn);
            this.cbxHideSelectedObject.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn);
            // 
            // cmbxRecord
            // 
            this.cmbxRecord.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRecord.Enabled = false;
            this.cmbxRecord.Items.AddRange(new object[] {
            "Individual",
            "Back Ground"});
            this.cmbxRecord.Location = new System.Drawing.Point(-70, 23);
            this.cmbxRecord.Name = "cmbxRecord";
            this.cmbxRecord.Size = new System.Drawing.Size(250, 21);
            this.cmbxRecord.TabIndex = 68;
            this.toolTip1.SetToolTip(this.cmbxRecord, "Sound recording target");
            this.cmbxRecord.Visible = false;
            // 
            // cbxCamera
            // 
            this.cbxCamera.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCamera.AutoCheck = false;
            this.cbxCamera.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCamera.ImageIndex = 6;
            this.cbxCamera.ImageList = this.imageListTwoshotsView;
            this.cbxCamera.Location = new System.Drawing.Point(4, 37);
            this.cbxCamera.Name = "cbxCamera";
            this.cbxCamera.Size = new System.Drawing.Size(24, 24);
            this.cbxCamera.TabIndex = 78;
            this.cbxCamera.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCamera, "Enable/Disable camera");
            this.cbxCamera.Click += new System.EventHandler(this.viewControlButtons_Click);
            // 
            // cbxHideBone
            // 
            this.cbxHideBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxHideBone.AutoCheck = false;
            this.cbxHideBone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxHideBone.ImageIndex = 1;
            this.cbxHideBone.ImageList = this.imageListOneShotCharacterView;
            this.cbxHideBone.Location = new System.Drawing.Point(4, 333);
            this.cbxHideBone.Name = "cbxHideBone";
            this.cbxHideBone.Size = new System.Drawing.Size(24, 24);
            this.cbxHideBone.TabIndex = 79;
            this.cbxHideBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxHideBone, "Hide bones");
            this.cbxHideBone.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxBoneDrawMode
            // 
            this.cbxBoneDrawMode.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBoneDrawMode.AutoCheck = false;
            this.cbxBoneDrawMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBoneDrawMode.ImageIndex = 2;
            this.cbxBoneDrawMode.ImageList = this.imageListTwoshotsG5;
            this.cbxBoneDrawMode.Location = new System.Drawing.Point(4, 356);
            this.cbxBoneDrawMode.Name = "cbxBoneDrawMode";
            this.cbxBoneDrawMode.Size = new System.Drawing.Size(24, 24);
            this.cbxBoneDrawMode.TabIndex = 80;
            this.cbxBoneDrawMode.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBoneDrawMode, "Solid/Wire bone");
            this.cbxBoneDrawMode.Visible = false;
            this.cbxBoneDrawMode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG5.Images.SetKeyName(0, "");
            this.imageListTwoshotsG5.Images.SetKeyName(1, "");
            this.imageListTwoshotsG5.Images.SetKeyName(2, "");
            this.imageListTwoshotsG5.Images.SetKeyName(3, "");
            this.imageListTwoshotsG5.Images.SetKeyName(4, "");
            this.imageListTwoshotsG5.Images.SetKeyName(5, "");
            this.imageListTwoshotsG5.Images.SetKeyName(6, "");
            this.imageListTwoshotsG5.Images.SetKeyName(7, "");
            this.imageListTwoshotsG5.Images.SetKeyName(8, "");
            this.imageListTwoshotsG5.Images.SetKeyName(9, "");
            this.imageListTwoshotsG5.Images.SetKeyName(10, "");
            this.imageListTwoshotsG5.Images.SetKeyName(11, "");
            this.imageListTwoshotsG5.Images.SetKeyName(12, "");
            this.imageListTwoshotsG5.Images.SetKeyName(13, "");
            this.imageListTwoshotsG5.Images.SetKeyName(14, "");
            this.imageListTwoshotsG5.Images.SetKeyName(15, "");
            this.imageListTwoshotsG5.Images.SetKeyName(16, "");
            this.imageListTwoshotsG5.Images.SetKeyName(17, "");
            this.imageListTwoshotsG5.Images.SetKeyName(18, "");
            this.imageListTwoshotsG5.Images.SetKeyName(19, "");
            this.imageListTwoshotsG5.Images.SetKeyName(20, "");
            this.imageListTwoshotsG5.Images.SetKeyName(21, "");
            this.imageListTwoshotsG5.Images.SetKeyName(22, "");
            this.imageListTwoshotsG5.Images.SetKeyName(23, "");
            // 
            // cmbxSoundRecordSource
            // 
            this.cmbxSoundRecordSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxSoundRecordSource.Enabled = false;
            this.cmbxSoundRecordSource.Items.AddRange(new object[] {
            "mic",
            "file"});
            this.cmbxSoundRecordSource.Location = new System.Drawing.Point(41, 12);
            this.cmbxSoundRecordSource.Name = "cmbxSoundRecordSource";
            this.cmbxSoundRecordSource.Size = new System.Drawing.Size(45, 21);
            this.cmbxSoundRecordSource.TabIndex = 75;
            this.toolTip1.SetToolTip(this.cmbxSoundRecordSource, "Sound recording source");
            // 
            // cbxFrontView
            // 
            this.cbxFrontView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFrontView.AutoCheck = false;
            this.cbxFrontView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxFrontView.Image = ((System.Drawing.Image)(resources.GetObject("cbxFrontView.Image")));
            this.cbxFrontView.Location = new System.Drawing.Point(5, 155);
            this.cbxFrontView.Name = "cbxFrontView";
            this.cbxFrontView.Size = new System.Drawing.Size(12, 12);
            this.cbxFrontView.TabIndex = 88;
            this.cbxFrontView.TabStop = false;
            this.cbxFrontView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxFrontView, "Front view");
            this.cbxFrontView.Visible = false;
            this.cbxFrontView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxBackView
            // 
            this.cbxBackView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBackView.AutoCheck = false;
            this.cbxBackView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBackView.Image = ((System.Drawing.Image)(resources.GetObject("cbxBackView.Image")));
            this.cbxBackView.Location = new System.Drawing.Point(16, 155);
            this.cbxBackView.Name = "cbxBackView";
            this.cbxBackView.Size = new System.Drawing.Size(12, 12);
            this.cbxBackView.TabIndex = 89;
            this.cbxBackView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBackView, "Back view");
            this.cbxBackView.Visible = false;
            this.cbxBackView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxLeftView
            // 
            this.cbxLeftView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLeftView.AutoCheck = false;
            this.cbxLeftView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLeftView.Image = ((System.Drawing.Image)(resources.GetObject("cbxLeftView.Image")));
            this.cbxLeftView.Location = new System.Drawing.Point(5, 166);
            this.cbxLeftView.Name = "cbxLeftView";
            this.cbxLeftView.Size = new System.Drawing.Size(12, 12);
            this.cbxLeftView.TabIndex = 89;
            this.cbxLeftView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxLeftView, "Left view");
            this.cbxLeftView.Visible = false;
            this.cbxLeftView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxRightView
            // 
            this.cbxRightView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRightView.AutoCheck = false;
            this.cbxRightView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRightView.Image = ((System.Drawing.Image)(resources.GetObject("cbxRightView.Image")));
            this.cbxRightView.Location = new System.Drawing.Point(16, 166);
            this.cbxRightView.Name = "cbxRightView";
            this.cbxRightView.Size = new System.Drawing.Size(12, 12);
            this.cbxRightView.TabIndex = 90;
            this.cbxRightView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRightView, "Right view");
            this.cbxRightView.Visible = false;
            this.cbxRightView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxRefresh
            // 
            this.cbxRefresh.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRefresh.AutoCheck = false;
            this.cbxRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRefresh.ImageIndex = 26;
            this.cbxRefresh.ImageList = this.imageListOneShotMis;
            this.cbxRefresh.Location = new System.Drawing.Point(4, 497);
            this.cbxRefresh.Name = "cbxRefresh";
            this.cbxRefresh.Size = new System.Drawing.Size(24, 24);
            this.cbxRefresh.TabIndex = 91;
            this.cbxRefresh.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRefresh, "Refresh");
            this.cbxRefresh.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxDownView
            // 
            this.cbxDownView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDownView.AutoCheck = false;
            this.cbxDownView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxDownView.Image = ((System.Drawing.Image)(resources.GetObject("cbxDownView.Image")));
            this.cbxDownView.Location = new System.Drawing.Point(5, 177);
            this.cbxDownView.Name = "cbxDownView";
            this.cbxDownView.Size = new System.Drawing.Size(12, 12);
            this.cbxDownView.TabIndex = 92;
            this.cbxDownView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxDownView, "Down view");
            this.cbxDownView.Visible = false;
            this.cbxDownView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // cbxUpView
            // 
            this.cbxUpView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUpView.AutoCheck = false;
            this.cbxUpView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUpView.Image = ((System.Drawing.Image)(resources.GetObject("cbxUpView.Image")));
            this.cbxUpView.Location = new System.Drawing.Point(16, 177);
            this.cbxUpView.Name = "cbxUpView";
            this.cbxUpView.Size = new System.Drawing.Size(12, 12);
            this.cbxUpView.TabIndex = 93;
            this.cbxUpView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUpView, "Up view");
            this.cbxUpView.Visible = false;
            this.cbxUpView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // txtInstruction
            // 
            this.txtInstruction.BackColor = System.Drawing.Color.Gainsboro;
            this.txtInstruction.Location = new System.Drawing.Point(60, 73);
            this.txtInstruction.Multiline = true;
            this.txtInstruction.Name = "txtInstruction";
            this.txtInstruction.ReadOnly = true;
            this.txtInstruction.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInstruction.Size = new System.Drawing.Size(115, 20);
            this.txtInstruction.TabIndex = 90;
            this.toolTip1.SetToolTip(this.txtInstruction, "instruction text box");
            // 
            // rdbSelectedBones
            // 
            this.rdbSelectedBones.BackColor = System.Drawing.Color.WhiteSmoke;
            this.rdbSelectedBones.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSelectedBones.Image = ((System.Drawing.Image)(resources.GetObject("rdbSelectedBones.Image")));
            this.rdbSelectedBones.Location = new System.Drawing.Point(6, 17);
            this.rdbSelectedBones.Name = "rdbSelectedBones";
            this.rdbSelectedBones.Size = new System.Drawing.Size(37, 12);
            this.rdbSelectedBones.TabIndex = 78;
            this.toolTip1.SetToolTip(this.rdbSelectedBones, "Affect selected bones");
            this.rdbSelectedBones.UseVisualStyleBackColor = false;
            this.rdbSelectedBones.Visible = false;
            // 
            // rdbAllBones
            // 
            this.rdbAllBones.BackColor = System.Drawing.Color.WhiteSmoke;
            this.rdbAllBones.Checked = true;
            this.rdbAllBones.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbAllBones.Image = ((System.Drawing.Image)(resources.GetObject("rdbAllBones.Image")));
            this.rdbAllBones.Location = new System.Drawing.Point(6, 5);
            this.rdbAllBones.Name = "rdbAllBones";
            this.rdbAllBones.Size = new System.Drawing.Size(37, 12);
            this.rdbAllBones.TabIndex = 77;
            this.rdbAllBones.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbAllBones, "Affect all bones");
            this.rdbAllBones.UseVisualStyleBackColor = false;
            this.rdbAllBones.Visible = false;
            // 
            // cbxMultyWindow
            // 
            this.cbxMultyWindow.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultyWindow.AutoCheck = false;
            this.cbxMultyWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultyWindow.Image = ((System.Drawing.Image)(resources.GetObject("cbxMultyWindow.Image")));
            this.cbxMultyWindow.Location = new System.Drawing.Point(9, 252);
            this.cbxMultyWindow.Name = "cbxMultyWindow";
            this.cbxMultyWindow.Size = new System.Drawing.Size(24, 24);
            this.cbxMultyWindow.TabIndex = 95;
            this.cbxMultyWindow.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMultyWindow, "Minimize/Maximize window  F4");
            // 
            // cbxGray
            // 
            this.cbxGray.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGray.AutoCheck = false;
            this.cbxGray.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxGray.ImageIndex = 6;
            this.cbxGray.ImageList = this.imageListOneShotCharacterView;
            this.cbxGray.Location = new System.Drawing.Point(4, 252);
            this.cbxGray.Name = "cbxGray";
            this.cbxGray.Size = new System.Drawing.Size(24, 24);
            this.cbxGray.TabIndex = 97;
            this.cbxGray.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxGray, "Object solid gray view");
            this.cbxGray.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            // 
            // btnCircleSelection
            // 
            this.btnCircleSelection.Image = ((System.Drawing.Image)(resources.GetObject("btnCircleSelection.Image")));
            this.btnCircleSelection.Location = new System.Drawing.Point(2, 26);
            this.btnCircleSelection.Name = "btnCircleSelection";
            this.btnCircleSelection.Size = new System.Drawing.Size(26, 24);
            toolTipItem1.Text = "Circle";
            superToolTip1.Items.Add(toolTipItem1);
            this.btnCircleSelection.SuperTip = superToolTip1;
            this.btnCircleSelection.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnCircleSelection, "Circle");
            // 
            // btnRectangleSelection
            // 
            this.btnRectangleSelection.Image = ((System.Drawing.Image)(resources.GetObject("btnRectangleSelection.Image")));
            this.btnRectangleSelection.Location = new System.Drawing.Point(2, 3);
            this.btnRectangleSelection.Name = "btnRectangleSelection";
            this.btnRectangleSelection.Size = new System.Drawing.Size(26, 24);
            toolTipItem2.Text = "Rectangle";
            superToolTip2.Items.Add(toolTipItem2);
            this.btnRectangleSelection.SuperTip = superToolTip2;
            this.btnRectangleSelection.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnRectangleSelection, "Rectangle");
            // 
            // btnFenceSelection
            // 
            this.btnFenceSelection.Image = ((System.Drawing.Image)(resources.GetObject("btnFenceSelection.Image")));
            this.btnFenceSelection.Location = new System.Drawing.Point(2, 72);
            this.btnFenceSelection.Name = "btnFenceSelection";
            this.btnFenceSelection.Size = new System.Drawing.Size(26, 24);
            toolTipItem3.Text = "Fence";
            superToolTip3.Items.Add(toolTipItem3);
            this.btnFenceSelection.SuperTip = superToolTip3;
            this.btnFenceSelection.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnFenceSelection, "Fence");
            // 
            // btnLassoSelection
            // 
            this.btnLassoSelection.Image = ((System.Drawing.Image)(resources.GetObject("btnLassoSelection.Image")));
            this.btnLassoSelection.Location = new System.Drawing.Point(2, 49);
            this.btnLassoSelection.Name = "btnLassoSelection";
            this.btnLassoSelection.Size = new System.Drawing.Size(26, 24);
            toolTipItem4.Text = "Lasso";
            superToolTip4.Items.Add(toolTipItem4);
            this.btnLassoSelection.SuperTip = superToolTip4;
            this.btnLassoSelection.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnLassoSelection, "Lasso");
            // 
            // cbxSnapToPlane
            // 
            this.cbxSnapToPlane.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToPlane.Appearance.Options.UseBackColor = true;
            this.cbxSnapToPlane.Appearance.Options.UseForeColor = true;
            this.cbxSnapToPlane.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToPlane.Image")));
            this.cbxSnapToPlane.Location = new System.Drawing.Point(2, 253);
            this.cbxSnapToPlane.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToPlane.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToPlane.Name = "cbxSnapToPlane";
            this.cbxSnapToPlane.Size = new System.Drawing.Size(24, 24);
            toolTipItem5.Text = "Snap to Plane, LMB/MMB/RMB";
            superToolTip5.Items.Add(toolTipItem5);
            this.cbxSnapToPlane.SuperTip = superToolTip5;
            this.cbxSnapToPlane.TabIndex = 20;
            this.toolTip1.SetToolTip(this.cbxSnapToPlane, "Snap to Plane, LMB/MMB/RMB");
            // 
            // btnModelingCullNone
            // 
            this.btnModelingCullNone.Image = ((System.Drawing.Image)(resources.GetObject("btnModelingCullNone.Image")));
            this.btnModelingCullNone.Location = new System.Drawing.Point(2, 26);
            this.btnModelingCullNone.Name = "btnModelingCullNone";
            this.btnModelingCullNone.Size = new System.Drawing.Size(26, 24);
            toolTipItem6.Text = "Cull None";
            superToolTip6.Items.Add(toolTipItem6);
            this.btnModelingCullNone.SuperTip = superToolTip6;
            this.btnModelingCullNone.TabIndex = 3;
            // 
            // btnModelingCullBack
            // 
            this.btnModelingCullBack.Image = ((System.Drawing.Image)(resources.GetObject("btnModelingCullBack.Image")));
            this.btnModelingCullBack.Location = new System.Drawing.Point(2, 3);
            this.btnModelingCullBack.Name = "btnModelingCullBack";
            this.btnModelingCullBack.Size = new System.Drawing.Size(26, 24);
            toolTipItem7.Text = "Cull Back Facing";
            superToolTip7.Items.Add(toolTipItem7);
            this.btnModelingCullBack.SuperTip = superToolTip7;
            this.btnModelingCullBack.TabIndex = 2;
            // 
            // btnModelingCullFront
            // 
            this.btnModelingCullFront.Image = ((System.Drawing.Image)(resources.GetObject("btnModelingCullFront.Image")));
            this.btnModelingCullFront.Location = new System.Drawing.Point(2, 49);
            this.btnModelingCullFront.Name = "btnModelingCullFront";
            this.btnModelingCullFront.Size = new System.Drawing.Size(26, 24);
            toolTipItem8.Text = "Cull Front Facing";
            superToolTip8.Items.Add(toolTipItem8);
            this.btnModelingCullFront.SuperTip = superToolTip8;
            this.btnModelingCullFront.TabIndex = 4;
            // 
            // cbxSnapToMesh
            // 
            this.cbxSnapToMesh.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToMesh.Appearance.Options.UseBackColor = true;
            this.cbxSnapToMesh.Appearance.Options.UseForeColor = true;
            this.cbxSnapToMesh.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToMesh.Image")));
            this.cbxSnapToMesh.Location = new System.Drawing.Point(2, 228);
            this.cbxSnapToMesh.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToMesh.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToMesh.Name = "cbxSnapToMesh";
            this.cbxSnapToMesh.Size = new System.Drawing.Size(24, 24);
            toolTipItem9.Text = "Snap to Mesh, LMB/MMB/RMB";
            superToolTip9.Items.Add(toolTipItem9);
            this.cbxSnapToMesh.SuperTip = superToolTip9;
            this.cbxSnapToMesh.TabIndex = 19;
            // 
            // cbxSnapToFace
            // 
            this.cbxSnapToFace.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToFace.Appearance.Options.UseBackColor = true;
            this.cbxSnapToFace.Appearance.Options.UseForeColor = true;
            this.cbxSnapToFace.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToFace.Image")));
            this.cbxSnapToFace.Location = new System.Drawing.Point(2, 128);
            this.cbxSnapToFace.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToFace.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToFace.Name = "cbxSnapToFace";
            this.cbxSnapToFace.Size = new System.Drawing.Size(24, 24);
            toolTipItem10.Text = "Snap to Face, LMB/MMB/RMB";
            superToolTip10.Items.Add(toolTipItem10);
            this.cbxSnapToFace.SuperTip = superToolTip10;
            this.cbxSnapToFace.TabIndex = 16;
            // 
            // cbxSnapToObject
            // 
            this.cbxSnapToObject.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToObject.Appearance.Options.UseBackColor = true;
            this.cbxSnapToObject.Appearance.Options.UseForeColor = true;
            this.cbxSnapToObject.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToObject.Image")));
            this.cbxSnapToObject.Location = new System.Drawing.Point(2, 203);
            this.cbxSnapToObject.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToObject.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToObject.Name = "cbxSnapToObject";
            this.cbxSnapToObject.Size = new System.Drawing.Size(24, 24);
            toolTipItem11.Text = "Snap to Object, LMB/MMB/RMB";
            superToolTip11.Items.Add(toolTipItem11);
            this.cbxSnapToObject.SuperTip = superToolTip11;
            this.cbxSnapToObject.TabIndex = 18;
            // 
            // cbxSnapToPolygonCenter
            // 
            this.cbxSnapToPolygonCenter.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToPolygonCenter.Appearance.Options.UseBackColor = true;
            this.cbxSnapToPolygonCenter.Appearance.Options.UseForeColor = true;
            this.cbxSnapToPolygonCenter.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToPolygonCenter.Image")));
            this.cbxSnapToPolygonCenter.Location = new System.Drawing.Point(2, 153);
            this.cbxSnapToPolygonCenter.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToPolygonCenter.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToPolygonCenter.Name = "cbxSnapToPolygonCenter";
            this.cbxSnapToPolygonCenter.Size = new System.Drawing.Size(24, 24);
            toolTipItem12.Text = "Snap to Polygon Center, LMB/MMB/RMB";
            superToolTip12.Items.Add(toolTipItem12);
            this.cbxSnapToPolygonCenter.SuperTip = superToolTip12;
            this.cbxSnapToPolygonCenter.TabIndex = 17;
            // 
            // cbxSnapToVertex
            // 
            this.cbxSnapToVertex.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToVertex.Appearance.Options.UseBackColor = true;
            this.cbxSnapToVertex.Appearance.Options.UseForeColor = true;
            this.cbxSnapToVertex.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToVertex.Image")));
            this.cbxSnapToVertex.Location = new System.Drawing.Point(2, 53);
            this.cbxSnapToVertex.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToVertex.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToVertex.Name = "cbxSnapToVertex";
            this.cbxSnapToVertex.Size = new System.Drawing.Size(24, 24);
            toolTipItem13.Text = "Snap to Vertex, LMB/MMB/RMB";
            superToolTip13.Items.Add(toolTipItem13);
            this.cbxSnapToVertex.SuperTip = superToolTip13;
            this.cbxSnapToVertex.TabIndex = 13;
            // 
            // cbxSnapToGridPoint
            // 
            this.cbxSnapToGridPoint.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToGridPoint.Appearance.Options.UseBackColor = true;
            this.cbxSnapToGridPoint.Appearance.Options.UseForeColor = true;
            this.cbxSnapToGridPoint.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToGridPoint.Image")));
            this.cbxSnapToGridPoint.Location = new System.Drawing.Point(2, 3);
            this.cbxSnapToGridPoint.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToGridPoint.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToGridPoint.Name = "cbxSnapToGridPoint";
            this.cbxSnapToGridPoint.Size = new System.Drawing.Size(24, 24);
            toolTipItem14.Text = "Snap to Grid Point, LMB/MMB/RMB";
            superToolTip14.Items.Add(toolTipItem14);
            this.cbxSnapToGridPoint.SuperTip = superToolTip14;
            this.cbxSnapToGridPoint.TabIndex = 11;
            // 
            // cbxSnapToEdgeMidPoint
            // 
            this.cbxSnapToEdgeMidPoint.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToEdgeMidPoint.Appearance.Options.UseBackColor = true;
            this.cbxSnapToEdgeMidPoint.Appearance.Options.UseForeColor = true;
            this.cbxSnapToEdgeMidPoint.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToEdgeMidPoint.Image")));
            this.cbxSnapToEdgeMidPoint.Location = new System.Drawing.Point(2, 103);
            this.cbxSnapToEdgeMidPoint.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToEdgeMidPoint.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToEdgeMidPoint.Name = "cbxSnapToEdgeMidPoint";
            this.cbxSnapToEdgeMidPoint.Size = new System.Drawing.Size(24, 24);
            toolTipItem15.Text = "Snap to Edge Mid Point, LMB/MMB/RMB";
            superToolTip15.Items.Add(toolTipItem15);
            this.cbxSnapToEdgeMidPoint.SuperTip = superToolTip15;
            this.cbxSnapToEdgeMidPoint.TabIndex = 14;
            // 
            // cbxSnapToSpline
            // 
            this.cbxSnapToSpline.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToSpline.Appearance.Options.UseBackColor = true;
            this.cbxSnapToSpline.Appearance.Options.UseForeColor = true;
            this.cbxSnapToSpline.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToSpline.Image")));
            this.cbxSnapToSpline.Location = new System.Drawing.Point(2, 178);
            this.cbxSnapToSpline.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToSpline.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToSpline.Name = "cbxSnapToSpline";
            this.cbxSnapToSpline.Size = new System.Drawing.Size(24, 24);
            toolTipItem16.Text = "Snap to Spline, LMB/MMB/RMB";
            superToolTip16.Items.Add(toolTipItem16);
            this.cbxSnapToSpline.SuperTip = superToolTip16;
            this.cbxSnapToSpline.TabIndex = 21;
            // 
            // cbxSnapToGridLine
            // 
            this.cbxSnapToGridLine.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToGridLine.Appearance.Options.UseBackColor = true;
            this.cbxSnapToGridLine.Appearance.Options.UseForeColor = true;
            this.cbxSnapToGridLine.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToGridLine.Image")));
            this.cbxSnapToGridLine.Location = new System.Drawing.Point(2, 28);
            this.cbxSnapToGridLine.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToGridLine.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToGridLine.Name = "cbxSnapToGridLine";
            this.cbxSnapToGridLine.Size = new System.Drawing.Size(24, 24);
            toolTipItem17.Text = "Snap to Grid Line, LMB/MMB/RMB";
            superToolTip17.Items.Add(toolTipItem17);
            this.cbxSnapToGridLine.SuperTip = superToolTip17;
            this.cbxSnapToGridLine.TabIndex = 12;
            // 
            // cbxSnapToEdge
            // 
            this.cbxSnapToEdge.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.cbxSnapToEdge.Appearance.Options.UseBackColor = true;
            this.cbxSnapToEdge.Appearance.Options.UseForeColor = true;
            this.cbxSnapToEdge.Image = ((System.Drawing.Image)(resources.GetObject("cbxSnapToEdge.Image")));
            this.cbxSnapToEdge.Location = new System.Drawing.Point(2, 78);
            this.cbxSnapToEdge.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.cbxSnapToEdge.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxSnapToEdge.Name = "cbxSnapToEdge";
            this.cbxSnapToEdge.Size = new System.Drawing.Size(24, 24);
            toolTipItem18.Text = "Snap to Edge, LMB/MMB/RMB";
            superToolTip18.Items.Add(toolTipItem18);
            this.cbxSnapToEdge.SuperTip = superToolTip18;
            this.cbxSnapToEdge.TabIndex = 15;
            // 
            // popupControlContainerSnapping
            // 
            this.popupControlContainerSnapping.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToSpline);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToPlane);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToMesh);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToObject);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToPolygonCenter);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToFace);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToEdge);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToEdgeMidPoint);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToVertex);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToGridLine);
            this.popupControlContainerSnapping.Controls.Add(this.cbxSnapToGridPoint);
            this.popupControlContainerSnapping.Location = new System.Drawing.Point(221, 3);
            this.popupControlContainerSnapping.Manager = this.barManager1;
            this.popupControlContainerSnapping.Name = "popupControlContainerSnapping";
            this.popupControlContainerSnapping.Size = new System.Drawing.Size(28, 280);
            this.popupControlContainerSnapping.TabIndex = 181;
            this.popupControlContainerSnapping.Visible = false;
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barSelection,
            this.barUndoRedo,
            this.barRendering,
            this.barView,
            this.barMiscCommand,
            this.barFile,
            this.barSnapping});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageListToolBar;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barcbxSelectionBorderStyle,
            this.barBtnUndo,
            this.barBtnRedo,
            this.barBtnSolidMesh,
            this.barBtnTransparentMesh,
            this.barBtnSolidGrayMesh,
            this.barBtnWireMesh,
            this.barCbxToggleSmthHardEdges,
            this.barCbxShowHideTexture,
            this.barCbxBackFaceInGray,
            this.barBtnToggleEdgeColor,
            this.barCbxViewSpinRotate,
            this.barBtnViewBestFit,
            this.barBtnViewBestFitAll,
            this.barBtnMinimizeMaximizeView,
            this.barCbxLightSetting,
            this.barBtnFloorSetting,
            this.barBtnResetCameraUpVector,
            this.barBtnRefresh,
            this.barCbxSoftSelectionEnabled,
            this.barCbxSymmetryEnabled,
            this.barBtnSaveScene,
            this.barBtnSaveSceneInc,
            this.barBtnSaveSceneAs,
            this.barBtnOpenScene,
            this.barBtnMergeScene,
            this.barBtnOpenLibrary,
            this.barCbxSnappingEnabled,
            this.barBtn3DCLink,
            this.barBtnSnappingList,
            this.barBtnSelectionTool,
            this.barBtnCullMode,
            this.barCbxPreview,
            this.barCbxSilhouette,
            this.barCbxHardEdgeObject,
            this.barCbxSnapToGridPoint,
            this.barCbxSnapToGridLine,
            this.barCbxSnapToVertex,
            this.barCbxSnapToEdge,
            this.barCbxSnapToEdgeMidPoint,
            this.barCbxSnapToFace,
            this.barCbxSnapToPolyCenter,
            this.barCbxSnapToSpline,
            this.barCbxSnapToObject,
            this.barCbxSnapToMesh,
            this.barCbxSnapToPlane,
            this.barCbxUnhideSubset,
            this.barCbxIsolateSelectionObject,
            this.barCbxIsolateSelectionPolygon,
            this.barCbxFreeze,
            this.barCbxHide,
            this.barCbxUnfreezeSubset,
            this.barBtnToggleSubd,
            this.barBtnSubd1,
            this.barBtnSubd2,
            this.barBtnCollapseSubd,
            this.barBtnSymmetrCutList,
            this.barBtnWindowList,
            this.barCbxAO,
            this.barCbxRetopoEnabled});
            this.barManager1.MaxItemId = 109;
            this.barManager1.UseAltKeyForMenu = false;
            this.barManager1.UseF10KeyForMenu = false;
            // 
            // barSelection
            // 
            this.barSelection.BarName = "Selection Bar";
            this.barSelection.DockCol = 3;
            this.barSelection.DockRow = 0;
            this.barSelection.DockStyle = DevExpress.XtraBars.BarDockStyle.Left;
            this.barSelection.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSelectionTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.barcbxSelectionBorderStyle, true)});
            this.barSelection.Text = "Selection Bar";
            // 
            // barBtnSelectionTool
            // 
            this.barBtnSelectionTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnSelectionTool.DropDownControl = this.popupControlContainerSelectionTool;
            this.barBtnSelectionTool.Id = 74;
            this.barBtnSelectionTool.ImageIndex = 0;
            this.barBtnSelectionTool.Name = "barBtnSelectionTool";
            toolTipItem19.Text = "Marquee Selection";
            superToolTip19.Items.Add(toolTipItem19);
            this.barBtnSelectionTool.SuperTip = superToolTip19;
            // 
            // popupControlContainerSelectionTool
            // 
            this.popupControlContainerSelectionTool.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerSelectionTool.Controls.Add(this.btnFenceSelection);
            this.popupControlContainerSelectionTool.Controls.Add(this.btnLassoSelection);
            this.popupControlContainerSelectionTool.Controls.Add(this.btnCircleSelection);
            this.popupControlContainerSelectionTool.Controls.Add(this.btnRectangleSelection);
            this.popupControlContainerSelectionTool.Location = new System.Drawing.Point(269, 106);
            this.popupControlContainerSelectionTool.Manager = this.barManager1;
            this.popupControlContainerSelectionTool.Name = "popupControlContainerSelectionTool";
            this.popupControlContainerSelectionTool.Size = new System.Drawing.Size(30, 98);
            this.popupControlContainerSelectionTool.TabIndex = 182;
            this.popupControlContainerSelectionTool.Visible = false;
            // 
            // barcbxSelectionBorderStyle
            // 
            this.barcbxSelectionBorderStyle.Caption = "Crossing/Window";
            this.barcbxSelectionBorderStyle.Id = 12;
            this.barcbxSelectionBorderStyle.ImageIndex = 5;
            this.barcbxSelectionBorderStyle.Name = "barcbxSelectionBorderStyle";
            toolTipItem20.Text = "Window/Crossing Selection";
            superToolTip20.Items.Add(toolTipItem20);
            this.barcbxSelectionBorderStyle.SuperTip = superToolTip20;
            // 
            // barUndoRedo
            // 
            this.barUndoRedo.BarName = "UndoRedo Bar";
            this.barUndoRedo.DockCol = 0;
            this.barUndoRedo.DockRow = 0;
            this.barUndoRedo.DockStyle = DevExpress.XtraBars.BarDockStyle.Left;
            this.barUndoRedo.FloatLocation = new System.Drawing.Point(47, 208);
            this.barUndoRedo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnUndo),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnRedo)});
            this.barUndoRedo.Offset = 3;
            this.barUndoRedo.Text = "UndoRedo Bar";
            // 
            // barBtnUndo
            // 
            this.barBtnUndo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnUndo.Caption = "Undo";
            this.barBtnUndo.DropDownControl = this.popupControlContainerUndo;
            this.barBtnUndo.Id = 17;
            this.barBtnUndo.ImageIndex = 6;
            this.barBtnUndo.Name = "barBtnUndo";
            toolTipItem21.Text = "Undo";
            superToolTip21.Items.Add(toolTipItem21);
            this.barBtnUndo.SuperTip = superToolTip21;
            // 
            // popupControlContainerUndo
            // 
            this.popupControlContainerUndo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerUndo.Location = new System.Drawing.Point(115, 296);
            this.popupControlContainerUndo.Manager = this.barManager1;
            this.popupControlContainerUndo.Name = "popupControlContainerUndo";
            this.popupControlContainerUndo.Size = new System.Drawing.Size(44, 53);
            this.popupControlContainerUndo.TabIndex = 171;
            this.popupControlContainerUndo.Visible = false;
            // 
            // barBtnRedo
            // 
            this.barBtnRedo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnRedo.Caption = "Redo";
            this.barBtnRedo.DropDownControl = this.popupControlContainerRedo;
            this.barBtnRedo.Id = 18;
            this.barBtnRedo.ImageIndex = 7;
            this.barBtnRedo.Name = "barBtnRedo";
            toolTipItem22.Text = "Redo";
            superToolTip22.Items.Add(toolTipItem22);
            this.barBtnRedo.SuperTip = superToolTip22;
            // 
            // popupControlContainerRedo
            // 
            this.popupControlContainerRedo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerRedo.Location = new System.Drawing.Point(39, 308);
            this.popupControlContainerRedo.Manager = this.barManager1;
            this.popupControlContainerRedo.Name = "popupControlContainerRedo";
            this.popupControlContainerRedo.Size = new System.Drawing.Size(42, 51);
            this.popupControlContainerRedo.TabIndex = 172;
            this.popupControlContainerRedo.Visible = false;
            // 
            // barRendering
            // 
            this.barRendering.BarName = "Rendering Bar";
            this.barRendering.DockCol = 4;
            this.barRendering.DockRow = 0;
            this.barRendering.DockStyle = DevExpress.XtraBars.BarDockStyle.Left;
            this.barRendering.FloatLocation = new System.Drawing.Point(417, 218);
            this.barRendering.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSolidMesh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnTransparentMesh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSolidGrayMesh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnWireMesh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxToggleSmthHardEdges, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxShowHideTexture),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxBackFaceInGray),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnToggleEdgeColor),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnCullMode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxPreview),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSilhouette),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxHardEdgeObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxAO)});
            this.barRendering.Offset = 1116;
            this.barRendering.Text = "Rendering Bar";
            // 
            // barBtnSolidMesh
            // 
            this.barBtnSolidMesh.Caption = "Solid (double click to affect all)";
            this.barBtnSolidMesh.Id = 19;
            this.barBtnSolidMesh.ImageIndex = 8;
            this.barBtnSolidMesh.Name = "barBtnSolidMesh";
            toolTipItem23.Text = "Solid Mesh";
            superToolTip23.Items.Add(toolTipItem23);
            this.barBtnSolidMesh.SuperTip = superToolTip23;
            // 
            // barBtnTransparentMesh
            // 
            this.barBtnTransparentMesh.Caption = "Transparent (double click to affect all)";
            this.barBtnTransparentMesh.Id = 20;
            this.barBtnTransparentMesh.ImageIndex = 9;
            this.barBtnTransparentMesh.Name = "barBtnTransparentMesh";
            toolTipItem24.Text = "Transparent Mesh";
            superToolTip24.Items.Add(toolTipItem24);
            this.barBtnTransparentMesh.SuperTip = superToolTip24;
            // 
            // barBtnSolidGrayMesh
            // 
            this.barBtnSolidGrayMesh.Caption = "Solid Gray (double click to affect all)";
            this.barBtnSolidGrayMesh.Id = 21;
            this.barBtnSolidGrayMesh.ImageIndex = 10;
            this.barBtnSolidGrayMesh.Name = "barBtnSolidGrayMesh";
            toolTipItem25.Text = "Solid Gray Mesh";
            superToolTip25.Items.Add(toolTipItem25);
            this.barBtnSolidGrayMesh.SuperTip = superToolTip25;
            // 
            // barBtnWireMesh
            // 
            this.barBtnWireMesh.Caption = "Wire (double click to affect all)";
            this.barBtnWireMesh.Id = 22;
            this.barBtnWireMesh.ImageIndex = 11;
            this.barBtnWireMesh.Name = "barBtnWireMesh";
            toolTipItem26.Text = "Wire Mesh";
            superToolTip26.Items.Add(toolTipItem26);
            this.barBtnWireMesh.SuperTip = superToolTip26;
            // 
            // barCbxToggleSmthHardEdges
            // 
            this.barCbxToggleSmthHardEdges.Caption = "Render in Hard Edges";
            this.barCbxToggleSmthHardEdges.Id = 23;
            this.barCbxToggleSmthHardEdges.ImageIndex = 12;
            this.barCbxToggleSmthHardEdges.Name = "barCbxToggleSmthHardEdges";
            toolTipItem27.Text = "Sharp Edges";
            superToolTip27.Items.Add(toolTipItem27);
            this.barCbxToggleSmthHardEdges.SuperTip = superToolTip27;
            // 
            // barCbxShowHideTexture
            // 
            this.barCbxShowHideTexture.Caption = "Show Texture";
            this.barCbxShowHideTexture.Id = 24;
            this.barCbxShowHideTexture.ImageIndex = 13;
            this.barCbxShowHideTexture.Name = "barCbxShowHideTexture";
            toolTipItem28.Text = "Show Texture";
            superToolTip28.Items.Add(toolTipItem28);
            this.barCbxShowHideTexture.SuperTip = superToolTip28;
            // 
            // barCbxBackFaceInGray
            // 
            this.barCbxBackFaceInGray.Caption = "Show Back Faces In Gray";
            this.barCbxBackFaceInGray.Id = 25;
            this.barCbxBackFaceInGray.ImageIndex = 14;
            this.barCbxBackFaceInGray.Name = "barCbxBackFaceInGray";
            toolTipItem29.Text = "Back face In Gray";
            superToolTip29.Items.Add(toolTipItem29);
            this.barCbxBackFaceInGray.SuperTip = superToolTip29;
            // 
            // barBtnToggleEdgeColor
            // 
            this.barBtnToggleEdgeColor.Caption = "Toggle Edge Color";
            this.barBtnToggleEdgeColor.Id = 27;
            this.barBtnToggleEdgeColor.ImageIndex = 15;
            this.barBtnToggleEdgeColor.Name = "barBtnToggleEdgeColor";
            toolTipItem30.Text = "Toggle Edge Color";
            superToolTip30.Items.Add(toolTipItem30);
            this.barBtnToggleEdgeColor.SuperTip = superToolTip30;
            // 
            // barBtnCullMode
            // 
            this.barBtnCullMode.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnCullMode.Caption = "Face Culling";
            this.barBtnCullMode.DropDownControl = this.popupControlContainerCullMode;
            this.barBtnCullMode.Id = 75;
            this.barBtnCullMode.ImageIndex = 17;
            this.barBtnCullMode.Name = "barBtnCullMode";
            toolTipItem31.Text = "Face Culling";
            superToolTip31.Items.Add(toolTipItem31);
            this.barBtnCullMode.SuperTip = superToolTip31;
            // 
            // popupControlContainerCullMode
            // 
            this.popupControlContainerCullMode.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerCullMode.Controls.Add(this.btnModelingCullFront);
            this.popupControlContainerCullMode.Controls.Add(this.btnModelingCullNone);
            this.popupControlContainerCullMode.Controls.Add(this.btnModelingCullBack);
            this.popupControlContainerCullMode.Location = new System.Drawing.Point(314, 106);
            this.popupControlContainerCullMode.Manager = this.barManager1;
            this.popupControlContainerCullMode.Name = "popupControlContainerCullMode";
            this.popupControlContainerCullMode.Size = new System.Drawing.Size(30, 75);
            this.popupControlContainerCullMode.TabIndex = 183;
            this.popupControlContainerCullMode.Visible = false;
            // 
            // barCbxPreview
            // 
            this.barCbxPreview.Caption = "Preview";
            this.barCbxPreview.Id = 76;
            this.barCbxPreview.ImageIndex = 54;
            this.barCbxPreview.Name = "barCbxPreview";
            toolTipItem32.Text = "Preview";
            superToolTip32.Items.Add(toolTipItem32);
            this.barCbxPreview.SuperTip = superToolTip32;
            // 
            // barCbxSilhouette
            // 
            this.barCbxSilhouette.Caption = "Silhouette";
            this.barCbxSilhouette.Id = 77;
            this.barCbxSilhouette.ImageIndex = 55;
            this.barCbxSilhouette.Name = "barCbxSilhouette";
            toolTipItem33.Text = "Silhouette";
            superToolTip33.Items.Add(toolTipItem33);
            this.barCbxSilhouette.SuperTip = superToolTip33;
            // 
            // barCbxHardEdgeObject
            // 
            this.barCbxHardEdgeObject.Caption = "Any Hard Edge Object Selected";
            this.barCbxHardEdgeObject.Id = 78;
            this.barCbxHardEdgeObject.ImageIndex = 56;
            this.barCbxHardEdgeObject.Name = "barCbxHardEdgeObject";
            toolTipItem34.Text = "Any Hard Edge Object Selected";
            superToolTip34.Items.Add(toolTipItem34);
            this.barCbxHardEdgeObject.SuperTip = superToolTip34;
            // 
            // barCbxAO
            // 
            this.barCbxAO.Caption = "AO Enabled";
        }
        #endregion
    }
}
