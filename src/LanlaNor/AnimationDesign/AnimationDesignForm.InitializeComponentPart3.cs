/*
 * Creates controls, suspends layout and initialization, then builds the main menu tree.
 */
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {

        private void InitializeComponentPart3()
        {
            this.cbxModComponent2 = new System.Windows.Forms.CheckBox();
            this.cbxModBody2 = new System.Windows.Forms.CheckBox();
            this.cbxModPolygon2 = new System.Windows.Forms.CheckBox();
            this.cbxModEdge2 = new System.Windows.Forms.CheckBox();
            this.cbxModVertex2 = new System.Windows.Forms.CheckBox();
            this.cbxShaded0 = new System.Windows.Forms.CheckBox();
            this.cbxShadedAndEdges0 = new System.Windows.Forms.CheckBox();
            this.cbxEdges0 = new System.Windows.Forms.CheckBox();
            this.cbxShaded1 = new System.Windows.Forms.CheckBox();
            this.cbxShadedAndEdges1 = new System.Windows.Forms.CheckBox();
            this.cbxEdges1 = new System.Windows.Forms.CheckBox();
            this.cbxShaded3 = new System.Windows.Forms.CheckBox();
            this.cbxShadedAndEdges3 = new System.Windows.Forms.CheckBox();
            this.cbxEdges3 = new System.Windows.Forms.CheckBox();
            this.cbxShaded2 = new System.Windows.Forms.CheckBox();
            this.cbxShadedAndEdges2 = new System.Windows.Forms.CheckBox();
            this.cbxEdges2 = new System.Windows.Forms.CheckBox();
            this.cbxGrid0 = new System.Windows.Forms.CheckBox();
            this.cbxGrid1 = new System.Windows.Forms.CheckBox();
            this.cbxGrid3 = new System.Windows.Forms.CheckBox();
            this.cbxGrid2 = new System.Windows.Forms.CheckBox();
            this.imageListRadialMenu = new System.Windows.Forms.ImageList(this.components);
            this.cbxBGImag0 = new System.Windows.Forms.CheckBox();
            this.cbxBGImag1 = new System.Windows.Forms.CheckBox();
            this.cbxBGImag2 = new System.Windows.Forms.CheckBox();
            this.cbxBGImag3 = new System.Windows.Forms.CheckBox();
            this.cbxMultiSelection0 = new System.Windows.Forms.CheckBox();
            this.cbxMultiSelection1 = new System.Windows.Forms.CheckBox();
            this.cbxMultiSelection2 = new System.Windows.Forms.CheckBox();
            this.cbxMultiSelection3 = new System.Windows.Forms.CheckBox();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.panelSelectedL = new System.Windows.Forms.Panel();
            this.panelSelectedR = new System.Windows.Forms.Panel();
            this.panelSelectedB = new System.Windows.Forms.Panel();
            this.miscControlContainer = new System.Windows.Forms.Panel();
            this.cbxView3 = new System.Windows.Forms.CheckBox();
            this.cbxView2 = new System.Windows.Forms.CheckBox();
            this.cbxView1 = new System.Windows.Forms.CheckBox();
            this.cbxView0 = new System.Windows.Forms.CheckBox();
            this.cbxTransparent3 = new System.Windows.Forms.CheckBox();
            this.cbxTransparent2 = new System.Windows.Forms.CheckBox();
            this.cbxTransparent1 = new System.Windows.Forms.CheckBox();
            this.cbxTransparent0 = new System.Windows.Forms.CheckBox();
            this.cbxBone3 = new System.Windows.Forms.CheckBox();
            this.cbxBone2 = new System.Windows.Forms.CheckBox();
            this.cbxBone1 = new System.Windows.Forms.CheckBox();
            this.cbxBone0 = new System.Windows.Forms.CheckBox();
            this.contextMenuStripWeld = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.collapseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseEdgeLoopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseEdgeRingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weldToNearestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weld2LoopsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openWeldToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripEdgeRingGrow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ringGrowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowStride10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ringGrowFullStride10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShadingSolid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.shadingSolidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShadingSolidGray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.shadingSolidGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidGrayAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidGrayUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingSolidGrayUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShadingTransparent = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.shadingTransparentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingTransparentAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingTransparentUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingTransparentUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShadingWireMesh = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.shadingWireMeshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingWireMeshAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingWireMeshUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shadingWireMeshUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextShowSubdCage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showSubdivisionCageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSubdivisionCageAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSubdivisionCageUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSubdivisionCageUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextHideSubdCage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideSubdivisionCageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideSubdivisionCageAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideSubdivisionCageUnselectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideSubdivisionCageUnderCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripBoolean = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unionBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intersectBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.subtractABBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.subtractBABooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chopBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refineBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeInsideBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeOutsideBooleanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuVisualToolButton = new System.Windows.Forms.ContextMenu();
            this.mnuVisualToolButton_ToolName = new System.Windows.Forms.MenuItem();
            this.menuItem249 = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_EditCompositeTool = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_EditRadialMenu = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_EditStreamLineTool = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_EditTool = new System.Windows.Forms.MenuItem();
            this.menuItem248 = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_Help = new System.Windows.Forms.MenuItem();
            this.mnuVisualToolButton_URL = new System.Windows.Forms.MenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.geometryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manipulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compositeToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem259 = new System.Windows.Forms.MenuItem();
            this.menuItem260 = new System.Windows.Forms.MenuItem();
            this.menuItem261 = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSnapping)).BeginInit();
            this.popupControlContainerSnapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSelectionTool)).BeginInit();
            this.popupControlContainerSelectionTool.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerUndo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerRedo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerCullMode)).BeginInit();
            this.popupControlContainerCullMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerWindowList)).BeginInit();
            this.popupControlContainerWindowList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSubdEdgeCreaseGroups.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowVisualTool.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowTransformList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowToolSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowRetopoReferenceList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSteppings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSoftSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneHierarchy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowSceneExplorer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowObjectList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMathSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterialSimple.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterials.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMaterialLibrary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowMatCap.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowManipulationInput.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowManipulation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxWindowLightSetting.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerSymmetryCut)).BeginInit();
            this.popupControlContainerSymmetryCut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisZ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSymmetrAxisX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer3DCLink)).BeginInit();
            this.popupControlContainer3DCLink.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.hideContainerRight.SuspendLayout();
            this.dockPanelMaterialLibrary.SuspendLayout();
            this.dockPanelSceneInfo.SuspendLayout();
            this.hideContainerLeft.SuspendLayout();
            this.dockPanelManipulationInput.SuspendLayout();
            this.dockPanelToolSearch.SuspendLayout();
            this.dockPanelSmartTips.SuspendLayout();
            this.dockPanelAnimationControl.SuspendLayout();
            this.dockPanelAnimationControl_Container.SuspendLayout();
            this.gbxBottomControls.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.dockPanelSoftSelection.SuspendLayout();
            this.dockPanelLightSettings.SuspendLayout();
            this.dockPanelTransformList.SuspendLayout();
            this.dockPanelSceneHierarchy.SuspendLayout();
            this.dockPanelObjectList.SuspendLayout();
            this.dockPanelMatCap.SuspendLayout();
            this.dockPanelMaterialLibrary2.SuspendLayout();
            this.dockPanelSimpleMaterial.SuspendLayout();
            this.dockPanelMathSelection.SuspendLayout();
            this.dockPanelSteppings.SuspendLayout();
            this.dockPanelRetopo.SuspendLayout();
            this.dockPanelSubdEdgeCreaseGroups.SuspendLayout();
            this.dockPanelManipulation.SuspendLayout();
            this.dockPanelSceneExplorer.SuspendLayout();
            this.dockPanelTools.SuspendLayout();
            this.dockPanelTools_Container.SuspendLayout();
            this.panelMeshEdit.SuspendLayout();
            this.panelAnimation.SuspendLayout();
            this.gbxMis.SuspendLayout();
            this.gbxPlay.SuspendLayout();
            this.panelToolInstantHelp.SuspendLayout();
            this.panelInstanHelp.SuspendLayout();
            this.miscControlContainer.SuspendLayout();
            this.contextMenuStripWeld.SuspendLayout();
            this.contextMenuStripEdgeRingGrow.SuspendLayout();
            this.contextShadingSolid.SuspendLayout();
            this.contextShadingSolidGray.SuspendLayout();
            this.contextShadingTransparent.SuspendLayout();
            this.contextShadingWireMesh.SuspendLayout();
            this.contextShowSubdCage.SuspendLayout();
            this.contextHideSubdCage.SuspendLayout();
            this.contextMenuStripBoolean.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();

            //
            // panel1_Dummy
            //
            this.panel1_Dummy.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.panel1_Dummy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1_Dummy.Location = new System.Drawing.Point(67, 116);
            this.panel1_Dummy.Name = "panel1_Dummy";
            this.panel1_Dummy.Size = new System.Drawing.Size(110, 14);
            this.panel1_Dummy.TabIndex = 0;

            //
            // mainMenu1
            //
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile2,
            this.mnuMode,
            this.mnuEdit,
            this.mnuGeometry,
            this.mnuModelingSelections,
            this.mnuAction,
            this.mnuSound,
            this.menuItem5,
            this.mnuView,
            this.mnuManipulation,
            this.mnuCompositeTools,
            this.mnuHelp});
            //
            // mnuFile2
            //
            this.mnuFile2.Index = 0;
            this.mnuFile2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuMainContextMenu,
            this.mnuClearScene,
            this.mnuLoadModelScene,
            this.mnuMergeModelScene,
            this.mnuImportScene,
            this.mnuRecentFiles,
            this.menuItem148,
            this.mnuSaveModelScene,
            this.mnuSaveModelSceneIncremental,
            this.mnuSaveModelSceneAs,
            this.mnuSaveModelSceneSelected,
            this.menuItem62,
            this.mnuExportSceneAs,
            this.mnuExportSelected,
            this.menuItem161,
            this.mnuImport,
            this.mnuExport,
            this.menuItem34,
            this.menuItem8,
            this.menuItem39,
            this.mnuLoadExternalInstructionFile,
            this.menuItem243,
            this.mnuBackupUserSettings,
            this.mnuOpenUserSettingsFolder,
            this.mnuResetUISettings,
            this.mnuRestoreUserSettings,
            this.mnuSaveUserSettings,
            this.mnuThemes,
            this.menuItem58,
            this.mnuLoadDefaultSettings,
            this.mnuSaveDefaultSettings,
            this.menuItem123,
            this.menCreateObjectThumbnailImage,
            this.mnuOpenObjectLibrary,
            this.mnuSaveToLibrary,
            this.menuItem205,
            this.mnuCloseApp,
            this.menuItem47});
            this.mnuFile2.Text = "File";
            //
            // mnuFile
            //
            this.mnuFile.Index = 0;
            this.mnuFile.Text = "-";
            this.mnuFile.Visible = false;
            //
            // mnuMainContextMenu
            //
            this.mnuMainContextMenu.Index = 1;
            this.mnuMainContextMenu.Text = "Main Conext Menu";
            this.mnuMainContextMenu.Visible = false;
            //
            // mnuClearScene
            //
            this.mnuClearScene.Index = 2;
            this.mnuClearScene.Text = "New Scene";
            //
            // mnuLoadModelScene
            //
            this.mnuLoadModelScene.Index = 3;
            this.mnuLoadModelScene.Text = "Open Scene";
            //
            // mnuMergeModelScene
            //
            this.mnuMergeModelScene.Index = 4;
            this.mnuMergeModelScene.Text = "Merge Scene";
            //
            // mnuImportScene
            //
            this.mnuImportScene.Index = 5;
            this.mnuImportScene.Text = "Import Scene";
            //
            // mnuRecentFiles
            //
            this.mnuRecentFiles.Index = 6;
            this.mnuRecentFiles.Text = "Recent Files";
            //
            // menuItem148
            //
            this.menuItem148.Index = 7;
            this.menuItem148.Text = "-";
            //
            // mnuSaveModelScene
            //
            this.mnuSaveModelScene.Index = 8;
            this.mnuSaveModelScene.Text = "Save Scene";
            //
            // mnuSaveModelSceneIncremental
            //
            this.mnuSaveModelSceneIncremental.Index = 9;
            this.mnuSaveModelSceneIncremental.Text = "Save Scene Incremental";
            //
            // mnuSaveModelSceneAs
            //
            this.mnuSaveModelSceneAs.Index = 10;
            this.mnuSaveModelSceneAs.Text = "Save Scene As";
            //
            // mnuSaveModelSceneSelected
            //
            this.mnuSaveModelSceneSelected.Index = 11;
            this.mnuSaveModelSceneSelected.Text = "Save Selected";
            //
            // menuItem62
            //
            this.menuItem62.Index = 12;
            this.menuItem62.Text = "-";
            this.menuItem62.Visible = false;
            //
            // mnuExportSceneAs
            //
            this.mnuExportSceneAs.Index = 13;
            this.mnuExportSceneAs.Text = "Export Scene As";
            //
            // mnuExportSelected
            //
            this.mnuExportSelected.Index = 14;
            this.mnuExportSelected.Text = "Export Selected";
            this.mnuExportSelected.Visible = false;
            //
            // menuItem161
            //
            this.menuItem161.Index = 15;
            this.menuItem161.Text = "-";
            //
            // mnuImport
            //
            this.mnuImport.Index = 16;
            this.mnuImport.Text = "Import From External File";
            this.mnuImport.Visible = false;
            //
            // mnuExport
            //
            this.mnuExport.Index = 17;
            this.mnuExport.Text = "Export To External File";
            this.mnuExport.Visible = false;
            //
            // menuItem34
            //
            this.menuItem34.Index = 18;
            this.menuItem34.Text = "-";
            this.menuItem34.Visible = false;
            //
            // menuItem8
            //
            this.menuItem8.Index = 19;
            this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnu3DCoat_ppp,
            this.mnu3DCoat_mv,
            this.mnu3DCoat_ptex,
            this.mnu3DCoat_uv,
            this.mnu3DCoat_ref,
            this.mnu3DCoat_retopo,
            this.mnu3DCoat_vox,
            this.mnu3DCoat_alpha,
            this.mnu3DCoat_prim,
            this.mnu3DCoat_curv,
            this.mnu3DCoat_autopo,
            this.menuItem35,
            this.mnu3DCoatSettings,
            this.mnu3DCoatApplinkEnabled});
            this.menuItem8.Text = "3D-Coat AppLink";
            //
            // mnu3DCoat_ppp
            //
            this.mnu3DCoat_ppp.Index = 0;
            this.mnu3DCoat_ppp.Text = "Paint mesh in 3D-Coat using per-pixel painting";
            //
            // mnu3DCoat_mv
            //
            this.mnu3DCoat_mv.Index = 1;
            this.mnu3DCoat_mv.Text = "Paint mesh in 3D-Coat using microvertex painting";
            //
            // mnu3DCoat_ptex
            //
            this.mnu3DCoat_ptex.Index = 2;
            this.mnu3DCoat_ptex.Text = "Paint mesh in 3D-Coat using Ptex";
            //
            // mnu3DCoat_uv
            //
            this.mnu3DCoat_uv.Index = 3;
            this.mnu3DCoat_uv.Text = "Perform UV-mapping in 3D-Coat";
            //
            // mnu3DCoat_ref
            //
            this.mnu3DCoat_ref.Index = 4;
            this.mnu3DCoat_ref.Text = "Drop reference mesh to 3D-Coat";
            //
            // mnu3DCoat_retopo
            //
            this.mnu3DCoat_retopo.Index = 5;
            this.mnu3DCoat_retopo.Text = "Drop retopo mesh as new layer in 3D-Coat";
            //
            // mnu3DCoat_vox
            //
            this.mnu3DCoat_vox.Index = 6;
            this.mnu3DCoat_vox.Text = "Drop mesh in 3D-Coat as voxel object";
            //
            // mnu3DCoat_alpha
            //
            this.mnu3DCoat_alpha.Index = 7;
            this.mnu3DCoat_alpha.Text = "Drop mesh in 3D-Coat as new pen alpha";
            //
            // mnu3DCoat_prim
            //
            this.mnu3DCoat_prim.Index = 8;
            this.mnu3DCoat_prim.Text = "Drop mesh in 3D-Coat as new merging primitive for voxels";
            //
            // mnu3DCoat_curv
            //
            this.mnu3DCoat_curv.Index = 9;
            this.mnu3DCoat_curv.Text = "Drop mesh in 3D-Coat as a curve profile";
            //
            // mnu3DCoat_autopo
            //
            this.mnu3DCoat_autopo.Index = 10;
            this.mnu3DCoat_autopo.Text = "Drop mesh in 3D-Coat for Auto-retopology";
            //
            // menuItem35
            //
            this.menuItem35.Index = 11;
            this.menuItem35.Text = "-";
            //
            // mnu3DCoatSettings
            //
            this.mnu3DCoatSettings.Index = 12;
            this.mnu3DCoatSettings.Text = "3D-Coat AppLink Settings";
            //
            // mnu3DCoatApplinkEnabled
            //
            this.mnu3DCoatApplinkEnabled.Index = 13;
            this.mnu3DCoatApplinkEnabled.Text = "Applink Enabled";
            //
            // menuItem39
            //
            this.menuItem39.Index = 20;
            this.menuItem39.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuClipboardCopyDae,
            this.mnuClipboardCopyFbx,
            this.mnuClipboardCopyObj,
            this.menuItem69,
            this.mnuClipboardPaste,
            this.mnuClipboardPasteReplace});
            this.menuItem39.Text = "Clipboard";
            //
            // mnuClipboardCopyDae
            //
            this.mnuClipboardCopyDae.Index = 0;
            this.mnuClipboardCopyDae.Text = "Copy_Dae";
            //
            // mnuClipboardCopyFbx
            //
            this.mnuClipboardCopyFbx.Index = 1;
            this.mnuClipboardCopyFbx.Text = "Copy_Fbx";
            //
            // mnuClipboardCopyObj
            //
            this.mnuClipboardCopyObj.Index = 2;
            this.mnuClipboardCopyObj.Text = "Copy_Obj";
            //
            // menuItem69
            //
            this.menuItem69.Index = 3;
            this.menuItem69.Text = "-";
            //
            // mnuClipboardPaste
            //
            this.mnuClipboardPaste.Index = 4;
            this.mnuClipboardPaste.Text = "Paste";
            //
            // mnuClipboardPasteReplace
            //
            this.mnuClipboardPasteReplace.Index = 5;
            this.mnuClipboardPasteReplace.Text = "Paste_Replace";
            //
            // mnuLoadExternalInstructionFile
            //
            this.mnuLoadExternalInstructionFile.Index = 21;
            this.mnuLoadExternalInstructionFile.Text = "Load External Instruction File";
            //
            // menuItem243
            //
            this.menuItem243.Index = 22;
            this.menuItem243.Text = "-";
            //
            // mnuBackupUserSettings
            //
            this.mnuBackupUserSettings.Index = 23;
            this.mnuBackupUserSettings.Text = "Backup User Settings";
            //
            // mnuOpenUserSettingsFolder
            //
            this.mnuOpenUserSettingsFolder.Index = 24;
            this.mnuOpenUserSettingsFolder.Text = "Open User Settings Folder";
            //
            // mnuResetUISettings
            //
            this.mnuResetUISettings.Index = 25;
            this.mnuResetUISettings.Text = "Reset UI Settings";
            //
            // mnuRestoreUserSettings
            //
            this.mnuRestoreUserSettings.Index = 26;
            this.mnuRestoreUserSettings.Text = "Restore User Settings";
            //
            // mnuSaveUserSettings
            //
            this.mnuSaveUserSettings.Index = 27;
            this.mnuSaveUserSettings.Text = "Save User Settings";
            //
            // mnuThemes
            //
            this.mnuThemes.Index = 28;
            this.mnuThemes.Text = "Themes";
            //
            // menuItem58
            //
            this.menuItem58.Index = 29;
            this.menuItem58.Text = "-";
            //
            // mnuLoadDefaultSettings
            //
            this.mnuLoadDefaultSettings.Index = 30;
            this.mnuLoadDefaultSettings.Text = "Load Default Settings";
            //
            // mnuSaveDefaultSettings
            //
            this.mnuSaveDefaultSettings.Index = 31;
            this.mnuSaveDefaultSettings.Text = "Save Default Settings";
            //
            // menuItem123
            //
            this.menuItem123.Index = 32;
            this.menuItem123.Text = "-";
            //
            // menCreateObjectThumbnailImage
            //
            this.menCreateObjectThumbnailImage.Index = 33;
            this.menCreateObjectThumbnailImage.Text = "Create New Object Thumbnail Image";
            this.menCreateObjectThumbnailImage.Visible = false;
            //
            // mnuOpenObjectLibrary
            //
            this.mnuOpenObjectLibrary.Index = 34;
            this.mnuOpenObjectLibrary.Text = "Open Object Library";
            //
            // mnuSaveToLibrary
            //
            this.mnuSaveToLibrary.Index = 35;
            this.mnuSaveToLibrary.Text = "Save To Object Library";
            this.mnuSaveToLibrary.Visible = false;
            //
            // menuItem205
            //
            this.menuItem205.Index = 36;
            this.menuItem205.Text = "-";
            //
            // mnuCloseApp
            //
            this.mnuCloseApp.Index = 37;
            this.mnuCloseApp.Text = "Close";
            //
            // menuItem47
            //
            this.menuItem47.Index = 38;
            this.menuItem47.Text = "Delete Object";
            this.menuItem47.Visible = false;
            this.menuItem47.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // mnuMode
            //
            this.mnuMode.Index = 1;
            this.mnuMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemModelDesign,
            this.menuItemModifyMesh,
            this.menuItemAnimationDesign,
            this.menuItem15,
            this.menuItemNonEmbededMode,
            this.menuItemEmbededMode,
            this.menuItem42,
            this.menuItem41,
            this.menuItem52,
            this.menuItem53});
            this.mnuMode.Text = "Mode";
            //
            // menuItemModelDesign
            //
            this.menuItemModelDesign.Checked = true;
            this.menuItemModelDesign.Index = 0;
            this.menuItemModelDesign.RadioCheck = true;
            this.menuItemModelDesign.Text = "Model Design";
            this.menuItemModelDesign.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItemModifyMesh
            //
            this.menuItemModifyMesh.Index = 1;
            this.menuItemModifyMesh.RadioCheck = true;
            this.menuItemModifyMesh.Text = "x File Model Modification";
            this.menuItemModifyMesh.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItemAnimationDesign
            //
            this.menuItemAnimationDesign.Index = 2;
            this.menuItemAnimationDesign.RadioCheck = true;
            this.menuItemAnimationDesign.Text = "Animation Design";
            this.menuItemAnimationDesign.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItem15
            //
            this.menuItem15.Index = 3;
            this.menuItem15.Text = "-";
            //
            // menuItemNonEmbededMode
            //
            this.menuItemNonEmbededMode.Checked = true;
            this.menuItemNonEmbededMode.Index = 4;
            this.menuItemNonEmbededMode.RadioCheck = true;
            this.menuItemNonEmbededMode.Text = "Standard or Engage Animation";
            this.menuItemNonEmbededMode.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItemEmbededMode
            //
            this.menuItemEmbededMode.Index = 5;
            this.menuItemEmbededMode.RadioCheck = true;
            this.menuItemEmbededMode.Text = "Embeded Animation";
            this.menuItemEmbededMode.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItem42
            //
            this.menuItem42.Index = 6;
            this.menuItem42.Text = "-";
            //
            // menuItem41
            //
            this.menuItem41.Index = 7;
            this.menuItem41.Text = "Goto Animation Player";
            this.menuItem41.Click += new System.EventHandler(this.menuItem41_Click);
            //
            // menuItem52
            //
            this.menuItem52.Index = 8;
            this.menuItem52.Text = "-";
            //
            // menuItem53
            //
            this.menuItem53.Index = 9;
            this.menuItem53.Text = "Open Normal Map Viewer";
            this.menuItem53.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // mnuEdit
            //
            this.mnuEdit.Index = 2;
            this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuUndo,
            this.mnuRedo,
            this.mnuUndoStack,
            this.mnuRedoStack,
            this.mnuClearHistry,
            this.menuItem134,
            this.mnuUndoSubobjectSelection,
            this.mnuRedoSubobjectSelection,
            this.menuItem214,
            this.mnuUndoObjectSelection,
            this.mnuRedoObjectSelection,
            this.menuItem90,
            this.menuItem135,
            this.menuItem157,
            this.menuItem43,
            this.mnuitemPreference,
            this.menuItem33,
            this.mnuGhostSetting,
            this.menuItem2,
            this.menuItem156,
            this.menuItem80,
            this.mnuActivateLastStreamLineTool,
            this.mnuCancelOrRepeatLastStreamLineTool,
            this.mnuRepeatLastCommand,
            this.mnuTest,
            this.mnuBatchRename});
            this.mnuEdit.Text = "Edit";
            //
            // mnuUndo
            //
            this.mnuUndo.Index = 0;
            this.mnuUndo.Text = "Undo    Ctrl+Z";
            //
            // mnuRedo
            //
            this.mnuRedo.Index = 1;
            this.mnuRedo.Text = "Redo    Ctrl+Y";
            //
            // mnuUndoStack
            //
            this.mnuUndoStack.Index = 2;
            this.mnuUndoStack.Text = "Show Undo Stack";
            //
            // mnuRedoStack
            //
            this.mnuRedoStack.Index = 3;
            this.mnuRedoStack.Text = "Show Redo Stack";
            //
            // mnuClearHistry
            //
            this.mnuClearHistry.Index = 4;
            this.mnuClearHistry.Text = "Clear History";
            //
            // menuItem134
            //
            this.menuItem134.Index = 5;
            this.menuItem134.Text = "-";
            //
            // mnuUndoSubobjectSelection
            //
            this.mnuUndoSubobjectSelection.Index = 6;
            this.mnuUndoSubobjectSelection.Text = "Undo Subobject Selection";
            //
            // mnuRedoSubobjectSelection
            //
            this.mnuRedoSubobjectSelection.Index = 7;
            this.mnuRedoSubobjectSelection.Text = "Redo Subobject Selection";
            //
            // menuItem214
            //
            this.menuItem214.Index = 8;
            this.menuItem214.Text = "-";
            //
            // mnuUndoObjectSelection
            //
            this.mnuUndoObjectSelection.Index = 9;
            this.mnuUndoObjectSelection.Text = "Undo Object Selection";
            //
            // mnuRedoObjectSelection
            //
            this.mnuRedoObjectSelection.Index = 10;
            this.mnuRedoObjectSelection.Text = "Redo Object Selection";
            //
            // menuItem90
            //
            this.menuItem90.Index = 11;
            this.menuItem90.Text = "-";
            //
            // menuItem135
            //
            this.menuItem135.Index = 12;
            this.menuItem135.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuWorkPlaneVisible,
            this.mnuUnlockWorkPlane,
            this.mnuWorkplaneAsInputSpace,
            this.menuItem137,
            this.mnuAlignWorkPlaneToSelection,
            this.menuItem136,
            this.mnuAlignWorkPlaneToCurrentTransformXY,
            this.mnuAlignWorkPlaneToCurrentTransformYZ,
            this.mnuAlignWorkPlaneToCurrentTransformZX,
            this.menuItem138,
            this.mnuAlignWorkPlaneToTransformXY,
            this.mnuAlignWorkPlaneToTransformYZ,
            this.mnuAlignWorkPlaneToTransformZX,
            this.menuItem189,
            this.mnuAlignWorkPlaneToWorldXY,
            this.mnuAlignWorkPlaneToWorldYZ,
            this.mnuAlignWorkPlaneToWorldZX,
            this.menuItem208,
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpace,
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition,
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation,
            this.mnuResetWorkplaneFreeSpace});
            this.menuItem135.Text = "WorkPlane";
            //
            // mnuWorkPlaneVisible
            //
            this.mnuWorkPlaneVisible.Index = 0;
            this.mnuWorkPlaneVisible.Text = "Visible";
            //
            // mnuUnlockWorkPlane
            //
            this.mnuUnlockWorkPlane.Index = 1;
            this.mnuUnlockWorkPlane.Text = "Lock/Unlock";
            //
            // mnuWorkplaneAsInputSpace
            //
            this.mnuWorkplaneAsInputSpace.Index = 2;
            this.mnuWorkplaneAsInputSpace.Text = "Workplane As Input Space";
            //
            // menuItem137
            //
            this.menuItem137.Index = 3;
            this.menuItem137.Text = "-";
            //
            // mnuAlignWorkPlaneToSelection
            //
            this.mnuAlignWorkPlaneToSelection.Index = 4;
            this.mnuAlignWorkPlaneToSelection.Text = "Align to Selection";
            //
            // menuItem136
            //
            this.menuItem136.Index = 5;
            this.menuItem136.Text = "-";
            //
            // mnuAlignWorkPlaneToCurrentTransformXY
            //
            this.mnuAlignWorkPlaneToCurrentTransformXY.Index = 6;
            this.mnuAlignWorkPlaneToCurrentTransformXY.Text = "Align to Current Transform XY";
            //
            // mnuAlignWorkPlaneToCurrentTransformYZ
            //
            this.mnuAlignWorkPlaneToCurrentTransformYZ.Index = 7;
            this.mnuAlignWorkPlaneToCurrentTransformYZ.Text = "Align to Current Transform YZ";
            //
            // mnuAlignWorkPlaneToCurrentTransformZX
            //
            this.mnuAlignWorkPlaneToCurrentTransformZX.Index = 8;
            this.mnuAlignWorkPlaneToCurrentTransformZX.Text = "Align to current Transform ZX";
            //
            // menuItem138
            //
            this.menuItem138.Index = 9;
            this.menuItem138.Text = "-";
            //
            // mnuAlignWorkPlaneToTransformXY
            //
            this.mnuAlignWorkPlaneToTransformXY.Index = 10;
            this.mnuAlignWorkPlaneToTransformXY.Text = "Align to Saved Transform XY";
            //
            // mnuAlignWorkPlaneToTransformYZ
            //
            this.mnuAlignWorkPlaneToTransformYZ.Index = 11;
            this.mnuAlignWorkPlaneToTransformYZ.Text = "Align to Saved Transform YZ";
            //
            // mnuAlignWorkPlaneToTransformZX
            //
            this.mnuAlignWorkPlaneToTransformZX.Index = 12;
            this.mnuAlignWorkPlaneToTransformZX.Text = "Align to Saved Transform ZX";
            //
            // menuItem189
            //
            this.menuItem189.Index = 13;
            this.menuItem189.Text = "-";
            //
            // mnuAlignWorkPlaneToWorldXY
            //
            this.mnuAlignWorkPlaneToWorldXY.Index = 14;
            this.mnuAlignWorkPlaneToWorldXY.Text = "Align to World XY";
            //
            // mnuAlignWorkPlaneToWorldYZ
            //
            this.mnuAlignWorkPlaneToWorldYZ.Index = 15;
            this.mnuAlignWorkPlaneToWorldYZ.Text = "Align to World YZ";
            //
            // mnuAlignWorkPlaneToWorldZX
            //
            this.mnuAlignWorkPlaneToWorldZX.Index = 16;
            this.mnuAlignWorkPlaneToWorldZX.Text = "Align to World ZX";
            //
            // menuItem208
            //
            this.menuItem208.Index = 17;
            this.menuItem208.Text = "-";
            //
            // mnuAssignWorkplaneFreeSpaceToManipulatorSpace
            //
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpace.Index = 18;
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpace.Text = "Assign Free Space To Manipulator Space";
            //
            // mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition
            //
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition.Index = 19;
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition.Text = "Assign Free Space To Manipulator Space (Position)";
            //
            // mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation
            //
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation.Index = 20;
            this.mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation.Text = "Assign Free Space To Manipuator Sapce (Orientation)";
            //
            // mnuResetWorkplaneFreeSpace
            //
            this.mnuResetWorkplaneFreeSpace.Index = 21;
            this.mnuResetWorkplaneFreeSpace.Text = "Reset Free Space";
            //
            // menuItem157
            //
            this.menuItem157.Index = 13;
            this.menuItem157.Text = "-";
            //
            // menuItem43
            //
            this.menuItem43.Index = 14;
            this.menuItem43.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuStreamLineEngineOption,
            this.menuItem12,
            this.mnuRealtimeSelectionEnabled,
            this.mnuRetopoModeEnabled,
            this.mnuSymmetryAixs,
            this.menuItem139,
            this.mnuToggleVisualToolSuspended,
            this.menuItem57,
            this.mnuGroupPivotGoesWithObjects,
            this.mnuIgnoreWiredPolygonOnSelection,
            this.mnuManipulatorGoesWithSelectionInManualMode,
            this.mnuStreamLineEngineMultiSelection,
            this.mnuObjectOcclusionSelectionEnabled,
            this.mnuRayCastSelectionEnabled,
            this.menuItem254,
            this.mnuSubobjectOcclusionSelectionEnabled,
            this.mnuSubobjectSelectionCenterIsBoundingCenter,
            this.mnuTweakMultiSelection,
            this.mnuTweakPointPick,
            this.mnuUpdateMirrorInstancesInRealTime,
            this.menuItem86,
            this.mnuAllowBridgingHolesWithDifferentNumberEdges,
            this.mnuAllowLoopSlideInMixedNPolygons,
            this.mnuAutoPolygonRetopoRewind,
            this.mnuAutoSubdCreaseEnabled,
            this.mnuAutoWeldEnabled,
            this.mnuBooleanFullConnectionLines,
            this.menuItem239,
            this.mnuEdgeLoopStopsAtPoles,
            this.mnuEnsureSteppingHappeningInExtrusionOperations,
            this.mnuEvenBrushWeight,
            this.menuItem195,
            this.mnuKeepTrianglesInHoleCapping,
            this.mnuPreserveUVsEnabled,
            this.mnuSetOrganicFlagOnNewPrimitive,
            this.menuItem203,
            this.menuItem252,
            this.mnuTemporarySubdivisionEnabled,
            this.mnuUsingShoulderStyleEdgeExtrusion,
            this.mnuUsingVertexNormalForRetopoSnapOnTransform,
            this.menuItem10,
            this.mnuDroppingSLToolByHotkeyButtonDisabled,
            this.mnuViewportRadialMenuEnabled,
            this.mnuViewportStreamLineToolEnabled,
            this.menuItem204,
            this.mnuFileFormatOptions,
            this.mnuSetNumProcessor,
            this.mnuResetHotkeyStyle,
            this.menuItem167});
            this.menuItem43.Text = "Options";
            //
            // mnuStreamLineEngineOption
            //
            this.mnuStreamLineEngineOption.Index = 0;
            this.mnuStreamLineEngineOption.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuStreamLineEngineActivationCommandEnabled,
            this.mnuStreamLineEngineNMBActionEnabled,
            this.mnuStreamEngineEnabled});
            this.mnuStreamLineEngineOption.Text = "StreamLine Engine Options";
            this.mnuStreamLineEngineOption.Visible = false;
            //
            // mnuStreamLineEngineActivationCommandEnabled
            //
            this.mnuStreamLineEngineActivationCommandEnabled.Checked = true;
            this.mnuStreamLineEngineActivationCommandEnabled.Index = 0;
            this.mnuStreamLineEngineActivationCommandEnabled.Text = "Activation Command Enabled";
            this.mnuStreamLineEngineActivationCommandEnabled.Visible = false;
            this.mnuStreamLineEngineActivationCommandEnabled.Click += new System.EventHandler(this.mnuStreamLineEngineActivationCommandEnabled_Click);
            //
            // mnuStreamLineEngineNMBActionEnabled
            //
            this.mnuStreamLineEngineNMBActionEnabled.Checked = true;
            this.mnuStreamLineEngineNMBActionEnabled.Index = 1;
            this.mnuStreamLineEngineNMBActionEnabled.Text = "NMB Action Enabled";
            this.mnuStreamLineEngineNMBActionEnabled.Visible = false;
            this.mnuStreamLineEngineNMBActionEnabled.Click += new System.EventHandler(this.mnuStreamLineEngineNMBActionEnabled_Click);
            //
            // mnuStreamEngineEnabled
            //
            this.mnuStreamEngineEnabled.Checked = true;
            this.mnuStreamEngineEnabled.Index = 2;
            this.mnuStreamEngineEnabled.Text = "StreamLine Engine Enabled";
            this.mnuStreamEngineEnabled.Visible = false;
            //
            // menuItem12
            //
            this.menuItem12.Index = 1;
            this.menuItem12.Text = "-";
            this.menuItem12.Visible = false;
            //
            // mnuRealtimeSelectionEnabled
            //
            this.mnuRealtimeSelectionEnabled.Index = 2;
            this.mnuRealtimeSelectionEnabled.Text = "Realtime Selection Enabled";
            //
            // mnuRetopoModeEnabled
            //
            this.mnuRetopoModeEnabled.Index = 3;
            this.mnuRetopoModeEnabled.Text = "Retopo Mode Enabled";
            //
            // mnuSymmetryAixs
            //
            this.mnuSymmetryAixs.Index = 4;
            this.mnuSymmetryAixs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSymmetryEnabled,
            this.menuItem141,
            this.mnuSymmetryX,
            this.mnuSymmetryY,
            this.mnuSymmetryZ,
            this.menuItem56,
            this.mnuCycleSymmtryAxis});
            this.mnuSymmetryAixs.Text = "Shortcut Symmetry Options";
            //
            // mnuSymmetryEnabled
            //
            this.mnuSymmetryEnabled.Checked = true;
            this.mnuSymmetryEnabled.Index = 0;
            this.mnuSymmetryEnabled.Text = "Symmetry Enabled";
            //
            // menuItem141
            //
            this.menuItem141.Index = 1;
            this.menuItem141.Text = "-";
            //
            // mnuSymmetryX
            //
            this.mnuSymmetryX.Checked = true;
            this.mnuSymmetryX.Index = 2;
            this.mnuSymmetryX.RadioCheck = true;
            this.mnuSymmetryX.Text = "X Axis";
            //
            // mnuSymmetryY
            //
            this.mnuSymmetryY.Index = 3;
            this.mnuSymmetryY.RadioCheck = true;
            this.mnuSymmetryY.Text = "Y Axis";
            //
            // mnuSymmetryZ
            //
            this.mnuSymmetryZ.Index = 4;
            this.mnuSymmetryZ.RadioCheck = true;
            this.mnuSymmetryZ.Text = "Z Axis";
            //
            // menuItem56
            //
            this.menuItem56.Index = 5;
            this.menuItem56.Text = "-";
            //
            // mnuCycleSymmtryAxis
            //
            this.mnuCycleSymmtryAxis.Index = 6;
            this.mnuCycleSymmtryAxis.Text = "Cycle Symmetry Aixs";
            //
            // menuItem139
            //
            this.menuItem139.Index = 5;
            this.menuItem139.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSoftSelectionEnabled,
            this.menuItem145,
            this.mnuSoftSelectionSurface,
            this.mnuSoftSelectionSpherical,
            this.menuItem67,
            this.mnuSoftSelectionAllowCrossingObjects,
            this.mnuSoftSelectionAllowCrossingMeshes,
            this.mnuSoftSelectionAllowCrossingShells});
            this.menuItem139.Text = "Soft Selection Options";
            //
            // mnuSoftSelectionEnabled
            //
            this.mnuSoftSelectionEnabled.Index = 0;
            this.mnuSoftSelectionEnabled.Text = "Soft Selection Enabled";
            //
            // menuItem145
            //
            this.menuItem145.Index = 1;
            this.menuItem145.Text = "-";
            //
            // mnuSoftSelectionSurface
            //
            this.mnuSoftSelectionSurface.Index = 2;
            this.mnuSoftSelectionSurface.RadioCheck = true;
            this.mnuSoftSelectionSurface.Text = "Surface";
            //
            // mnuSoftSelectionSpherical
            //
            this.mnuSoftSelectionSpherical.Checked = true;
            this.mnuSoftSelectionSpherical.Index = 3;
            this.mnuSoftSelectionSpherical.RadioCheck = true;
            this.mnuSoftSelectionSpherical.Text = "Spherical";
            //
            // menuItem67
            //
            this.menuItem67.Index = 4;
            this.menuItem67.Text = "-";
            //
            // mnuSoftSelectionAllowCrossingObjects
            //
            this.mnuSoftSelectionAllowCrossingObjects.Index = 5;
            this.mnuSoftSelectionAllowCrossingObjects.Text = "Allow Crossing Objects";
            //
            // mnuSoftSelectionAllowCrossingMeshes
            //
            this.mnuSoftSelectionAllowCrossingMeshes.Index = 6;
            this.mnuSoftSelectionAllowCrossingMeshes.Text = "Allow Crossing Mehes";
            //
            // mnuSoftSelectionAllowCrossingShells
            //
            this.mnuSoftSelectionAllowCrossingShells.Index = 7;
            this.mnuSoftSelectionAllowCrossingShells.Text = "Allow Crossing Shells";
            //
            // mnuToggleVisualToolSuspended
            //
            this.mnuToggleVisualToolSuspended.Index = 6;
            this.mnuToggleVisualToolSuspended.Text = "Toggle Visual Tool Suspended";
            //
            // menuItem57
            //
            this.menuItem57.Index = 7;
            this.menuItem57.Text = "-";
            //
            // mnuGroupPivotGoesWithObjects
            //
            this.mnuGroupPivotGoesWithObjects.Checked = true;
            this.mnuGroupPivotGoesWithObjects.Index = 8;
            this.mnuGroupPivotGoesWithObjects.Text = "Group Pivot Goes with Objects";
            this.mnuGroupPivotGoesWithObjects.Visible = false;
            //
            // mnuIgnoreWiredPolygonOnSelection
            //
            this.mnuIgnoreWiredPolygonOnSelection.Index = 9;
            this.mnuIgnoreWiredPolygonOnSelection.Text = "Ignore Wired Polygon On Selection";
            //
            // mnuManipulatorGoesWithSelectionInManualMode
            //
            this.mnuManipulatorGoesWithSelectionInManualMode.Checked = true;
            this.mnuManipulatorGoesWithSelectionInManualMode.Index = 10;
            this.mnuManipulatorGoesWithSelectionInManualMode.Text = "Manipulator Goes with Selection in Manual mode";
            //
            // mnuStreamLineEngineMultiSelection
            //
            this.mnuStreamLineEngineMultiSelection.Index = 11;
            this.mnuStreamLineEngineMultiSelection.Text = "Multi-Selection";
            //
            // mnuObjectOcclusionSelectionEnabled
            //
            this.mnuObjectOcclusionSelectionEnabled.Index = 12;
            this.mnuObjectOcclusionSelectionEnabled.Text = "Object Occlusion Selection Enabled";
            //
            // mnuRayCastSelectionEnabled
            //
            this.mnuRayCastSelectionEnabled.Index = 13;
            this.mnuRayCastSelectionEnabled.Text = "Ray-Cast Selection Enabled";
            //
            // menuItem254
            //
            this.menuItem254.Index = 14;
            this.menuItem254.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem255,
            this.menuItem245,
            this.menuItem175,
            this.mnuObjectPoseOffsetEnabled,
            this.mnuObjectSurfaceSlideEnabled,
            this.mnuVertexTransformAlongEdges,
            this.mnuVertexTransformAlongEdgesEdgeDir});
            this.menuItem254.Text = "Transforming Options";
            //
            // menuItem255
            //
            this.menuItem255.Index = 0;
            this.menuItem255.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuObjectSpaceMove});
            this.menuItem255.Text = "Move Options";
            //
            // mnuObjectSpaceMove
            //
            this.mnuObjectSpaceMove.Index = 0;
            this.mnuObjectSpaceMove.Text = "Object Space Move";
            //
            // menuItem245
            //
            this.menuItem245.Index = 1;
            this.menuItem245.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMaintainObjectPositionOnRotation,
            this.mnuObjectSpaceRotation});
            this.menuItem245.Text = "Rotation Options";
            //
            // mnuMaintainObjectPositionOnRotation
            //
            this.mnuMaintainObjectPositionOnRotation.Index = 0;
            this.mnuMaintainObjectPositionOnRotation.Text = "Maintain Object Position On Rotation";
            //
            // mnuObjectSpaceRotation
            //
            this.mnuObjectSpaceRotation.Index = 1;
            this.mnuObjectSpaceRotation.Text = "Object Space Rotation";
            //
            // menuItem175
            //
            this.menuItem175.Index = 2;
            this.menuItem175.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMaintainObjectPositionOnScaling,
            this.mnuMaintainObjectScaleOnScaling,
            this.menuItem176,
            this.mnuManipulatorSpaceObjectScalingDisabled,
            this.menuItem177});
            this.menuItem175.Text = "Scaling Options";
            //
            // mnuMaintainObjectPositionOnScaling
            //
            this.mnuMaintainObjectPositionOnScaling.Index = 0;
            this.mnuMaintainObjectPositionOnScaling.Text = "Maintain Object Position On Scaling";
            //
            // mnuMaintainObjectScaleOnScaling
            //
            this.mnuMaintainObjectScaleOnScaling.Index = 1;
            this.mnuMaintainObjectScaleOnScaling.Text = "Maintain Object Scale On Scaling";
            //
            // menuItem176
            //
            this.menuItem176.Index = 2;
            this.menuItem176.Text = "-";
            //
            // mnuManipulatorSpaceObjectScalingDisabled
            //
            this.mnuManipulatorSpaceObjectScalingDisabled.Index = 3;
            this.mnuManipulatorSpaceObjectScalingDisabled.Text = "Manipulator Space Object Scaling Disabled";
            //
            // menuItem177
            //
            this.menuItem177.Index = 4;
            this.menuItem177.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuObjectSteppingScaleIncremental,
            this.mnuObjectSteppingScaleIterate,
            this.mnuObjectSteppingScaleRelative});
            this.menuItem177.Text = "Scaling Styles";
            //
            // mnuObjectSteppingScaleIncremental
            //
            this.mnuObjectSteppingScaleIncremental.Index = 0;
            this.mnuObjectSteppingScaleIncremental.RadioCheck = true;
            this.mnuObjectSteppingScaleIncremental.Text = "Incremental";
            //
            // mnuObjectSteppingScaleIterate
            //
            this.mnuObjectSteppingScaleIterate.Index = 1;
            this.mnuObjectSteppingScaleIterate.RadioCheck = true;
            this.mnuObjectSteppingScaleIterate.Text = "Iterate";
            //
            // mnuObjectSteppingScaleRelative
            //
            this.mnuObjectSteppingScaleRelative.Checked = true;
            this.mnuObjectSteppingScaleRelative.Index = 2;
            this.mnuObjectSteppingScaleRelative.RadioCheck = true;
            this.mnuObjectSteppingScaleRelative.Text = "Relative";
            //
            // mnuObjectPoseOffsetEnabled
            //
            this.mnuObjectPoseOffsetEnabled.Index = 3;
            this.mnuObjectPoseOffsetEnabled.Text = "Object Pose Offset Enabled";
            //
            // mnuObjectSurfaceSlideEnabled
            //
            this.mnuObjectSurfaceSlideEnabled.Index = 4;
            this.mnuObjectSurfaceSlideEnabled.Text = "Object Surface Slide Enabled";
            //
            // mnuVertexTransformAlongEdges
            //
            this.mnuVertexTransformAlongEdges.Index = 5;
            this.mnuVertexTransformAlongEdges.Text = "Vertex Transform Along Edges";
            //
            // mnuVertexTransformAlongEdgesEdgeDir
            //
            this.mnuVertexTransformAlongEdgesEdgeDir.Index = 6;
            this.mnuVertexTransformAlongEdgesEdgeDir.Text = "Vertex Transform Along Edges(Affected By Edge Direction)";
            //
            // mnuSubobjectOcclusionSelectionEnabled
            //
            this.mnuSubobjectOcclusionSelectionEnabled.Index = 15;
            this.mnuSubobjectOcclusionSelectionEnabled.Text = "Subobject Occlusion Selection Enabled";
            //
            // mnuSubobjectSelectionCenterIsBoundingCenter
            //
            this.mnuSubobjectSelectionCenterIsBoundingCenter.Index = 16;
            this.mnuSubobjectSelectionCenterIsBoundingCenter.Text = "Subobject Selection Center Is Bounding Box Center";
            //
            // mnuTweakMultiSelection
            //
            this.mnuTweakMultiSelection.Checked = true;
            this.mnuTweakMultiSelection.Index = 17;
            this.mnuTweakMultiSelection.Text = "Tweak Multi-Selection";
            //
            // mnuTweakPointPick
            //
            this.mnuTweakPointPick.Index = 18;
            this.mnuTweakPointPick.Text = "Tweak Point-Pick";
            //
            // mnuUpdateMirrorInstancesInRealTime
            //
            this.mnuUpdateMirrorInstancesInRealTime.Checked = true;
            this.mnuUpdateMirrorInstancesInRealTime.Index = 19;
            this.mnuUpdateMirrorInstancesInRealTime.Text = "Update Mirror Instances In Real Time";
            //
            // menuItem86
            //
            this.menuItem86.Index = 20;
            this.menuItem86.Text = "-";
            //
            // mnuAllowBridgingHolesWithDifferentNumberEdges
            //
            this.mnuAllowBridgingHolesWithDifferentNumberEdges.Index = 21;
            this.mnuAllowBridgingHolesWithDifferentNumberEdges.Text = "Allow Bridging between holes with different number edges";
            //
            // mnuAllowLoopSlideInMixedNPolygons
            //
            this.mnuAllowLoopSlideInMixedNPolygons.Index = 22;
            this.mnuAllowLoopSlideInMixedNPolygons.Text = "Allow Loop Slide Through Mixed N-Polygons";
            //
            // mnuAutoPolygonRetopoRewind
            //
            this.mnuAutoPolygonRetopoRewind.Index = 23;
            this.mnuAutoPolygonRetopoRewind.Text = "Auto Polygon Retopo Rewind Enabled";
            //
            // mnuAutoSubdCreaseEnabled
            //
            this.mnuAutoSubdCreaseEnabled.Index = 24;
            this.mnuAutoSubdCreaseEnabled.Text = "Auto Sud Crease  Enabled";
            //
            // mnuAutoWeldEnabled
            //
            this.mnuAutoWeldEnabled.Index = 25;
            this.mnuAutoWeldEnabled.Text = "Auto Weld Enabled";
            //
            // mnuBooleanFullConnectionLines
            //
            this.mnuBooleanFullConnectionLines.Index = 26;
            this.mnuBooleanFullConnectionLines.Text = "Boolean Full Connection Lines";
            //
            // menuItem239
            //
            this.menuItem239.Index = 27;
            this.menuItem239.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEqualChamferAmount,
            this.mnuEdgeChamferOption1Enabled,
            this.mnuEdgeChamferOption2Enabled});
            this.menuItem239.Text = "Chamfer Options";
            //
            // mnuEqualChamferAmount
            //
            this.mnuEqualChamferAmount.Index = 0;
            this.mnuEqualChamferAmount.Text = "Equal Chamfer Amount";
            //
            // mnuEdgeChamferOption1Enabled
            //
            this.mnuEdgeChamferOption1Enabled.Index = 1;
            this.mnuEdgeChamferOption1Enabled.Text = "Edge Chamfer Option1 Enabled";
            //
            // mnuEdgeChamferOption2Enabled
            //
            this.mnuEdgeChamferOption2Enabled.Index = 2;
            this.mnuEdgeChamferOption2Enabled.Text = "Edge Chamfer Option2 Enabled";
            //
            // mnuEdgeLoopStopsAtPoles
            //
            this.mnuEdgeLoopStopsAtPoles.Index = 28;
            this.mnuEdgeLoopStopsAtPoles.Text = "Edge Loop Stops At Poles";
            //
            // mnuEnsureSteppingHappeningInExtrusionOperations
            //
            this.mnuEnsureSteppingHappeningInExtrusionOperations.Index = 29;
            this.mnuEnsureSteppingHappeningInExtrusionOperations.Text = "Fixed Pixel Stepping Move Control";
            //
            // mnuEvenBrushWeight
            //
            this.mnuEvenBrushWeight.Index = 30;
            this.mnuEvenBrushWeight.Text = "Even Brush Weight";
            //
            // menuItem195
            //
            this.menuItem195.Index = 31;
            this.menuItem195.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAllowZeroExtrusion,
            this.menuItem9,
            this.menuItem229,
            this.mnuPolygonExtrusionAutoWeldEnabled,
            this.mnuPolygonExtrusionAutoWeldSnapEnabled,
            this.mnuUseMoveStepValueInPushPull});
            this.menuItem195.Text = "Extrusion Options";
            //
            // mnuAllowZeroExtrusion
            //
            this.mnuAllowZeroExtrusion.Index = 0;
            this.mnuAllowZeroExtrusion.Text = "Allow Edge/Polygon Zero Streamline Extrusion";
            this.mnuAllowZeroExtrusion.Visible = false;
            //
            // menuItem9
            //
            this.menuItem9.Index = 1;
            this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPolygonCursorControlExtrusionNoOrient,
            this.mnuPolygonCursorControlExtrusionHalfOrient,
            this.mnuPolygonCursorControlExtrusionFullOrient});
            this.menuItem9.Text = "Polygon/Edge Cursor Control Extrusion Options";
            //
            // mnuPolygonCursorControlExtrusionNoOrient
            //
            this.mnuPolygonCursorControlExtrusionNoOrient.Index = 0;
            this.mnuPolygonCursorControlExtrusionNoOrient.RadioCheck = true;
            this.mnuPolygonCursorControlExtrusionNoOrient.Text = "No Orient";
            //
            // mnuPolygonCursorControlExtrusionHalfOrient
            //
            this.mnuPolygonCursorControlExtrusionHalfOrient.Checked = true;
            this.mnuPolygonCursorControlExtrusionHalfOrient.Index = 1;
            this.mnuPolygonCursorControlExtrusionHalfOrient.RadioCheck = true;
            this.mnuPolygonCursorControlExtrusionHalfOrient.Text = "Half Orient";
            //
            // mnuPolygonCursorControlExtrusionFullOrient
            //
            this.mnuPolygonCursorControlExtrusionFullOrient.Index = 2;
            this.mnuPolygonCursorControlExtrusionFullOrient.RadioCheck = true;
            this.mnuPolygonCursorControlExtrusionFullOrient.Text = "Full Orient";
            //
            // menuItem229
            //
            this.menuItem229.Index = 2;
            this.menuItem229.Text = "-";
            //
            // mnuPolygonExtrusionAutoWeldEnabled
            //
            this.mnuPolygonExtrusionAutoWeldEnabled.Index = 3;
            this.mnuPolygonExtrusionAutoWeldEnabled.Text = "Polygon Extrusion Auto Weld Enabled";
            //
            // mnuPolygonExtrusionAutoWeldSnapEnabled
            //
            this.mnuPolygonExtrusionAutoWeldSnapEnabled.Index = 4;
            this.mnuPolygonExtrusionAutoWeldSnapEnabled.Text = "Polygon Extrusion Auto Weld Snap Enabled";
            //
            // mnuUseMoveStepValueInPushPull
            //
            this.mnuUseMoveStepValueInPushPull.Index = 5;
            this.mnuUseMoveStepValueInPushPull.Text = "Use Move Step Value In Push-Pull";
            this.mnuUseMoveStepValueInPushPull.Visible = false;
            //
            // mnuKeepTrianglesInHoleCapping
            //
            this.mnuKeepTrianglesInHoleCapping.Index = 32;
            this.mnuKeepTrianglesInHoleCapping.Text = "Keep Triangles In Hole Capping";
            this.mnuKeepTrianglesInHoleCapping.Visible = false;
            //
            // mnuPreserveUVsEnabled
            //
            this.mnuPreserveUVsEnabled.Index = 33;
            this.mnuPreserveUVsEnabled.Text = "Preserve UVs Enabled";
            //
            // mnuSetOrganicFlagOnNewPrimitive
            //
            this.mnuSetOrganicFlagOnNewPrimitive.Index = 34;
            this.mnuSetOrganicFlagOnNewPrimitive.Text = "Set Organic Flag On New Primitive Created";
            this.mnuSetOrganicFlagOnNewPrimitive.Visible = false;
            //
            // menuItem203
            //
            this.menuItem203.Index = 35;
            this.menuItem203.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAutoDepthInSplineCreation,
            this.mnuAutoSetNewSplinePointSpaceInfo,
            this.menuItem192});
            this.menuItem203.Text = "Spline Options";
            //
            // mnuAutoDepthInSplineCreation
            //
            this.mnuAutoDepthInSplineCreation.Index = 0;
            this.mnuAutoDepthInSplineCreation.Text = "Auto Depth In Spline Creation";
            //
            // mnuAutoSetNewSplinePointSpaceInfo
            //
            this.mnuAutoSetNewSplinePointSpaceInfo.Index = 1;
            this.mnuAutoSetNewSplinePointSpaceInfo.Text = "Auto Set New Spline Point Space Info";
            //
            // menuItem192
            //
            this.menuItem192.Index = 2;
            this.menuItem192.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAutoNaturalizeWholeSpline,
            this.mnuAutoNaturalizeSelectedPointAdjacentPointsToo,
            this.mnuAutoNaturalizeSelectedPoints});
            this.menuItem192.Text = "Spline Transfom Options";
            //
            // mnuAutoNaturalizeWholeSpline
            //
            this.mnuAutoNaturalizeWholeSpline.Checked = true;
            this.mnuAutoNaturalizeWholeSpline.Index = 0;
            this.mnuAutoNaturalizeWholeSpline.Text = "Auto Naturalize Whole Spline";
            //
            // mnuAutoNaturalizeSelectedPointAdjacentPointsToo
            //
            this.mnuAutoNaturalizeSelectedPointAdjacentPointsToo.Index = 1;
            this.mnuAutoNaturalizeSelectedPointAdjacentPointsToo.Text = "Auto Naturalize Selected Point\'s Adjacent Points Too";
            //
            // mnuAutoNaturalizeSelectedPoints
            //
            this.mnuAutoNaturalizeSelectedPoints.Index = 2;
            this.mnuAutoNaturalizeSelectedPoints.Text = "Auto Naturalize Selected Points";
            //
            // menuItem252
            //
            this.menuItem252.Index = 36;
            this.menuItem252.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSubobjectRotationSlideEnabled,
            this.mnuSubobjectRotationSlideEnabled_EdgeDir});
            this.menuItem252.Text = "Subobject Transform-Slide Options";
            this.menuItem252.Visible = false;
            //
            // mnuSubobjectRotationSlideEnabled
            //
            this.mnuSubobjectRotationSlideEnabled.Index = 0;
            this.mnuSubobjectRotationSlideEnabled.Text = "Subobject Transform-Slide Enabled";
            //
            // mnuSubobjectRotationSlideEnabled_EdgeDir
            //
            this.mnuSubobjectRotationSlideEnabled_EdgeDir.Index = 1;
            this.mnuSubobjectRotationSlideEnabled_EdgeDir.Text = "Slide In Unselected Edge Direction";
            //
            // mnuTemporarySubdivisionEnabled
            //
            this.mnuTemporarySubdivisionEnabled.Index = 37;
            this.mnuTemporarySubdivisionEnabled.Text = "Temporary Subdivision Enabled";
            //
            // mnuUsingShoulderStyleEdgeExtrusion
            //
            this.mnuUsingShoulderStyleEdgeExtrusion.Index = 38;
            this.mnuUsingShoulderStyleEdgeExtrusion.Text = "Using Shoulder Style Edge Extrusion";
            this.mnuUsingShoulderStyleEdgeExtrusion.Visible = false;
            //
            // mnuUsingVertexNormalForRetopoSnapOnTransform
            //
            this.mnuUsingVertexNormalForRetopoSnapOnTransform.Index = 39;
            this.mnuUsingVertexNormalForRetopoSnapOnTransform.Text = "Using Vertex Normal For Retopo Snap On Transform";
            //
            // menuItem10
            //
            this.menuItem10.Index = 40;
            this.menuItem10.Text = "-";
            //
            // mnuDroppingSLToolByHotkeyButtonDisabled
            //
            this.mnuDroppingSLToolByHotkeyButtonDisabled.Index = 41;
            this.mnuDroppingSLToolByHotkeyButtonDisabled.Text = "Dropping StreamLine Tool By hotkey/Button Disabled";
            //
            // mnuViewportRadialMenuEnabled
            //
            this.mnuViewportRadialMenuEnabled.Checked = true;
            this.mnuViewportRadialMenuEnabled.Index = 42;
            this.mnuViewportRadialMenuEnabled.Text = "Vewport Radial Menu Enabled";
            //
            // mnuViewportStreamLineToolEnabled
            //
            this.mnuViewportStreamLineToolEnabled.Checked = true;
            this.mnuViewportStreamLineToolEnabled.Index = 43;
            this.mnuViewportStreamLineToolEnabled.Text = "Vewport StreamLine Tool Enabled";
            //
            // menuItem204
            //
            this.menuItem204.Index = 44;
            this.menuItem204.Text = "-";
            //
            // mnuFileFormatOptions
            //
            this.mnuFileFormatOptions.Index = 45;
            this.mnuFileFormatOptions.Text = "File Format Options";
            //
            // mnuSetNumProcessor
            //
            this.mnuSetNumProcessor.Index = 46;
            this.mnuSetNumProcessor.Text = "Set Number Of Processors";
            this.mnuSetNumProcessor.Visible = false;
            //
            // mnuResetHotkeyStyle
            //
            this.mnuResetHotkeyStyle.Index = 47;
            this.mnuResetHotkeyStyle.Text = "Reset Hotkey Style";
            this.mnuResetHotkeyStyle.Visible = false;
            //
            // menuItem167
            //
            this.menuItem167.Index = 48;
            this.menuItem167.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuKeepObjectSelectionsInSeperateStack,
            this.mnuKeepSuobjectSelectionsInSeperateStack,
            this.mnuUndoRecordAddingDisabledOnCompositeToolExecuting,
            this.mnuViewInfoEnabledOnUndoRedo,
            this.menuItem166,
            this.mnuSetUndoRedoLevel});
            this.menuItem167.Text = "Undo Redo Options";
            //
            // mnuKeepObjectSelectionsInSeperateStack
            //
            this.mnuKeepObjectSelectionsInSeperateStack.Index = 0;
            this.mnuKeepObjectSelectionsInSeperateStack.Text = "Keep Object Selections In Separate Stack";
            //
            // mnuKeepSuobjectSelectionsInSeperateStack
            //
            this.mnuKeepSuobjectSelectionsInSeperateStack.Index = 1;
            this.mnuKeepSuobjectSelectionsInSeperateStack.Text = "Keep Subobject Selections In Separate Stack";
            //
            // mnuUndoRecordAddingDisabledOnCompositeToolExecuting
            //
            this.mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Index = 2;
            this.mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Text = "Undo Record Adding Disabled On Composite Tool Executing";
            this.mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Visible = false;
            //
            // mnuViewInfoEnabledOnUndoRedo
            //
            this.mnuViewInfoEnabledOnUndoRedo.Index = 3;
            this.mnuViewInfoEnabledOnUndoRedo.Text = "View Info Enabled On Undo/Redo";
            //
            // menuItem166
            //
            this.menuItem166.Index = 4;
            this.menuItem166.Text = "-";
            //
            // mnuSetUndoRedoLevel
            //
            this.mnuSetUndoRedoLevel.Index = 5;
            this.mnuSetUndoRedoLevel.Text = "Set Undo Level";
            //
            // mnuitemPreference
            //
            this.mnuitemPreference.Index = 15;
            this.mnuitemPreference.Text = "Preference";
            //
            // menuItem33
            //
            this.menuItem33.Index = 16;
            this.menuItem33.Text = "-";
            //
            // mnuGhostSetting
            //
            this.mnuGhostSetting.Index = 17;
            this.mnuGhostSetting.Text = "Ghosting Settings";
            this.mnuGhostSetting.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            // menuItem2
            //
            this.menuItem2.Index = 18;
            this.menuItem2.Text = "-";
            //
            // menuItem156
            //
            this.menuItem156.Index = 19;
            this.menuItem156.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCustomizeCompositeTool,
            this.mnuCustomizeRadialMenus,
            this.mnuCustomizeModelingStreamLineTools,
            this.mnuCustomize,
            this.menuItem84,
            this.mnuCustomizeKeyChartLayout});
            this.menuItem156.Text = "Customize";
            //
            // mnuCustomizeCompositeTool
            //
            this.mnuCustomizeCompositeTool.Index = 0;
            this.mnuCustomizeCompositeTool.Text = "Composite Tools";
            //
            // mnuCustomizeRadialMenus
            //
            this.mnuCustomizeRadialMenus.Index = 1;
            this.mnuCustomizeRadialMenus.Text = "Radial Menus";
            //
            // mnuCustomizeModelingStreamLineTools
            //
            this.mnuCustomizeModelingStreamLineTools.Index = 2;
            this.mnuCustomizeModelingStreamLineTools.Text = "StreamLine Tools";
            //
            // mnuCustomize
            //
            this.mnuCustomize.Index = 3;
            this.mnuCustomize.Text = "Tools";
            //
            // menuItem84
            //
            this.menuItem84.Index = 4;
            this.menuItem84.Text = "-";
            //
            // mnuCustomizeKeyChartLayout
            //
            this.mnuCustomizeKeyChartLayout.Index = 5;
            this.mnuCustomizeKeyChartLayout.Text = "Key Chart Layout";
            //
            // menuItem80
            //
            this.menuItem80.Index = 20;
            this.menuItem80.Text = "-";
            //
            // mnuActivateLastStreamLineTool
            //
            this.mnuActivateLastStreamLineTool.Index = 21;
            this.mnuActivateLastStreamLineTool.Text = "Activate Last StreamLine Tool";
            //
            // mnuCancelOrRepeatLastStreamLineTool
            //
            this.mnuCancelOrRepeatLastStreamLineTool.Index = 22;
            this.mnuCancelOrRepeatLastStreamLineTool.Text = "Cancel or Repeat Last StreamLine Tool";
            this.mnuCancelOrRepeatLastStreamLineTool.Visible = false;
            //
            // mnuRepeatLastCommand
            //
            this.mnuRepeatLastCommand.Index = 23;
            this.mnuRepeatLastCommand.Text = "Repeat Last Command";
            //
            // mnuTest
            //
            this.mnuTest.Index = 24;
            this.mnuTest.Text = "Edge Rendering Suppressed";
            this.mnuTest.Visible = false;
            this.mnuTest.Click += new System.EventHandler(this.mnuTest_Click);
            //
            // mnuBatchRename
            //
            this.mnuBatchRename.Index = 25;
            this.mnuBatchRename.Text = "Batch Rename";
            //
            // mnuGeometry
            //
            this.mnuGeometry.Index = 3;

        }

    }
}
