using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm :FrontOperationForm
    {
         private void InitializeComponentPart3()
        {
            label31.Text = "Startup subdivision level";
            label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudExtrudeThreshold
            // 
            nudExtrudeThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            nudExtrudeThreshold.Location = new System.Drawing.Point(8, 300);
            nudExtrudeThreshold.Maximum = new decimal(new int[] {24,0,0,0});
            nudExtrudeThreshold.Minimum = new decimal(new int[] {3,0,0,0});
            nudExtrudeThreshold.Name = "nudExtrudeThreshold";
            nudExtrudeThreshold.Size = new System.Drawing.Size(68, 20);
            nudExtrudeThreshold.TabIndex = 14;
            toolTip1.SetToolTip(this.nudExtrudeThreshold, "Used to prevent accidental  extrusion. Default: 6");
            nudExtrudeThreshold.Value = new decimal(new int[] {6,0,0,0});
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(79, 302);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(129, 13);
            label28.TabIndex = 13;
            label28.Text = "Extrude threshold in pixels";
            label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudVertexSize
            // 
            nudVertexSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            nudVertexSize.Location = new System.Drawing.Point(8, 9);
            nudVertexSize.Maximum = new decimal(new int[] {24,0,0,0});
            nudVertexSize.Minimum = new decimal(new int[] {1,0,0,0});
            nudVertexSize.Name = "nudVertexSize";
            nudVertexSize.Size = new System.Drawing.Size(68, 20);
            nudVertexSize.TabIndex = 5;
            toolTip1.SetToolTip(this.nudVertexSize, "Default: 4");
            nudVertexSize.Value = new decimal(new int[] {4,0,0,0});
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(80, 11);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(58, 13);
            label17.TabIndex = 4;
            label17.Text = "Vertex size";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudHardEdgeThresholdAngle
            // 
            nudHardEdgeThresholdAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            nudHardEdgeThresholdAngle.Increment = new decimal(new int[] {5,0,0,0});
            nudHardEdgeThresholdAngle.Location = new System.Drawing.Point(8, 277);
            nudHardEdgeThresholdAngle.Maximum = new decimal(new int[] {180,0,0,0});
            nudHardEdgeThresholdAngle.Name = "nudHardEdgeThresholdAngle";
            nudHardEdgeThresholdAngle.Size = new System.Drawing.Size(68, 20);
            nudHardEdgeThresholdAngle.TabIndex = 2;
            toolTip1.SetToolTip(this.nudHardEdgeThresholdAngle, "Used to determine smoothing on new generated geometries by operations like extru" +
                "ding. Default: 35");
            nudHardEdgeThresholdAngle.Value = new decimal(new int[] {35,0,0,0});
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(79, 279);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(201, 13);
            label3.TabIndex = 1;
            label3.Text = "Hard edge threshold angle(Normal Angle)";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxClearViewportLayoutOnNewScene
            // 
            this.cbxClearViewportLayoutOnNewScene.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxClearViewportLayoutOnNewScene.Location = new System.Drawing.Point(275, 22);
            this.cbxClearViewportLayoutOnNewScene.Name = "cbxClearViewportLayoutOnNewScene";
            this.cbxClearViewportLayoutOnNewScene.Size = new System.Drawing.Size(195, 17);
            this.cbxClearViewportLayoutOnNewScene.TabIndex = 169;
            this.cbxClearViewportLayoutOnNewScene.Text = "Clear viewport layout on New Scene";
            this.cbxClearViewportLayoutOnNewScene.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLoadViewportLayoutFromFile
            // 
            this.cbxLoadViewportLayoutFromFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoadViewportLayoutFromFile.Location = new System.Drawing.Point(7, 22);
            this.cbxLoadViewportLayoutFromFile.Name = "cbxLoadViewportLayoutFromFile";
            this.cbxLoadViewportLayoutFromFile.Size = new System.Drawing.Size(160, 17);
            this.cbxLoadViewportLayoutFromFile.TabIndex = 168;
            this.cbxLoadViewportLayoutFromFile.Text = "Load viewport layout from file";
            this.cbxLoadViewportLayoutFromFile.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxUseStylusPressure
            // 
            this.cbxUseStylusPressure.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUseStylusPressure.Location = new System.Drawing.Point(148, 30);
            this.cbxUseStylusPressure.Name = "cbxUseStylusPressure";
            this.cbxUseStylusPressure.Size = new System.Drawing.Size(85, 21);
            this.cbxUseStylusPressure.TabIndex = 167;
            this.cbxUseStylusPressure.Text = "Use stylus pressure on brush tools";
            this.cbxUseStylusPressure.Visible = false;
            this.cbxUseStylusPressure.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLassoIsDefaultSelectionStyle
            // 
            this.cbxLassoIsDefaultSelectionStyle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLassoIsDefaultSelectionStyle.Location = new System.Drawing.Point(7, 22);
            this.cbxLassoIsDefaultSelectionStyle.Name = "cbxLassoIsDefaultSelectionStyle";
            this.cbxLassoIsDefaultSelectionStyle.Size = new System.Drawing.Size(219, 17);
            this.cbxLassoIsDefaultSelectionStyle.TabIndex = 166;
            this.cbxLassoIsDefaultSelectionStyle.Text = "Lasso is default selection style On Startup";
            // 
            // cbxShowFormatOptionsOnImportExport
            // 
            this.cbxShowFormatOptionsOnImportExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShowFormatOptionsOnImportExport.Location = new System.Drawing.Point(7, 63);
            this.cbxShowFormatOptionsOnImportExport.Name = "cbxShowFormatOptionsOnImportExport";
            this.cbxShowFormatOptionsOnImportExport.Size = new System.Drawing.Size(199, 17);
            this.cbxShowFormatOptionsOnImportExport.TabIndex = 165;
            this.cbxShowFormatOptionsOnImportExport.Text = "Show format options on import/export";
            this.cbxShowFormatOptionsOnImportExport.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxLoadSceneWarningMsgDisabled
            // 
            this.cbxLoadSceneWarningMsgDisabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoadSceneWarningMsgDisabled.Location = new System.Drawing.Point(290, 21);
            this.cbxLoadSceneWarningMsgDisabled.Name = "cbxLoadSceneWarningMsgDisabled";
            this.cbxLoadSceneWarningMsgDisabled.Size = new System.Drawing.Size(184, 17);
            this.cbxLoadSceneWarningMsgDisabled.TabIndex = 164;
            this.cbxLoadSceneWarningMsgDisabled.Text = "Load scene warning Msg disabled";
            this.cbxLoadSceneWarningMsgDisabled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxAutoSaveLoad
            // 
            this.cbxAutoSaveLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAutoSaveLoad.Location = new System.Drawing.Point(275, 43);
            this.cbxAutoSaveLoad.Name = "cbxAutoSaveLoad";
            this.cbxAutoSaveLoad.Size = new System.Drawing.Size(217, 17);
            this.cbxAutoSaveLoad.TabIndex = 163;
            this.cbxAutoSaveLoad.Text = "Auto save/load scene on app close/start";
            // 
            // cbxRMBActionCancelEnabled
            // 
            this.cbxRMBActionCancelEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRMBActionCancelEnabled.Location = new System.Drawing.Point(7, 147);
            this.cbxRMBActionCancelEnabled.Name = "cbxRMBActionCancelEnabled";
            this.cbxRMBActionCancelEnabled.Size = new System.Drawing.Size(155, 17);
            this.cbxRMBActionCancelEnabled.TabIndex = 160;
            this.cbxRMBActionCancelEnabled.Text = "RMB action cancel enabled";
            this.cbxRMBActionCancelEnabled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxAllowEdgeLoopRingCollapseOnHighlightedEdge
            // 
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Location = new System.Drawing.Point(148, 51);
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Name = "cbxAllowEdgeLoopRingCollapseOnHighlightedEdge";
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Size = new System.Drawing.Size(85, 23);
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.TabIndex = 159;
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Text = "Allow edge loop collapse on highlighted edge";
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Visible = false;
            this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType
            // 
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Location = new System.Drawing.Point(7, 84);
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Name = "cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType";
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Size = new System.Drawing.Size(297, 17);
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.TabIndex = 85;
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Text = "Allow subobject type hotkey toggle between previous type";
            this.cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxMeshHierarchyModeUIHidden
            // 
            this.cbxMeshHierarchyModeUIHidden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMeshHierarchyModeUIHidden.Location = new System.Drawing.Point(275, 43);
            this.cbxMeshHierarchyModeUIHidden.Name = "cbxMeshHierarchyModeUIHidden";
            this.cbxMeshHierarchyModeUIHidden.Size = new System.Drawing.Size(164, 17);
            this.cbxMeshHierarchyModeUIHidden.TabIndex = 84;
            this.cbxMeshHierarchyModeUIHidden.Text = "Hide mesh and bone mode UI";
            this.cbxMeshHierarchyModeUIHidden.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxRevertToDefaultRadialMenuInEmptySpace
            // 
            this.cbxRevertToDefaultRadialMenuInEmptySpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRevertToDefaultRadialMenuInEmptySpace.Location = new System.Drawing.Point(148, 12);
            this.cbxRevertToDefaultRadialMenuInEmptySpace.Name = "cbxRevertToDefaultRadialMenuInEmptySpace";
            this.cbxRevertToDefaultRadialMenuInEmptySpace.Size = new System.Drawing.Size(66, 20);
            this.cbxRevertToDefaultRadialMenuInEmptySpace.TabIndex = 83;
            this.cbxRevertToDefaultRadialMenuInEmptySpace.Text = "Revert radial menu to default menu In empty space";
            this.cbxRevertToDefaultRadialMenuInEmptySpace.Visible = false;
            // 
            // cbxSwitchObjectCycleSelectionFromMMBToLMB
            // 
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.Location = new System.Drawing.Point(7, 84);
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.Name = "cbxSwitchObjectCycleSelectionFromMMBToLMB";
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.Size = new System.Drawing.Size(264, 17);
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.TabIndex = 82;
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.Text = "Switch object/mesh cycle select from MMB to LMB";
            this.cbxSwitchObjectCycleSelectionFromMMBToLMB.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxSwitchMarqueeSelectThroughFromMMBToLMB
            // 
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.Location = new System.Drawing.Point(527, 599);
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.Name = "cbxSwitchMarqueeSelectThroughFromMMBToLMB";
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.Size = new System.Drawing.Size(132, 21);
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.TabIndex = 16;
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.Text = "Switch marquee select through from MMB to LMB";
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.Visible = false;
            this.cbxSwitchMarqueeSelectThroughFromMMBToLMB.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxSwitchPaintSelectFromMMBToLMB
            // 
            this.cbxSwitchPaintSelectFromMMBToLMB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSwitchPaintSelectFromMMBToLMB.Location = new System.Drawing.Point(7, 43);
            this.cbxSwitchPaintSelectFromMMBToLMB.Name = "cbxSwitchPaintSelectFromMMBToLMB";
            this.cbxSwitchPaintSelectFromMMBToLMB.Size = new System.Drawing.Size(200, 17);
            this.cbxSwitchPaintSelectFromMMBToLMB.TabIndex = 15;
            this.cbxSwitchPaintSelectFromMMBToLMB.Text = "Switch paint select from MMB to LMB";
            this.cbxSwitchPaintSelectFromMMBToLMB.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.rdbSqareMarqueeRightToLeft);
            this.groupBox8.Controls.Add(this.rdbSqareMarqueeLeftToRight);
            this.groupBox8.Controls.Add(this.rdbSqareMarqueeDefault);
            this.groupBox8.Location = new System.Drawing.Point(316, 696);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(276, 102);
            this.groupBox8.TabIndex = 8;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Square Marquee Options";
            // 
            // rdbSqareMarqueeRightToLeft
            // 
            this.rdbSqareMarqueeRightToLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSqareMarqueeRightToLeft.Location = new System.Drawing.Point(10, 68);
            this.rdbSqareMarqueeRightToLeft.Name = "rdbSqareMarqueeRightToLeft";
            this.rdbSqareMarqueeRightToLeft.Size = new System.Drawing.Size(223, 21);
            this.rdbSqareMarqueeRightToLeft.TabIndex = 3;
            this.rdbSqareMarqueeRightToLeft.Text = "RightToLeft: Window Selection";
            this.rdbSqareMarqueeRightToLeft.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbSqareMarqueeLeftToRight
            // 
            this.rdbSqareMarqueeLeftToRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSqareMarqueeLeftToRight.Location = new System.Drawing.Point(10, 46);
            this.rdbSqareMarqueeLeftToRight.Name = "rdbSqareMarqueeLeftToRight";
            this.rdbSqareMarqueeLeftToRight.Size = new System.Drawing.Size(223, 21);
            this.rdbSqareMarqueeLeftToRight.TabIndex = 2;
            this.rdbSqareMarqueeLeftToRight.Text = "LeftToRight: Window Selection";
            this.rdbSqareMarqueeLeftToRight.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbSqareMarqueeDefault
            // 
            this.rdbSqareMarqueeDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSqareMarqueeDefault.Location = new System.Drawing.Point(10, 23);
            this.rdbSqareMarqueeDefault.Name = "rdbSqareMarqueeDefault";
            this.rdbSqareMarqueeDefault.Size = new System.Drawing.Size(124, 21);
            this.rdbSqareMarqueeDefault.TabIndex = 1;
            this.rdbSqareMarqueeDefault.Text = "Default";
            this.rdbSqareMarqueeDefault.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.cbxUseStylusPressure);
            this.groupBox7.Controls.Add(this.rdbCursorUpDownTransformingInvert);
            this.groupBox7.Controls.Add(this.rdbCursorUpDownTransforming);
            this.groupBox7.Controls.Add(this.cbxAllowEdgeLoopRingCollapseOnHighlightedEdge);
            this.groupBox7.Controls.Add(this.rdbCursorLeftRightTransformingInvert);
            this.groupBox7.Controls.Add(this.rdbCursorLeftRightTransforming);
            this.groupBox7.Controls.Add(this.cbxRevertToDefaultRadialMenuInEmptySpace);
            this.groupBox7.Location = new System.Drawing.Point(6, 696);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(295, 102);
            this.groupBox7.TabIndex = 7;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Cursor move transforming style";
            // 
            // rdbCursorUpDownTransformingInvert
            // 
            this.rdbCursorUpDownTransformingInvert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCursorUpDownTransformingInvert.Location = new System.Drawing.Point(10, 76);
            this.rdbCursorUpDownTransformingInvert.Name = "rdbCursorUpDownTransformingInvert";
            this.rdbCursorUpDownTransformingInvert.Size = new System.Drawing.Size(124, 21);
            this.rdbCursorUpDownTransformingInvert.TabIndex = 3;
            this.rdbCursorUpDownTransformingInvert.Text = "Up/Down Invert";
            this.rdbCursorUpDownTransformingInvert.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbCursorUpDownTransforming
            // 
            this.rdbCursorUpDownTransforming.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCursorUpDownTransforming.Location = new System.Drawing.Point(10, 58);
            this.rdbCursorUpDownTransforming.Name = "rdbCursorUpDownTransforming";
            this.rdbCursorUpDownTransforming.Size = new System.Drawing.Size(124, 20);
            this.rdbCursorUpDownTransforming.TabIndex = 2;
            this.rdbCursorUpDownTransforming.Text = "Up/Down";
            this.rdbCursorUpDownTransforming.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbCursorLeftRightTransformingInvert
            // 
            this.rdbCursorLeftRightTransformingInvert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCursorLeftRightTransformingInvert.Location = new System.Drawing.Point(10, 39);
            this.rdbCursorLeftRightTransformingInvert.Name = "rdbCursorLeftRightTransformingInvert";
            this.rdbCursorLeftRightTransformingInvert.Size = new System.Drawing.Size(124, 21);
            this.rdbCursorLeftRightTransformingInvert.TabIndex = 1;
            this.rdbCursorLeftRightTransformingInvert.Text = "Left/Right Invert";
            this.rdbCursorLeftRightTransformingInvert.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // rdbCursorLeftRightTransforming
            // 
            this.rdbCursorLeftRightTransforming.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCursorLeftRightTransforming.Location = new System.Drawing.Point(10, 21);
            this.rdbCursorLeftRightTransforming.Name = "rdbCursorLeftRightTransforming";
            this.rdbCursorLeftRightTransforming.Size = new System.Drawing.Size(124, 21);
            this.rdbCursorLeftRightTransforming.TabIndex = 0;
            this.rdbCursorLeftRightTransforming.Text = "Left/Right";
            this.rdbCursorLeftRightTransforming.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxOrthographicRotationLocked
            // 
            this.cbxOrthographicRotationLocked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOrthographicRotationLocked.Location = new System.Drawing.Point(218, 22);
            this.cbxOrthographicRotationLocked.Name = "cbxOrthographicRotationLocked";
            this.cbxOrthographicRotationLocked.Size = new System.Drawing.Size(233, 17);
            this.cbxOrthographicRotationLocked.TabIndex = 3;
            this.cbxOrthographicRotationLocked.Text = "Directional orthographic view rotation locked";
            this.cbxOrthographicRotationLocked.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxSubdivisionSmoothing
            // 
            this.cbxSubdivisionSmoothing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSubdivisionSmoothing.Location = new System.Drawing.Point(7, 22);
            this.cbxSubdivisionSmoothing.Name = "cbxSubdivisionSmoothing";
            this.cbxSubdivisionSmoothing.Size = new System.Drawing.Size(224, 17);
            this.cbxSubdivisionSmoothing.TabIndex = 0;
            this.cbxSubdivisionSmoothing.Text = "Subdivision smoothing same as base mesh";
            this.cbxSubdivisionSmoothing.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // lblTransformationValueDisplayColor
            // 
            this.lblTransformationValueDisplayColor.AllowDrop = true;
            this.lblTransformationValueDisplayColor.BackColor = System.Drawing.Color.Green;
            this.lblTransformationValueDisplayColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTransformationValueDisplayColor.Location = new System.Drawing.Point(125, 52);
            this.lblTransformationValueDisplayColor.Name = "lblTransformationValueDisplayColor";
            this.lblTransformationValueDisplayColor.Size = new System.Drawing.Size(38, 18);
            this.lblTransformationValueDisplayColor.TabIndex = 76;
            this.lblTransformationValueDisplayColor.Click += new System.EventHandler(this.lblViewportColor_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {menuItem1,
            menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuExport,
            this.mnuImport});
            this.menuItem1.Text = "File";
            this.menuItem1.Visible = false;
            // 
            // mnuExport
            // 
            this.mnuExport.Index = 0;
            this.mnuExport.Text = "Export";
            // 
            // mnuImport
            // 
            this.mnuImport.Index = 1;
            this.mnuImport.Text = "Import";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuPortableUserSettingFolderEnabled,
            this.mnuIsUserSettingFolderInAppStartupFolder,
            this.menuItem3,
            this.mnuRestorePreviousSettings});
            this.menuItem2.Text = "Special Options";
            // 
            // mnuPortableUserSettingFolderEnabled
            // 
            this.mnuPortableUserSettingFolderEnabled.Index = 0;
            this.mnuPortableUserSettingFolderEnabled.Text = "\"NVil Portable User Settings\" folder search enabled";
            this.mnuPortableUserSettingFolderEnabled.Click += new System.EventHandler(this.mnuPortableUserSettingFolderEnabled_Click);
            // 
            // mnuIsUserSettingFolderInAppStartupFolder
            // 
            this.mnuIsUserSettingFolderInAppStartupFolder.Index = 1;
            this.mnuIsUserSettingFolderInAppStartupFolder.Text = "\"User Settings\" folder in application folder";
            this.mnuIsUserSettingFolderInAppStartupFolder.Click += new System.EventHandler(this.mnuIsUserSettingFolderInAppStartupFolder_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            this.menuItem3.Visible = false;
            // 
            // mnuRestorePreviousSettings
            // 
            this.mnuRestorePreviousSettings.Index = 3;
            this.mnuRestorePreviousSettings.Text = "Restore Previous Settings";
            this.mnuRestorePreviousSettings.Visible = false;
            this.mnuRestorePreviousSettings.Click += new System.EventHandler(this.mnuRestorePreviousSettings_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.panelParentOpacityRadialMenu);
            this.groupBox6.Controls.Add(this.nudOpacityRadialMenu);
            this.groupBox6.Controls.Add(this.label68);
            this.groupBox6.Controls.Add(this.btnResetRadialMenuColor);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Controls.Add(this.lblRadialMenuForeColor2);
            this.groupBox6.Controls.Add(this.label16);
            this.groupBox6.Controls.Add(this.lblRadialMenuForeColor1);
            this.groupBox6.Controls.Add(this.label20);
            this.groupBox6.Controls.Add(this.lblRadialMenuBackColor2);
            this.groupBox6.Controls.Add(this.label22);
            this.groupBox6.Controls.Add(this.lblRadialMenuBackColor1);
            this.groupBox6.Location = new System.Drawing.Point(212, 298);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(173, 189);
            this.groupBox6.TabIndex = 7;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Radial Menu Colors";
            // 
            // panelParentOpacityRadialMenu
            // 
            this.panelParentOpacityRadialMenu.BackColor = System.Drawing.Color.Gray;
            this.panelParentOpacityRadialMenu.BorderStyle = BorderStyle.FixedSingle;
            this.panelParentOpacityRadialMenu.Controls.Add(this.panelChildOpacityRadialMenu);
            this.panelParentOpacityRadialMenu.Location = new System.Drawing.Point(13, 164);
            this.panelParentOpacityRadialMenu.Name = "panelParentOpacityRadialMenu";
            this.panelParentOpacityRadialMenu.Size = new System.Drawing.Size(150, 17);
            this.panelParentOpacityRadialMenu.TabIndex =157;
            // 
            // panelChildOpacityRadialMenu
            // 
            this.panelChildOpacityRadialMenu.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildOpacityRadialMenu.Location = new System.Drawing.Point(0, 0);
            this.panelChildOpacityRadialMenu.Name = "panelChildOpacityRadialMenu";
            this.panelChildOpacityRadialMenu.Size = new System.Drawing.Size(29, 17);
            this.panelChildOpacityRadialMenu.TabIndex = 6;
            // 
            // nudOpacityRadialMenu
            // 
            this.nudOpacityRadialMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudOpacityRadialMenu.DecimalPlaces = 2;
            this.nudOpacityRadialMenu.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudOpacityRadialMenu.Location = new System.Drawing.Point(103, 136);
            this.nudOpacityRadialMenu.Maximum = new decimal(new int[] {1,0,0,0});
            this.nudOpacityRadialMenu.Name = "nudOpacityRadialMenu";
            this.nudOpacityRadialMenu.Size = new System.Drawing.Size(60, 20);
            this.nudOpacityRadialMenu.TabIndex = 156;
            this.nudOpacityRadialMenu.Value = new decimal(new int[] {1,0,0,0});
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(10, 137);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(43, 13);
            this.label68.TabIndex = 155;
            this.label68.Text = "Opacity";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnResetRadialMenuColor
            // 
            this.btnResetRadialMenuColor.Location = new System.Drawing.Point(53, 103);
            this.btnResetRadialMenuColor.Name = "btnResetRadialMenuColor";
            this.btnResetRadialMenuColor.Size = new System.Drawing.Size(63, 25);
            this.btnResetRadialMenuColor.TabIndex = 69;
            this.btnResetRadialMenuColor.Text = "Font";
            this.btnResetRadialMenuColor.Click += new System.EventHandler(this.btnResetRadialMenuColor_Click);
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(10, 76);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(96, 19);
            this.label13.TabIndex = 65;
            this.label13.Text = "Fore Color2";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRadialMenuForeColor2
            // 
            this.lblRadialMenuForeColor2.AllowDrop = true;
            this.lblRadialMenuForeColor2.BackColor = System.Drawing.Color.Green;
            this.lblRadialMenuForeColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRadialMenuForeColor2.Location = new System.Drawing.Point(125, 76);
            this.lblRadialMenuForeColor2.Name = "lblRadialMenuForeColor2";
            this.lblRadialMenuForeColor2.Size = new System.Drawing.Size(38, 18);
            this.lblRadialMenuForeColor2.TabIndex = 66;
            this.lblRadialMenuForeColor2.Click += new System.EventHandler(this.lblRadialMenuForeColor2_Click);
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(10, 58);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(96, 18);
            this.label16.TabIndex = 63;
            this.label16.Text = "Fore Color1";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRadialMenuForeColor1
            // 
            this.lblRadialMenuForeColor1.AllowDrop = true;
            this.lblRadialMenuForeColor1.BackColor = System.Drawing.Color.Green;
            this.lblRadialMenuForeColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRadialMenuForeColor1.Location = new System.Drawing.Point(125, 58);
            this.lblRadialMenuForeColor1.Name = "lblRadialMenuForeColor1";
            this.lblRadialMenuForeColor1.Size = new System.Drawing.Size(38, 18);
            this.lblRadialMenuForeColor1.TabIndex = 64;
            this.lblRadialMenuForeColor1.Click += new System.EventHandler(this.lblRadialMenuForeColor2_Click);
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(10, 39);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(96, 19);
            this.label20.TabIndex = 59;
            this.label20.Text = "Back Color2";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRadialMenuBackColor2
            // 
            this.lblRadialMenuBackColor2.AllowDrop = true;
            this.lblRadialMenuBackColor2.BackColor = System.Drawing.Color.Green;
            this.lblRadialMenuBackColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRadialMenuBackColor2.Location = new System.Drawing.Point(125, 39);
            this.lblRadialMenuBackColor2.Name = "lblRadialMenuBackColor2";
            this.lblRadialMenuBackColor2.Size = new System.Drawing.Size(38, 18);
            this.lblRadialMenuBackColor2.TabIndex = 60;
            this.lblRadialMenuBackColor2.Click += new System.EventHandler(this.lblRadialMenuForeColor2_Click);
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(10, 21);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(96, 18);
            this.label22.TabIndex = 57;
            this.label22.Text = "Back Color1";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRadialMenuBackColor1
            // 
            this.lblRadialMenuBackColor1.AllowDrop = true;
            this.lblRadialMenuBackColor1.BackColor = System.Drawing.Color.Green;
            this.lblRadialMenuBackColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRadialMenuBackColor1.Location = new System.Drawing.Point(125, 21);
            this.lblRadialMenuBackColor1.Name = "lblRadialMenuBackColor1";
            this.lblRadialMenuBackColor1.Size = new System.Drawing.Size(38, 18);
            this.lblRadialMenuBackColor1.TabIndex = 58;
            this.lblRadialMenuBackColor1.Click += new System.EventHandler(this.lblRadialMenuForeColor2_Click);
            // 
            // nudFloorGridMajorSegs
            // 
            this.nudFloorGridMajorSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFloorGridMajorSegs.Location = new System.Drawing.Point(96, 90);
            this.nudFloorGridMajorSegs.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudFloorGridMajorSegs.Name = "nudFloorGridMajorSegs";
            this.nudFloorGridMajorSegs.Size = new System.Drawing.Size(67, 20);
            this.nudFloorGridMajorSegs.TabIndex = 70;
            toolTip1.SetToolTip(this.nudFloorGridMajorSegs, "Default: 4");
            nudFloorGridMajorSegs.Value = new decimal(new int[] {5,0,0,0});
            // 
            // nudFloorGridMinorSegs
            // 
            this.nudFloorGridMinorSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFloorGridMinorSegs.Location = new System.Drawing.Point(96, 114);
            this.nudFloorGridMinorSegs.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudFloorGridMinorSegs.Name = "nudFloorGridMinorSegs";
            this.nudFloorGridMinorSegs.Size = new System.Drawing.Size(67, 20);
            this.nudFloorGridMinorSegs.TabIndex = 72;
            toolTip1.SetToolTip(this.nudFloorGridMinorSegs, "Default: 10");
            this.nudFloorGridMinorSegs.Value = new decimal(new int[] {10,0,0,0});
            // 
            // nudViewGridSegs
            // 
            this.nudViewGridSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudViewGridSegs.Location = new System.Drawing.Point(96, 114);
            this.nudViewGridSegs.Maximum = new decimal(new int[] {1000,0,0,0});
            this.nudViewGridSegs.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudViewGridSegs.Name = "nudViewGridSegs";
            this.nudViewGridSegs.Size = new System.Drawing.Size(67, 20);
            this.nudViewGridSegs.TabIndex = 74;
            toolTip1.SetToolTip(this.nudViewGridSegs, "Default: 10");
            this.nudViewGridSegs.Value = new decimal(new int[] {10,0,0,0});
            // 
            // nudWorkplaneGridMinorSegs
            // 
            this.nudWorkplaneGridMinorSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudWorkplaneGridMinorSegs.Location = new System.Drawing.Point(96, 114);
            this.nudWorkplaneGridMinorSegs.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudWorkplaneGridMinorSegs.Name = "nudWorkplaneGridMinorSegs";
            this.nudWorkplaneGridMinorSegs.Size = new System.Drawing.Size(67, 20);
            this.nudWorkplaneGridMinorSegs.TabIndex = 72;
            toolTip1.SetToolTip(this.nudWorkplaneGridMinorSegs, "Default: 10");
            this.nudWorkplaneGridMinorSegs.Value = new decimal(new int[] {10,0,0,0});
            // 
            // nudWorkplaneGridMajorSegs
            // 
            this.nudWorkplaneGridMajorSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudWorkplaneGridMajorSegs.Location = new System.Drawing.Point(96, 90);
            this.nudWorkplaneGridMajorSegs.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudWorkplaneGridMajorSegs.Name = "nudWorkplaneGridMajorSegs";
            this.nudWorkplaneGridMajorSegs.Size = new System.Drawing.Size(67, 20);
            this.nudWorkplaneGridMajorSegs.TabIndex = 70;
            toolTip1.SetToolTip(this.nudWorkplaneGridMajorSegs, "Default: 4");
            this.nudWorkplaneGridMajorSegs.Value = new decimal(new int[] {5,0,0,0});
            // 
            // nudNearPlaneScale
            // 
            nudNearPlaneScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            nudNearPlaneScale.DecimalPlaces = 3;
            nudNearPlaneScale.Increment = new decimal(new int[] {1,0,0,65536});
            nudNearPlaneScale.Location = new System.Drawing.Point(150, 29);
            nudNearPlaneScale.Maximum = new decimal(new int[] {1,0,0,0});
            nudNearPlaneScale.Minimum = new decimal(new int[] {1,0,0,196608});
            nudNearPlaneScale.Name = "nudNearPlaneScale";
            nudNearPlaneScale.Size = new System.Drawing.Size(67, 20);
            nudNearPlaneScale.TabIndex = 160;
            toolTip1.SetToolTip(this.nudNearPlaneScale, "Default: 3");
            nudNearPlaneScale.Value = new decimal(new int[] {1,0,0,65536});
            // 
            // nudFarPlaneScale
            // 
            nudFarPlaneScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            nudFarPlaneScale.Increment = new decimal(new int[] {10,0,0,0});
            nudFarPlaneScale.Location = new System.Drawing.Point(422, 29);
            nudFarPlaneScale.Maximum = new decimal(new int[] {10000,0,0,0});
            nudFarPlaneScale.Minimum = new decimal(new int[] {1,0,0,0});
            nudFarPlaneScale.Name = "nudFarPlaneScale";
            nudFarPlaneScale.Size = new System.Drawing.Size(68, 20);
            nudFarPlaneScale.TabIndex = 162;
            toolTip1.SetToolTip(this.nudFarPlaneScale, "Default: 3");
            nudFarPlaneScale.Value = new decimal(new int[] {100,0,0,0});
            // 
            // nudPivotManipulatorSize
            // 
            this.nudPivotManipulatorSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudPivotManipulatorSize.Location = new System.Drawing.Point(8, 223);
            this.nudPivotManipulatorSize.Maximum = new decimal(new int[] {1000,0,0,0});
            this.nudPivotManipulatorSize.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudPivotManipulatorSize.Name = "nudPivotManipulatorSize";
            this.nudPivotManipulatorSize.Size = new System.Drawing.Size(68, 20);
            this.nudPivotManipulatorSize.TabIndex = 195;
            toolTip1.SetToolTip(this.nudPivotManipulatorSize, "Default: 64");
            this.nudPivotManipulatorSize.Value = new decimal(new int[] {64,0,0,0});
            // 
            // nudHierarchArrowSize
            // 
            this.nudHierarchArrowSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHierarchArrowSize.Location = new System.Drawing.Point(322, 354);
            this.nudHierarchArrowSize.Maximum = new decimal(new int[] {32,0,0,0});
            this.nudHierarchArrowSize.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudHierarchArrowSize.Name = "nudHierarchArrowSize";
            this.nudHierarchArrowSize.Size = new System.Drawing.Size(68, 20);
            this.nudHierarchArrowSize.TabIndex = 197;
            toolTip1.SetToolTip(this.nudHierarchArrowSize, "Default:  16");
            this.nudHierarchArrowSize.Value = new decimal(new int[] {16,0,0,0});
            // 
            // nudGridAxisWidth
            // 
            this.nudGridAxisWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudGridAxisWidth.Location = new System.Drawing.Point(8, 377);
            this.nudGridAxisWidth.Maximum = new decimal(new int[] {8,0,0,0});
            this.nudGridAxisWidth.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudGridAxisWidth.Name = "nudGridAxisWidth";
            this.nudGridAxisWidth.Size = new System.Drawing.Size(68, 20);
            this.nudGridAxisWidth.TabIndex = 199;
            toolTip1.SetToolTip(this.nudGridAxisWidth, "Default: 2");
            this.nudGridAxisWidth.Value = new decimal(new int[] {2,0,0,0});
            // 
            // nudCurveSelectionWidth
            // 
            this.nudCurveSelectionWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudCurveSelectionWidth.Location = new System.Drawing.Point(8, 32);
            this.nudCurveSelectionWidth.Maximum = new decimal(new int[] {8,0,0,0});
            this.nudCurveSelectionWidth.Minimum = new decimal(new int[] {2,0,0,0});
            this.nudCurveSelectionWidth.Name = "nudCurveSelectionWidth";
            this.nudCurveSelectionWidth.Size = new System.Drawing.Size(68, 20);
            this.nudCurveSelectionWidth.TabIndex = 205;
            toolTip1.SetToolTip(this.nudCurveSelectionWidth, "Default: 2");
            this.nudCurveSelectionWidth.Value = new decimal(new int[] {2,0,0,0});
            // 
            // nudFileSnapShotSize
            // 
            this.nudFileSnapShotSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudFileSnapShotSize.Location = new System.Drawing.Point(322, 377);
            this.nudFileSnapShotSize.Maximum = new decimal(new int[] {5000,0,0,0});
            this.nudFileSnapShotSize.Minimum = new decimal(new int[] {64,0,0,0});
            this.nudFileSnapShotSize.Name = "nudFileSnapShotSize";
            this.nudFileSnapShotSize.Size = new System.Drawing.Size(68, 20);
            this.nudFileSnapShotSize.TabIndex = 207;
            toolTip1.SetToolTip(this.nudFileSnapShotSize, "Default: 256");
            this.nudFileSnapShotSize.Value = new decimal(new int[] {256,0,0,0});
            // 
            // nudDrawMeshMaskSize
            // 
            this.nudDrawMeshMaskSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudDrawMeshMaskSize.Location = new System.Drawing.Point(41, 939);
            this.nudDrawMeshMaskSize.Maximum = new decimal(new int[] {1024,0,0,0});
            this.nudDrawMeshMaskSize.Minimum = new decimal(new int[] {4,0,0,0});
            this.nudDrawMeshMaskSize.Name = "nudDrawMeshMaskSize";
            this.nudDrawMeshMaskSize.Size = new System.Drawing.Size(67, 20);
            this.nudDrawMeshMaskSize.TabIndex = 211;
            toolTip1.SetToolTip(this.nudDrawMeshMaskSize, "Default: 128");
            this.nudDrawMeshMaskSize.Value = new decimal(new int[] {8,0,0,0});
            this.nudDrawMeshMaskSize.Visible = false;
            // 
            // nudCubeMapResolution
            // 
            this.nudCubeMapResolution.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudCubeMapResolution.Location = new System.Drawing.Point(322, 400);
            this.nudCubeMapResolution.Maximum = new decimal(new int[] {5000,0,0,0});
            this.nudCubeMapResolution.Minimum = new decimal(new int[] {64,0,0,0});
            this.nudCubeMapResolution.Name = "nudCubeMapResolution";
            this.nudCubeMapResolution.Size = new System.Drawing.Size(68, 20);
            this.nudCubeMapResolution.TabIndex = 213;
            toolTip1.SetToolTip(this.nudCubeMapResolution, "Default: 256");
            this.nudCubeMapResolution.Value = new decimal(new int[] {256,0,0,0});
            // 
            // nudEyeViewAngle2
            // 
            this.nudEyeViewAngle2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEyeViewAngle2.Location = new System.Drawing.Point(62, 185);
            this.nudEyeViewAngle2.Maximum = new decimal(new int[] {179,0,0,0});
            this.nudEyeViewAngle2.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEyeViewAngle2.Name = "nudEyeViewAngle2";
            this.nudEyeViewAngle2.Size = new System.Drawing.Size(68, 20);
            this.nudEyeViewAngle2.TabIndex = 168;
            toolTip1.SetToolTip(this.nudEyeViewAngle2, "Default: 3");
            this.nudEyeViewAngle2.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudEyeViewAngle3
            // 
            this.nudEyeViewAngle3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEyeViewAngle3.Location = new System.Drawing.Point(62, 183);
            this.nudEyeViewAngle3.Maximum = new decimal(new int[] {179,0,0,0});
            this.nudEyeViewAngle3.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEyeViewAngle3.Name = "nudEyeViewAngle3";
            this.nudEyeViewAngle3.Size = new System.Drawing.Size(68, 20);
            this.nudEyeViewAngle3.TabIndex = 170;
            toolTip1.SetToolTip(this.nudEyeViewAngle3, "Default: 3");
            this.nudEyeViewAngle3.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudEyeViewAngle1
            // 
            this.nudEyeViewAngle1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEyeViewAngle1.Location = new System.Drawing.Point(62, 185);
            this.nudEyeViewAngle1.Maximum = new decimal(new int[] {179,0,0,0});
            this.nudEyeViewAngle1.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEyeViewAngle1.Name = "nudEyeViewAngle1";
            this.nudEyeViewAngle1.Size = new System.Drawing.Size(68, 20);
            this.nudEyeViewAngle1.TabIndex = 170;
            toolTip1.SetToolTip(this.nudEyeViewAngle1, "Default: 3");
            this.nudEyeViewAngle1.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudEyeViewAngle0
            // 
            this.nudEyeViewAngle0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEyeViewAngle0.Location = new System.Drawing.Point(62, 185);
            this.nudEyeViewAngle0.Maximum = new decimal(new int[] {179,0,0,0});
            this.nudEyeViewAngle0.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEyeViewAngle0.Name = "nudEyeViewAngle0";
            this.nudEyeViewAngle0.Size = new System.Drawing.Size(68, 20);
            this.nudEyeViewAngle0.TabIndex = 170;
            toolTip1.SetToolTip(this.nudEyeViewAngle0, "Default: 3");
            this.nudEyeViewAngle0.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudManipulatorSizeDefault
            // 
            this.nudManipulatorSizeDefault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudManipulatorSizeDefault.Location = new System.Drawing.Point(8, 200);
            this.nudManipulatorSizeDefault.Maximum = new decimal(new int[] {1000,0,0,0});
            this.nudManipulatorSizeDefault.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudManipulatorSizeDefault.Name = "nudManipulatorSizeDefault";
            this.nudManipulatorSizeDefault.Size = new System.Drawing.Size(68, 20);
            this.nudManipulatorSizeDefault.TabIndex = 215;
            toolTip1.SetToolTip(this.nudManipulatorSizeDefault, "Default: 128");
            this.nudManipulatorSizeDefault.Value = new decimal(new int[] {128,0,0,0});
            // 
            // nudEdgeWidthSelectedMesh
            // 
            this.nudEdgeWidthSelectedMesh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEdgeWidthSelectedMesh.Location = new System.Drawing.Point(8, 101);
            this.nudEdgeWidthSelectedMesh.Maximum = new decimal(new int[] {16,0,0,0});
            this.nudEdgeWidthSelectedMesh.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEdgeWidthSelectedMesh.Name = "nudEdgeWidthSelectedMesh";
            this.nudEdgeWidthSelectedMesh.Size = new System.Drawing.Size(68, 20);
            this.nudEdgeWidthSelectedMesh.TabIndex = 217;
            toolTip1.SetToolTip(this.nudEdgeWidthSelectedMesh, "Default: 1");
            this.nudEdgeWidthSelectedMesh.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudEdgeWidthUnselectedMesh
            // 
            this.nudEdgeWidthUnselectedMesh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEdgeWidthUnselectedMesh.Location = new System.Drawing.Point(322, 78);
            this.nudEdgeWidthUnselectedMesh.Maximum = new decimal(new int[] {8,0,0,0});
            this.nudEdgeWidthUnselectedMesh.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudEdgeWidthUnselectedMesh.Name = "nudEdgeWidthUnselectedMesh";
            this.nudEdgeWidthUnselectedMesh.Size = new System.Drawing.Size(68, 20);
            this.nudEdgeWidthUnselectedMesh.TabIndex = 219;
            toolTip1.SetToolTip(this.nudEdgeWidthUnselectedMesh, "Default: 1");
            this.nudEdgeWidthUnselectedMesh.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudCurveUnselectionWidth
            // 
            this.nudCurveUnselectionWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudCurveUnselectionWidth.Location = new System.Drawing.Point(322, 32);
            this.nudCurveUnselectionWidth.Maximum = new decimal(new int[] {8,0,0,0});
            this.nudCurveUnselectionWidth.Minimum = new decimal(new int[] {1,0,0,0});
            this.nudCurveUnselectionWidth.Name = "nudCurveUnselectionWidth";
            this.nudCurveUnselectionWidth.Size = new System.Drawing.Size(68, 20);
            this.nudCurveUnselectionWidth.TabIndex = 225;
            toolTip1.SetToolTip(this.nudCurveUnselectionWidth, "Default: 1");
            this.nudCurveUnselectionWidth.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudEdgeWidthOneMinEdgeNumber
            // 
            this.nudEdgeWidthOneMinEdgeNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudEdgeWidthOneMinEdgeNumber.Location = new System.Drawing.Point(8, 124);
            this.nudEdgeWidthOneMinEdgeNumber.Maximum = new decimal(new int[] {100000000,0,0,0});
            this.nudEdgeWidthOneMinEdgeNumber.Name = "nudEdgeWidthOneMinEdgeNumber";
            this.nudEdgeWidthOneMinEdgeNumber.Size = new System.Drawing.Size(68, 20);
            this.nudEdgeWidthOneMinEdgeNumber.TabIndex = 221;
            toolTip1.SetToolTip(this.nudEdgeWidthOneMinEdgeNumber, "Default: 100000");
            this.nudEdgeWidthOneMinEdgeNumber.Value = new decimal(new int[] {100000,0,0,0});
            // 
            // nudStreamLineMBEventTiming
            // 
            this.nudStreamLineMBEventTiming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudStreamLineMBEventTiming.DecimalPlaces = 2;
            this.nudStreamLineMBEventTiming.Increment = new decimal(new int[] {1,0,0,131072});
            this.nudStreamLineMBEventTiming.Location = new System.Drawing.Point(322, 431);
            this.nudStreamLineMBEventTiming.Maximum = new decimal(new int[] {1,0,0,0});
            this.nudStreamLineMBEventTiming.Name = "nudStreamLineMBEventTiming";
            this.nudStreamLineMBEventTiming.Size = new System.Drawing.Size(68, 20);
            this.nudStreamLineMBEventTiming.TabIndex = 193;
            toolTip1.SetToolTip(this.nudStreamLineMBEventTiming, "Default: 0");
            // 
            // cbxMultiThreadingDisabled
            // 
            this.cbxMultiThreadingDisabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiThreadingDisabled.Location = new System.Drawing.Point(7, 63);
            this.cbxMultiThreadingDisabled.Name = "cbxMultiThreadingDisabled";
            this.cbxMultiThreadingDisabled.Size = new System.Drawing.Size(140, 17);
            this.cbxMultiThreadingDisabled.TabIndex = 197;
            this.cbxMultiThreadingDisabled.Text = "Multi Threading Disabled";
            toolTip1.SetToolTip(this.cbxMultiThreadingDisabled, "Stop using pc multi cores. Multi threading may downgrade performance in Linux/Win" +
                    "e system.");
            this.cbxMultiThreadingDisabled.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // nudToolbarScale
            // 
            this.nudToolbarScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudToolbarScale.DecimalPlaces = 1;
            this.nudToolbarScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudToolbarScale.Location = new System.Drawing.Point(310, 48);
            this.nudToolbarScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudToolbarScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudToolbarScale.Name = "nudToolbarScale";
            this.nudToolbarScale.Size = new System.Drawing.Size(68, 20);
            this.nudToolbarScale.TabIndex = 247;
            toolTip1.SetToolTip(this.nudToolbarScale, "Default: 1");
            this.nudToolbarScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudOverallScale
            // 
            this.nudOverallScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudOverallScale.DecimalPlaces = 2;
            this.nudOverallScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudOverallScale.Location = new System.Drawing.Point(12, 12);
            this.nudOverallScale.Maximum = new decimal(new int[] {4,0,0,0});
            this.nudOverallScale.Minimum = new decimal(new int[] {8,0,0,65536});
            this.nudOverallScale.Name = "nudOverallScale";
            this.nudOverallScale.Size = new System.Drawing.Size(68, 20);
            this.nudOverallScale.TabIndex = 245;
            toolTip1.SetToolTip(this.nudOverallScale, "Default: 1");
            this.nudOverallScale.Value = new decimal(new int[] {1,0,0,0});
            this.nudOverallScale.ValueChanged += new System.EventHandler(this.nudOverallScale_ValueChanged);
            // 
            // nudViewPortBtnScale
            // 
            this.nudViewPortBtnScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudViewPortBtnScale.DecimalPlaces = 1;
            this.nudViewPortBtnScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudViewPortBtnScale.Location = new System.Drawing.Point(310, 94);
            this.nudViewPortBtnScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudViewPortBtnScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudViewPortBtnScale.Name = "nudViewPortBtnScale";
            this.nudViewPortBtnScale.Size = new System.Drawing.Size(68, 20);
            this.nudViewPortBtnScale.TabIndex = 243;
            toolTip1.SetToolTip(this.nudViewPortBtnScale, "Program needs to restart for correct GUI layout if this value is changed.  Defaul" +
                    "t: 1.0");
            this.nudViewPortBtnScale.Value = new decimal(new int[] {10,0,0,65536});
            // 
            // label162
            // 
            this.label162.Location = new System.Drawing.Point(381, 96);
            this.label162.Name = "label162";
            this.label162.Size = new System.Drawing.Size(109, 13);
            this.label162.TabIndex = 242;
            this.label162.Text = "Viewport button scale";
            this.label162.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label162, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // nudRadialMenuItemGap
            // 
            this.nudRadialMenuItemGap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRadialMenuItemGap.Location = new System.Drawing.Point(310, 154);
            this.nudRadialMenuItemGap.Maximum = new decimal(new int[] {24,0,0,0});
            this.nudRadialMenuItemGap.Name = "nudRadialMenuItemGap";
            this.nudRadialMenuItemGap.Size = new System.Drawing.Size(68, 20);
            this.nudRadialMenuItemGap.TabIndex = 241;
            toolTip1.SetToolTip(this.nudRadialMenuItemGap, "Default: 1");
            this.nudRadialMenuItemGap.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudSmartTipsScale
            // 
            this.nudSmartTipsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSmartTipsScale.DecimalPlaces = 2;
            this.nudSmartTipsScale.Increment = new decimal(new int[] {2,0,0,131072});
            this.nudSmartTipsScale.Location = new System.Drawing.Point(12, 71);
            this.nudSmartTipsScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudSmartTipsScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudSmartTipsScale.Name = "nudSmartTipsScale";
            this.nudSmartTipsScale.Size = new System.Drawing.Size(68, 20);
            this.nudSmartTipsScale.TabIndex = 239;
            toolTip1.SetToolTip(this.nudSmartTipsScale, "Default: 1");
            this.nudSmartTipsScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudRadialMenuScale
            // 
            this.nudRadialMenuScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRadialMenuScale.DecimalPlaces = 2;
            this.nudRadialMenuScale.Increment = new decimal(new int[] {2,0,0,131072});
            this.nudRadialMenuScale.Location = new System.Drawing.Point(310, 177);
            this.nudRadialMenuScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudRadialMenuScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudRadialMenuScale.Name = "nudRadialMenuScale";
            this.nudRadialMenuScale.Size = new System.Drawing.Size(68, 20);
            this.nudRadialMenuScale.TabIndex = 237;
            toolTip1.SetToolTip(this.nudRadialMenuScale, "Default: 1");
            this.nudRadialMenuScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudViewPortFontScale
            // 
            this.nudViewPortFontScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudViewPortFontScale.DecimalPlaces = 1;
            this.nudViewPortFontScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudViewPortFontScale.Location = new System.Drawing.Point(12, 48);
            this.nudViewPortFontScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudViewPortFontScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudViewPortFontScale.Name = "nudViewPortFontScale";
            this.nudViewPortFontScale.Size = new System.Drawing.Size(68, 20);
            this.nudViewPortFontScale.TabIndex = 235;
            toolTip1.SetToolTip(this.nudViewPortFontScale, "Default: 1");
            this.nudViewPortFontScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudSmartTipsFontScale
            // 
            this.nudSmartTipsFontScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSmartTipsFontScale.DecimalPlaces = 2;
            this.nudSmartTipsFontScale.Increment = new decimal(new int[] {2,0,0,131072});
            this.nudSmartTipsFontScale.Location = new System.Drawing.Point(12, 94);
            this.nudSmartTipsFontScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudSmartTipsFontScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudSmartTipsFontScale.Name = "nudSmartTipsFontScale";
            this.nudSmartTipsFontScale.Size = new System.Drawing.Size(68, 20);
            this.nudSmartTipsFontScale.TabIndex = 233;
            toolTip1.SetToolTip(this.nudSmartTipsFontScale, "Default: 1");
            this.nudSmartTipsFontScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // nudRadialMenuFontScale
            // 
            this.nudRadialMenuFontScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRadialMenuFontScale.DecimalPlaces = 2;
            this.nudRadialMenuFontScale.Increment = new decimal(new int[] {2,0,0,131072});
            this.nudRadialMenuFontScale.Location = new System.Drawing.Point(310, 131);
            this.nudRadialMenuFontScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudRadialMenuFontScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudRadialMenuFontScale.Name = "nudRadialMenuFontScale";
            this.nudRadialMenuFontScale.Size = new System.Drawing.Size(68, 20);
            this.nudRadialMenuFontScale.TabIndex = 231;
            toolTip1.SetToolTip(this.nudRadialMenuFontScale, "Default: 1");
            this.nudRadialMenuFontScale.Value = new decimal(new int[] {1,0,0,0});
            // 
            // label168
            // 
            this.label168.Location = new System.Drawing.Point(83, 15);
            this.label168.Name = "label168";
            this.label168.Size = new System.Drawing.Size(90, 13);
            this.label168.TabIndex = 244;
            this.label168.Text = "Overall GUI scale";
            this.label168.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label168, "Program needs to restart for correct GUI layout if this value is changed.  Defau" +
                    "lt: 1.0");
            // 
            // nudHiddeonDockPanelTitleScale
            // 
            this.nudHiddeonDockPanelTitleScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudHiddeonDockPanelTitleScale.DecimalPlaces = 2;
            this.nudHiddeonDockPanelTitleScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudHiddeonDockPanelTitleScale.Location = new System.Drawing.Point(310, 71);
            this.nudHiddeonDockPanelTitleScale.Maximum = new decimal(new int[] {10,0,0,0});
            this.nudHiddeonDockPanelTitleScale.Minimum = new decimal(new int[] {1,0,0,65536});
            this.nudHiddeonDockPanelTitleScale.Name = "nudHiddeonDockPanelTitleScale";
            this.nudHiddeonDockPanelTitleScale.Size = new System.Drawing.Size(68, 20);
            this.nudHiddeonDockPanelTitleScale.TabIndex = 249;
            toolTip1.SetToolTip(this.nudHiddeonDockPanelTitleScale, "Program needs to restart for correct GUI layout if this value is changed.  Defau" +
                    "lt: 1.0");
            this.nudHiddeonDockPanelTitleScale.Value = new decimal(new int[] {10,0,0,65536});
            // 
            // label179
            // 
            this.label179.Location = new System.Drawing.Point(9, 217);
            this.label179.Name = "label179";
            this.label179.Size = new System.Drawing.Size(75, 13);
            this.label179.TabIndex = 250;
            this.label179.Text = "Other Options:";
            this.label179.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label179, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // label183
            // 
            this.label183.Location = new System.Drawing.Point(9, 240);
            this.label183.Name = "label183";
            this.label183.Size = new System.Drawing.Size(231, 13);
            this.label183.TabIndex = 251;
            this.label183.Text = "View > Windows > Appearance > Caption Font.";
            this.label183.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label183, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // label184
            // 
            this.label184.Location = new System.Drawing.Point(9, 264);
            this.label184.Name = "label184";
            this.label184.Size = new System.Drawing.Size(542, 13);
            this.label184.TabIndex = 252;
            this.label184.Text = "User tool window context menu > Window > Content Scale. This affects user tool b" +
                    "utton size/text/image/tooltips. ";
            this.label184.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label184, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // nudMenuScale
            // 
            this.nudMenuScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudMenuScale.DecimalPlaces = 1;
            this.nudMenuScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudMenuScale.Location = new System.Drawing.Point(12, 131);
            this.nudMenuScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudMenuScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudMenuScale.Name = "nudMenuScale";
            this.nudMenuScale.Size = new System.Drawing.Size(68, 20);
            this.nudMenuScale.TabIndex = 254;
            toolTip1.SetToolTip(this.nudMenuScale, "Program needs to restart for correct GUI layout if this value is changed.  Defau" +
                    "lt: 1.0");
            this.nudMenuScale.Value = new decimal(new int[] {10,0,0,65536});
            // 
            // label185
            // 
            this.label185.Location = new System.Drawing.Point(83, 133);
            this.label185.Name = "label185";
            this.label185.Size = new System.Drawing.Size(62, 13);
            this.label185.TabIndex = 253;
            this.label185.Text = "Menu scale";
            this.label185.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label185, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // nudTreeViewScale
            // 
            this.nudTreeViewScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudTreeViewScale.DecimalPlaces = 1;
            this.nudTreeViewScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudTreeViewScale.Location = new System.Drawing.Point(12, 154);
            this.nudTreeViewScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudTreeViewScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudTreeViewScale.Name = "nudTreeViewScale";
            this.nudTreeViewScale.Size = new System.Drawing.Size(68, 20);
            this.nudTreeViewScale.TabIndex = 256;
            toolTip1.SetToolTip(this.nudTreeViewScale, "Program needs to restart for correct GUI layout if this value is changed.  Defau" +
                    "lt: 1.0");
            this.nudTreeViewScale.Value = new decimal(new int[] {10,0,0,65536});
            // 
            // label186
            // 
            this.label186.Location = new System.Drawing.Point(83, 156);
            this.label186.Name = "label186";
            this.label186.Size = new System.Drawing.Size(82, 13);
            this.label186.TabIndex = 255;
            this.label186.Text = "Tree view scale";
            this.label186.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label186, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // nudTooltipsScale
            // 
            this.nudTooltipsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudTooltipsScale.DecimalPlaces = 1;
            this.nudTooltipsScale.Increment = new decimal(new int[] {1,0,0,65536});
            this.nudTooltipsScale.Location = new System.Drawing.Point(12, 177);
            this.nudTooltipsScale.Maximum = new decimal(new int[] {2,0,0,0});
            this.nudTooltipsScale.Minimum = new decimal(new int[] {5,0,0,65536});
            this.nudTooltipsScale.Name = "nudTooltipsScale";
            this.nudTooltipsScale.Size = new System.Drawing.Size(68, 20);
            this.nudTooltipsScale.TabIndex = 258;
            toolTip1.SetToolTip(this.nudTooltipsScale, "Program needs to restart for correct GUI layout if this value is changed.  Defau" +
                    "lt: 1.0");
            this.nudTooltipsScale.Value = new decimal(new int[] {10,0,0,65536});
            // 
            // label187
            // 
            this.label187.Location = new System.Drawing.Point(83, 178);
            this.label187.Name = "label187";
            this.label187.Size = new System.Drawing.Size(72, 13);
            this.label187.TabIndex = 257;
            this.label187.Text = "Tooltips scale";
            this.label187.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(this.label187, "Program needs to restart for correct GUI layout if this value is changed");
            // 
            // nudTextFontScale
            // 
            this.nudTextFontScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudTextFontScale.DecimalPlaces = 2;
        }
    }
}
