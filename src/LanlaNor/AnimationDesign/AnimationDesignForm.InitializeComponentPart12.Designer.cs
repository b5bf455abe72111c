using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {
        private void InitializeComponentPart12()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDesignForm));
            this.removeInsideBooleanToolStripMenuItem.Text = "Remove Inside";
            // 
            // removeOutsideBooleanToolStripMenuItem
            // 
            this.removeOutsideBooleanToolStripMenuItem.Name = "removeOutsideBooleanToolStripMenuItem";
            this.removeOutsideBooleanToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.removeOutsideBooleanToolStripMenuItem.Text = "Remove Outside";
            
            
            
            
            this.contextMenuVisualToolButton.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuVisualToolButton_ToolName,
            this.menuItem249,
            this.mnuVisualToolButton_EditCompositeTool,
            this.mnuVisualToolButton_EditRadialMenu,
            this.mnuVisualToolButton_EditStreamLineTool,
            this.mnuVisualToolButton_EditTool,
            this.menuItem248,
            this.mnuVisualToolButton_Help,
            this.mnuVisualToolButton_URL});
            // 
            // mnuVisualToolButton_ToolName
            // 
            this.mnuVisualToolButton_ToolName.Index = 0;
            this.mnuVisualToolButton_ToolName.Text = "Tool Name";
            // 
            // menuItem249
            // 
            this.menuItem249.Index = 1;
            this.menuItem249.Text = "-";
            // 
            // mnuVisualToolButton_EditCompositeTool
            // 
            this.mnuVisualToolButton_EditCompositeTool.Index = 2;
            this.mnuVisualToolButton_EditCompositeTool.Text = "Edit Composite Tool";
            // 
            // mnuVisualToolButton_EditRadialMenu
            // 
            this.mnuVisualToolButton_EditRadialMenu.Index = 3;
            this.mnuVisualToolButton_EditRadialMenu.Text = "Edit Radial Menu";
            // 
            // mnuVisualToolButton_EditStreamLineTool
            // 
            this.mnuVisualToolButton_EditStreamLineTool.Index = 4;
            this.mnuVisualToolButton_EditStreamLineTool.Text = "Edit StreamLine Tool";
            // 
            // mnuVisualToolButton_EditTool
            // 
            this.mnuVisualToolButton_EditTool.Index = 5;
            this.mnuVisualToolButton_EditTool.Text = "Edit Tool";
            // 
            // menuItem248
            // 
            this.menuItem248.Index = 6;
            this.menuItem248.Text = "-";
            // 
            // mnuVisualToolButton_Help
            // 
            this.mnuVisualToolButton_Help.Index = 7;
            this.mnuVisualToolButton_Help.Text = "Help";
            // 
            // mnuVisualToolButton_URL
            // 
            this.mnuVisualToolButton_URL.Index = 8;
            this.mnuVisualToolButton_URL.Text = "URL";


            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.geometryToolStripMenuItem,
            this.selectionToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.manipulationToolStripMenuItem,
            this.compositeToolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 28);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1711, 24);
            this.menuStrip1.TabIndex = 208;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // geometryToolStripMenuItem
            // 
            this.geometryToolStripMenuItem.Name = "geometryToolStripMenuItem";
            this.geometryToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.geometryToolStripMenuItem.Text = "Geometry";
            // 
            // selectionToolStripMenuItem
            // 
            this.selectionToolStripMenuItem.Name = "selectionToolStripMenuItem";
            this.selectionToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.selectionToolStripMenuItem.Text = "Selection";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // manipulationToolStripMenuItem
            // 
            this.manipulationToolStripMenuItem.Name = "manipulationToolStripMenuItem";
            this.manipulationToolStripMenuItem.Size = new System.Drawing.Size(90, 20);
            this.manipulationToolStripMenuItem.Text = "Manipulation";
            // 
            // compositeToolsToolStripMenuItem
            // 
            this.compositeToolsToolStripMenuItem.Name = "compositeToolsToolStripMenuItem";
            this.compositeToolsToolStripMenuItem.Size = new System.Drawing.Size(108, 20);
            this.compositeToolsToolStripMenuItem.Text = "Composite Tools";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";


// 
            // menuItem259
            // 
            this.menuItem259.Index = 30;
            this.menuItem259.Text = "-";
            // 
            // menuItem260
            // 
            this.menuItem260.Index = 31;
            this.menuItem260.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRenderImagePlaneInFront,
            this.mnuRenderImagePlaneWithSpecialOptions});
            this.menuItem260.Text = "Image Plane Options";
            // 
            // menuItem261
            // 
            this.menuItem261.Index = 32;
            this.menuItem261.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRenderBGImgInFront,
            this.mnuToggleBGImgVisible});
            this.menuItem261.Text = "Back Ground Image Options";
            // 
            // AnimationDesignForm
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.ClientSize = new System.Drawing.Size(1711, 721);
            this.Controls.Add(this.popupControlContainerSymmetryCut);
            this.Controls.Add(this.popupControlContainerWindowList);
            this.Controls.Add(this.miscControlContainer);
            this.Controls.Add(this.panelToolInstantHelp);
            this.Controls.Add(this.panelSelectedB);
            this.Controls.Add(this.panelSelectedR);
            this.Controls.Add(this.panelSelectedL);
            this.Controls.Add(this.gbxMis);
            this.Controls.Add(this.panelSmartTips);
            this.Controls.Add(this.panel4_Dummy);
            this.Controls.Add(this.panelSelectedT);
            this.Controls.Add(this.panel2_Dummy);
            this.Controls.Add(this.panel3_Dummy);
            this.Controls.Add(this.popupControlContainer3DCLink);
            this.Controls.Add(this.dockPanelTools);
            this.Controls.Add(this.dockPanelSceneExplorer);
            this.Controls.Add(this.dockPanelManipulation);
            this.Controls.Add(this.hideContainerLeft);
            this.Controls.Add(this.hideContainerRight);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Menu = this.mainMenu1;
            this.Name = "AnimationDesignForm";
            this.Text = "";
            this.Load += new System.EventHandler(this.AnimationDesignForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationDesignForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AnimationDesignForm_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AnimationDesignForm_MouseDown);
            this.MouseEnter += new System.EventHandler(this.AnimationDesignForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.AnimationDesignForm_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AnimationDesignForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AnimationDesignForm_MouseUp);
            this.Resize += new System.EventHandler(this.AnimationDesignForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSnapping)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainerSnapping).ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSelectionTool)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainerSelectionTool).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerUndo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerRedo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerCullMode)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainerCullMode).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerWindowList)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainerWindowList).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSubdEdgeCreaseGroups.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowVisualTool.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowTransformList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowToolSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowRetopoReferenceList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSteppings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSoftSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneHierarchy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneExplorer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowObjectList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMathSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterialSimple.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterials.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterialLibrary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMatCap.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowManipulationInput.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowManipulation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowLightSetting.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSymmetryCut)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainerSymmetryCut).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisZ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer3DCLink)).EndInit();
            ((System.Windows.Forms.Control)this.popupControlContainer3DCLink).ResumeLayout(false);


            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            ((System.Windows.Forms.Control)this.hideContainerRight).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelMaterialLibrary).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSceneInfo).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.hideContainerLeft).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelManipulationInput).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelToolSearch).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSmartTips).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelAnimationControl).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelAnimationControl_Container).ResumeLayout(false);
            this.gbxBottomControls.ResumeLayout(false);
            this.gbxBottomControls.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            ((System.Windows.Forms.Control)this.dockPanelSoftSelection).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelLightSettings).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelTransformList).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSceneHierarchy).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelObjectList).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelMatCap).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelMaterialLibrary2).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSimpleMaterial).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelMathSelection).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSteppings).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelRetopo).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSubdEdgeCreaseGroups).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelManipulation).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelSceneExplorer).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelTools).ResumeLayout(false);
            ((System.Windows.Forms.Control)this.dockPanelTools_Container).ResumeLayout(false);
            this.panelMeshEdit.ResumeLayout(false);
            this.panelAnimation.ResumeLayout(false);
            this.gbxMis.ResumeLayout(false);
            this.gbxMis.PerformLayout();
            this.gbxPlay.ResumeLayout(false);
            this.gbxPlay.PerformLayout();
            this.panelToolInstantHelp.ResumeLayout(false);
            this.panelInstanHelp.ResumeLayout(false);
            this.panelInstanHelp.PerformLayout();
            this.miscControlContainer.ResumeLayout(false);
            this.contextMenuStripWeld.ResumeLayout(false);
            this.contextMenuStripEdgeRingGrow.ResumeLayout(false);
            this.contextShadingSolid.ResumeLayout(false);
            this.contextShadingSolidGray.ResumeLayout(false);
            this.contextShadingTransparent.ResumeLayout(false);
            this.contextShadingWireMesh.ResumeLayout(false);
            this.contextShowSubdCage.ResumeLayout(false);
            this.contextHideSubdCage.ResumeLayout(false);

            this.contextMenuStripBoolean.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
