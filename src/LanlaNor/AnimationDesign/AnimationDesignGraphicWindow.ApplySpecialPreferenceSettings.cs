/*
 * Restores a saved workspace for the Rocket3D window. It reads an XML DataSet and its inline
 * schema from the preference file, takes the first row of one named table, and copies each column
 * that exists and is not null into viewport, layout, window, snapping, dock-panel and modelling
 * settings. Has guards every read, so a file written with fewer columns still loads.
 * SetDockPanelsVisible reapplies dock-panel visibility from ';'-separated ID lists. A failure
 * inside the read stops the remaining assignments, keeps those already made, and is reported
 * through OnLoadingError. Save and SetDesignFormBackColor are separate helpers: one calls
 * SaveObject on the current character holder, the other runs a colour dialog through
 * mainForm.Invoke and reapplies the colour scheme.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Reads back the workspace preferences written by SaveSpecialPreferenceSettings (same file,
        /// same table name) into the fields they were taken from. Rocket3D only.
        /// </summary>
        private void ApplySpecialPreferenceSettings()
        {
            // When IsRocket3D is false the method returns before the file name is built, so no
            // setting changes.
            if (IsRocket3D == false) return;

            // The cast and the file-name lookup sit outside the try, so a failure here reaches the
            // caller instead of OnLoadingError.
            AnimationDesignForm mainForm = (AnimationDesignForm)this.mainForm;
            string strFileName = GetSpecialPreferenceFileName();
            // With no file, every field keeps its current value and no error is reported.
            if (!System.IO.File.Exists(strFileName)) return;
            try
            {
                // Each assignment below takes effect at once. An exception part way through, such
                // as a bad cast or an index out of range, keeps the earlier settings and skips all
                // later ones.
                DataSet ds = new DataSet();
                // ReadSchema restores the column types from the inline schema, and the unboxing
                // casts below need those types exactly: (int) on a column stored as Int64 throws
                // InvalidCastException. The using block closes the file before any setting is
                // touched.
                using (System.IO.FileStream fs = System.IO.File.OpenRead(strFileName)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                // IsRocket3DSave picks between two table names in the same file. The indexer
                // yields null for a table that is not there, and the next line turns that into a
                // silent return.
                DataTable dataTable = ds.Tables[IsRocket3DSave ? "SpecialPreferenceTable_Rocket" : "SpecialPreferenceTable"];
                // An existing but empty table also returns without changing anything or reporting
                // an error.
                if (dataTable == null || dataTable.Rows.Count == 0) return;
                // Only the first row is read; any further rows are ignored.
                DataRow row = dataTable.Rows[0];

                // The stored value is used as an index into presentTargets. A value outside its
                // bounds throws and ends the restore in the catch below.
                if (Has(row, "SelectedViewport")) SelectedPresentTarget = presentTargets[(int)row["SelectedViewport"]];
                // isInFullScreenMode, like isInMultyWindowDisplay further down, is only a field
                // set here; nothing in this method lays the window out again.
                if (Has(row, "FullScreen")) isInFullScreenMode = (bool)row["FullScreen"];
                if (Has(row, "ViewPortLayoutStyle")) mainForm.viewPortLayoutIndex = (int)row["ViewPortLayoutStyle"];
                // Each layout array slot has its own column, named by array and slot number:
                // viewPortLayout_Four2 fills viewPortLayout_Four[2]. A missing column leaves that
                // slot as it was.
                if (Has(row, "viewPortLayout_Four0")) mainForm.viewPortLayout_Four[0] = (int)row["viewPortLayout_Four0"];
                if (Has(row, "viewPortLayout_Four1")) mainForm.viewPortLayout_Four[1] = (int)row["viewPortLayout_Four1"];
                if (Has(row, "viewPortLayout_Four2")) mainForm.viewPortLayout_Four[2] = (int)row["viewPortLayout_Four2"];
                if (Has(row, "viewPortLayout_Four3")) mainForm.viewPortLayout_Four[3] = (int)row["viewPortLayout_Four3"];
                if (Has(row, "viewPortLayout_ThreeTop0")) mainForm.viewPortLayout_ThreeTop[0] = (int)row["viewPortLayout_ThreeTop0"];
                if (Has(row, "viewPortLayout_ThreeTop1")) mainForm.viewPortLayout_ThreeTop[1] = (int)row["viewPortLayout_ThreeTop1"];
                if (Has(row, "viewPortLayout_ThreeTop2")) mainForm.viewPortLayout_ThreeTop[2] = (int)row["viewPortLayout_ThreeTop2"];
                if (Has(row, "viewPortLayout_ThreeBottom0")) mainForm.viewPortLayout_ThreeBottom[0] = (int)row["viewPortLayout_ThreeBottom0"];
                if (Has(row, "viewPortLayout_ThreeBottom1")) mainForm.viewPortLayout_ThreeBottom[1] = (int)row["viewPortLayout_ThreeBottom1"];
                if (Has(row, "viewPortLayout_ThreeBottom2")) mainForm.viewPortLayout_ThreeBottom[2] = (int)row["viewPortLayout_ThreeBottom2"];
                if (Has(row, "viewPortLayout_ThreeLeft0")) mainForm.viewPortLayout_ThreeLeft[0] = (int)row["viewPortLayout_ThreeLeft0"];
                if (Has(row, "viewPortLayout_ThreeLeft1")) mainForm.viewPortLayout_ThreeLeft[1] = (int)row["viewPortLayout_ThreeLeft1"];
                if (Has(row, "viewPortLayout_ThreeLeft2")) mainForm.viewPortLayout_ThreeLeft[2] = (int)row["viewPortLayout_ThreeLeft2"];
                if (Has(row, "viewPortLayout_ThreeRight0")) mainForm.viewPortLayout_ThreeRight[0] = (int)row["viewPortLayout_ThreeRight0"];
                if (Has(row, "viewPortLayout_ThreeRight1")) mainForm.viewPortLayout_ThreeRight[1] = (int)row["viewPortLayout_ThreeRight1"];
                if (Has(row, "viewPortLayout_ThreeRight2")) mainForm.viewPortLayout_ThreeRight[2] = (int)row["viewPortLayout_ThreeRight2"];
                if (Has(row, "viewPortLayout_TwoHorizontal0")) mainForm.viewPortLayout_TwoHorizontal[0] = (int)row["viewPortLayout_TwoHorizontal0"];
                if (Has(row, "viewPortLayout_TwoHorizontal1")) mainForm.viewPortLayout_TwoHorizontal[1] = (int)row["viewPortLayout_TwoHorizontal1"];
                if (Has(row, "viewPortLayout_TwoVertical0")) mainForm.viewPortLayout_TwoVertical[0] = (int)row["viewPortLayout_TwoVertical0"];
                if (Has(row, "viewPortLayout_TwoVertical1")) mainForm.viewPortLayout_TwoVertical[1] = (int)row["viewPortLayout_TwoVertical1"];
                if (Has(row, "viewPortLayout_One0")) mainForm.viewPortLayout_One[0] = (int)row["viewPortLayout_One0"];
                // Ratios are unboxed as float, so their columns must be stored as Single; a Double
                // column throws here.
                if (Has(row, "viewPortWRatio_Four")) mainForm.viewPortWRatio_Four = (float)row["viewPortWRatio_Four"];
                if (Has(row, "viewPortHRatio_Four")) mainForm.viewPortHRatio_Four = (float)row["viewPortHRatio_Four"];
                if (Has(row, "viewPortWRatio_ThreeTop")) mainForm.viewPortWRatio_ThreeTop = (float)row["viewPortWRatio_ThreeTop"];
                if (Has(row, "viewPortHRatio_ThreeTop")) mainForm.viewPortHRatio_ThreeTop = (float)row["viewPortHRatio_ThreeTop"];
                if (Has(row, "viewPortWRatio_ThreeBottom")) mainForm.viewPortWRatio_ThreeBottom = (float)row["viewPortWRatio_ThreeBottom"];
                if (Has(row, "viewPortHRatio_ThreeBottom")) mainForm.viewPortHRatio_ThreeBottom = (float)row["viewPortHRatio_ThreeBottom"];
                if (Has(row, "viewPortWRatio_ThreeLeft")) mainForm.viewPortWRatio_ThreeLeft = (float)row["viewPortWRatio_ThreeLeft"];
                if (Has(row, "viewPortHRatio_ThreeLeft")) mainForm.viewPortHRatio_ThreeLeft = (float)row["viewPortHRatio_ThreeLeft"];
                if (Has(row, "viewPortWRatio_ThreeRight")) mainForm.viewPortWRatio_ThreeRight = (float)row["viewPortWRatio_ThreeRight"];
                if (Has(row, "viewPortHRatio_ThreeRight")) mainForm.viewPortHRatio_ThreeRight = (float)row["viewPortHRatio_ThreeRight"];
                if (Has(row, "viewPortWRatio_TwoHorizontal")) mainForm.viewPortWRatio_TwoHorizontal = (float)row["viewPortWRatio_TwoHorizontal"];
                if (Has(row, "viewPortHRatio_TwoHorizontal")) mainForm.viewPortHRatio_TwoHorizontal = (float)row["viewPortHRatio_TwoHorizontal"];
                if (Has(row, "viewPortWRatio_TwoVertical")) mainForm.viewPortWRatio_TwoVertical = (float)row["viewPortWRatio_TwoVertical"];
                if (Has(row, "viewPortHRatio_TwoVertical")) mainForm.viewPortHRatio_TwoVertical = (float)row["viewPortHRatio_TwoVertical"];
                if (Has(row, "viewPortWRatio_One")) mainForm.viewPortWRatio_One = (float)row["viewPortWRatio_One"];
                if (Has(row, "viewPortHRatio_One")) mainForm.viewPortHRatio_One = (float)row["viewPortHRatio_One"];
                if (Has(row, "MultyViewPort")) isInMultyWindowDisplay = (bool)row["MultyViewPort"];
                // These two unsuffixed ratios are separate from the per-layout width and height
                // ratios above.
                if (Has(row, "ViewPortWRatio")) mainForm.ViewPortWRatio = (float)row["ViewPortWRatio"];
                if (Has(row, "ViewPortHRatio")) mainForm.ViewPortHRatio = (float)row["ViewPortHRatio"];
                // Directories are taken as stored; nothing here checks that the path still exists.
                if (Has(row, "LastAccessedDirectory")) currentDirectory = (string)row["LastAccessedDirectory"];
                if (Has(row, "LastAccessedUserSettingDirectory")) currentUserSettingDirectory = (string)row["LastAccessedUserSettingDirectory"];
                // Only 0 maps to Maximized. Any other number, for example 2, gives Normal, so a
                // minimized state is never restored.
                if (Has(row, "WindowState")) mainForm.WindowState = (int)row["WindowState"] == 0 ? FormWindowState.Maximized : FormWindowState.Normal;
                if (Has(row, "WindowWidth")) mainForm.Width = (int)row["WindowWidth"];
                if (Has(row, "WindowHeight")) mainForm.Height = (int)row["WindowHeight"];
                if (Has(row, "WidthModifier")) mainForm.widthModifier = (int)row["WidthModifier"];
                if (Has(row, "HeightModifier")) mainForm.heightModifier = (int)row["HeightModifier"];
                // The height goes to a member reached through the type name ToolInstantHelpSystem,
                // not through an instance held by this window.
                if (Has(row, "ToolInstantHelpSystemHeight")) ToolInstantHelpSystem.menuHeightStatic = (int)row["ToolInstantHelpSystemHeight"];
                // Per-viewport columns use suffixes 0 to 3 and index presentTargets directly. When
                // such a column is present, presentTargets must hold at least four entries, or the
                // read throws into the catch.
                if (Has(row, "viewportFOV0")) presentTargets[0].eyeViewAngle = (float)row["viewportFOV0"];
                if (Has(row, "viewportFOV1")) presentTargets[1].eyeViewAngle = (float)row["viewportFOV1"];
                if (Has(row, "viewportFOV2")) presentTargets[2].eyeViewAngle = (float)row["viewportFOV2"];
                if (Has(row, "viewportFOV3")) presentTargets[3].eyeViewAngle = (float)row["viewportFOV3"];
                if (Has(row, "orthoLength0")) presentTargets[0].orthoLength = (float)row["orthoLength0"];
                if (Has(row, "orthoLength1")) presentTargets[1].orthoLength = (float)row["orthoLength1"];
                if (Has(row, "orthoLength2")) presentTargets[2].orthoLength = (float)row["orthoLength2"];
                if (Has(row, "orthoLength3")) presentTargets[3].orthoLength = (float)row["orthoLength3"];
                if (Has(row, "viewType0")) presentTargets[0].viewType = (AbstractGraphicWindow.ViewType)(int)row["viewType0"];
                if (Has(row, "viewType1")) presentTargets[1].viewType = (AbstractGraphicWindow.ViewType)(int)row["viewType1"];
                if (Has(row, "viewType2")) presentTargets[2].viewType = (AbstractGraphicWindow.ViewType)(int)row["viewType2"];
                if (Has(row, "viewType3")) presentTargets[3].viewType = (AbstractGraphicWindow.ViewType)(int)row["viewType3"];
                if (Has(row, "orthographicView0")) presentTargets[0].orthographicView = (bool)row["orthographicView0"];
                if (Has(row, "orthographicView1")) presentTargets[1].orthographicView = (bool)row["orthographicView1"];
                if (Has(row, "orthographicView2")) presentTargets[2].orthographicView = (bool)row["orthographicView2"];
                if (Has(row, "orthographicView3")) presentTargets[3].orthographicView = (bool)row["orthographicView3"];
                // GridVisibleN and ShowGridN both write showGrid. When a row has both, ShowGridN,
                // read later, decides the final value.
                if (Has(row, "GridVisible0")) presentTargets[0].showGrid = (bool)row["GridVisible0"];
                if (Has(row, "GridVisible1")) presentTargets[1].showGrid = (bool)row["GridVisible1"];
                if (Has(row, "GridVisible2")) presentTargets[2].showGrid = (bool)row["GridVisible2"];
                if (Has(row, "GridVisible3")) presentTargets[3].showGrid = (bool)row["GridVisible3"];
                if (Has(row, "isUVView0")) presentTargets[0].isUVView = (bool)row["isUVView0"];
                if (Has(row, "isUVView1")) presentTargets[1].isUVView = (bool)row["isUVView1"];
                if (Has(row, "isUVView2")) presentTargets[2].isUVView = (bool)row["isUVView2"];
                if (Has(row, "isUVView3")) presentTargets[3].isUVView = (bool)row["isUVView3"];
                // The column name ToolSearchWindowHeight differs from the property
                // ToolSearchWindowHeight2 that it fills.
                if (Has(row, "ToolSearchWindowHeight")) mainForm.toolSearchControl.ToolSearchWindowHeight2 = (int)row["ToolSearchWindowHeight"];
                if (Has(row, "ShowMesh0")) presentTargets[0].showMeshSelected = (bool)row["ShowMesh0"];
                if (Has(row, "ShowMesh1")) presentTargets[1].showMeshSelected = (bool)row["ShowMesh1"];
                if (Has(row, "ShowMesh2")) presentTargets[2].showMeshSelected = (bool)row["ShowMesh2"];
                if (Has(row, "ShowMesh3")) presentTargets[3].showMeshSelected = (bool)row["ShowMesh3"];
                if (Has(row, "ShowMeshUnselected0")) presentTargets[0].showMeshUnselected = (bool)row["ShowMeshUnselected0"];
                if (Has(row, "ShowMeshUnselected1")) presentTargets[1].showMeshUnselected = (bool)row["ShowMeshUnselected1"];
                if (Has(row, "ShowMeshUnselected2")) presentTargets[2].showMeshUnselected = (bool)row["ShowMeshUnselected2"];
                if (Has(row, "ShowMeshUnselected3")) presentTargets[3].showMeshUnselected = (bool)row["ShowMeshUnselected3"];
                if (Has(row, "ShowEdges0")) presentTargets[0].showEdges = (bool)row["ShowEdges0"];
                if (Has(row, "ShowEdges1")) presentTargets[1].showEdges = (bool)row["ShowEdges1"];
                if (Has(row, "ShowEdges2")) presentTargets[2].showEdges = (bool)row["ShowEdges2"];
                if (Has(row, "ShowEdges3")) presentTargets[3].showEdges = (bool)row["ShowEdges3"];
                if (Has(row, "ShowVertices0")) presentTargets[0].showVertices = (bool)row["ShowVertices0"];
                if (Has(row, "ShowVertices1")) presentTargets[1].showVertices = (bool)row["ShowVertices1"];
                if (Has(row, "ShowVertices2")) presentTargets[2].showVertices = (bool)row["ShowVertices2"];
                if (Has(row, "ShowVertices3")) presentTargets[3].showVertices = (bool)row["ShowVertices3"];
                if (Has(row, "ShowPolygons0")) presentTargets[0].showPolygons = (bool)row["ShowPolygons0"];
                if (Has(row, "ShowPolygons1")) presentTargets[1].showPolygons = (bool)row["ShowPolygons1"];
                if (Has(row, "ShowPolygons2")) presentTargets[2].showPolygons = (bool)row["ShowPolygons2"];
                if (Has(row, "ShowPolygons3")) presentTargets[3].showPolygons = (bool)row["ShowPolygons3"];
                if (Has(row, "ShowBoundingBox0")) presentTargets[0].showBoundingBox = (bool)row["ShowBoundingBox0"];
                if (Has(row, "ShowBoundingBox1")) presentTargets[1].showBoundingBox = (bool)row["ShowBoundingBox1"];
                if (Has(row, "ShowBoundingBox2")) presentTargets[2].showBoundingBox = (bool)row["ShowBoundingBox2"];
                if (Has(row, "ShowBoundingBox3")) presentTargets[3].showBoundingBox = (bool)row["ShowBoundingBox3"];
                if (Has(row, "ShowGrid0")) presentTargets[0].showGrid = (bool)row["ShowGrid0"];
                if (Has(row, "ShowGrid1")) presentTargets[1].showGrid = (bool)row["ShowGrid1"];
                if (Has(row, "ShowGrid2")) presentTargets[2].showGrid = (bool)row["ShowGrid2"];
                if (Has(row, "ShowGrid3")) presentTargets[3].showGrid = (bool)row["ShowGrid3"];
                if (Has(row, "aoEnabledBase0")) presentTargets[0].aoEnabledBase = (bool)row["aoEnabledBase0"];
                if (Has(row, "aoEnabledBase1")) presentTargets[1].aoEnabledBase = (bool)row["aoEnabledBase1"];
                if (Has(row, "aoEnabledBase2")) presentTargets[2].aoEnabledBase = (bool)row["aoEnabledBase2"];
                if (Has(row, "aoEnabledBase3")) presentTargets[3].aoEnabledBase = (bool)row["aoEnabledBase3"];
                // Snapping options go straight into the bottom bar and into the Checked state of
                // the snapping menu items, one column per item.
                if (Has(row, "SteppingEnabledOnCtrlDown")) mainForm.modellingControlBottomBar.SteppingEnabledOnCtrlDown = (bool)row["SteppingEnabledOnCtrlDown"];
                if (Has(row, "SnappingEnabled")) mainForm.modellingControlBottomBar.SnappingEnabled = (bool)row["SnappingEnabled"];
                if (Has(row, "SnapToVertex")) mainForm.mnuSnappingVertex.Checked = (bool)row["SnapToVertex"];
                if (Has(row, "SnapToEdgeMidPoint")) mainForm.mnuSnappingEdgeMidPoint.Checked = (bool)row["SnapToEdgeMidPoint"];
                if (Has(row, "SnapToEdge")) mainForm.mnuSnappingEdge.Checked = (bool)row["SnapToEdge"];
                if (Has(row, "SnapToFace")) mainForm.mnuSnappingFace.Checked = (bool)row["SnapToFace"];
                if (Has(row, "SnapToPolyCenter")) mainForm.mnuSnappingPolygonCenter.Checked = (bool)row["SnapToPolyCenter"];
                if (Has(row, "SnapToSpline")) mainForm.mnuSnappingSpline.Checked = (bool)row["SnapToSpline"];
                if (Has(row, "SnapToPlane")) mainForm.mnuSnappingPlane.Checked = (bool)row["SnapToPlane"];
                if (Has(row, "SnapToGridPoint")) mainForm.mnuSnappingGridPoint.Checked = (bool)row["SnapToGridPoint"];
                if (Has(row, "SnapToGridLine")) mainForm.mnuSnappingGridLine.Checked = (bool)row["SnapToGridLine"];
                if (Has(row, "SnapToObject")) mainForm.mnuSnappingObject.Checked = (bool)row["SnapToObject"];
                if (Has(row, "SnapToMesh")) mainForm.mnuSnappingMesh.Checked = (bool)row["SnapToMesh"];
                // True selects surface-style soft selection and false selects spherical; without
                // the column neither method is called.
                if (Has(row, "SurfaceSoftSelectionStyle"))
                {
                    if ((bool)row["SurfaceSoftSelectionStyle"]) mainForm.modellingSoftSelectionControl.SetSurfaceStyleSoftSelection();
                    else mainForm.modellingSoftSelectionControl.SetSphericalStyleSoftSelection();
                }
                // Modelling options are copied one by one into modelDesigner properties, each
                // column named like the property it fills.
                if (Has(row, "ThreeDCoatAppLingkEnabled")) modelDesigner.ThreeDCoatAppLingkEnabled = (bool)row["ThreeDCoatAppLingkEnabled"];
                if (Has(row, "SymmetryEnabled")) mainForm.modellingControlBottomBar.cbxSymmetry.Checked = (bool)row["SymmetryEnabled"];
                if (Has(row, "AutoWeldEnabled")) mainForm.mnuAutoWeldEnabled.Checked = (bool)row["AutoWeldEnabled"];
                // Reached through the type name ModelDesigner, unlike the modelDesigner instance
                // on the surrounding lines.
                if (Has(row, "EdgeColorSwitched")) ModelDesigner.EdgeColorSwitched = (bool)row["EdgeColorSwitched"];
                if (Has(row, "WorkPlaneVisible")) workPlane.visible = (bool)row["WorkPlaneVisible"];
                if (Has(row, "ApplyDefaultTexture")) modelDesigner.ApplyDefaultTexture = (bool)row["ApplyDefaultTexture"];
                if (Has(row, "RetopoModeEnabled")) modelDesigner.RetopoModeEnabled = (bool)row["RetopoModeEnabled"];
                if (Has(row, "SetOrganicFlagOnNewPrimitive")) modelDesigner.SetOrganicFlagOnNewPrimitive = (bool)row["SetOrganicFlagOnNewPrimitive"];
                if (Has(row, "KeepTrianglesInHoleCapping")) modelDesigner.KeepTrianglesInHoleCapping = (bool)row["KeepTrianglesInHoleCapping"];
                if (Has(row, "EdgeChamferOption1Enabled")) modelDesigner.EdgeChamferOption1Enabled = (bool)row["EdgeChamferOption1Enabled"];
                if (Has(row, "EdgeChamferOption2Enabled")) modelDesigner.EdgeChamferOption2Enabled = (bool)row["EdgeChamferOption2Enabled"];
                if (Has(row, "ManipulatorVisibleToggleDisabled")) modelDesigner.ManipulatorVisibleToggleDisabled = (bool)row["ManipulatorVisibleToggleDisabled"];
                if (Has(row, "UpdateMirrorInstancesInRealTime")) modelDesigner.UpdateMirrorInstancesInRealTime = (bool)row["UpdateMirrorInstancesInRealTime"];
                if (Has(row, "OccludedSelectionEnabled")) modelDesigner.OccludedSelectionEnabled = (bool)row["OccludedSelectionEnabled"];
                if (Has(row, "ObjectPoseOffsetEnabled")) modelDesigner.ObjectPoseOffsetEnabled = (bool)row["ObjectPoseOffsetEnabled"];
                if (Has(row, "OccludedSelectionEnabled_Object")) modelDesigner.OccludedSelectionEnabled_Object = (bool)row["OccludedSelectionEnabled_Object"];
                if (Has(row, "ProportionalSubobjectSlide")) modelDesigner.ProportionalSubobjectSlide = (bool)row["ProportionalSubobjectSlide"];
                if (Has(row, "RealtimeSelectionEnabled")) mainForm.mnuRealtimeSelectionEnabled.Checked = (bool)row["RealtimeSelectionEnabled"];
                if (Has(row, "HierarchyTransformEnabled")) Character.HierarchyTransformEnabled = (bool)row["HierarchyTransformEnabled"];
                if (Has(row, "HeadLightOn")) HeadLightOn = (bool)row["HeadLightOn"];
                if (Has(row, "UserToolWindowCustomizeEnabled")) UserToolWindowControl.UserToolWindowCustomizeEnabled = (bool)row["UserToolWindowCustomizeEnabled"];
                if (Has(row, "WindowDockingDisabled")) WindowDockingDisabled = (bool)row["WindowDockingDisabled"];
                if (Has(row, "MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime")) MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = (bool)row["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"];
                // A position is restored only when both its X and Y columns are present; one
                // without the other leaves the old location.
                if (Has(row, "WindowLocationX") && Has(row, "WindowLocationY")) mainForm.Location = new System.Drawing.Point((int)row["WindowLocationX"], (int)row["WindowLocationY"]);
                if (Has(row, "VisualToolFloatControlLoactionX") && Has(row, "VisualToolFloatControlLoactionY")) modelDesigner.VisualToolFloatControlLoaction = new System.Drawing.Point((int)row["VisualToolFloatControlLoactionX"], (int)row["VisualToolFloatControlLoactionY"]);
                if (Has(row, "StreamLineToolOptionControlX") && Has(row, "StreamLineToolOptionControlY")) modelDesigner.StreamLineToolOptionControlPt = new System.Drawing.Point((int)row["StreamLineToolOptionControlX"], (int)row["StreamLineToolOptionControlY"]);
                if (Has(row, "ExtrusionPreviewFormX") && Has(row, "ExtrusionPreviewFormY")) ExtrusionPreviewForm.location = new System.Drawing.Point((int)row["ExtrusionPreviewFormX"], (int)row["ExtrusionPreviewFormY"]);
                // The two material form records each have their own X/Y pair; the second pair's
                // column names end in 2.
                if (Has(row, "MaterialEditFormLocationX") && Has(row, "MaterialEditFormLocationY")) SkinMaterialEditForm.formRecord.location = new System.Drawing.Point((int)row["MaterialEditFormLocationX"], (int)row["MaterialEditFormLocationY"]);
                if (Has(row, "MaterialEditFormLocationX2") && Has(row, "MaterialEditFormLocationY2")) SkinMaterialEditForm.formRecord2.location = new System.Drawing.Point((int)row["MaterialEditFormLocationX2"], (int)row["MaterialEditFormLocationY2"]);
                if (Has(row, "smartTipsSystemX") && Has(row, "smartTipsSystemY")) mainForm.SmartTipsSystemLocation = new System.Drawing.Point((int)row["smartTipsSystemX"], (int)row["smartTipsSystemY"]);
                // The chained assignment gives the panel and ToolInstantHelpSystemLocation the
                // same point.
                if (Has(row, "toolInstantHelpSystemX") && Has(row, "toolInstantHelpSystemY")) mainForm.panelToolInstantHelp.Location = mainForm.ToolInstantHelpSystemLocation = new System.Drawing.Point((int)row["toolInstantHelpSystemX"], (int)row["toolInstantHelpSystemY"]);
                // The panels closed at the last closing stay closed, those shown then show again.
                if (Has(row, "HiddenDockPanelIDs")) SetDockPanelsVisible(mainForm, (string)row["HiddenDockPanelIDs"], false);
                // This runs after the hidden list, so an ID found in both lists ends up visible.
                if (Has(row, "VisibleDockPanelIDs")) SetDockPanelsVisible(mainForm, (string)row["VisibleDockPanelIDs"], true);
            }
            catch (Exception exception)
            {
                // Reached for a malformed file, a failed cast or a bad index; settings applied
                // before the failure stay in place.
                OnLoadingError(strFileName);
                // The full exception text is shown only when DebugingStatic is set; otherwise
                // OnLoadingError is the only trace.
                if (DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
        }

        /// <summary>Hides, or shows again where hidden, the form's dock panels whose IDs are in the ';'-separated list (as strHiddenDockPanelIDs writes them).</summary>
        static void SetDockPanelsVisible(AnimationDesignForm form, string ids, bool visible)
        {
            // Split keeps empty entries, so "a;;b" gives "a", "" and "b". Each entry is compared
            // with the string form of a panel's ID.
            string[] list = ids.Split(';');
            foreach (DevExpress.XtraBars.Docking.DockPanel dp in form.dockManager1.Panels)
            {
                // A panel changes only when its state differs from the target. With visible false,
                // any panel that is not Hidden, auto-hidden ones included, is set Hidden. With
                // visible true, only Hidden panels are made Visible, so docked or auto-hidden
                // panels keep their state.
                if (Array.IndexOf(list, dp.ID.ToString()) >= 0 && (dp.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden) == visible)
                    dp.Visibility = visible ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
        }

        /// <summary>True when the row has the column and a non-null value in it.</summary>
        static bool Has(DataRow row, string column)
        {
            // Checking Contains first avoids the ArgumentException the indexer throws for an
            // unknown column. The DBNull test covers a column that is in the schema but empty in
            // this row.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value;
        }

        /// <summary>Saves the current object to the object library through its save form.</summary>
        private void Save()
        {
            // When there is no current character holder, nothing is saved and no message is shown.
            CharacterHolder holder = modelDesigner.CharacterCurrent;
            if (holder != null)
            {
                holder.SaveObject();
            }
        }

        /// <summary>
        /// Lets the user pick the form back colour and applies the colour scheme to the main form.
        /// Started on a worker thread, so the dialog is shown on the UI thread.
        /// </summary>
        private void SetDesignFormBackColor()
        {
            // Invoke runs the delegate on the thread that owns mainForm and blocks the caller
            // until the dialog has closed and the scheme has been applied.
            this.mainForm.Invoke(new MethodInvoker(delegate
            {
                MyColorDialog dialog = new MyColorDialog(this);
                // The dialog opens on the current control back colour.
                dialog.Color = LanlaNor.GraphicForm.formColorScheme.controlBackColor;
                // On cancel the scheme keeps its colour and Apply is not called.
                if (dialog.ShowMyDialog() == DialogResult.OK)
                {
                    LanlaNor.GraphicForm.formColorScheme.controlBackColor = dialog.Color;
                    // The colour is stored in the shared formColorScheme first, and only then does
                    // Apply push the scheme onto the main form.
                    LanlaNor.GraphicForm.formColorScheme.Apply(this.mainForm);
                }
            }));
        }
    }
}
