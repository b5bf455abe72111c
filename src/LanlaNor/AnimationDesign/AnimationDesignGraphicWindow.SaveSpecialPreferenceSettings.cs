/*
 * Writes a one-row snapshot of window, viewport, layout, tool-position and modelling-option
 * settings to an XML file, but only when IsRocket3D is set. It first defines every typed column on
 * a fresh DataTable inside a DataSet, then creates and attaches a single row, then fills that row
 * from the main form, presentTargets, modelDesigner and several other components. Finally it
 * writes the DataSet with its inline schema to the path from GetSpecialPreferenceFileName. Any
 * exception raised inside the try is handled by OnSettingSavingError and, when DebugingStatic is
 * set, also shown in a message box.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Xml.Serialization;
using System.Data;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region preference serialization functions

        /// <summary>
        /// Takes no arguments and returns nothing. Its only lasting effect is the file written by
        /// WriteXml, apart from the full-screen panel call made before the table is built. The
        /// column names defined here become the XML element names, so renaming a column changes the
        /// stored key.
        /// </summary>
        private void SaveSpecialPreferenceSettings()
        {
            // When IsRocket3D is false, the method returns before touching the file system and
            // without calling OnSettingSavingError. Any preferences file already on disk is left
            // as it is.
            if (IsRocket3D == false) return;//no need to add this for animation at the moment...

            // This local shadows the inherited mainForm field with its AnimationDesignForm type so
            // the form-specific members below can be read. The explicit cast, like the file-name
            // call on the next line, runs before the try block. A failure in either goes to the
            // caller and does not reach OnSettingSavingError.
            AnimationDesignForm mainForm = (AnimationDesignForm)this.mainForm;
            // The path is fetched once and is used only by the final WriteXml call.
            string strFileName = GetSpecialPreferenceFileName();
            // Everything from here to WriteXml shares one catch block. Any exception from a
            // missing column, a type conversion, a null component or the file write cuts the save
            // short. In that case no file is written by this call.
            try
            {
                // Runs only while full screen is active, before any value is read. The FullScreen
                // column is filled later from isInFullScreenMode, so it records that flag as it
                // stands after this call returns.
                if (isInFullScreenMode)
                    ResumeAutoHideDocingPanelsOnFullScreenExit();

                // A DataSet is used instead of a bare DataTable because WriteXml with a schema is
                // called on the set. The set holds exactly one table.
                DataSet ds = new DataSet();

                // The table name decides the element name under which the row is written. When
                // IsRocket3DSave is set, the default name is replaced with the _Rocket variant, so
                // the two modes produce differently named tables.
                DataTable dataTable = new DataTable("SpecialPreferenceTable");
                if (IsRocket3DSave)
                    dataTable.TableName = "SpecialPreferenceTable_Rocket";

                // Every column must exist before NewRow is called further down, because a row gets
                // its fields from the columns present when it is created. Assigning to a name that
                // was never added throws, and the catch below handles it.
                ds.Tables.Add(dataTable);

                // The typeof argument fixes each column's storage type. Every value assigned later
                // has to convert to that type, and WriteSchema records it so a reader can restore
                // typed columns.
                dataTable.Columns.Add(new DataColumn("SelectedViewport", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FullScreen", typeof(bool)));

                // The viewport slots for each layout get one int column each: four for Four, three
                // each for ThreeTop, ThreeBottom, ThreeLeft and ThreeRight, two each for the
                // two-pane layouts, and one for One, making 21 in total.
                dataTable.Columns.Add(new DataColumn("ViewPortLayoutStyle", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_Four0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_Four1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_Four2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_Four3", typeof(int)));

                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_TwoVertical0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_TwoVertical1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewPortLayout_One0", typeof(int)));

                // Each of the eight layouts gets a width and height ratio pair, giving 16 float
                // columns. They are filled from matching fields on the main form.
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_Four", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_Four", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeTop", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeTop", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeBottom", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeBottom", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeLeft", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeLeft", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeRight", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeRight", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_TwoHorizontal", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_TwoHorizontal", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_TwoVertical", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_TwoVertical", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortWRatio_One", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortHRatio_One", typeof(float)));

                // These three hold the multi-viewport flag and the main form's current width and
                // height ratios, apart from the per-layout ratio pairs above.
                dataTable.Columns.Add(new DataColumn("MultyViewPort", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ViewPortWRatio", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ViewPortHRatio", typeof(float)));

                // The two string columns hold directory paths. The fill step below turns a null
                // path into an empty string.
                dataTable.Columns.Add(new DataColumn("LastAccessedDirectory", typeof(string)));
                dataTable.Columns.Add(new DataColumn("LastAccessedUserSettingDirectory", typeof(string)));

                // Window geometry columns. WindowState is stored as an int code, not as the
                // FormWindowState enum value.
                dataTable.Columns.Add(new DataColumn("WindowState", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowWidth", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowHeight", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowLocationX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowLocationY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WidthModifier", typeof(int)));
                dataTable.Columns.Add(new DataColumn("HeightModifier", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ToolInstantHelpSystemHeight", typeof(int)));

                // The per-viewport groups from here on each use suffixes 0 to 3. The suffix is the
                // index into presentTargets that the fill step reads from.
                dataTable.Columns.Add(new DataColumn("viewportFOV0", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewportFOV1", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewportFOV2", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewportFOV3", typeof(float)));

                dataTable.Columns.Add(new DataColumn("orthoLength0", typeof(float)));
                dataTable.Columns.Add(new DataColumn("orthoLength1", typeof(float)));
                dataTable.Columns.Add(new DataColumn("orthoLength2", typeof(float)));
                dataTable.Columns.Add(new DataColumn("orthoLength3", typeof(float)));

                // viewType is stored as an int. The fill step casts the enum to its underlying
                // integer so it fits this column type.
                dataTable.Columns.Add(new DataColumn("viewType0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType3", typeof(int)));

                // Boolean per-viewport flags for orthographic mode, grid visibility and UV view,
                // one column per viewport index.
                dataTable.Columns.Add(new DataColumn("orthographicView0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("GridVisible0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("isUVView0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView3", typeof(bool)));

                // The screen positions of the smart-tips and instant-help panels are stored as
                // separate X and Y int columns, since the table only holds scalar values.
                dataTable.Columns.Add(new DataColumn("smartTipsSystemX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("smartTipsSystemY", typeof(int)));

                dataTable.Columns.Add(new DataColumn("toolInstantHelpSystemX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("toolInstantHelpSystemY", typeof(int)));

                // The Loaction spelling is part of the column name and of the resulting XML
                // element name, so it is kept as written.
                dataTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionY", typeof(int)));

                dataTable.Columns.Add(new DataColumn("StreamLineToolOptionControlX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("StreamLineToolOptionControlY", typeof(int)));

                dataTable.Columns.Add(new DataColumn("ToolSearchWindowHeight", typeof(int)));

                // Per-viewport display toggles, in blocks of four columns each, suffixed 0 to 3
                // like the camera settings above.
                dataTable.Columns.Add(new DataColumn("ShowMesh0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowEdges0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowEdges1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowEdges2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowEdges3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowVertices0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowVertices1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowVertices2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowVertices3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowPolygons0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowPolygons1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowPolygons2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowPolygons3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowBoundingBox0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowBoundingBox1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowBoundingBox2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowBoundingBox3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowGrid0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("aoEnabledBase0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase3", typeof(bool)));

                // The dock panel ID lists are stored as two single strings, taken as they are from
                // the main form.
                dataTable.Columns.Add(new DataColumn("HiddenDockPanelIDs", typeof(string)));
                dataTable.Columns.Add(new DataColumn("VisibleDockPanelIDs", typeof(string)));

                // Saved positions of the extrusion preview window and two material edit window
                // records. The second pair carries a 2 suffix.
                dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormY", typeof(int)));

                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY2", typeof(int)));

                //snapping info
                dataTable.Columns.Add(new DataColumn("SteppingEnabledOnCtrlDown", typeof(bool)));
                // Snapping flags, all boolean. The fill step reads some from the bottom bar and
                // most from menu check marks.
                dataTable.Columns.Add(new DataColumn("SnappingEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToVertex", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToEdgeMidPoint", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToEdge", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToFace", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToPolyCenter", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToSpline", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToPlane", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToGridPoint", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToGridLine", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToObject", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SnapToMesh", typeof(bool)));

                // From here to the end of the column list, each option is one boolean column,
                // filled in the same order further below.
                dataTable.Columns.Add(new DataColumn("SurfaceSoftSelectionStyle", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ThreeDCoatAppLingkEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("SymmetryEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("AutoWeldEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("EdgeColorSwitched", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("WorkPlaneVisible", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ApplyDefaultTexture", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("RetopoModeEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("SetOrganicFlagOnNewPrimitive", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("KeepTrianglesInHoleCapping", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("EdgeChamferOption1Enabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeChamferOption2Enabled", typeof(bool)));

                
                // The 252 entry is the last column. NewRow must follow it so the row includes
                // every column.
                dataTable.Columns.Add(new DataColumn("ManipulatorVisibleToggleDisabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("UpdateMirrorInstancesInRealTime", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("OccludedSelectionEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ObjectPoseOffsetEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("OccludedSelectionEnabled_Object", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ProportionalSubobjectSlide", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("RealtimeSelectionEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("HierarchyTransformEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("HeadLightOn", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("UserToolWindowCustomizeEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("WindowDockingDisabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime", typeof(bool)));

                // A single row carries all preferences. It is created only after the full column
                // list exists.
                DataRow rowPref = dataTable.NewRow();
                // The row is attached to the table before it is filled. Values set afterwards
                // still reach the table, because the indexer writes into the attached row.
                dataTable.Rows.Add(rowPref);

                // The fill order below follows the column order, but only the names matter. Each
                // assignment looks up its column by name, and a value that does not convert to the
                // column's type throws into the catch.
                rowPref["SelectedViewport"] = SelectedPresentTargetIndex;
                rowPref["FullScreen"] = isInFullScreenMode;

                // viewPortLayoutIndex records which layout is active. The array entries that
                // follow save the slot contents for every layout, not only the active one.
                rowPref["ViewPortLayoutStyle"] = mainForm.viewPortLayoutIndex;
                // Reading index 3 of viewPortLayout_Four needs the array to have at least four
                // entries. The Three arrays need three, the Two arrays two and One one; otherwise
                // an index exception ends the save.
                rowPref["viewPortLayout_Four0"] = mainForm.viewPortLayout_Four[0];
                rowPref["viewPortLayout_Four1"] = mainForm.viewPortLayout_Four[1];
                rowPref["viewPortLayout_Four2"] = mainForm.viewPortLayout_Four[2];
                rowPref["viewPortLayout_Four3"] = mainForm.viewPortLayout_Four[3];

                rowPref["viewPortLayout_ThreeTop0"] = mainForm.viewPortLayout_ThreeTop[0];
                rowPref["viewPortLayout_ThreeTop1"] = mainForm.viewPortLayout_ThreeTop[1];
                rowPref["viewPortLayout_ThreeTop2"] = mainForm.viewPortLayout_ThreeTop[2];
                rowPref["viewPortLayout_ThreeBottom0"] = mainForm.viewPortLayout_ThreeBottom[0];
                rowPref["viewPortLayout_ThreeBottom1"] = mainForm.viewPortLayout_ThreeBottom[1];
                rowPref["viewPortLayout_ThreeBottom2"] = mainForm.viewPortLayout_ThreeBottom[2];

                rowPref["viewPortLayout_ThreeLeft0"] = mainForm.viewPortLayout_ThreeLeft[0];
                rowPref["viewPortLayout_ThreeLeft1"] = mainForm.viewPortLayout_ThreeLeft[1];
                rowPref["viewPortLayout_ThreeLeft2"] = mainForm.viewPortLayout_ThreeLeft[2];
                rowPref["viewPortLayout_ThreeRight0"] = mainForm.viewPortLayout_ThreeRight[0];
                rowPref["viewPortLayout_ThreeRight1"] = mainForm.viewPortLayout_ThreeRight[1];
                rowPref["viewPortLayout_ThreeRight2"] = mainForm.viewPortLayout_ThreeRight[2];

                rowPref["viewPortLayout_TwoHorizontal0"] = mainForm.viewPortLayout_TwoHorizontal[0];
                rowPref["viewPortLayout_TwoHorizontal1"] = mainForm.viewPortLayout_TwoHorizontal[1];
                rowPref["viewPortLayout_TwoVertical0"] = mainForm.viewPortLayout_TwoVertical[0];
                rowPref["viewPortLayout_TwoVertical1"] = mainForm.viewPortLayout_TwoVertical[1];
                rowPref["viewPortLayout_One0"] = mainForm.viewPortLayout_One[0];

                // Ratios are copied as floats into the float columns, one width and one height
                // value per layout.
                rowPref["viewPortWRatio_Four"] = mainForm.viewPortWRatio_Four;
                rowPref["viewPortHRatio_Four"] = mainForm.viewPortHRatio_Four;
                rowPref["viewPortWRatio_ThreeTop"] = mainForm.viewPortWRatio_ThreeTop;
                rowPref["viewPortHRatio_ThreeTop"] = mainForm.viewPortHRatio_ThreeTop;
                rowPref["viewPortWRatio_ThreeBottom"] = mainForm.viewPortWRatio_ThreeBottom;
                rowPref["viewPortHRatio_ThreeBottom"] = mainForm.viewPortHRatio_ThreeBottom;
                rowPref["viewPortWRatio_ThreeLeft"] = mainForm.viewPortWRatio_ThreeLeft;
                rowPref["viewPortHRatio_ThreeLeft"] = mainForm.viewPortHRatio_ThreeLeft;
                rowPref["viewPortWRatio_ThreeRight"] = mainForm.viewPortWRatio_ThreeRight;
                rowPref["viewPortHRatio_ThreeRight"] = mainForm.viewPortHRatio_ThreeRight;
                rowPref["viewPortWRatio_TwoHorizontal"] = mainForm.viewPortWRatio_TwoHorizontal;
                rowPref["viewPortHRatio_TwoHorizontal"] = mainForm.viewPortHRatio_TwoHorizontal;
                rowPref["viewPortWRatio_TwoVertical"] = mainForm.viewPortWRatio_TwoVertical;
                rowPref["viewPortHRatio_TwoVertical"] = mainForm.viewPortHRatio_TwoVertical;
                rowPref["viewPortWRatio_One"] = mainForm.viewPortWRatio_One;
                rowPref["viewPortHRatio_One"] = mainForm.viewPortHRatio_One;
                // The MultyViewPort column takes its value from this window's
                // isInMultyWindowDisplay field, not from the main form.
                rowPref["MultyViewPort"] = isInMultyWindowDisplay;
                rowPref["ViewPortWRatio"] = mainForm.ViewPortWRatio;
                rowPref["ViewPortHRatio"] = mainForm.ViewPortHRatio;

                // A null directory is stored as an empty string, so the element is always written
                // with a string value.
                rowPref["LastAccessedDirectory"] = currentDirectory == null ? string.Empty : currentDirectory;
                rowPref["LastAccessedUserSettingDirectory"] = currentUserSettingDirectory == null ? string.Empty : currentUserSettingDirectory;

                // Only Maximized maps to 0. Normal and Minimized both map to 1, so a minimized
                // window is saved with the same code as a normal one.
                rowPref["WindowState"] = mainForm.WindowState == FormWindowState.Maximized ? 0 : 1;
                // Width, Height and Location are read as they are at save time, except that a
                // minimized window stores its restore bounds instead.
                System.Drawing.Rectangle windowBounds = mainForm.WindowState == FormWindowState.Minimized ? mainForm.RestoreBounds : mainForm.Bounds;
                // Example: a window at 100,50 sized 1280x720 and then minimized saves 1280, 720,
                // 100 and 50 from RestoreBounds. The same window left in normal state saves its
                // current Bounds.
                rowPref["WindowWidth"] = windowBounds.Width;
                rowPref["WindowHeight"] = windowBounds.Height;
                rowPref["WindowLocationX"] = windowBounds.X;
                rowPref["WindowLocationY"] = windowBounds.Y;
                // The width and height modifiers are copied from the main form as they are, with
                // no change.
                rowPref["WidthModifier"] = mainForm.widthModifier;
                rowPref["HeightModifier"] = mainForm.heightModifier;
                // This height comes from a member reached through the type name
                // ToolInstantHelpSystem, not through the toolInstantHelpSystem instance read
                // further down.
                rowPref["ToolInstantHelpSystemHeight"] = ToolInstantHelpSystem.menuHeightStatic;

                // The four presentTargets reads need at least four entries in presentTargets. With
                // fewer, the index-3 access throws into the catch and no file is written.
                rowPref["viewportFOV0"] = presentTargets[0].eyeViewAngle;
                rowPref["viewportFOV1"] = presentTargets[1].eyeViewAngle;
                rowPref["viewportFOV2"] = presentTargets[2].eyeViewAngle;
                rowPref["viewportFOV3"] = presentTargets[3].eyeViewAngle;

                rowPref["orthoLength0"] = presentTargets[0].orthoLength;
                rowPref["orthoLength1"] = presentTargets[1].orthoLength;
                rowPref["orthoLength2"] = presentTargets[2].orthoLength;
                rowPref["orthoLength3"] = presentTargets[3].orthoLength;

                // The cast stores the enum's integer value. Reading it back into viewType means
                // casting the stored int back to the same enum.
                rowPref["viewType0"] = (int)presentTargets[0].viewType;
                rowPref["viewType1"] = (int)presentTargets[1].viewType;
                rowPref["viewType2"] = (int)presentTargets[2].viewType;
                rowPref["viewType3"] = (int)presentTargets[3].viewType;

                rowPref["orthographicView0"] = presentTargets[0].orthographicView;
                rowPref["orthographicView1"] = presentTargets[1].orthographicView;
                rowPref["orthographicView2"] = presentTargets[2].orthographicView;
                rowPref["orthographicView3"] = presentTargets[3].orthographicView;

                rowPref["GridVisible0"] = presentTargets[0].showGrid;
                rowPref["GridVisible1"] = presentTargets[1].showGrid;
                rowPref["GridVisible2"] = presentTargets[2].showGrid;
                rowPref["GridVisible3"] = presentTargets[3].showGrid;

                rowPref["isUVView0"] = presentTargets[0].isUVView;
                rowPref["isUVView1"] = presentTargets[1].isUVView;
                rowPref["isUVView2"] = presentTargets[2].isUVView;
                rowPref["isUVView3"] = presentTargets[3].isUVView;

                // Panel positions are split into their LocationX and LocationY parts to match the
                // paired int columns.
                rowPref["smartTipsSystemX"] = smartTipsSystem.LocationX;
                rowPref["smartTipsSystemY"] = smartTipsSystem.LocationY;

                rowPref["toolInstantHelpSystemX"] = toolInstantHelpSystem.LocationX;
                rowPref["toolInstantHelpSystemY"] = toolInstantHelpSystem.LocationY;

                //VisualToolFloatControlLoactionX
                rowPref["VisualToolFloatControlLoactionX"] = modelDesigner.VisualToolFloatControlLoaction.X;
                // The location's X and Y are written to separate columns. modelDesigner must be
                // non-null here, or the exception ends the save.
                rowPref["VisualToolFloatControlLoactionY"] = modelDesigner.VisualToolFloatControlLoaction.Y;


                // Stored the same way as the visual tool location above: X and Y as ints.
                rowPref["StreamLineToolOptionControlX"] = modelDesigner.StreamLineToolOptionControlPt.X;
                rowPref["StreamLineToolOptionControlY"] = modelDesigner.StreamLineToolOptionControlPt.Y;

                //ToolSearchWindowHeight
                rowPref["ToolSearchWindowHeight"] = mainForm.toolSearchControl.ToolSearchWindowHeight2;

                // The ShowMesh columns take their values from showMeshSelected, while
                // ShowMeshUnselected below takes showMeshUnselected.
                rowPref["ShowMesh0"] = presentTargets[0].showMeshSelected;
                rowPref["ShowMesh1"] = presentTargets[1].showMeshSelected;
                rowPref["ShowMesh2"] = presentTargets[2].showMeshSelected;
                rowPref["ShowMesh3"] = presentTargets[3].showMeshSelected;

                rowPref["ShowMeshUnselected0"] = presentTargets[0].showMeshUnselected;
                rowPref["ShowMeshUnselected1"] = presentTargets[1].showMeshUnselected;
                rowPref["ShowMeshUnselected2"] = presentTargets[2].showMeshUnselected;
                rowPref["ShowMeshUnselected3"] = presentTargets[3].showMeshUnselected;

                rowPref["ShowEdges0"] = presentTargets[0].showEdges;
                rowPref["ShowEdges1"] = presentTargets[1].showEdges;
                rowPref["ShowEdges2"] = presentTargets[2].showEdges;
                rowPref["ShowEdges3"] = presentTargets[3].showEdges;

                rowPref["ShowVertices0"] = presentTargets[0].showVertices;
                rowPref["ShowVertices1"] = presentTargets[1].showVertices;
                rowPref["ShowVertices2"] = presentTargets[2].showVertices;
                rowPref["ShowVertices3"] = presentTargets[3].showVertices;

                rowPref["ShowPolygons0"] = presentTargets[0].showPolygons;
                rowPref["ShowPolygons1"] = presentTargets[1].showPolygons;
                rowPref["ShowPolygons2"] = presentTargets[2].showPolygons;
                rowPref["ShowPolygons3"] = presentTargets[3].showPolygons;

                rowPref["ShowBoundingBox0"] = presentTargets[0].showBoundingBox;
                rowPref["ShowBoundingBox1"] = presentTargets[1].showBoundingBox;
                rowPref["ShowBoundingBox2"] = presentTargets[2].showBoundingBox;
                rowPref["ShowBoundingBox3"] = presentTargets[3].showBoundingBox;

                rowPref["ShowGrid0"] = presentTargets[0].showGrid;
                rowPref["ShowGrid1"] = presentTargets[1].showGrid;
                rowPref["ShowGrid2"] = presentTargets[2].showGrid;
                rowPref["ShowGrid3"] = presentTargets[3].showGrid;

                rowPref["aoEnabledBase0"] = presentTargets[0].aoEnabledBase;
                rowPref["aoEnabledBase1"] = presentTargets[1].aoEnabledBase;
                rowPref["aoEnabledBase2"] = presentTargets[2].aoEnabledBase;
                rowPref["aoEnabledBase3"] = presentTargets[3].aoEnabledBase;

                // Both ID strings are written as stored on the main form, with no null
                // replacement, unlike the directory paths above.
                rowPref["HiddenDockPanelIDs"] = mainForm.strHiddenDockPanelIDs;
                rowPref["VisibleDockPanelIDs"] = mainForm.strVisibleDockPanelIDs;

                // The extrusion preview location and both material edit form records are read from
                // members reached through their type names.
                rowPref["ExtrusionPreviewFormX"] = ExtrusionPreviewForm.location.X;
                rowPref["ExtrusionPreviewFormY"] = ExtrusionPreviewForm.location.Y;

                // formRecord and formRecord2 are stored separately, under the unsuffixed and the
                // 2-suffixed column names.
                rowPref["MaterialEditFormLocationX"] = SkinMaterialEditForm.formRecord.location.X;
                rowPref["MaterialEditFormLocationY"] = SkinMaterialEditForm.formRecord.location.Y;

                rowPref["MaterialEditFormLocationX2"] = SkinMaterialEditForm.formRecord2.location.X;
                rowPref["MaterialEditFormLocationY2"] = SkinMaterialEditForm.formRecord2.location.Y;

                //snapping info
                rowPref["SteppingEnabledOnCtrlDown"] = mainForm.modellingControlBottomBar.SteppingEnabledOnCtrlDown;
                // Stepping and the master snapping switch come from the bottom bar control. The
                // individual snap targets that follow come from the Checked state of menu items.
                rowPref["SnappingEnabled"] = mainForm.modellingControlBottomBar.SnappingEnabled;
                // Each snap target stores the Checked state of its menu item as the user sees it
                // when the save runs.
                rowPref["SnapToVertex"] = mainForm.mnuSnappingVertex.Checked;
                rowPref["SnapToEdgeMidPoint"] = mainForm.mnuSnappingEdgeMidPoint.Checked;
                rowPref["SnapToEdge"] = mainForm.mnuSnappingEdge.Checked;
                rowPref["SnapToFace"] = mainForm.mnuSnappingFace.Checked;
                rowPref["SnapToPolyCenter"] = mainForm.mnuSnappingPolygonCenter.Checked;
                rowPref["SnapToSpline"] = mainForm.mnuSnappingSpline.Checked;
                rowPref["SnapToPlane"] = mainForm.mnuSnappingPlane.Checked;
                rowPref["SnapToGridPoint"] = mainForm.mnuSnappingGridPoint.Checked;
                rowPref["SnapToGridLine"] = mainForm.mnuSnappingGridLine.Checked;
                rowPref["SnapToObject"] = mainForm.mnuSnappingObject.Checked;
                rowPref["SnapToMesh"] = mainForm.mnuSnappingMesh.Checked;

                // This column is boolean, so SurfaceSoftSelectionStyle on the soft selection
                // control is assigned as a bool value.
                rowPref["SurfaceSoftSelectionStyle"] = mainForm.modellingSoftSelectionControl.SurfaceSoftSelectionStyle;

                rowPref["ThreeDCoatAppLingkEnabled"] = modelDesigner.ThreeDCoatAppLingkEnabled;

                // Symmetry is taken from the bottom bar's checkbox state, while auto-weld below
                // comes from a menu check mark.
                rowPref["SymmetryEnabled"] = mainForm.modellingControlBottomBar.cbxSymmetry.Checked;

                rowPref["AutoWeldEnabled"] = mainForm.mnuAutoWeldEnabled.Checked;

                // EdgeColorSwitched is read through the ModelDesigner type name, not through the
                // modelDesigner instance used on the lines around it.
                rowPref["EdgeColorSwitched"] = ModelDesigner.EdgeColorSwitched;

                // workPlane must be non-null for this read, like the other component references
                // here. A null reference ends the save in the catch.
                rowPref["WorkPlaneVisible"] = workPlane.visible;

                rowPref["ApplyDefaultTexture"] = modelDesigner.ApplyDefaultTexture;

                rowPref["RetopoModeEnabled"] = modelDesigner.RetopoModeEnabled;

                rowPref["SetOrganicFlagOnNewPrimitive"] = modelDesigner.SetOrganicFlagOnNewPrimitive;

                rowPref["KeepTrianglesInHoleCapping"] = modelDesigner.KeepTrianglesInHoleCapping;

                rowPref["EdgeChamferOption1Enabled"] = modelDesigner.EdgeChamferOption1Enabled;
                rowPref["EdgeChamferOption2Enabled"] = modelDesigner.EdgeChamferOption2Enabled;

                rowPref["ManipulatorVisibleToggleDisabled"] = modelDesigner.ManipulatorVisibleToggleDisabled;

                rowPref["UpdateMirrorInstancesInRealTime"] = modelDesigner.UpdateMirrorInstancesInRealTime;

                rowPref["OccludedSelectionEnabled"] = modelDesigner.OccludedSelectionEnabled;
                rowPref["ObjectPoseOffsetEnabled"] = modelDesigner.ObjectPoseOffsetEnabled;

                rowPref["OccludedSelectionEnabled_Object"] = modelDesigner.OccludedSelectionEnabled_Object;

                rowPref["ProportionalSubobjectSlide"] = modelDesigner.ProportionalSubobjectSlide;

                // Realtime selection is taken from a menu item's Checked state, not from
                // modelDesigner.
                rowPref["RealtimeSelectionEnabled"] = mainForm.mnuRealtimeSelectionEnabled.Checked;

                // This flag and UserToolWindowCustomizeEnabled below are read through type names,
                // Character and UserToolWindowControl, not through instances.
                rowPref["HierarchyTransformEnabled"] = Character.HierarchyTransformEnabled;

                // HeadLightOn, WindowDockingDisabled and the MatCap/material window flag are
                // members of this window and are stored as booleans.
                rowPref["HeadLightOn"] = HeadLightOn;

                rowPref["UserToolWindowCustomizeEnabled"] = UserToolWindowControl.UserToolWindowCustomizeEnabled;

                rowPref["WindowDockingDisabled"] = WindowDockingDisabled;

                rowPref["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;

                // WriteSchema puts an inline XSD before the data, so the column types travel with
                // the file and a DataSet reading it back gets typed columns. This is the only
                // statement that touches the file, and it runs only if every assignment above
                // succeeded.
                ds.WriteXml(strFileName, XmlWriteMode.WriteSchema);

            }
            catch (Exception exception)
            {
                // OnSettingSavingError is called for any exception raised inside the try, whether
                // it comes from building the table, filling the row or writing the file.
                OnSettingSavingError();
                // The full exception text is shown only when DebugingStatic is set. Otherwise the
                // failure is reported only through OnSettingSavingError.
                if (DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
        }
        #endregion
    }

}
