/*
 * Finishes the preference form's menus and window settings, hooks its events, then resumes
 * suspended layout and initialization.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Form for preference setting. 
    /// </summary>
    public partial class PreferenceForm : FrontOperationForm
    {
        /// <summary>
        /// Must run last in the setup sequence, because it ends the layout and initialization
        /// batches that earlier parts began.
        /// </summary>
        private void InitializeComponentPart8()
        {
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            //
            // importToolStripMenuItem
            //
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.importToolStripMenuItem.Text = "Import";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // specialOptionsToolStripMenuItem
            // 
            this.specialOptionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem,
            this.userSettingsFolderInApplicationFolderToolStripMenuItem});
            this.specialOptionsToolStripMenuItem.Name = "specialOptionsToolStripMenuItem";
            this.specialOptionsToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.specialOptionsToolStripMenuItem.Text = "Special Options";
            // 
            // nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem
            // 
            this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem.Name = "nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem";
            this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem.Text = "\"NVil Portable User Settings\" folder search enabled";
            this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem.Click += new System.EventHandler(this.nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem_Click);
            //
            // userSettingsFolderInApplicationFolderToolStripMenuItem
            // 
            this.userSettingsFolderInApplicationFolderToolStripMenuItem.Name = "userSettingsFolderInApplicationFolderToolStripMenuItem";
            this.userSettingsFolderInApplicationFolderToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.userSettingsFolderInApplicationFolderToolStripMenuItem.Text = "\"User Settings\" folder in application folder";
            this.userSettingsFolderInApplicationFolderToolStripMenuItem.Click += new System.EventHandler(this.userSettingsFolderInApplicationFolderToolStripMenuItem_Click);

            //
            // PreferenceForm
            //
            this.ClientSize = new System.Drawing.Size(617, 960);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblClrCurveGuideLineHighlight);
            this.Controls.Add(this.label166);
            this.Controls.Add(this.lblClrCurveGuideLine);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label163);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.panelParentRetopoZOffset);
            this.Controls.Add(this.label60);
            this.Controls.Add(this.nudRetopoZOffset);
            this.Controls.Add(this.label140);
            this.Controls.Add(this.txtDrawMeshAutoWeldThreshold);
            this.Controls.Add(this.label144);
            this.Controls.Add(this.nudDrawMeshMaskSize);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.Menu = this.mainMenu1;
            this.Name = "PreferenceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "  Preference";

            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreferenceForm_FormClosing);
            this.Load += new System.EventHandler(this.PreferenceForm_Load);
            this.KeyDown += new KeyEventHandler(PreferenceForm_KeyDown);
            this.MouseDown += new MouseEventHandler(PreferenceForm_MouseDown);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxSelectionRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectionRadius)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox40.ResumeLayout(false);
            this.groupBox40.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDockHideSpeed)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHierarchyLineColorAlpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStreamLineClickEventTiming)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBGImgTransparency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHighlightEdgeWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultPresentDecimalPlaces)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudManipulatorSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTooltipElapseTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPolygonExtrusionAutoWeldThresholdAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSplineVertexSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStreamLineDelayEventTiming)).EndInit();
            this.groupBox21.ResumeLayout(false);
            this.groupBox22.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectSimilarFacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectSimilar)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.panelParentRetopoZOffset.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRetopoZOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSubdIncCapLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartupSubdivisionLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExtrudeThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVertexSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHardEdgeThresholdAngle)).EndInit();
            this.groupBox8.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.panelParentOpacityRadialMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityRadialMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFloorGridMajorSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFloorGridMinorSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudViewGridSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkplaneGridMinorSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkplaneGridMajorSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNearPlaneScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFarPlaneScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPivotManipulatorSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHierarchArrowSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridAxisWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveSelectionWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFileSnapShotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDrawMeshMaskSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCubeMapResolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEyeViewAngle2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEyeViewAngle3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEyeViewAngle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEyeViewAngle0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudManipulatorSizeDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdgeWidthSelectedMesh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdgeWidthUnselectedMesh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveUnselectionWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdgeWidthOneMinEdgeNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStreamLineMBEventTiming)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudToolbarScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOverallScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudViewPortBtnScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadialMenuItemGap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSmartTipsScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadialMenuScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudViewPortFontScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSmartTipsFontScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadialMenuFontScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHiddeonDockPanelTitleScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMenuScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTreeViewScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTooltipsScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTextFontScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSplineTangentSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMouseWheelSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationGizmoScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFineSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTweakSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFineNavigationSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoSubdCreaseWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHighlightHardOpenEdgeWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyStrokeScale)).EndInit();
            this.groupBox10.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxSubdPolyNumber)).EndInit();
            this.groupBox19.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxManipulatorTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudManipulatorTolerance)).EndInit();
            this.groupBox16.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxSnappingTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSnappingTolerance)).EndInit();
            this.tpOptions1.ResumeLayout(false);
            this.groupBox36.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxNumAutoSaveFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoSaveTimeInterval)).EndInit();
            this.groupBox35.ResumeLayout(false);
            this.groupBox33.ResumeLayout(false);
            this.groupBox32.ResumeLayout(false);
            this.groupBox29.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMultisampleQuality)).EndInit();
            this.tpOptions2.ResumeLayout(false);
            this.groupBox34.ResumeLayout(false);
            this.groupBox34.PerformLayout();
            this.groupBox31.ResumeLayout(false);
            this.groupBox30.ResumeLayout(false);
            this.tpColor.ResumeLayout(false);
            this.groupBox28.ResumeLayout(false);
            this.groupBox27.ResumeLayout(false);
            this.groupBox26.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHighlightColorAlpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationSphereColorAlpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationAreaColorAlpha)).EndInit();
            this.groupBox25.ResumeLayout(false);
            this.groupBox24.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.tpFilter.ResumeLayout(false);
            this.groupBox23.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.tpGrid.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.panelParentOpacityWorkplaneGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityWorkplaneGrid)).EndInit();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudGridAxisAlpha)).EndInit();
            this.panelParentOpacityFloorGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityFloorGrid)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrthgraphicGridMinScrnInterval)).EndInit();
            this.panelParentOpacityViewGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityViewGrid)).EndInit();
            this.tpClipPlane.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            this.panelViewport0.ResumeLayout(false);
            this.panelViewport0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.farPlaneCtrl0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nearPlaneCtrl0)).EndInit();
            this.panelViewport3.ResumeLayout(false);
            this.panelViewport3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.farPlaneCtrl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nearPlaneCtrl3)).EndInit();
            this.panelViewport2.ResumeLayout(false);
            this.panelViewport2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.farPlaneCtrl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nearPlaneCtrl2)).EndInit();
            this.panelViewport1.ResumeLayout(false);
            this.panelViewport1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.farPlaneCtrl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nearPlaneCtrl1)).EndInit();
            this.tpKeyStroke.ResumeLayout(false);
            this.groupBox39.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyStrokeScale_UI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyStrokeOpacity_UI)).EndInit();
            this.groupBox38.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyStrokeOpacity)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();

            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
