/*
 * Sets designer properties for the View and Misc Command toolbars, their items, and the popup
 * panels that the drop-down buttons open.
 */
using System;
using System.Drawing;
using System.Management;
using System.Collections.Generic;
using LanlaNor;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.CodeDom;
using System.Configuration;


using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using SlimDX;
using Point = System.Drawing.Point;
using Matrix = SlimDX.Matrix;
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {



        /// <summary>
        /// Every control used here must already be constructed. A true second argument to
        /// LinkPersistInfo starts a new group on the bar.
        /// </summary>
        private void InitializeComponentPart8()
        {
            (barCbxAO).Id = 107;
            (barCbxAO).ImageIndex = 74;
            (barCbxAO).Name = "barCbxAO";
            this.barCbxAO.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxAO.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "AO Enabled" });
            // 
            // barView
            // 
            this.barView.BarName = "View Bar";
            this.barView.DockCol = 5;
            this.barView.DockRow = 0;
            this.barView.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barView.FloatLocation = new System.Drawing.Point(367, 238);
            this.barView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barBtnViewBestFit),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnViewBestFitAll),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnMinimizeMaximizeView),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxViewSpinRotate, true),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnResetCameraUpVector),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxLightSetting, true),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnFloorSetting),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnWindowList)});
            this.barView.Offset = 1141;
            this.barView.Text = "View Bar";

            // 
            // barBtnViewBestFit
            // 
            (barBtnViewBestFit).Caption = "Best Fit in View (double click to affect all views)";
            (barBtnViewBestFit).Id = 32;
            (barBtnViewBestFit).ImageIndex = 20;
            (barBtnViewBestFit).Name = "barBtnViewBestFit";
            this.barBtnViewBestFit.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnViewBestFit.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Best Fit (Double click to affect all viewports)" });
            // 
            // barBtnViewBestFitAll
            // 
            (barBtnViewBestFitAll).Caption = "Best Fit All in View (double click to affect all views)";
            (barBtnViewBestFitAll).Id = 33;
            (barBtnViewBestFitAll).ImageIndex = 21;
            (barBtnViewBestFitAll).Name = "barBtnViewBestFitAll";
            this.barBtnViewBestFitAll.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnViewBestFitAll.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Best Fit All (Double click to affect all viewports)" });
            // 
            // barBtnMinimizeMaximizeView
            // 
            (barBtnMinimizeMaximizeView).Caption = "Minimize/Maximize";
            (barBtnMinimizeMaximizeView).Id = 34;
            (barBtnMinimizeMaximizeView).ImageIndex = 22;
            (barBtnMinimizeMaximizeView).Name = "barBtnMinimizeMaximizeView";
            this.barBtnMinimizeMaximizeView.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnMinimizeMaximizeView.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Minimize/Maximize Viewport" });
            // 
            // barCbxViewSpinRotate
            // 
            (barCbxViewSpinRotate).Caption = "View Rotate/Spin";
            (barCbxViewSpinRotate).Id = 31;
            (barCbxViewSpinRotate).ImageIndex = 19;
            (barCbxViewSpinRotate).Name = "barCbxViewSpinRotate";
            this.barCbxViewSpinRotate.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxViewSpinRotate.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "View Spin/Rotate Tool" });
            // 
            // barBtnResetCameraUpVector
            // 
            (barBtnResetCameraUpVector).Caption = "Reset Camera Up-Vector. Double click reset view.";
            (barBtnResetCameraUpVector).Id = 41;
            (barBtnResetCameraUpVector).ImageIndex = 27;
            (barBtnResetCameraUpVector).Name = "barBtnResetCameraUpVector";
            this.barBtnResetCameraUpVector.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnResetCameraUpVector.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Reset Camera Up-Vector. Double click reset view." });
            // 
            // barCbxLightSetting
            // 
            (barCbxLightSetting).Caption = "Light Setting (double click to open Light Settings Window)";
            (barCbxLightSetting).Id = 37;
            (barCbxLightSetting).ImageIndex = 25;
            (barCbxLightSetting).Name = "barCbxLightSetting";
            this.barCbxLightSetting.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxLightSetting.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Show Lights (Double click to open Light Settings Window" });
            // 
            // barBtnFloorSetting
            // 
            (barBtnFloorSetting).Caption = "Floor Settings";
            (barBtnFloorSetting).Id = 38;
            (barBtnFloorSetting).ImageIndex = 26;
            (barBtnFloorSetting).Name = "barBtnFloorSetting";
            this.barBtnFloorSetting.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnFloorSetting.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Scene Space Floor Setting" });
            // 
            // barBtnWindowList
            // 
            this.barBtnWindowList.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnWindowList.DropDownControl = this.popupControlContainerWindowList;
            (barBtnWindowList).Id = 106;
            (barBtnWindowList).Name = "barBtnWindowList";
            this.barBtnWindowList.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnWindowList.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Window List" });
            // 
            // popupControlContainerWindowList
            // 
            this.popupControlContainerWindowList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSubdEdgeCreaseGroups);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowVisualTool);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowTransformList);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowToolSearch);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowRetopoReferenceList);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSteppings);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSoftSelection);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSceneInfo);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSceneHierarchy);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowSceneExplorer);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowObjectList);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowMathSelection);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowMaterialSimple);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowMaterials);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowMaterialLibrary);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowMatCap);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowManipulationInput);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowManipulation);
            (this.popupControlContainerWindowList).Controls.Add(this.cbxWindowLightSetting);
            this.popupControlContainerWindowList.Location = new System.Drawing.Point(799, 87);
            this.popupControlContainerWindowList.Manager = this.barManager1;
            (this.popupControlContainerWindowList).Name = "popupControlContainerWindowList";
            (this.popupControlContainerWindowList).Size = new System.Drawing.Size(168, 515);
            (this.popupControlContainerWindowList).TabIndex = 189;
            (this.popupControlContainerWindowList).Visible = false;
            // 
            // cbxWindowSubdEdgeCreaseGroups
            // 
            (this.cbxWindowSubdEdgeCreaseGroups).Location = new System.Drawing.Point(3, 404);
            (this.cbxWindowSubdEdgeCreaseGroups).MenuManager = this.barManager1;
            (this.cbxWindowSubdEdgeCreaseGroups).Name = "cbxWindowSubdEdgeCreaseGroups";
            this.cbxWindowSubdEdgeCreaseGroups.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSubdEdgeCreaseGroups.Properties.Caption = "Subd Edge Crease Groups";
            (this.cbxWindowSubdEdgeCreaseGroups).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSubdEdgeCreaseGroups).TabIndex = 34;
            // 
            // cbxWindowVisualTool
            // 
            (this.cbxWindowVisualTool).Location = new System.Drawing.Point(3, 482);
            (this.cbxWindowVisualTool).MenuManager = this.barManager1;
            (this.cbxWindowVisualTool).Name = "cbxWindowVisualTool";
            this.cbxWindowVisualTool.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowVisualTool.Properties.Caption = "Visual Tools";
            (this.cbxWindowVisualTool).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowVisualTool).TabIndex = 33;
            // 
            // cbxWindowTransformList
            // 
            (this.cbxWindowTransformList).Location = new System.Drawing.Point(3, 456);
            (this.cbxWindowTransformList).MenuManager = this.barManager1;
            (this.cbxWindowTransformList).Name = "cbxWindowTransformList";
            this.cbxWindowTransformList.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowTransformList.Properties.Caption = "Transform List";
            (this.cbxWindowTransformList).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowTransformList).TabIndex = 32;
            // 
            // cbxWindowToolSearch
            // 
            (this.cbxWindowToolSearch).Location = new System.Drawing.Point(3, 430);
            (this.cbxWindowToolSearch).MenuManager = this.barManager1;
            (this.cbxWindowToolSearch).Name = "cbxWindowToolSearch";
            this.cbxWindowToolSearch.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowToolSearch.Properties.Caption = "Tool Search";
            (this.cbxWindowToolSearch).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowToolSearch).TabIndex = 31;
            // 
            // cbxWindowRetopoReferenceList
            // 
            (this.cbxWindowRetopoReferenceList).Location = new System.Drawing.Point(3, 248);
            (this.cbxWindowRetopoReferenceList).MenuManager = this.barManager1;
            (this.cbxWindowRetopoReferenceList).Name = "cbxWindowRetopoReferenceList";
            this.cbxWindowRetopoReferenceList.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowRetopoReferenceList.Properties.Caption = "Retopo Referenct List";
            (this.cbxWindowRetopoReferenceList).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowRetopoReferenceList).TabIndex = 30;
            // 
            // cbxWindowSteppings
            // 
            (this.cbxWindowSteppings).Location = new System.Drawing.Point(3, 378);
            (this.cbxWindowSteppings).MenuManager = this.barManager1;
            (this.cbxWindowSteppings).Name = "cbxWindowSteppings";
            this.cbxWindowSteppings.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSteppings.Properties.Caption = "Steppings";
            (this.cbxWindowSteppings).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSteppings).TabIndex = 29;
            // 
            // cbxWindowSoftSelection
            // 
            (this.cbxWindowSoftSelection).Location = new System.Drawing.Point(3, 352);
            (this.cbxWindowSoftSelection).MenuManager = this.barManager1;
            (this.cbxWindowSoftSelection).Name = "cbxWindowSoftSelection";
            this.cbxWindowSoftSelection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSoftSelection.Properties.Caption = "Soft Selection";
            (this.cbxWindowSoftSelection).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSoftSelection).TabIndex = 28;
            // 
            // cbxWindowSceneInfo
            // 
            (this.cbxWindowSceneInfo).Location = new System.Drawing.Point(3, 326);
            (this.cbxWindowSceneInfo).MenuManager = this.barManager1;
            (this.cbxWindowSceneInfo).Name = "cbxWindowSceneInfo";
            this.cbxWindowSceneInfo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSceneInfo.Properties.Caption = "Scene Info";
            (this.cbxWindowSceneInfo).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSceneInfo).TabIndex = 27;
            // 
            // cbxWindowSceneHierarchy
            // 
            (this.cbxWindowSceneHierarchy).Location = new System.Drawing.Point(3, 300);
            (this.cbxWindowSceneHierarchy).MenuManager = this.barManager1;
            (this.cbxWindowSceneHierarchy).Name = "cbxWindowSceneHierarchy";
            this.cbxWindowSceneHierarchy.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSceneHierarchy.Properties.Caption = "Scene Hierarchy";
            (this.cbxWindowSceneHierarchy).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSceneHierarchy).TabIndex = 26;
            // 
            // cbxWindowSceneExplorer
            // 
            (this.cbxWindowSceneExplorer).Location = new System.Drawing.Point(3, 274);
            (this.cbxWindowSceneExplorer).MenuManager = this.barManager1;
            (this.cbxWindowSceneExplorer).Name = "cbxWindowSceneExplorer";
            this.cbxWindowSceneExplorer.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowSceneExplorer.Properties.Caption = "Scene Explorer";
            (this.cbxWindowSceneExplorer).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowSceneExplorer).TabIndex = 25;
            // 
            // cbxWindowObjectList
            // 
            (this.cbxWindowObjectList).Location = new System.Drawing.Point(3, 222);
            (this.cbxWindowObjectList).MenuManager = this.barManager1;
            (this.cbxWindowObjectList).Name = "cbxWindowObjectList";
            this.cbxWindowObjectList.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowObjectList.Properties.Caption = "Object List";
            (this.cbxWindowObjectList).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowObjectList).TabIndex = 24;
            // 
            // cbxWindowMathSelection
            // 
            (this.cbxWindowMathSelection).Location = new System.Drawing.Point(3, 196);
            (this.cbxWindowMathSelection).MenuManager = this.barManager1;
            (this.cbxWindowMathSelection).Name = "cbxWindowMathSelection";
            this.cbxWindowMathSelection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowMathSelection.Properties.Caption = "Math Selection";
            (this.cbxWindowMathSelection).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowMathSelection).TabIndex = 23;
            // 
            // cbxWindowMaterialSimple
            // 
            (this.cbxWindowMaterialSimple).Location = new System.Drawing.Point(3, 170);
            (this.cbxWindowMaterialSimple).MenuManager = this.barManager1;
            (this.cbxWindowMaterialSimple).Name = "cbxWindowMaterialSimple";
            this.cbxWindowMaterialSimple.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowMaterialSimple.Properties.Caption = "Material(Simple)";
            (this.cbxWindowMaterialSimple).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowMaterialSimple).TabIndex = 22;
            // 
            // cbxWindowMaterials
            // 
            (this.cbxWindowMaterials).Location = new System.Drawing.Point(3, 144);
            (this.cbxWindowMaterials).MenuManager = this.barManager1;
            (this.cbxWindowMaterials).Name = "cbxWindowMaterials";
            this.cbxWindowMaterials.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowMaterials.Properties.Caption = "Materials";
            (this.cbxWindowMaterials).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowMaterials).TabIndex = 21;
            // 
            // cbxWindowMaterialLibrary
            // 
            (this.cbxWindowMaterialLibrary).Location = new System.Drawing.Point(3, 118);
            (this.cbxWindowMaterialLibrary).MenuManager = this.barManager1;
            (this.cbxWindowMaterialLibrary).Name = "cbxWindowMaterialLibrary";
            this.cbxWindowMaterialLibrary.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowMaterialLibrary.Properties.Caption = "Material Library";
            (this.cbxWindowMaterialLibrary).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowMaterialLibrary).TabIndex = 20;
            // 
            // cbxWindowMatCap
            // 
            (this.cbxWindowMatCap).Location = new System.Drawing.Point(3, 92);
            (this.cbxWindowMatCap).MenuManager = this.barManager1;
            (this.cbxWindowMatCap).Name = "cbxWindowMatCap";
            this.cbxWindowMatCap.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowMatCap.Properties.Caption = "MatCap";
            (this.cbxWindowMatCap).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowMatCap).TabIndex = 19;
            // 
            // cbxWindowManipulationInput
            // 
            (this.cbxWindowManipulationInput).Location = new System.Drawing.Point(3, 66);
            (this.cbxWindowManipulationInput).MenuManager = this.barManager1;
            (this.cbxWindowManipulationInput).Name = "cbxWindowManipulationInput";
            this.cbxWindowManipulationInput.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowManipulationInput.Properties.Caption = "Manipulation Input";
            (this.cbxWindowManipulationInput).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowManipulationInput).TabIndex = 18;
            // 
            // cbxWindowManipulation
            // 
            (this.cbxWindowManipulation).Location = new System.Drawing.Point(3, 40);
            (this.cbxWindowManipulation).MenuManager = this.barManager1;
            (this.cbxWindowManipulation).Name = "cbxWindowManipulation";
            this.cbxWindowManipulation.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowManipulation.Properties.Caption = "Manipulation";
            (this.cbxWindowManipulation).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowManipulation).TabIndex = 17;
            // 
            // cbxWindowLightSetting
            // 
            (this.cbxWindowLightSetting).Location = new System.Drawing.Point(3, 14);
            (this.cbxWindowLightSetting).MenuManager = this.barManager1;
            (this.cbxWindowLightSetting).Name = "cbxWindowLightSetting";
            this.cbxWindowLightSetting.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.cbxWindowLightSetting.Properties.Caption = "Light Setting";
            (this.cbxWindowLightSetting).Size = new System.Drawing.Size(158, 23);
            (this.cbxWindowLightSetting).TabIndex = 16;

            // 
            // barMiscCommand
            // 
            this.barMiscCommand.BarName = "Misc Command Bar";
            this.barMiscCommand.DockCol = 1;
            this.barMiscCommand.DockRow = 0;
            this.barMiscCommand.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMiscCommand.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barCbxRetopoEnabled),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxSoftSelectionEnabled),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxSymmetryEnabled),            
            new DevExpress.XtraBars.LinkPersistInfo(barBtnSymmetrCutList),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnCollapseSubd, true),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnToggleSubd),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnSubd1),
            new DevExpress.XtraBars.LinkPersistInfo(barBtnSubd2),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxFreeze, true),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxUnfreezeSubset),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxHide, true),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxUnhideSubset),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxIsolateSelectionObject),
            new DevExpress.XtraBars.LinkPersistInfo(barCbxIsolateSelectionPolygon),
            new LinkPersistInfo(barBtnRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(barBtn3DCLink)
            });
            this.barMiscCommand.Text = "Misc Command Bar";
           
            // 
            // barCbxRetopoEnabled
            // 
            (barCbxRetopoEnabled).Caption = "Retopo Enabled";
            (barCbxRetopoEnabled).Id = 108;
            (barCbxRetopoEnabled).ImageIndex = 75;
            (barCbxRetopoEnabled).Name = "barCbxRetopoEnabled";
            this.barCbxRetopoEnabled.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxRetopoEnabled.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Retopo Enabled" });
            // 
            // barCbxSoftSelectionEnabled
            // 
            (barCbxSoftSelectionEnabled).Caption = "Soft Selection Enabled";
            (barCbxSoftSelectionEnabled).Id = 44;
            (barCbxSoftSelectionEnabled).ImageIndex = 30;
            (barCbxSoftSelectionEnabled).Name = "barCbxSoftSelectionEnabled";
            this.barCbxSoftSelectionEnabled.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxSoftSelectionEnabled.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Soft Selection Enabled" });
            // 
            // barCbxSymmetryEnabled
            // 
            (barCbxSymmetryEnabled).Caption = "Symmetry Enabled";
            barCbxSymmetryEnabled.Checked = true;
            (barCbxSymmetryEnabled).Id = 45;
            (barCbxSymmetryEnabled).ImageIndex = 31;
            (barCbxSymmetryEnabled).Name = "barCbxSymmetryEnabled";
            this.barCbxSymmetryEnabled.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxSymmetryEnabled.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Symmetry Enabled" });
            // 
            // barBtnSymmetrCutList
            // 
            this.barBtnSymmetrCutList.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnSymmetrCutList.DropDownControl = this.popupControlContainerSymmetryCut;
            (barBtnSymmetrCutList).Id = 105;
            (barBtnSymmetrCutList).Name = "barBtnSymmetrCutList";
            this.barBtnSymmetrCutList.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnSymmetrCutList.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Symmetry Cut List" });
            // popupControlContainerSymmetryCut
            // 
            this.popupControlContainerSymmetryCut.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            (this.popupControlContainerSymmetryCut).Controls.Add(this.cbxSymmetrAxisZ);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.cbxSymmetrAxisY);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.cbxSymmetrAxisX);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_ZNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_YNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_XNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_ZWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_YWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnWorldSpace_XWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemoveLessGeoSideNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemoveLessGeoSideWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemovePositiveNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemoveNegativeNoWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemovePositiveWeld);
            (this.popupControlContainerSymmetryCut).Controls.Add(this.btnRemoveNegativeWeld);
            this.popupControlContainerSymmetryCut.Location = new System.Drawing.Point(576, 261);
            this.popupControlContainerSymmetryCut.Manager = this.barManager1;
            (this.popupControlContainerSymmetryCut).Name = "popupControlContainerSymmetryCut";
            (this.popupControlContainerSymmetryCut).Size = new System.Drawing.Size(186, 358);
            (this.popupControlContainerSymmetryCut).TabIndex = 198;
            (this.popupControlContainerSymmetryCut).Visible = false;
            // 
            // cbxSymmetrAxisZ
            // 
            (this.cbxSymmetrAxisZ).Location = new System.Drawing.Point(136, 329);
            (this.cbxSymmetrAxisZ).MenuManager = this.barManager1;
            (this.cbxSymmetrAxisZ).Name = "cbxSymmetrAxisZ";
            this.cbxSymmetrAxisZ.Properties.Caption = "Z";
            (this.cbxSymmetrAxisZ).Size = new System.Drawing.Size(34, 19);
            (this.cbxSymmetrAxisZ).TabIndex = 15;
            // 
            // cbxSymmetrAxisY
            // 
            (this.cbxSymmetrAxisY).Location = new System.Drawing.Point(76, 328);
            (this.cbxSymmetrAxisY).MenuManager = this.barManager1;
            (this.cbxSymmetrAxisY).Name = "cbxSymmetrAxisY";
            this.cbxSymmetrAxisY.Properties.Caption = "Y";
            (this.cbxSymmetrAxisY).Size = new System.Drawing.Size(34, 19);
            (this.cbxSymmetrAxisY).TabIndex = 14;
            // 
            // cbxSymmetrAxisX
            // 
            (this.cbxSymmetrAxisX).Location = new System.Drawing.Point(16, 329);
            (this.cbxSymmetrAxisX).MenuManager = this.barManager1;
            (this.cbxSymmetrAxisX).Name = "cbxSymmetrAxisX";
            this.cbxSymmetrAxisX.Properties.Caption = "X";
            (this.cbxSymmetrAxisX).Size = new System.Drawing.Size(34, 19);
            (this.cbxSymmetrAxisX).TabIndex = 13;
            // 
            // btnWorldSpace_ZNoWeld
            // 
            (this.btnWorldSpace_ZNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_ZNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_ZNoWeld).Location = new System.Drawing.Point(4, 295);
            (this.btnWorldSpace_ZNoWeld).Name = "btnWorldSpace_ZNoWeld";
            (this.btnWorldSpace_ZNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_ZNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_ZNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_ZNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_ZNoWeld).TabIndex = 11;
            (this.btnWorldSpace_ZNoWeld).Text = "WorldSpace_Z(NoWeld)";
            // 
            // btnWorldSpace_YNoWeld
            // 
            (this.btnWorldSpace_YNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_YNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_YNoWeld).Location = new System.Drawing.Point(4, 273);
            (this.btnWorldSpace_YNoWeld).Name = "btnWorldSpace_YNoWeld";
            (this.btnWorldSpace_YNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_YNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_YNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_YNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_YNoWeld).TabIndex = 10;
            (this.btnWorldSpace_YNoWeld).Text = "WorldSpace_Y(NoWeld)";
            // 
            // btnWorldSpace_XNoWeld
            // 
            (this.btnWorldSpace_XNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_XNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_XNoWeld).Location = new System.Drawing.Point(4, 251);
            (this.btnWorldSpace_XNoWeld).Name = "btnWorldSpace_XNoWeld";
            (this.btnWorldSpace_XNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_XNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_XNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_XNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_XNoWeld).TabIndex = 9;
            (this.btnWorldSpace_XNoWeld).Text = "WorldSpace_X(NoWeld)";
            // 
            // btnWorldSpace_ZWeld
            // 
            (this.btnWorldSpace_ZWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_ZWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_ZWeld).Location = new System.Drawing.Point(4, 219);
            (this.btnWorldSpace_ZWeld).Name = "btnWorldSpace_ZWeld";
            (this.btnWorldSpace_ZWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_ZWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_ZWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_ZWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_ZWeld).TabIndex = 8;
            (this.btnWorldSpace_ZWeld).Text = "WorldSpace_Z(Weld)";
            // 
            // btnWorldSpace_YWeld
            // 
            (this.btnWorldSpace_YWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_YWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_YWeld).Location = new System.Drawing.Point(4, 197);
            (this.btnWorldSpace_YWeld).Name = "btnWorldSpace_YWeld";
            (this.btnWorldSpace_YWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_YWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_YWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_YWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_YWeld).TabIndex = 7;
            (this.btnWorldSpace_YWeld).Text = "WorldSpace_Y(Weld)";
            // 
            // btnWorldSpace_XWeld
            // 
            (this.btnWorldSpace_XWeld).Appearance.Options.UseTextOptions = true;
            (this.btnWorldSpace_XWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnWorldSpace_XWeld).Location = new System.Drawing.Point(4, 175);
            (this.btnWorldSpace_XWeld).Name = "btnWorldSpace_XWeld";
            (this.btnWorldSpace_XWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnWorldSpace_XWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnWorldSpace_XWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnWorldSpace_XWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnWorldSpace_XWeld).TabIndex = 6;
            (this.btnWorldSpace_XWeld).Text = "WorldSpace_X(Weld)";
            // 
            // btnRemoveLessGeoSideNoWeld
            // 
            (this.btnRemoveLessGeoSideNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemoveLessGeoSideNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemoveLessGeoSideNoWeld).Location = new System.Drawing.Point(4, 143);
            (this.btnRemoveLessGeoSideNoWeld).Name = "btnRemoveLessGeoSideNoWeld";
            (this.btnRemoveLessGeoSideNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemoveLessGeoSideNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemoveLessGeoSideNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemoveLessGeoSideNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemoveLessGeoSideNoWeld).TabIndex = 5;
            (this.btnRemoveLessGeoSideNoWeld).Text = "Remove LessGeo Side(NoWeld)";
            // 
            // btnRemoveLessGeoSideWeld
            // 
            (this.btnRemoveLessGeoSideWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemoveLessGeoSideWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemoveLessGeoSideWeld).Location = new System.Drawing.Point(4, 121);
            (this.btnRemoveLessGeoSideWeld).Name = "btnRemoveLessGeoSideWeld";
            (this.btnRemoveLessGeoSideWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemoveLessGeoSideWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemoveLessGeoSideWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemoveLessGeoSideWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemoveLessGeoSideWeld).TabIndex = 4;
            (this.btnRemoveLessGeoSideWeld).Text = "Remove LessGeo Side(Weld)";
            // 
            // btnRemovePositiveNoWeld
            // 
            (this.btnRemovePositiveNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemovePositiveNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemovePositiveNoWeld).Location = new System.Drawing.Point(4, 89);
            (this.btnRemovePositiveNoWeld).Name = "btnRemovePositiveNoWeld";
            (this.btnRemovePositiveNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemovePositiveNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemovePositiveNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemovePositiveNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemovePositiveNoWeld).TabIndex = 3;
            (this.btnRemovePositiveNoWeld).Tag = "";
            (this.btnRemovePositiveNoWeld).Text = "Remove Positive(NoWeld)";
            // 
            // btnRemoveNegativeNoWeld
            // 
            (this.btnRemoveNegativeNoWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemoveNegativeNoWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemoveNegativeNoWeld).Location = new System.Drawing.Point(4, 67);
            (this.btnRemoveNegativeNoWeld).Name = "btnRemoveNegativeNoWeld";
            (this.btnRemoveNegativeNoWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemoveNegativeNoWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemoveNegativeNoWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemoveNegativeNoWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemoveNegativeNoWeld).TabIndex = 2;
            (this.btnRemoveNegativeNoWeld).Text = "Remove Negative(NoWeld)";
            // 
            // btnRemovePositiveWeld
            // 
            (this.btnRemovePositiveWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemovePositiveWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemovePositiveWeld).Location = new System.Drawing.Point(4, 35);
            (this.btnRemovePositiveWeld).Name = "btnRemovePositiveWeld";
            (this.btnRemovePositiveWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemovePositiveWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemovePositiveWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemovePositiveWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemovePositiveWeld).TabIndex = 1;
            (this.btnRemovePositiveWeld).Text = "Remove Positive(Weld)";
            // 
            // btnRemoveNegativeWeld
            // 
            (this.btnRemoveNegativeWeld).Appearance.Options.UseTextOptions = true;
            (this.btnRemoveNegativeWeld).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            (this.btnRemoveNegativeWeld).Location = new System.Drawing.Point(4, 13);
            (this.btnRemoveNegativeWeld).Name = "btnRemoveNegativeWeld";
            (this.btnRemoveNegativeWeld).RightToLeft = System.Windows.Forms.RightToLeft.No;
            (this.btnRemoveNegativeWeld).Size = new System.Drawing.Size(179, 23);
            (this.btnRemoveNegativeWeld).SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.btnRemoveNegativeWeld).SuperTip.Items.Add(new DevExpress.Utils.ToolTipItem { Text = "s" });
            (this.btnRemoveNegativeWeld).TabIndex = 0;
            (this.btnRemoveNegativeWeld).Text = "Remove Negative(Weld)";
            // 
            // barBtnCollapseSubd
            // 
            (this.barBtnCollapseSubd).Caption = "Collapse Subd";
            (this.barBtnCollapseSubd).Id = 104;
            (this.barBtnCollapseSubd).ImageIndex = 73;
            (this.barBtnCollapseSubd).Name = "barBtnCollapseSubd";
            this.barBtnCollapseSubd.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnCollapseSubd.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Collapse Subd" });
            // 
            // barBtnToggleSubd
            // 
            (this.barBtnToggleSubd).Caption = "Toggle Sud";
            (this.barBtnToggleSubd).Id = 101;
            (this.barBtnToggleSubd).ImageIndex = 64;
            (this.barBtnToggleSubd).Name = "barBtnToggleSubd";
            this.barBtnToggleSubd.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnToggleSubd.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Toggle Sud" });
            // 
            // barBtnSubd1
            // 
            (this.barBtnSubd1).Caption = "Subd_1";
            (this.barBtnSubd1).Id = 102;
            (this.barBtnSubd1).ImageIndex = 62;
            (this.barBtnSubd1).Name = "barBtnSubd1";
            this.barBtnSubd1.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnSubd1.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Subd_1" });
            // 
            // barBtnSubd2
            // 
            (this.barBtnSubd2).Caption = "Subd_2";
            (this.barBtnSubd2).Id = 103;
            (this.barBtnSubd2).ImageIndex = 63;
            (this.barBtnSubd2).Name = "barBtnSubd2";
            this.barBtnSubd2.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnSubd2.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Subd_2" });
            // 
            // barCbxFreeze
            // 
            (barCbxFreeze).Caption = "Freeze";
            (barCbxFreeze).Id = 96;
            (barCbxFreeze).ImageIndex = 60;
            (barCbxFreeze).Name = "barCbxFreeze";
            this.barCbxFreeze.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxFreeze.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Freeze" });
            // 
            // barCbxUnfreezeSubset
            // 
            (barCbxUnfreezeSubset).Caption = "Unfreeze Subset";
            (barCbxUnfreezeSubset).Id = 98;
            (barCbxUnfreezeSubset).ImageIndex = 61;
            (barCbxUnfreezeSubset).Name = "barCbxUnfreezeSubset";
            this.barCbxUnfreezeSubset.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxUnfreezeSubset.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Unfreeze Subset" });
            // 
            // barCbxHide
            // 
            (barCbxHide).Caption = "Hide";
            (barCbxHide).Id = 35;
            (barCbxHide).ImageIndex = 23;
            (barCbxHide).Name = "barCbxHide";
            this.barCbxHide.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxHide.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Hide" });
            // 
            // barCbxUnhideSubset
            // 
            (barCbxUnhideSubset).Caption = "Hide Subset";
            (barCbxUnhideSubset).Id = 91;
            (barCbxUnhideSubset).ImageIndex = 24;
            (barCbxUnhideSubset).Name = "barCbxUnhideSubset";
            this.barCbxUnhideSubset.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxUnhideSubset.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Unhide Subset" });
            // 
            // barCbxIsolateSelectionObject
            // 
            (barCbxIsolateSelectionObject).Caption = "Isolate Selection(Object)";
            (barCbxIsolateSelectionObject).Id = 92;
            (barCbxIsolateSelectionObject).ImageIndex = 58;
            (barCbxIsolateSelectionObject).Name = "barCbxIsolateSelectionObject";
            this.barCbxIsolateSelectionObject.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxIsolateSelectionObject.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Isolate Selection(Object)" });
            // 
            // barCbxIsolateSelectionPolygon
            // 
            (barCbxIsolateSelectionPolygon).Caption = "Isolate Selection(Polygon)";
            (barCbxIsolateSelectionPolygon).Id = 93;
            (barCbxIsolateSelectionPolygon).ImageIndex = 59;
            (barCbxIsolateSelectionPolygon).Name = "barCbxIsolateSelectionPolygon";
            this.barCbxIsolateSelectionPolygon.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barCbxIsolateSelectionPolygon.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Isolate Selection(Polygon)" });
            // 
            // barBtnRefresh
            // 
            (barBtnRefresh).Caption = "Refresh";
            (barBtnRefresh).Id = 43;
            (barBtnRefresh).ImageIndex = 29;
            (barBtnRefresh).Name = "barBtnRefresh";
            this.barBtnRefresh.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtnRefresh.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "Refresh" });
            // 
            // barBtn3DCLink
            // 
            this.barBtn3DCLink.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            (barBtn3DCLink).Caption = "3DCLink";
            this.barBtn3DCLink.DropDownControl = this.popupControlContainer3DCLink;
            (barBtn3DCLink).Id = 62;
            (barBtn3DCLink).ImageIndex = 48;
            (barBtn3DCLink).Name = "barBtn3DCLink";
            this.barBtn3DCLink.SuperTip = new DevExpress.Utils.SuperToolTip();
            (this.barBtn3DCLink.SuperTip.Items).Add(new DevExpress.Utils.ToolTipItem { Text = "3D_Coat AppLink" });
            // 
            // popupControlContainer3DCLink
            // 
            this.popupControlContainer3DCLink.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropmeshin3DCoatforAutoretopology);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropmeshin3DCoatasacurveprofile);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropmeshin3DCoatasnewpenalpha);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropmeshin3DCoatasvoxelobject);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropretopomeshasnewlayerin3DCoat);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnDropreferencemeshto3DCoat);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnPerformUVmappingin3DCoat);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnPaintmeshin3DCoatusingPtex);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnPaintmeshin3DCoatusingmicrovertexpainting);
            (this.popupControlContainer3DCLink).Controls.Add(this.btnPaintmeshin3DCoatusingperpixelpainting);
            this.popupControlContainer3DCLink.Location = new System.Drawing.Point(1029, 194);
        }

    }
}
