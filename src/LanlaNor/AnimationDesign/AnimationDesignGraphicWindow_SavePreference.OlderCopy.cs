/*
 * Writes the editor's user preferences to an XML file by collecting them in an ADO.NET DataSet.
 * SavePreferenceSettings first builds a Themes table with one row per theme name. It then builds a
 * single-row preference table whose typed columns are all declared up front and then filled by
 * name. The values come from this window's fields, the main form's menu items and controls, the
 * first four present targets, the three lights, and static members of many other classes. The same
 * DataSet then goes to SaveHotBoxSettings, SaveLayoutCamSettings,
 * modelDesigner.RetrieveModelingSettings and MyColorDialog.SaveCustomColors before WriteXml stores
 * data and schema together, all inside one try block that reports any failure through
 * OnSettingSavingError.
 */
using System;
using System.Drawing;


using System.Data;

using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using LanlaNor.AnimationDesign;
using System.Linq;

using SlimDX;



namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Graphic window that, in this method, turns the live state of the editor into a persisted
    /// settings document. It reads both its own instance state (present targets, lights, floor,
    /// work plane) and state held by the main form and by static members of other classes, so the
    /// saved file reflects the whole application rather than just this window.
    /// </summary>
    public class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Builds the whole settings DataSet in memory and writes it to fileName in one call at the
        /// end, overwriting any existing file. The code needs at least four present targets, at
        /// least three lights and a mainForm that casts to AnimationDesignForm. If any of these is
        /// missing, the exception lands in the catch below and, when it happens before WriteXml, no
        /// file is written. Nothing is returned, so callers learn of a failure only through
        /// OnSettingSavingError.
        /// </summary>
        private void SavePreferenceSettings(string fileName)
        {
            // One try block covers table building, every assignment, the helper savers and the
            // write. A single bad column name, a failed cast or an out-of-range index therefore
            // aborts the entire save rather than producing a file with a partial preference row.
            try
            {
                // This check runs before any setting is read, so every value below is taken after
                // the call inside it has run. The FullScreen column later reads this same flag.
                if (this.isInFullScreenMode)
                {
                    // Called only while in full-screen mode; outside it the docking panels are
                    // left exactly as they are.
                    this.ResumeAutoHideDocingPanelsOnFullScreenExit();
                }

                // Holds every table that ends up in the file. The helper savers called near the
                // end receive this same instance, so each table name across them must be unique,
                // because DataSet.Tables.Add throws DuplicateNameException on a repeat.
                DataSet ds = new DataSet();

                //theme settings
                DataTable addonthemeTbl = new DataTable("Themes");
                // The table is attached to the DataSet before its column and rows exist; rows
                // added later are still part of it when WriteXml runs.
                ds.Tables.Add(addonthemeTbl);
                // The only column of the Themes table; each theme occupies one row rather than one
                // column, so any number of names fits without changing the schema.
                addonthemeTbl.Columns.Add(new DataColumn("Name", typeof(string)));

                // Reused for each theme row; every iteration assigns a fresh row from NewRow, so
                // no data carries over between rows.
                DataRow newROw;
                // There is no unique constraint on Name, so a name that appears twice in
                // themeNames is written as two rows. An empty collection leaves a Themes table
                // with no rows, and a null collection throws here and ends up in the catch.
                foreach (string str in themeNames)
                {
                    // NewRow only creates a row that matches the table's schema; it is not part of
                    // the table until the next line adds it.
                    newROw = addonthemeTbl.NewRow();
                    // The row is added before its value is set; setting the value afterwards still
                    // stores it, because the row is now attached to the table.
                    addonthemeTbl.Rows.Add(newROw);
                    // Stored as a string; an entry of null in themeNames becomes a null field for
                    // that row rather than stopping the loop.
                    newROw["Name"] = str;
                }


                // set properties: position, scale, etc

                DataTable preferenceTable = new DataTable("PreferenceTable");

                // The same table is renamed, not replaced, so all columns added below belong to
                // whichever name is chosen. The name becomes the XML element name for the row, so
                // a reader must look for the matching one of the two names.
                if (IsRocket3DSave)
                {
                    // Renaming happens before the table joins the DataSet, so the set never holds
                    // a "PreferenceTable" entry in this mode.
                    preferenceTable.TableName = "PreferenceTable_Rocket";
                }

                // Added under its final name; a later helper adding a table with the same name
                // would throw DuplicateNameException.
                ds.Tables.Add(preferenceTable);

                // The extra string column exists only under this flag. The matching assignment
                // further down is guarded by LanlaNor.AbstractGraphicWindow.IsRocket3DSave, and
                // setting a value for a column that was never added throws ArgumentException.
                if (IsRocket3DSave)
                {
                    // Declared first so, in this mode, it appears ahead of the shared columns in
                    // the written schema.
                    preferenceTable.Columns.Add(new DataColumn("Rocket3FVersion", typeof(string)));
                }

                // From here on, every column is declared unconditionally. Column names must be
                // unique within the table, since DataColumnCollection.Add throws
                // DuplicateNameException on a repeat, which would abort the save.
                preferenceTable.Columns.Add(new DataColumn("SettingFileVersion", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ColorSettingsMovedToDifferentFile", typeof(bool)));
                // Typed as int; the value assigned later is converted to the column type, and a
                // value that cannot be converted throws and ends the save.
                preferenceTable.Columns.Add(new DataColumn("WebSecurityProtocol", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("preferenceColorScheme", typeof(int)));
                // Start of the spline and guide-line columns; their values are read from static
                // members of LanlaNor.Curve in the fill section below.
                preferenceTable.Columns.Add(new DataColumn("CurveGuideLineVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CurveGuideLineFrozen", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CurveGuideLineWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveGuideLineTransparency", typeof(int)));
                // An int width column; assigning a value that cannot convert to Int32 would throw
                // inside the try.
                preferenceTable.Columns.Add(new DataColumn("RetopoLineWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("DotObjectFrozen", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DotObjectVisibleInDrawMode", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DotObjectRenderNoCull", typeof(bool)));
                // Size stored as int, so any fractional part would be lost on conversion if the
                // source were not already an integer.
                preferenceTable.Columns.Add(new DataColumn("DotObjectSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ShowLineSplinePoint", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGuideLineSplinePoint", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IsSplineNormalProjection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IsSplineSnapNormalProjection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RandomeMeshShellMaterialAssign", typeof(bool)));
                // Filled with a value rounded to the nearest whole number in the fill section, so
                // the file never holds a fractional selection radius.
                preferenceTable.Columns.Add(new DataColumn("SelectionRadius", typeof(int)));
                // Tolerance settings from three different owners (this window, the gizmo base
                // class, the UV form) share int columns next to each other here.
                preferenceTable.Columns.Add(new DataColumn("snappingTolerance", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorTolerance", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVSelectionRadius", typeof(int)));
                // Columns prefixed mnu in this stretch hold the Checked state of main-form menu
                // items, captured at save time.
                preferenceTable.Columns.Add(new DataColumn("AutoWeldEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuDroppingSLToolByHotkeyButtonDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuPreviewInInactiveViewportEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideSymmetryPlaneOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideSilhouetteOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuAOEnabledOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuWindowZoomViewEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideGridOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideGridAxisOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowGridAxis", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideWorkplaneOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuUseWorldUpAxisInViewportRotation", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowUnselectedSplinePoints", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowSplinePointsInVertexModeOnly", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuRenderPreviewObjectInSilhouette", typeof(bool)));
                // These two flags come from menu items whose names carry an extra mnu prefix that
                // the column names drop; the link between column and item is only the assignment
                // below.
                preferenceTable.Columns.Add(new DataColumn("StreamLineEngineActivationCommandEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineEngineNMBActionEnabled", typeof(bool)));
                // Read from the model designer instance rather than from a menu item.
                preferenceTable.Columns.Add(new DataColumn("SynchronizeObjectHierarchyNodeSelection", typeof(bool)));
                // Form colors are stored as int because the fill section converts each Color with
                // ToArgb, which packs alpha, red, green and blue into one 32-bit value.
                preferenceTable.Columns.Add(new DataColumn("FormBackColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FormForeColor", typeof(int)));
                // Int fields read directly off the main form; their meaning is whatever the form
                // assigns them.
                preferenceTable.Columns.Add(new DataColumn("DxpScheme", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("dockHideSpeed", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("useVisualStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("useVisualStyleBackColor", typeof(bool)));
                // The dark-scheme and visual-style flags are static members of
                // LanlaNor.GraphicForm, so they hold application-wide state rather than state of
                // this window.
                preferenceTable.Columns.Add(new DataColumn("IsDarkScheme", typeof(bool)));
                // Float column; MaterialLibraryControl.MaterialIconScale must convert to Single or
                // the assignment throws.
                preferenceTable.Columns.Add(new DataColumn("MaterialIconScale", typeof(float)));
                // Four colors as ARGB ints plus a float specular power, all describing how new
                // primitive objects look.
                preferenceTable.Columns.Add(new DataColumn("PrimitiveObjectColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PrimitiveObjectAmbientColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PrimitiveObjectEmissiveColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PrimitiveObjectSpecularColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PrimitiveObjectSpecularPower", typeof(float)));
                // Index of the selected present target; the four per-viewport column groups below
                // use the same 0 to 3 numbering.
                preferenceTable.Columns.Add(new DataColumn("SelectedViewport", typeof(int)));
                // Records isInFullScreenMode as read after the auto-hide resume call at the top of
                // the method.
                preferenceTable.Columns.Add(new DataColumn("FullScreen", typeof(bool)));
                // Index of the active layout style, paired with the per-layout slot columns that
                // follow.
                preferenceTable.Columns.Add(new DataColumn("ViewPortLayoutStyle", typeof(int)));
                // Slot columns per layout: Four has 4, each of the four Three layouts has 3, the
                // two Two layouts have 2 each and One has 1, giving 4+12+4+1 = 21 int columns read
                // from fixed array indexes in the fill section.
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_Four0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_Four1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_Four2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_Four3", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeTop2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_ThreeRight2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_TwoVertical0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_TwoVertical1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewPortLayout_One0", typeof(int)));
                // Each of the eight layouts saves a width and a height ratio, so this block
                // declares 16 float columns.
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_Four", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_Four", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeTop", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeTop", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeBottom", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeBottom", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeLeft", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeLeft", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_ThreeRight", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_ThreeRight", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_TwoHorizontal", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_TwoHorizontal", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_TwoVertical", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_TwoVertical", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortWRatio_One", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortHRatio_One", typeof(float)));
                // Two full-screen visibility flags taken from menu items on the main form.
                preferenceTable.Columns.Add(new DataColumn("HideBarsOnFullScreen", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HideTitleNMenuOnFullScreen", typeof(bool)));
                // Records whether the window is in multi-viewport display, read from a field of
                // AbstractGraphicWindow.
                preferenceTable.Columns.Add(new DataColumn("MultyViewPort", typeof(bool)));
                // General width and height ratios held on the main form, separate from the
                // per-layout ratios above.
                preferenceTable.Columns.Add(new DataColumn("ViewPortWRatio", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ViewPortHRatio", typeof(float)));
                // String columns; the fill section replaces a null directory with an empty string
                // before storing it.
                preferenceTable.Columns.Add(new DataColumn("LastAccessedDirectory", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("LastAccessedUserSettingDirectory", typeof(string)));
                // Encoded as 0 when the main form is maximized and 1 for any other state, so a
                // minimized window is saved the same way as a normal one.
                preferenceTable.Columns.Add(new DataColumn("WindowState", typeof(int)));
                // Size and position of the main form in pixels at save time; in a non-normal state
                // these are whatever the form reports then.
                preferenceTable.Columns.Add(new DataColumn("WindowWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WindowHeight", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WindowLocationX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WindowLocationY", typeof(int)));
                // Int modifiers read from the main form and saved next to its size.
                preferenceTable.Columns.Add(new DataColumn("WidthModifier", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("HeightModifier", typeof(int)));
                // Saved from a static member of ToolInstantHelpSystem, so the height is shared by
                // every instance.
                preferenceTable.Columns.Add(new DataColumn("ToolInstantHelpSystemHeight", typeof(int)));
                // Columns numbered 0 to 3 in this and the following blocks hold one value for each
                // of the first four present targets, read by fixed index.
                preferenceTable.Columns.Add(new DataColumn("viewType0", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewType1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewType2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("viewType3", typeof(int)));
                // Per-viewport projection flag; four bool columns, one per present target.
                preferenceTable.Columns.Add(new DataColumn("orthographicView0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("orthographicView1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("orthographicView2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("orthographicView3", typeof(bool)));
                // Filled from the present target's showGrid, which is also stored again under
                // ShowGrid0 to ShowGrid3 further down.
                preferenceTable.Columns.Add(new DataColumn("GridVisible0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("GridVisible1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("GridVisible2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("GridVisible3", typeof(bool)));
                // Per-viewport UV view flag.
                preferenceTable.Columns.Add(new DataColumn("isUVView0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("isUVView1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("isUVView2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("isUVView3", typeof(bool)));
                // Per-viewport copy of the world-up rotation option, separate from the global menu
                // flag stored earlier.
                preferenceTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation3", typeof(bool)));
                // Filled from a present-target field with a much longer name; only the assignment
                // ties the short column name to it.
                preferenceTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation3", typeof(bool)));
                // Column names in this block and the next keep the spelling Orhto, and the
                // assignments use the exact same text.
                preferenceTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming3", typeof(bool)));
                // Per-viewport zoom option, separate from the single
                // MaintainBothCameraFocusPositionOnOrhtoViewZooming column declared later.
                preferenceTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming3", typeof(bool)));
                // Screen positions of floating helpers as int X and Y pairs, read from helper
                // objects and the model designer.
                preferenceTable.Columns.Add(new DataColumn("smartTipsSystemX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("smartTipsSystemY", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("toolInstantHelpSystemX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("toolInstantHelpSystemY", typeof(int)));
                // The misspelt Loaction in this column name matches both the assignment below and
                // the model designer member it reads.
                preferenceTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionY", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineToolOptionControlX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineToolOptionControlY", typeof(int)));
                // Height read from the tool search control on the main form through a member with
                // a 2 suffix.
                preferenceTable.Columns.Add(new DataColumn("ToolSearchWindowHeight", typeof(int)));
                // Two subdivision flags held in fields of this window.
                preferenceTable.Columns.Add(new DataColumn("SudivisionSmoothingSameAsBaseMesh", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("evenEdgeSpacingOnCreaseSubdivision", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CameraRenderingEnabled", typeof(bool)));
                // Static flag of AbstractGraphicWindow.PresentTarget, so it applies to all
                // viewports at once, unlike the numbered per-viewport columns.
                preferenceTable.Columns.Add(new DataColumn("IndividualViewTypeViewSettingsEnabled", typeof(bool)));
                // Read from the static CursorClerk nested in AbstractGraphicWindow.
                preferenceTable.Columns.Add(new DataColumn("IsTrackBallStyleRotation", typeof(bool)));

                // Four cursor-driven transform flags, each with a matching invert flag, held in
                // fields of this window.
                preferenceTable.Columns.Add(new DataColumn("cursorLeftRightTransforming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cursorLeftRightTransformingInvert", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cursorUpDownTransforming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cursorUpDownTransformingInvert", typeof(bool)));
                // Zoom direction flags read from static members of AbstractGraphicWindow.
                preferenceTable.Columns.Add(new DataColumn("LeftZoomOut", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UpZoomOut", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("canChangeSelectionPattern", typeof(bool)));
                // Float angle held in a field of this window.
                preferenceTable.Columns.Add(new DataColumn("HardEdgeThresholdAngle", typeof(float)));
                // The fill section writes 0.0 here when the live value is NaN or infinite, so the
                // column always holds a finite number.
                preferenceTable.Columns.Add(new DataColumn("DrawMeshAutoWeldThreshold", typeof(float)));
                // Angle stored as int, unlike the float hard-edge angle above.
                preferenceTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldThreshAngle", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldSnapEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("PolygonExtrusionUseMoveStepValueInPushPull", typeof(bool)));
                // Float speed, read from a static member of AbstractGraphicWindow.
                preferenceTable.Columns.Add(new DataColumn("MouseWheelSpeed", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("AutoSubDCreaseWeight", typeof(float)));
                // Filled from ModelDesigner.MinMouseMoveExtrusionThresholdSet; the column name
                // does not follow the source member name.
                preferenceTable.Columns.Add(new DataColumn("ExtrudeThreshold", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("streamLineSelectionRotationSpeed", typeof(int)));
                // Subdivision limits and levels stored as ints from static ModelDesigner members.
                preferenceTable.Columns.Add(new DataColumn("startupSubdivisionLevel", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaxSubdPolyNumber", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SubdivisionIncreaseCapLevel", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeDoubleLoopSlideConstraintStyle", typeof(int)));
                // Auto-save interval, file count and on/off flag, all static on ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("AutoSaveTimeInterval", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaxNumAutoSaveFiles", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("AutoSaveEnabled", typeof(bool)));
                // Float thresholds for similar-selection and relax weights, static on
                // ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("SelectSimilarThreshold", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SelectSimilarThresholdNormal", typeof(float)));
                // Fine navigation and tweak speeds as floats from AbstractGraphicWindow statics.
                preferenceTable.Columns.Add(new DataColumn("fineTransformNavigateSpeed", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("tweakSpeed", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("fineNavigateSpeed", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("RelaxDefaultWeight", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("RelaxLoopDefaultWeight", typeof(float)));
                // Three float timings for stream-line events, static on ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("StreamLineDelayEventTiming", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineClickEventTiming", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineMBEventTiming", typeof(float)));
                // Four flags that move a selection action from the middle mouse button to the left
                // one.
                preferenceTable.Columns.Add(new DataColumn("SwitchMarqueeSelectThroughFromMMBToLMB", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SwitchPaintSelectFromMMBToLMB", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SwitchSimilarFacingSelectFromMMBToLMB", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SwitchObjectCycleSelectionFromMMBToLMB", typeof(bool)));
                // Two mat-cap assignment flags, static on ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("MatCapAssignmentUndoRedoEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MatCapDragDropAssignmentWorksOnlyOnSelectedObjects", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseSplineDirectionStripStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RevertToDefaultRadialMenuInEmptySpace", typeof(bool)));
                // Mixed sources follow: ModelDesigner statics, a Character static, the work
                // plane's visible field and model designer instance members.
                preferenceTable.Columns.Add(new DataColumn("EdgeColorSwitched", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("isRenderingBackFaceInBlack", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("WorkPlaneVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ApplyDefaultTexture", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RetopoModeEnabled", typeof(bool)));
                // The columns keep the spelling Natrualize while the model designer properties
                // they are filled from are spelt Naturalize; the assignments use the column
                // spelling for the key.
                preferenceTable.Columns.Add(new DataColumn("AutoNatrualizeOnSplinePointTransforming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoNatrualizeWholeOnSplinePointTransforming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoSubdCreaseEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SetOrganicFlagOnNewPrimitive", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepTrianglesInHoleCapping", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EdgeChamferOption1Enabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EdgeChamferOption2Enabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("BooleanFullConnectionLines", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SortObjectRenderOrderEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorVisibleToggleDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UpdateMirrorInstancesInRealTime", typeof(bool)));
                // The cbx columns mirror check boxes on the main form's modelling bottom bar.
                preferenceTable.Columns.Add(new DataColumn("cbxMoveChecked", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cbxRotateChecked", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cbxScaleChecked", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("cbxUMChecked", typeof(bool)));
                // From here most flags are instance properties of modelDesigner, read at save
                // time.
                preferenceTable.Columns.Add(new DataColumn("TemporarySubdivisionEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoNaturalizeOnSelectedAdjSplinePointTransforming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoDepthInSplineCreation", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoSetNewSplinePointSpaceInfo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SynchronizeUVSelectionAndPolygonSelection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoSetSceneScaleEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IgnoreWiredPolygonOnSelection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OccludedSelectionEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ObjectPoseOffsetEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OccludedSelectionEnabled_Object", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ProportionalSubobjectSlide", typeof(bool)));
                // Filled from the main-form menu item mnuAllowLoopSlideInMixedNPolygons rather
                // than from a member named like the column.
                preferenceTable.Columns.Add(new DataColumn("allowNGonLoopCut", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("allowZeroExtrusion", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EvenBrushWeight", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EdgeLoopStopAtPoles", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EqualChamferAmount", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IsLassoDefaultSelectionStyle", typeof(bool)));

                // Settings about what a loaded scene file may override and what is cleared on new
                // scene or shutdown.
                preferenceTable.Columns.Add(new DataColumn("LoadViewportLayoutFromFile", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("LoadLightSettingsFromFile", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UsingSavedManualTranform", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ClearViewportLayoutOnNewScene", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ClearClipboardOnShutDown", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepSceneHierarchyInSceneExplorer", typeof(bool)));
                // Column names are looked up by text, so the misspellings in this name and in
                // Suobject and Seperate below must stay identical in the declaration and in the
                // assignment, or the assignment throws.
                preferenceTable.Columns.Add(new DataColumn("KeepSteppingsInfoInManipulationWindwo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepObjectListInSceneExplorer", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepRetopoInSceneExplorer", typeof(bool)));
                // Int style value taken from the model designer.
                preferenceTable.Columns.Add(new DataColumn("PolygonCursorControlExtrusionOrientStyle", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EnsureSteppingHappeningInExtrusion", typeof(bool)));
                // Read from a radio button on the edge extrude control inside the main form's edge
                // modification control.
                preferenceTable.Columns.Add(new DataColumn("EdgeShoulderStyleExtrusion", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepSuobjectSelectionsInSeperateStack", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeepObjectSelectionsInSeperateStack", typeof(bool)));
                // Undo, redo and mesh hierarchy display options.
                preferenceTable.Columns.Add(new DataColumn("ViewInfoEnabledOnUndoRedo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MeshHierarchyModeUIHidden", typeof(bool)));
                // Object transform options, mostly mirrored from main-form menu items.
                preferenceTable.Columns.Add(new DataColumn("mnuMaintainObjectPositionOnRotation", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuObjectSpaceRotation", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MaintainObjectPositionOnScaling", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MaintainObjectScaleOnScaling", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorSpaceObjectScalingDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleIterate", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleRelative", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleIncremental", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("GroupPivotGoesWithObjects", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SubobjectSelectionCenterIsBoundingCenter", typeof(bool)));
                // Subobject hotkey and edge collapse options, static on ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("AllowSuobjectTypeHotkeyToggleBetweenPreviousType", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AllowSuobjectTypeHotkeyToggleBetweenObjectType", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AllowEdgeLoopRingCollapseOnHighlightedEdge", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RMBActionCancelEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DisableSnappingBySpace", typeof(bool)));
                // Load, export and selection behaviour flags, static on ModelDesigner.
                preferenceTable.Columns.Add(new DataColumn("AutoSaveLoad", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("LoadSceneWarningMsgDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OptimizePolygonsWithOverlapFacesOnExporting", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowFormatOptionsOnImportExport", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoSelectUnhiddenObjects", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OcclusionSelectionSnappingIncludeRetopoReferenceObjects", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SurfaceAlignIsDefaultCircularize", typeof(bool)));


                // Selection and bridge options; AllowBridgeHolesWithDifferentEdgeNumber is the one
                // read from the instance rather than a static.
                preferenceTable.Columns.Add(new DataColumn("DoubleLMBClickEdgeForHoleSelection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MultiSelectionDisabledOnModeChanged", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MultiSelectionTurnedOffOnModeChanged", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AllowBridgeHolesWithDifferentEdgeNumber", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoSelectLoopcutEdges", typeof(bool)));
                // Float offset read from the static Character.RetopoZOffset.
                preferenceTable.Columns.Add(new DataColumn("RetopoZOffset", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("AdvanceLookAtPointOnZoomingInOrthographicView", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MaintainBothCameraFocusPositionOnOrhtoViewZooming", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseVertexNormalForRetopSnappingOnTransform", typeof(bool)));


                // Two int multisampling values from AbstractGraphicWindow statics.
                preferenceTable.Columns.Add(new DataColumn("MultisampleType", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MultisampleQuality", typeof(int)));

                // Five unit flags and four unit scales. The cm and mm columns are fed from members
                // spelt out as centimeter and millimeter.
                preferenceTable.Columns.Add(new DataColumn("useGenericUnit", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("useMeterUnit", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("useInchUnit", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("useCMUnit", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("useMMUnit", typeof(bool)));
                // Declared in the order meter, inch, mm, cm while assigned in the order cm, mm;
                // order does not matter because values are set by column name.
                preferenceTable.Columns.Add(new DataColumn("meterUnitScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("inchUnitScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("mmUnitScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("cmUnitScale", typeof(float)));

                // Int number of decimal places, read from My3DUtil.
                preferenceTable.Columns.Add(new DataColumn("DefaultPresentDecimalPlaces", typeof(int)));

                // Edge visibility and sharp-edge flags copied from main-form menu items.
                preferenceTable.Columns.Add(new DataColumn("ShowEdgesOnUnselected", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowEdgesOnFrozen", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HideEdgeVertexOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuExceptHardEdgeHidingOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSharplEdgesOffOnSubdMesh", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewObject", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewOrganicObject", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOpenMergeImport", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowSplineTangents", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuUseObjectOrientationInSuobjectSnapping", typeof(bool)));

                // Three flags held in properties of this window.
                preferenceTable.Columns.Add(new DataColumn("HideImagePlaneUIInPlaneTool", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled", typeof(bool)));

                // Static flag of LanlaNor.GraphicForm, application-wide.
                preferenceTable.Columns.Add(new DataColumn("ReplaceMainMenuWithMenuStrip", typeof(bool)));

                // Single flags on their own lines, each filled from this window, Character,
                // CharacterHolder or a crease group control.
                preferenceTable.Columns.Add(new DataColumn("SaveFileSnapShotFileEnabled", typeof(bool)));

                preferenceTable.Columns.Add(new DataColumn("SaveBGImageWithFile", typeof(bool)));

                preferenceTable.Columns.Add(new DataColumn("DrawMeshToolHelpTextVisible", typeof(bool)));

                preferenceTable.Columns.Add(new DataColumn("SubdEdgeCreaseGroupSortAscend", typeof(bool)));
                // Int column holding the crease group type from EdgeSubdCreaseGroupItemControl.
                preferenceTable.Columns.Add(new DataColumn("SubdEdgeCreaseGroupType", typeof(int)));

                // Read from the transform list control reached through modelDesigner.mainForm.
                preferenceTable.Columns.Add(new DataColumn("UseWorkplaneAsInputSpace", typeof(bool)));

                preferenceTable.Columns.Add(new DataColumn("SnapToFrozenObjectEnabled", typeof(bool)));

                // Three HUD-related menu flags from the main form.
                preferenceTable.Columns.Add(new DataColumn("mnuFPS", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowSubdLevel", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowIsolateOperationStatus", typeof(bool)));
                // Six display flags for each of the four present targets follow, 24 bool columns
                // in all, each taken from the matching target field.
                preferenceTable.Columns.Add(new DataColumn("ShowMesh0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMesh1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMesh2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMesh3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMeshUnselected0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMeshUnselected1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMeshUnselected2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowMeshUnselected3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowEdges0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowEdges1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowEdges2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowEdges3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowVertices0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowVertices1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowVertices2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowVertices3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowPolygons0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowPolygons1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowPolygons2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowPolygons3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowBoundingBox0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowBoundingBox1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowBoundingBox2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowBoundingBox3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGrid0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGrid1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGrid2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGrid3", typeof(bool)));
                // Per-viewport base ambient occlusion flag.
                preferenceTable.Columns.Add(new DataColumn("aoEnabledBase0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("aoEnabledBase1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("aoEnabledBase2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("aoEnabledBase3", typeof(bool)));
                // Help, stream-engine, smart-tips and symmetry options; the index columns are
                // filled through getter methods on the main form.
                preferenceTable.Columns.Add(new DataColumn("ShowInstantHelp", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("StreamLineEngineEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("StreamEngineModeIndex", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("StreamEngineTweakMultiSelection", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("StreamEngineTweakPointPick", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsOptionIndex", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SymmetryAxisIndex", typeof(int)));
                // Selection options from a menu item, the soft selection control and the model
                // designer.
                preferenceTable.Columns.Add(new DataColumn("RealtimeSelectionEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SurfaceSoftSelectionStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AutoRestoreLastSubobjectSelection", typeof(bool)));
                // The column name keeps Lingk, matching the model designer member it is read from.
                preferenceTable.Columns.Add(new DataColumn("ThreeDCoatAppLingkEnabled", typeof(bool)));


                // Highlight colors are stored via ToArgb. The grid, floor and work-plane colors
                // that follow are stored as they are, so those members must hold values that an
                // int column accepts.
                preferenceTable.Columns.Add(new DataColumn("modelHighlightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("modelHighlightColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("GridColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("GridColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("GridColor3", typeof(int)));
                // Grid alpha from AbstractGraphicWindow; the floor and work-plane alphas come from
                // static Floor members instead.
                preferenceTable.Columns.Add(new DataColumn("ViewGridAlpha", typeof(int)));

                preferenceTable.Columns.Add(new DataColumn("FloorColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorColor3", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorGridAlpha", typeof(int)));

                preferenceTable.Columns.Add(new DataColumn("WorkplaneColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WorkplaneColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WorkplaneColor3", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("WorkplaneGridAlpha", typeof(int)));

                // Radial menu colors come from fixed colors on RadialMenuUnit.RadialMenuItem; the
                // opacity is a float.
                preferenceTable.Columns.Add(new DataColumn("RadialMenuBackColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuBackColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuForeColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuForeColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuItemOpacity", typeof(float)));

                // Smart tips colors, all static on SmartTipsSystem and stored via ToArgb.
                preferenceTable.Columns.Add(new DataColumn("SmartTipsBackColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsBackColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsTextColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsBackColorHighlight", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsTextColorHighlight", typeof(int)));

                // Gizmo axis, pivot, highlight and rotation colors from BaseGismo, followed by
                // three int alpha values.
                preferenceTable.Columns.Add(new DataColumn("XColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("YColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ZColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PivotColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("HighlightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RotationOuterCircleColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RotationSphereColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RotationAreaColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("HighlightColorAlpha", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RotationSphereColorAlpha", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RotationAreaColorAlpha", typeof(int)));


                // Four global behaviour flags from AbstractGraphicWindow statics; the spelling
                // Ingore is used both here and in the source member.
                preferenceTable.Columns.Add(new DataColumn("MultiThreadingDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DirectionalOrthgraphicViewRotationLocked", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IngoreDirectionalOrthgraphicViewRotationLockedInSnapView", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseStylusPressure", typeof(bool)));

                // Five model colors from fields of this window, then edge colors from
                // ModelDesigner; some of these are stored as they are and some through ToArgb.
                preferenceTable.Columns.Add(new DataColumn("modelVertexColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("modelSelectionColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("modelSoftColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("modelSoftColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("modelBackFaceColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColorInactive", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColor1Instance", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColor2Instance", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeNormalColorInactiveInstance", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("EdgeUVSeamColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CreaseEdgeThickColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CreaseEdgeThinColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("OpenEdgeColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("HardEdgeColor", typeof(int)));
                // Filled from ModelDesigner.HardenSoftenFlaggedEdgeColor, not from a member named
                // HardEdgeColor2.
                preferenceTable.Columns.Add(new DataColumn("HardEdgeColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CreationEdgeColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("GuidLineColor", typeof(int)));
                // Curve colors from LanlaNor.Curve statics, stored as they are.
                preferenceTable.Columns.Add(new DataColumn("CurveLineColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveLineHighLightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurvePointColorActive", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurvePointColorInactive", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurvePointColorSelected", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveTangentColorY", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveTangentColorXZ", typeof(int)));
                // Global near and far plane scale factors, static on
                // AbstractGraphicWindow.PresentTarget.
                preferenceTable.Columns.Add(new DataColumn("NearPlaneScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FarPlaneScale", typeof(float)));
                // Each of the four viewports gets a clipping flag and two float plane positions,
                // giving 12 columns in this block.
                preferenceTable.Columns.Add(new DataColumn("usingUserClippingPlanes0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("userNearViewPlanePos0", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("userFarViewPlanePos0", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("usingUserClippingPlanes1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("userNearViewPlanePos1", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("userFarViewPlanePos1", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("usingUserClippingPlanes2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("userNearViewPlanePos2", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("userFarViewPlanePos2", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("usingUserClippingPlanes3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("userNearViewPlanePos3", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("userFarViewPlanePos3", typeof(float)));
                // Per-viewport flag for computing the far clip plane from the scene, four columns.
                preferenceTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects3", typeof(bool)));
                // Int sizes and widths for vertices, splines, edges and curves.
                preferenceTable.Columns.Add(new DataColumn("vertexSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SplineVertexSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SplineTangentSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("edgeWidthSelectedMesh", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("edgeWidthUnselectedMesh", typeof(int)));
                // Int column; filled from the field edgeWidthOneMinEdgeNumber of this window.
                preferenceTable.Columns.Add(new DataColumn("edgeWidthOneMinEdgeNumber", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("highlightEdgeWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("highlightHardOpenEdgeWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveSelectionWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CurveUnselectionWidth", typeof(int)));
                // Snapshot and cube map sizes as ints.
                preferenceTable.Columns.Add(new DataColumn("FileSnapShotSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("CubeMapResolution", typeof(int)));


                // Mask size from this window, followed by orthographic grid settings from fields
                // of this window.
                preferenceTable.Columns.Add(new DataColumn("DrawMeshMaskSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("orthgraphicGridInterval", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("orthgraphicGridNumIntervals", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("OrthgraphicGridMinScrnInterval", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("OrthgraphicGridIntervalAutoShrinkDisabled", typeof(bool)));
                // Floor and work-plane grid intervals and strides, static on Floor.
                preferenceTable.Columns.Add(new DataColumn("floorGridInterval", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("NumIntervalsPerMajorStride", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("NumMajorStride", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("GridIntervalWorkplane", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("NumIntervalsPerMajorStrideWorkplane", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("NumMajorStrideWorkplane", typeof(int)));
                // Gizmo scale and three manipulator sizes from BaseGismo.
                preferenceTable.Columns.Add(new DataColumn("RotationGizmoScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorSizeDefault", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("PivotManipulatorSize", typeof(int)));
                // Pivot and highlight visibility flags mirrored from main-form menu items.
                preferenceTable.Columns.Add(new DataColumn("mnuPivotTransformVisibleInSelectionMode", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuPivotTransformHiddenAllTime", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuObjectHighlightEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSubobjectHighlightEnabled", typeof(bool)));
                // Head light flag, then stepping settings from the modelling bottom bar.
                preferenceTable.Columns.Add(new DataColumn("HeadLightOn", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SteppingEnabledOnCtrlDown", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UsingGridIntervalForStepping", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MoveStepValueSet", typeof(float)));
                // The only string column in this group; the value from the bottom bar is stored as
                // text, while the other step values are floats.
                preferenceTable.Columns.Add(new DataColumn("AngleSnapValueSet", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("ScaleStepValueSet", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ScaleStepValueSetMaya", typeof(float)));
                // Master snapping flag followed by one flag per snap target, each from its own
                // main-form menu item.
                preferenceTable.Columns.Add(new DataColumn("SnappingEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToVertex", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToEdgeMidPoint", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToEdge", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToFace", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToPolyCenter", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToSpline", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToPlane", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToGridPoint", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToGridLine", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToObject", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SnapToMesh", typeof(bool)));
                // Encoded as 0 when the safe-style menu item is checked and 1 otherwise.
                preferenceTable.Columns.Add(new DataColumn("RadialMenuStyle", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuShowHotKeys", typeof(bool)));
                // A second hot-key display column.
                preferenceTable.Columns.Add(new DataColumn("RadialMenuShowHotKeysFlag", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuRightClickToStay", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RadialShownInScrCenter", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RadialConstrainOnCursorPos", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuDefaultPos", typeof(bool)));
                // Int colors held in fields of this window, next to HUD options from menu items.
                preferenceTable.Columns.Add(new DataColumn("clrKeysTates", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("clrLastExecutedCommand", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("HUDColor", typeof(int)));
                // HUD display flags, most of them read from main-form menu items at save time.
                preferenceTable.Columns.Add(new DataColumn("ShowLastExecutedCommand", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HUDHorizontalStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowHUD", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowSceneInfo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowActivatedToolCueInfo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowManipulationData", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowObjectScale", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowViewSize", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowManipulatorState", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowSteppingState", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowSnappingState", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowStreamLineToolHotkeyPrompt", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGridSize", typeof(bool)));
                // Transform value display settings; the color is an int field of this window.
                preferenceTable.Columns.Add(new DataColumn("transformationValueDisplayEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("transformationValueDisplayAtCursorPt", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("transformationValueDisplayColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ManipulatorGoesWithSelectionInManualMode", typeof(bool)));
                // Edge coloring and pivot display flags, all read from this.modelDesigner.
                preferenceTable.Columns.Add(new DataColumn("ShowCreaseEdgeColor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowUVSeamEdgeColor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowSubdEdges", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowCreaseEdgeColorOnUnsubdOrganicMesh", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowOpenEdgeColor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowHardEdgeColor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowHardEdgeColor2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowHardEdgeColorOnUnSelected", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HideEdgesInObjectMode", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RenderEdgesWithSpecifiedColorInObjectMode", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowGuidLines", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RenderImagePlaneWithSpecialOptions", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowObjectPivotInObjectMeshMode", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowObjectPivotInSubobjectMode", typeof(bool)));

                // Two scene background colors, a float volume scale and an ambient color, read
                // from the base window.
                preferenceTable.Columns.Add(new DataColumn("sceneWindowBackColor1", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("sceneWindowBackColor2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("VolumeScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("GlobalAmbientColor", typeof(int)));

                // Each of the three lights gets an enabled flag and three colors, 12 columns in
                // this block, read from lights[0] to lights[2].
                preferenceTable.Columns.Add(new DataColumn("FirstLightEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FirstLightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FirstLightColorAmbient", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FirstLightColorSpecular", typeof(int)));

                preferenceTable.Columns.Add(new DataColumn("SecondLightEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightColorAmbient", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightColorSpecular", typeof(int)));

                preferenceTable.Columns.Add(new DataColumn("ThirdLightEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightColorAmbient", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightColorSpecular", typeof(int)));

                // Three float direction components for each of the three lights, 9 columns; the
                // first light's values can come from a saved copy rather than the live light.
                preferenceTable.Columns.Add(new DataColumn("FirstLightDirX", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FirstLightDirY", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FirstLightDirZ", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightDirX", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightDirY", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SecondLightDirZ", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightDirX", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightDirY", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ThirdLightDirZ", typeof(float)));

                // Counts stored alongside the data: the number of present targets, and a fixed
                // light count of 3.
                preferenceTable.Columns.Add(new DataColumn("NumPresentTargets", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("NumLights", typeof(int)));

                // Light attach directions: digit one is the viewport 0 to 3, digit two is the
                // reference direction 0 to 2, each with X, y and z columns, giving 4 x 3 x 3 = 36
                // floats. The lowercase y and z are part of the names and are matched exactly by
                // the assignments.
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX00", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry00", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz00", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX01", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry01", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz01", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX02", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry02", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz02", typeof(float)));

                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX10", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry10", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz10", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX11", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry11", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz11", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX12", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry12", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz12", typeof(float)));

                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX20", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry20", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz20", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX21", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry21", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz21", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX22", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry22", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz22", typeof(float)));

                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX30", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry30", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz30", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX31", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry31", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz31", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirX32", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDiry32", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("LightViewportAttachDirz32", typeof(float)));

                // Floor visibility, texture identity, alpha, normal mapping and tiling, read from
                // the floor instance.
                preferenceTable.Columns.Add(new DataColumn("FloorVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FloorTxCharacterID", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorTxMeshID", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorTxHasAlpha", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FloorAlpha", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FloorNormallMaping", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FloorTile", typeof(int)));
                // UV wrapping colors from BaseCharacterHolder statics; the opacity and show-poly
                // values are stored as they are and the colors through ToArgb.
                preferenceTable.Columns.Add(new DataColumn("UVWrapingLineColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingSeamColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingPolyColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingPolyColorOpacityStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingShowPolyColor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingBgColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingSelectionColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingSoftSelectionColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingUnselectionColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingGridColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingPeltControlColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionColorStatic", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionShrunkColorStatic", typeof(int)));

                // Rotation pivot options; the two leading flags are always written as false by the
                // fill section.
                preferenceTable.Columns.Add(new DataColumn("InterestPointViewTumbling", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("AlwaysUseCameraFocusPointForRotation", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ViewRotatePivotStyleWithSelection", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ViewRotatePivotStyleNoSelection", typeof(int)));
                // Core count, undo level and design mode index; the mode is an enum stored as its
                // int value.
                preferenceTable.Columns.Add(new DataColumn("NumCores", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaxNumUndos", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("DesignModeIndex", typeof(int)));

                // Recording device name and wave format index from WaveDeviceAndFormatSepupForm
                // statics.
                preferenceTable.Columns.Add(new DataColumn("SoundRecordingDeviceName", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("SoundRecordingWaveFormat", typeof(int)));

                // Three marquee selection flags from SquareVertexSelection statics.
                preferenceTable.Columns.Add(new DataColumn("SquareMarqueeDefaultBehaviour", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SquareMarqueeLeftToRightWindow", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SquareMarqueeRightToLeftWindow", typeof(bool)));

                // Delete options from RemovePolygonOptions and RemoveEdgeOptions statics.
                preferenceTable.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnPolygonDelete", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnEdgeDelete", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RemoveClosedSingleLineVerticesOnEdgeDelete", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RemoveOpenSingleLineVerticesOnEdgeDelete", typeof(bool)));

                // Cycle filter flags read by fixed array index: 6 orientation, 6 position, 4
                // individual shading, 6 object mode and 3 shading, 25 bool columns. Each source
                // array must be at least that long.
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags4", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags5", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags4", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags5", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags2", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags3", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags4", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags5", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleShadingFilterFlags0", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleShadingFilterFlags1", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("CycleShadingFilterFlags2", typeof(bool)));

                // Single string read from AnimationDesignForm.strCaptionHiddenDockPanelIDs and
                // stored as it is.
                preferenceTable.Columns.Add(new DataColumn("HiddenDockPanelIDs", typeof(string)));

                // The three custom caption font columns are filled only when GUI scaling is off
                // and a custom font exists; otherwise they stay empty in the row.
                preferenceTable.Columns.Add(new DataColumn("DockPanelCaptionFontUsingGUIScale", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DockPanelCaptionFontFamilyName", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("DockPanelCaptionFontStyle", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("DockPanelCaptionFontSize", typeof(float)));
                // Filled only when the main form's AutoHideButtonColor object is not null.
                preferenceTable.Columns.Add(new DataColumn("AutoHideButtonColor", typeof(int)));
                // Viewport overlay flags, then four corner gadget positions and three mouse-button
                // navigation types from the gadget manager.
                preferenceTable.Columns.Add(new DataColumn("mnuShowViewportCornerGadgets", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowViewportButtons", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowViewportHotToolButtons", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowViewportCameraInfo", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ViewCornerGadget1Position", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ViewCornerGadget2Position", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ViewCornerGadget3Position", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ViewCornerGadget4Position", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("LMBViewNavigateType", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MMBViewNavigateType", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RMBViewNavigateType", typeof(int)));
                // Float scale factors for fonts and UI elements, mostly from My3DUtil and radial
                // menu statics.
                preferenceTable.Columns.Add(new DataColumn("RadialMenuFontScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsSystemFontScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ViewPortFontScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("viewPortBtnScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("OverallScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("TextFontScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("ToolbarScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("menuItemScaleSet", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("treeViewItemScaleSet", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("tooltipScaleSet", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("HiddenDockPanelCaptionScale", typeof(float)));
                // Radial menu font family, style as int, size as float, item gap as int, then two
                // more scales.
                preferenceTable.Columns.Add(new DataColumn("RadialMenuFontFamilyName", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuFontStyle", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuFontSize", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuItemGap", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("RadialMenuScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("SmartTipsScale", typeof(float)));
                // Tooltip delay in the units of the tooltip controller's AutoPopDelay, then the
                // extrusion preview form position.
                preferenceTable.Columns.Add(new DataColumn("TooltipElapseTime", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ExtrusionPreviewFormX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("ExtrusionPreviewFormY", typeof(int)));
                // A run of display and behaviour flags from this window, the gizmo base class, the
                // main form and several static owners.
                preferenceTable.Columns.Add(new DataColumn("viewSpinCircleVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HideManipulatorOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideSplineOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("zoomAtCursor", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MoveGizmoToScreenCenterIsOffSight", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ToolTipEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("LoadDefaultSettingsOnStart", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UserToolWindowCustomizeEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("WindowDockingDisabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ViewportVewTypeLablesVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayNearPivot", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("DropStreamLineToolByKeyWillActivateLastStreamLineTool", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ShowHUDInbiggestViewport", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OrthographicViewportGradientBackColorEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("TemporarySnappingHotKeyStickyEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseKeylessContextualSelectionOperator", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ActivateViewportOnMouseEnter", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("LMBRMBPanView", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeyNMBPanView", typeof(bool)));
                // Detach option flag from PolygonDetachOptions.
                preferenceTable.Columns.Add(new DataColumn("PolygonDetachOptionUseSimpleOption", typeof(bool)));
                // Rendering order and transparency options; the alpha is an int from ModelUtil.
                preferenceTable.Columns.Add(new DataColumn("RenderBGImageInFront", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RenderGridBehindObjects", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("RenderUnselectedObjectInTransparent", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UnselectedObjectInTransparentDisabledOnViewNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UnselectedObjectAlpha", typeof(int)));
                // String IDs of the viewport radial menu unit and the viewport stream-line tool.
                preferenceTable.Columns.Add(new DataColumn("viewportRadialMenuUnitID", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("ViewPortStreamLineToolID", typeof(string)));
                // Top menu, symmetry and background image transparency values.
                preferenceTable.Columns.Add(new DataColumn("TopMenuVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SymmetryEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("BGImgTransparency", typeof(float)));
                // Retopology offset settings and hierarchy transform flag from Character statics.
                preferenceTable.Columns.Add(new DataColumn("RetopoOffset", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("RetopoOffsetEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("UseCameraDirectionForRetopoOffset", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("HierarchyTransformEnabled", typeof(bool)));
                // Stream-line tool mouse-up flags and viewport tool and menu enable flags.
                preferenceTable.Columns.Add(new DataColumn("OnNoActionMouseUpReversed", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("OnNoActionMouseUpReversedHotKey", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ViewportStreamLineToolEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("ViewportRadialMenuEnabled", typeof(bool)));
                // Hierarchy line and preview rendering flags from main-form menu items. The
                // Compoite spelling exists only in the column name; the assignment reads a menu
                // item spelt Composite.
                preferenceTable.Columns.Add(new DataColumn("mnuShowHierarchyLine", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideHierarchyLineOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuUndoRecordAddingDisabledOnCompoiteToolExecuting", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHardEdgeStylePolygon", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuSharpEdgeStyleRenderingDisabledOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuShowMeshOnPreview", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideHUDOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuHideViewTypeLabelsOnViewportNavigating", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("mnuModelingBackFaceInGray", typeof(bool)));
                // Filled from Character.drawInstanceInInstanceMaterial rather than from a menu
                // item, despite the mnu prefix.
                preferenceTable.Columns.Add(new DataColumn("mnuRenderInstancesInInstanceMaterial", typeof(bool)));

                // Key stroke display flag and four float values for alpha and icon scale, in two
                // variants.
                preferenceTable.Columns.Add(new DataColumn("KeyStrokeDisplayEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("KeyStrokeColorAlpha", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("KeyStrokeIconScale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("KeyStrokeColorAlpha_UI", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("KeyStrokeIconScale_UI", typeof(float)));
                // Two-dimensional pan and zoom frame flag and the layout style flags of two
                // material windows.
                preferenceTable.Columns.Add(new DataColumn("Show2DPanZoomFrameEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MaterialLibraryWindowHorizontalStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SimpleMaterialWindowHorizontalStyle", typeof(bool)));

                
                // Selected material group index and two saved material editor positions as int X
                // and Y pairs.
                preferenceTable.Columns.Add(new DataColumn("MaterialLibrarySelectedGroup", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaterialEditFormLocationX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaterialEditFormLocationY", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaterialEditFormLocationX2", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("MaterialEditFormLocationY2", typeof(int)));


                // Mat-cap window layout, scroll bar and environment map settings, plus the
                // manipulation input layout.
                preferenceTable.Columns.Add(new DataColumn("MatCapWindowHorizontalStyle", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("MatCapWindowSrollBarVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("EnvMapFrozen", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("IsManipulationInputSimpleLayout", typeof(bool)));

                // Snapshot dialog options: layout flags, rendering options, the custom window
                // position and size, and the previous file names.
                preferenceTable.Columns.Add(new DataColumn("Snapshot_isFullOptionUI", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_keepSceneObjectsOnly", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_transparentBackground", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_showBackgroundImg", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_showEdges", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_edgeWidth", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_openFolderAfterSaveToFile", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_wireFrameOnly", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_showHiddenWireFrame", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ImageSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_PosX", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_PosY", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_SizeW", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_SizeH", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrev", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrevFull", typeof(string)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_isFullAOOptionUI", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_isFullNormalMapOptionUI", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_isHelpInfoVisible", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_AOEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShowRawAO", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShowNormalMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShowNormalMapWorld", typeof(bool)));
                // Three int values read from SnapShotForm.xi, yi and zi.
                preferenceTable.Columns.Add(new DataColumn("Snapshot_xi", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_yi", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_zi", typeof(int)));
                // Four float parameters read from SnapShotForm's g_ fields.
                preferenceTable.Columns.Add(new DataColumn("Snapshot_g_sample_rad", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_g_intensity", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_g_scale", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_g_bias", typeof(float)));
                // Output size, bit depth and edge options of the snapshot.
                preferenceTable.Columns.Add(new DataColumn("Snapshot_saveToSize", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_eightBit", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_normalEdges", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_showHardEdges", typeof(bool)));
                // Snapshot shadow options with three float strengths.
                preferenceTable.Columns.Add(new DataColumn("Snapshot_isFullShadowOptionUI", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShadowEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShowShadowMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShadowAcceptorOnly", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength1", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength2", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength3", typeof(float)));


                // Fog settings: the enable flag from this window, the color and float parameters
                // from Character statics.
                preferenceTable.Columns.Add(new DataColumn("FogEnabled", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FogColor", typeof(int)));
                preferenceTable.Columns.Add(new DataColumn("FogPow", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FogStart", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FogEnd", typeof(float)));
                preferenceTable.Columns.Add(new DataColumn("FogIntensity", typeof(float)));

                // Anti-alias flag held in this window.
                preferenceTable.Columns.Add(new DataColumn("AntiAliasEnabled", typeof(bool)));

                // Cube map options; their values are assigned earlier in the fill section than
                // their position here, which is allowed because each value is set by column name.
                preferenceTable.Columns.Add(new DataColumn("StaticCubeMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("SphericalCubeMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FrontOnlyOnCubeMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("FlipUVOnCubeMap", typeof(bool)));
                preferenceTable.Columns.Add(new DataColumn("Character_CubeMapUVScale", typeof(float)));

                // set preference data
                {
                // Exactly one preference row is created; every setting lives in a column of this
                // row.
                DataRow preferenceRow = preferenceTable.NewRow();
                // Attached before any value is set; values assigned afterwards are still stored in
                // the table's row.
                preferenceTable.Rows.Add(preferenceRow);

                // Checks the flag through its full AbstractGraphicWindow path; the column exists
                // only when the unqualified IsRocket3DSave above was true, and setting it
                // otherwise throws.
                if (LanlaNor.AbstractGraphicWindow.IsRocket3DSave)
                {
                    preferenceRow["Rocket3FVersion"] = LanlaNor.AbstractGraphicWindow.Rocket3FVersion;
                }

                // Stores SettingFileVersion as an int.
                preferenceRow["SettingFileVersion"] = SettingFileVersion;
                // The value comes from the static Rocket3DAuth class; it must convert to Int32 for
                // the column.
                preferenceRow["WebSecurityProtocol"] = LanlaNor.Rocket3DAuth.WebSecurityProtocol;
                // Read from a field of this window into an int column.
                preferenceRow["preferenceColorScheme"] = preferenceColorScheme;
                // The spline and guide-line values come from LanlaNor.Curve statics, so they
                // describe application-wide state rather than any single curve.
                preferenceRow["CurveGuideLineVisible"] = LanlaNor.Curve.CurveGuideLineVisible;
                preferenceRow["CurveGuideLineFrozen"] = LanlaNor.Curve.CurveGuideLineFrozen;
                preferenceRow["CurveGuideLineWidth"] = LanlaNor.Curve.CurveGuideLineWidth;
                preferenceRow["CurveGuideLineTransparency"] = LanlaNor.Curve.CurveGuideLineTransparency;
                preferenceRow["RetopoLineWidth"] = LanlaNor.Curve.RetopoLineWidth;
                preferenceRow["DotObjectFrozen"] = LanlaNor.Curve.DotObjectFrozen;
                preferenceRow["DotObjectVisibleInDrawMode"] = LanlaNor.Curve.DotObjectVisibleInDrawMode;
                preferenceRow["DotObjectRenderNoCull"] = LanlaNor.Curve.DotObjectRenderNoCull;
                preferenceRow["DotObjectSize"] = LanlaNor.Curve.DotObjectSize;
                preferenceRow["ShowLineSplinePoint"] = LanlaNor.Curve.ShowLineSplinePoint;
                preferenceRow["ShowGuideLineSplinePoint"] = LanlaNor.Curve.ShowGuideLineSplinePoint;
                preferenceRow["IsSplineNormalProjection"] = LanlaNor.Curve.IsSplineNormalProjection;
                preferenceRow["IsSplineSnapNormalProjection"] = LanlaNor.Curve.IsSplineSnapNormalProjection;


                // Read from the static member of DrawMeshControl.
                preferenceRow["RandomeMeshShellMaterialAssign"] = DrawMeshControl.RandomeMeshShellMaterialAssign;
                // Adds 0.5 and truncates, so a radius of 3.6 stores 4 and 3.4 stores 3; for
                // negative values truncation goes toward zero, so -3.6 stores -3.
                preferenceRow["SelectionRadius"] = (int)(My3DUtil.mouseSelectionAllowanceSet + 0.5f);
                // Uses the set value of the tolerance rather than any value derived from it.
                preferenceRow["snappingTolerance"] = this.snappingToleranceSet;
                // BaseGismo and UVUnwrapForm hold these tolerances as static members.
                preferenceRow["ManipulatorTolerance"] = BaseGismo.ManipulatorToleranceSet;
                preferenceRow["UVSelectionRadius"] = UVUnwrapForm.SelectionAllowanceSet;

                // Each of these casts mainForm to AnimationDesignForm; if mainForm is another
                // type, the first cast throws InvalidCastException and the save ends in the catch.
                preferenceRow["AutoWeldEnabled"] = ((AnimationDesignForm)mainForm).mnuAutoWeldEnabled.Checked;
                preferenceRow["mnuDroppingSLToolByHotkeyButtonDisabled"] = ((AnimationDesignForm)mainForm).mnuDroppingSLToolByHotkeyButtonDisabled.Checked;
                preferenceRow["mnuPreviewInInactiveViewportEnabled"] = ((AnimationDesignForm)mainForm).mnuPreviewInInactiveViewportEnabled.Checked;
                preferenceRow["mnuHideSymmetryPlaneOnPreview"] = ((AnimationDesignForm)mainForm).mnuHideSymmetryPlaneOnPreview.Checked;
                preferenceRow["mnuHideSilhouetteOnPreview"] = ((AnimationDesignForm)mainForm).mnuHideSilhouetteOnPreview.Checked;
                preferenceRow["mnuAOEnabledOnPreview"] = ((AnimationDesignForm)mainForm).mnuAOEnabledOnPreview.Checked;
                preferenceRow["mnuWindowZoomViewEnabled"] = ((AnimationDesignForm)mainForm).mnuWindowZoomViewEnabled.Checked;
                preferenceRow["mnuHideGridOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideGridOnViewportNavigating.Checked;
                preferenceRow["mnuHideGridAxisOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideGridAxisOnViewportNavigating.Checked;
                preferenceRow["mnuShowGridAxis"] = ((AnimationDesignForm)mainForm).mnuShowGridAxis.Checked;
                preferenceRow["mnuHideWorkplaneOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideWorkplaneOnViewportNavigating.Checked;
                preferenceRow["mnuUseWorldUpAxisInViewportRotation"] = ((AnimationDesignForm)mainForm).mnuUseWorldUpAxisInViewportRotation.Checked;
                preferenceRow["mnuShowUnselectedSplinePoints"] = ((AnimationDesignForm)mainForm).mnuShowUnselectedSplinePoints.Checked;
                preferenceRow["mnuShowSplinePointsInVertexModeOnly"] = ((AnimationDesignForm)mainForm).mnuShowSplinePointsInVertexModeOnly.Checked;
                preferenceRow["mnuRenderPreviewObjectInSilhouette"] = ((AnimationDesignForm)mainForm).mnuRenderPreviewObjectInSilhouette.Checked;
                // Column names drop the mnu prefix of the menu items they mirror.
                preferenceRow["StreamLineEngineActivationCommandEnabled"] = ((AnimationDesignForm)mainForm).mnuStreamLineEngineActivationCommandEnabled.Checked;
                preferenceRow["StreamLineEngineNMBActionEnabled"] = ((AnimationDesignForm)mainForm).mnuStreamLineEngineNMBActionEnabled.Checked;
                // Instance property of modelDesigner; a null modelDesigner would throw here.
                preferenceRow["SynchronizeObjectHierarchyNodeSelection"] = this.modelDesigner.SynchronizeObjectHierarchyNodeSelection;

                // ToArgb packs a Color into one int; opaque red, for example, becomes 0xFFFF0000,
                // which is -65536 as a signed int.
                preferenceRow["FormBackColor"] = LanlaNor.GraphicForm.formColorScheme.controlBackColorInternal.ToArgb();
                preferenceRow["FormForeColor"] = LanlaNor.GraphicForm.formColorScheme.controlForeColor.ToArgb();
                // DxpScheme and dockHideSpeed are fields of the main form.
                preferenceRow["DxpScheme"] = ((AnimationDesignForm)mainForm).DxpScheme;
                preferenceRow["dockHideSpeed"] = ((AnimationDesignForm)mainForm).dockHideSpeed;
                // Visual style and dark scheme flags are GraphicForm statics.
                preferenceRow["useVisualStyle"] = LanlaNor.GraphicForm.UseVisualStyle;
                preferenceRow["useVisualStyleBackColor"] = LanlaNor.GraphicForm.UseVisualStyleBackColor;
                preferenceRow["IsDarkScheme"] = LanlaNor.GraphicForm.IsDarkScheme;
                // Float icon scale from a static of the material library control.
                preferenceRow["MaterialIconScale"] = MaterialLibraryControl.MaterialIconScale;

                // The ToArgb conversions keep alpha, so a half-transparent color round-trips with
                // its alpha.
                preferenceRow["PrimitiveObjectColor"] = primitiveObjectColor.ToArgb();
                preferenceRow["PrimitiveObjectAmbientColor"] = primitiveObjectAmbientColor.ToArgb();
                preferenceRow["PrimitiveObjectEmissiveColor"] = primitiveObjectEmissiveColor.ToArgb();
                preferenceRow["PrimitiveObjectSpecularColor"] = primitiveObjectSpecularColor.ToArgb();
                // The specular power is stored as a float, unlike the four int colors before it.
                preferenceRow["PrimitiveObjectSpecularPower"] = primitiveObjectSpecularPower;

                // Read through base, so the index is the one kept by the base window.
                preferenceRow["SelectedViewport"] = base.SelectedPresentTargetIndex;
                // The layout index chooses which of the slot arrays below is in use, but every
                // array is saved regardless.
                preferenceRow["ViewPortLayoutStyle"] = ((AnimationDesignForm)mainForm).viewPortLayoutIndex;
                // Fixed indexes 0 to 3 require viewPortLayout_Four to hold at least four entries;
                // a shorter array throws IndexOutOfRangeException and aborts the save.
                preferenceRow["viewPortLayout_Four0"] = ((AnimationDesignForm)mainForm).viewPortLayout_Four[0];
                preferenceRow["viewPortLayout_Four1"] = ((AnimationDesignForm)mainForm).viewPortLayout_Four[1];
                preferenceRow["viewPortLayout_Four2"] = ((AnimationDesignForm)mainForm).viewPortLayout_Four[2];
                preferenceRow["viewPortLayout_Four3"] = ((AnimationDesignForm)mainForm).viewPortLayout_Four[3];
                // Each Three array is read at indexes 0 to 2 and must hold at least three entries.
                preferenceRow["viewPortLayout_ThreeTop0"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeTop[0];
                preferenceRow["viewPortLayout_ThreeTop1"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeTop[1];
                preferenceRow["viewPortLayout_ThreeTop2"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeTop[2];
                preferenceRow["viewPortLayout_ThreeBottom0"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeBottom[0];
                preferenceRow["viewPortLayout_ThreeBottom1"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeBottom[1];
                preferenceRow["viewPortLayout_ThreeBottom2"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeBottom[2];
                preferenceRow["viewPortLayout_ThreeLeft0"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeLeft[0];
                preferenceRow["viewPortLayout_ThreeLeft1"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeLeft[1];
                preferenceRow["viewPortLayout_ThreeLeft2"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeLeft[2];
                preferenceRow["viewPortLayout_ThreeRight0"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeRight[0];
                preferenceRow["viewPortLayout_ThreeRight1"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeRight[1];
                preferenceRow["viewPortLayout_ThreeRight2"] = ((AnimationDesignForm)mainForm).viewPortLayout_ThreeRight[2];
                // The Two arrays are read at indexes 0 and 1 and the One array at index 0.
                preferenceRow["viewPortLayout_TwoHorizontal0"] = ((AnimationDesignForm)mainForm).viewPortLayout_TwoHorizontal[0];
                preferenceRow["viewPortLayout_TwoHorizontal1"] = ((AnimationDesignForm)mainForm).viewPortLayout_TwoHorizontal[1];
                preferenceRow["viewPortLayout_TwoVertical0"] = ((AnimationDesignForm)mainForm).viewPortLayout_TwoVertical[0];
                preferenceRow["viewPortLayout_TwoVertical1"] = ((AnimationDesignForm)mainForm).viewPortLayout_TwoVertical[1];
                preferenceRow["viewPortLayout_One0"] = ((AnimationDesignForm)mainForm).viewPortLayout_One[0];
                // Width and height ratios for every layout, read from main-form fields.
                preferenceRow["viewPortWRatio_Four"] = ((AnimationDesignForm)mainForm).viewPortWRatio_Four;
                preferenceRow["viewPortHRatio_Four"] = ((AnimationDesignForm)mainForm).viewPortHRatio_Four;
                preferenceRow["viewPortWRatio_ThreeTop"] = ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeTop;
                preferenceRow["viewPortHRatio_ThreeTop"] = ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeTop;
                preferenceRow["viewPortWRatio_ThreeBottom"] = ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeBottom;
                preferenceRow["viewPortHRatio_ThreeBottom"] = ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeBottom;
                preferenceRow["viewPortWRatio_ThreeLeft"] = ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeLeft;
                preferenceRow["viewPortHRatio_ThreeLeft"] = ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeLeft;
                preferenceRow["viewPortWRatio_ThreeRight"] = ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeRight;
                preferenceRow["viewPortHRatio_ThreeRight"] = ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeRight;
                preferenceRow["viewPortWRatio_TwoHorizontal"] = ((AnimationDesignForm)mainForm).viewPortWRatio_TwoHorizontal;
                preferenceRow["viewPortHRatio_TwoHorizontal"] = ((AnimationDesignForm)mainForm).viewPortHRatio_TwoHorizontal;
                preferenceRow["viewPortWRatio_TwoVertical"] = ((AnimationDesignForm)mainForm).viewPortWRatio_TwoVertical;
                preferenceRow["viewPortHRatio_TwoVertical"] = ((AnimationDesignForm)mainForm).viewPortHRatio_TwoVertical;
                preferenceRow["viewPortWRatio_One"] = ((AnimationDesignForm)mainForm).viewPortWRatio_One;
                preferenceRow["viewPortHRatio_One"] = ((AnimationDesignForm)mainForm).viewPortHRatio_One;
                // Reads the full-screen flag after the resume call at the start of the method.
                preferenceRow["FullScreen"] = this.isInFullScreenMode;
                // Two full-screen options captured from menu item check states.
                preferenceRow["HideBarsOnFullScreen"] = ((AnimationDesignForm)mainForm).mnuHideToolBarOnFullScreen.Checked;
                preferenceRow["HideTitleNMenuOnFullScreen"] = ((AnimationDesignForm)mainForm).mnuHideTitleNMenuOnFullScreen.Checked;
                // Field of the abstract base, reached through a cast of this.
                preferenceRow["MultyViewPort"] = ((AbstractGraphicWindow)this).isInMultyWindowDisplay;
                // General ratios, distinct from the per-layout ratios stored above.
                preferenceRow["ViewPortWRatio"] = ((AnimationDesignForm)mainForm).ViewPortWRatio;
                preferenceRow["ViewPortHRatio"] = ((AnimationDesignForm)mainForm).ViewPortHRatio;
                // A null directory is written as an empty string; a reader cannot tell whether it
                // was null or empty.
                preferenceRow["LastAccessedDirectory"] = (currentDirectory != null) ? currentDirectory : string.Empty;
                // Same null-to-empty rule as the directory above.
                preferenceRow["LastAccessedUserSettingDirectory"] = (currentUserSettingDirectory != null) ? currentUserSettingDirectory : string.Empty;
                // Maximized gives 0 and any other state, including minimized, gives 1.
                preferenceRow["WindowState"] = (((Form)mainForm).WindowState == FormWindowState.Maximized) ? 0 : 1;
                // Width and height are read through AnimationDesignForm, location through Form;
                // both casts are on the same object.
                preferenceRow["WindowWidth"] = ((AnimationDesignForm)mainForm).Width;
                preferenceRow["WindowHeight"] = ((AnimationDesignForm)mainForm).Height;
                preferenceRow["WindowLocationX"] = ((Form)mainForm).Location.X;
                preferenceRow["WindowLocationY"] = ((Form)mainForm).Location.Y;
                // Main-form modifiers saved next to the window size.
                preferenceRow["WidthModifier"] = ((AnimationDesignForm)mainForm).widthModifier;
                preferenceRow["HeightModifier"] = ((AnimationDesignForm)mainForm).heightModifier;
                // Static member, so one value covers every help system instance.
                preferenceRow["ToolInstantHelpSystemHeight"] = ToolInstantHelpSystem.menuHeightStatic;

                // The present target at index 0 to 3 is cast from the presentTargets collection;
                // fewer than four targets throws and aborts the save. The viewType enum is stored
                // as its int value.
                preferenceRow["viewType0"] = (int)((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).viewType;
                preferenceRow["viewType1"] = (int)((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).viewType;
                preferenceRow["viewType2"] = (int)((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).viewType;
                preferenceRow["viewType3"] = (int)((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).viewType;
                // Projection flags for each of the four targets.
                preferenceRow["orthographicView0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).orthographicView;
                preferenceRow["orthographicView1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).orthographicView;
                preferenceRow["orthographicView2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).orthographicView;
                preferenceRow["orthographicView3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).orthographicView;
                // showGrid is saved here and again under the ShowGrid columns further down, so the
                // two column groups always hold equal values in a file written by this method.
                preferenceRow["GridVisible0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showGrid;
                preferenceRow["GridVisible1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showGrid;
                preferenceRow["GridVisible2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showGrid;
                preferenceRow["GridVisible3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showGrid;
                // UV view flags for each target.
                preferenceRow["isUVView0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).isUVView;
                preferenceRow["isUVView1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).isUVView;
                preferenceRow["isUVView2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).isUVView;
                preferenceRow["isUVView3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).isUVView;
                // Per-target world-up flag, read from a member with an _IndividualViewport suffix.
                preferenceRow["UseWorldUpAxisInViewportRotation0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                preferenceRow["UseWorldUpAxisInViewportRotation1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                preferenceRow["UseWorldUpAxisInViewportRotation2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                preferenceRow["UseWorldUpAxisInViewportRotation3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                // The short column name is filled from
                // useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime.
                preferenceRow["UseWorldSpaceNavigation0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                preferenceRow["UseWorldSpaceNavigation1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                preferenceRow["UseWorldSpaceNavigation2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                preferenceRow["UseWorldSpaceNavigation3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;

                // Per-target orthographic zoom option, four values.
                preferenceRow["maintainCameraPositionOnOrhtoViewZooming0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).maintainCameraPositionOnOrhtoViewZooming;
                preferenceRow["maintainCameraPositionOnOrhtoViewZooming1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).maintainCameraPositionOnOrhtoViewZooming;
                preferenceRow["maintainCameraPositionOnOrhtoViewZooming2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).maintainCameraPositionOnOrhtoViewZooming;
                preferenceRow["maintainCameraPositionOnOrhtoViewZooming3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).maintainCameraPositionOnOrhtoViewZooming;


                // Per-target variant; the model designer holds a separate single value saved
                // later.
                preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).maintainBothCameraFocusPositionOnOrhtoViewZooming;

                // Helper positions read as separate X and Y ints.
                preferenceRow["smartTipsSystemX"] = smartTipsSystem.LocationX;
                preferenceRow["smartTipsSystemY"] = smartTipsSystem.LocationY;
                preferenceRow["toolInstantHelpSystemX"] = toolInstantHelpSystem.LocationX;
                preferenceRow["toolInstantHelpSystemY"] = toolInstantHelpSystem.LocationY;
                // X and Y come from the model designer's point members.
                preferenceRow["VisualToolFloatControlLoactionX"] = modelDesigner.VisualToolFloatControlLoaction.X;
                preferenceRow["VisualToolFloatControlLoactionY"] = modelDesigner.VisualToolFloatControlLoaction.Y;
                preferenceRow["StreamLineToolOptionControlX"] = modelDesigner.StreamLineToolOptionControlPt.X;
                preferenceRow["StreamLineToolOptionControlY"] = modelDesigner.StreamLineToolOptionControlPt.Y;


                // Height read through the tool search control's ToolSearchWindowHeight2 member.
                preferenceRow["ToolSearchWindowHeight"] = ((AnimationDesignForm)mainForm).toolSearchControl.ToolSearchWindowHeight2;


                // Two bool fields of this window.
                preferenceRow["SudivisionSmoothingSameAsBaseMesh"] = sudivisionSmoothingSameAsBaseMesh;
                preferenceRow["evenEdgeSpacingOnCreaseSubdivision"] = evenEdgeSpacingOnCreaseSubdivision;

                // Bool member of this window.
                preferenceRow["CameraRenderingEnabled"] = CameraRenderingEnabled;

                // Static, shared by all present targets.
                preferenceRow["IndividualViewTypeViewSettingsEnabled"] = LanlaNor.AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled;
                // Static on the nested CursorClerk type.
                preferenceRow["IsTrackBallStyleRotation"] = AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation;

                // Four fields of this window; each invert flag belongs with the preceding
                // direction flag.
                preferenceRow["cursorLeftRightTransforming"] = cursorLeftRightTransforming;
                preferenceRow["cursorLeftRightTransformingInvert"] = cursorLeftRightTransformingInvert;
                preferenceRow["cursorUpDownTransforming"] = cursorUpDownTransforming;
                preferenceRow["cursorUpDownTransformingInvert"] = cursorUpDownTransformingInvert;

                // Static flags on AbstractGraphicWindow.
                preferenceRow["LeftZoomOut"] = AbstractGraphicWindow.LeftZoomOut;
                preferenceRow["UpZoomOut"] = AbstractGraphicWindow.UpZoomOut;

                // Field of this window, followed by its hard-edge threshold angle.
                preferenceRow["canChangeSelectionPattern"] = canChangeSelectionPattern;
                preferenceRow["HardEdgeThresholdAngle"] = hardEdgeThresholdAngle;
                // NaN and both infinities are caught here; any finite value, including negative
                // ones, passes through unchanged.
                if (float.IsNaN(this.DrawMeshAutoWeldThreshold) || float.IsInfinity(this.DrawMeshAutoWeldThreshold))
                {
                    // Replacing a non-finite value with 0.0 keeps the float column finite.
                    preferenceRow["DrawMeshAutoWeldThreshold"] = 0.0f;
                }
                else
                {
                    // Finite values are stored as they are.
                    preferenceRow["DrawMeshAutoWeldThreshold"] = this.DrawMeshAutoWeldThreshold;
                }

                

                // The threshold angle is static on ModelDesigner while the two flags after it are
                // instance properties.
                preferenceRow["PolygonExtrusionAutoWeldThreshAngle"] = ModelDesigner.PolygonExtrusionAutoWeldThreshAngle;
                preferenceRow["PolygonExtrusionAutoWeldEnabled"] = modelDesigner.PolygonExtrusionAutoWeldEnabled;
                preferenceRow["PolygonExtrusionAutoWeldSnapEnabled"] = modelDesigner.PolygonExtrusionAutoWeldSnapEnabled;
                preferenceRow["PolygonExtrusionUseMoveStepValueInPushPull"] = modelDesigner.PolygonExtrusionUseMoveStepValueInPushPull;
                // Float wheel speed from AbstractGraphicWindow, then the crease weight from
                // BaseCharacterHolder.
                preferenceRow["MouseWheelSpeed"] = AbstractGraphicWindow.MouseWheelSpeed;
                preferenceRow["AutoSubDCreaseWeight"] = BaseCharacterHolder.AutoSubDCreaseWeight;
                // The ExtrudeThreshold column is filled from MinMouseMoveExtrusionThresholdSet.
                preferenceRow["ExtrudeThreshold"] = ModelDesigner.MinMouseMoveExtrusionThresholdSet;
                // Subdivision and slide settings from ModelDesigner statics.
                preferenceRow["streamLineSelectionRotationSpeed"] = ModelDesigner.streamLineSelectionRotationSpeed;
                preferenceRow["startupSubdivisionLevel"] = ModelDesigner.startupSubdivisionLevel;
                preferenceRow["MaxSubdPolyNumber"] = ModelDesigner.MaxSubdPolyNumber;
                preferenceRow["SubdivisionIncreaseCapLevel"] = ModelDesigner.SubdivisionIncreaseCapLevel;
                preferenceRow["EdgeDoubleLoopSlideConstraintStyle"] = ModelDesigner.EdgeDoubleLoopSlideConstraintStyle;
                // Auto-save interval and file limit, followed by the enable flag.
                preferenceRow["AutoSaveTimeInterval"] = ModelDesigner.AutoSaveTimeInterval;
                preferenceRow["MaxNumAutoSaveFiles"] = ModelDesigner.MaxNumAutoSaveFiles;

                preferenceRow["AutoSaveEnabled"] = ModelDesigner.AutoSaveEnabled;




                // Float thresholds and weights from ModelDesigner and AbstractGraphicWindow
                // statics.
                preferenceRow["SelectSimilarThreshold"] = ModelDesigner.SelectSimilarThreshold;
                preferenceRow["SelectSimilarThresholdNormal"] = ModelDesigner.SelectSimilarThresholdNormal;
                preferenceRow["fineTransformNavigateSpeed"] = AbstractGraphicWindow.fineTransformNavigateSpeed;
                preferenceRow["tweakSpeed"] = AbstractGraphicWindow.tweakSpeed;
                preferenceRow["fineNavigateSpeed"] = AbstractGraphicWindow.fineNavigateSpeed;
                preferenceRow["RelaxDefaultWeight"] = ModelDesigner.RelaxDefaultWeight;
                preferenceRow["RelaxLoopDefaultWeight"] = ModelDesigner.RelaxLoopDefaultWeight;

                // Stream-line timings as floats.
                preferenceRow["StreamLineDelayEventTiming"] = ModelDesigner.StreamLineDelayEventTiming;
                preferenceRow["StreamLineClickEventTiming"] = ModelDesigner.StreamLineClickEventTiming;
                preferenceRow["StreamLineMBEventTiming"] = ModelDesigner.StreamLineMBEventTiming;

                // Mouse button switch flags, static on ModelDesigner.
                preferenceRow["SwitchMarqueeSelectThroughFromMMBToLMB"] = ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB;
                preferenceRow["SwitchPaintSelectFromMMBToLMB"] = ModelDesigner.SwitchPaintSelectFromMMBToLMB;
                preferenceRow["SwitchSimilarFacingSelectFromMMBToLMB"] = ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB;
                preferenceRow["SwitchObjectCycleSelectionFromMMBToLMB"] = ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB;


                // Mat-cap flags, static on ModelDesigner.
                preferenceRow["MatCapAssignmentUndoRedoEnabled"] = ModelDesigner.MatCapAssignmentUndoRedoEnabled;
                preferenceRow["MatCapDragDropAssignmentWorksOnlyOnSelectedObjects"] = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;


                // Spline strip style is static; the radial menu revert flag is read from the
                // instance.
                preferenceRow["UseSplineDirectionStripStyle"] = ModelDesigner.UseSplineDirectionStripStyle;
                preferenceRow["RevertToDefaultRadialMenuInEmptySpace"] = modelDesigner.RevertToDefaultRadialMenuInEmptySpace;




                // Edge color switch and back-face rendering flags from ModelDesigner and Character
                // statics.
                preferenceRow["EdgeColorSwitched"] = ModelDesigner.EdgeColorSwitched;
                preferenceRow["isRenderingBackFaceInBlack"] = Character.isRenderingBackFaceInBlack;
                // Reads the visible field of the work plane object, so a null workPlane throws
                // here.
                preferenceRow["WorkPlaneVisible"] = this.workPlane.visible;

                // Model designer instance options.
                preferenceRow["ApplyDefaultTexture"] = modelDesigner.ApplyDefaultTexture;
                preferenceRow["RetopoModeEnabled"] = modelDesigner.RetopoModeEnabled;
                // The column key keeps Natrualize while the property read is
                // AutoNaturalizeOnSplinePointTransforming.
                preferenceRow["AutoNatrualizeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSplinePointTransforming;
                preferenceRow["AutoNatrualizeWholeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming;

                // These three spline options come from the model designer instance.
                preferenceRow["AutoNaturalizeOnSelectedAdjSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming;
                preferenceRow["AutoDepthInSplineCreation"] = modelDesigner.AutoDepthInSplineCreation;
                preferenceRow["AutoSetNewSplinePointSpaceInfo"] = modelDesigner.AutoSetNewSplinePointSpaceInfo;

                
                // Crease and organic flag settings from the instance.
                preferenceRow["AutoSubdCreaseEnabled"] = modelDesigner.AutoSubdCreaseEnabled;
                preferenceRow["SetOrganicFlagOnNewPrimitive"] = modelDesigner.SetOrganicFlagOnNewPrimitive;
                
                // Hole capping, chamfer, boolean, render order, manipulator and mirror options,
                // all from the instance.
                preferenceRow["KeepTrianglesInHoleCapping"] = modelDesigner.KeepTrianglesInHoleCapping;
                preferenceRow["EdgeChamferOption1Enabled"] = modelDesigner.EdgeChamferOption1Enabled;
                preferenceRow["EdgeChamferOption2Enabled"] = modelDesigner.EdgeChamferOption2Enabled;
                preferenceRow["BooleanFullConnectionLines"] = modelDesigner.BooleanFullConnectionLines;
                preferenceRow["SortObjectRenderOrderEnabled"] = modelDesigner.SortObjectRenderOrderEnabled;
                preferenceRow["ManipulatorVisibleToggleDisabled"] = modelDesigner.ManipulatorVisibleToggleDisabled;
                preferenceRow["UpdateMirrorInstancesInRealTime"] = modelDesigner.UpdateMirrorInstancesInRealTime;
                // The check boxes are reached through the bottom bar on the main form, so that
                // control must exist when saving.
                preferenceRow["cbxMoveChecked"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxMove.Checked;
                preferenceRow["cbxRotateChecked"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxRotate.Checked;
                preferenceRow["cbxScaleChecked"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxScale.Checked;
                preferenceRow["cbxUMChecked"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxUM.Checked;
                // Further instance flags of the model designer.
                preferenceRow["TemporarySubdivisionEnabled"] = modelDesigner.TemporarySubdivisionEnabled;
                preferenceRow["SynchronizeUVSelectionAndPolygonSelection"] = modelDesigner.SynchronizeUVSelectionAndPolygonSelection;
                preferenceRow["AutoSetSceneScaleEnabled"] = modelDesigner.AutoSetSceneScaleEnabled;
                preferenceRow["IgnoreWiredPolygonOnSelection"] = modelDesigner.IgnoreWiredPolygonOnSelection;
                preferenceRow["OccludedSelectionEnabled"] = modelDesigner.OccludedSelectionEnabled;
                preferenceRow["ObjectPoseOffsetEnabled"] = modelDesigner.ObjectPoseOffsetEnabled;
                preferenceRow["OccludedSelectionEnabled_Object"] = modelDesigner.OccludedSelectionEnabled_Object;
                preferenceRow["ProportionalSubobjectSlide"] = modelDesigner.ProportionalSubobjectSlide;
                // Saved from the loop slide menu item under the allowNGonLoopCut column name.
                preferenceRow["allowNGonLoopCut"] = ((AnimationDesignForm)mainForm).mnuAllowLoopSlideInMixedNPolygons.Checked;
                // Extrusion, brush, loop and chamfer options from the instance.
                preferenceRow["allowZeroExtrusion"] = modelDesigner.allowZeroExtrusion;
                preferenceRow["EvenBrushWeight"] = modelDesigner.EvenBrushWeight;
                preferenceRow["EdgeLoopStopAtPoles"] = modelDesigner.EdgeLoopStopAtPoles;
                preferenceRow["EqualChamferAmount"] = modelDesigner.EqualChamferAmount;
                preferenceRow["IsLassoDefaultSelectionStyle"] = modelDesigner.IsLassoDefaultSelectionStyle;
                // Load and clear behaviours of the model designer.
                preferenceRow["LoadViewportLayoutFromFile"] = modelDesigner.LoadViewportLayoutFromFile;
                preferenceRow["LoadLightSettingsFromFile"] = modelDesigner.LoadLightSettingsFromFile;
                preferenceRow["UsingSavedManualTranform"] = modelDesigner.UsingSavedManualTransform;
                // Behaviours applied on new scene and on shutdown.
                preferenceRow["ClearViewportLayoutOnNewScene"] = modelDesigner.ClearViewportLayoutOnNewScene;
                preferenceRow["ClearClipboardOnShutDown"] = modelDesigner.ClearClipboardOnShutDown;

                // The Windwo spelling appears in both the column key and the model designer
                // member.
                preferenceRow["KeepSceneHierarchyInSceneExplorer"] = modelDesigner.KeepSceneHierarchyInSceneExplorer;
                preferenceRow["KeepSteppingsInfoInManipulationWindwo"] = modelDesigner.KeepSteppingsInfoInManipulationWindwo;

                // Scene explorer retention flags.
                preferenceRow["KeepObjectListInSceneExplorer"] = modelDesigner.KeepObjectListInSceneExplorer;
                preferenceRow["KeepRetopoInSceneExplorer"] = modelDesigner.KeepRetopoInSceneExplorer;

                // Int extrusion orient style from the instance.
                preferenceRow["PolygonCursorControlExtrusionOrientStyle"] = modelDesigner.PolygonCursorControlExtrusionOrientStyle;
                // Read from a menu item whose name ends in Operations while the column name does
                // not.
                preferenceRow["EnsureSteppingHappeningInExtrusion"] = ((AnimationDesignForm)mainForm).mnuEnsureSteppingHappeningInExtrusionOperations.Checked;
                // Read from a radio button deep inside the main form, so the edge modification
                // control and its extrude control must exist.
                preferenceRow["EdgeShoulderStyleExtrusion"] = ((AnimationDesignForm)mainForm).edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked;
                // Selection stack flags from menu items.
                preferenceRow["KeepSuobjectSelectionsInSeperateStack"] = ((AnimationDesignForm)mainForm).mnuKeepSuobjectSelectionsInSeperateStack.Checked;
                preferenceRow["KeepObjectSelectionsInSeperateStack"] = ((AnimationDesignForm)mainForm).mnuKeepObjectSelectionsInSeperateStack.Checked;
                preferenceRow["ViewInfoEnabledOnUndoRedo"] = ((AnimationDesignForm)mainForm).mnuViewInfoEnabledOnUndoRedo.Checked;
                
                // Single instance flag.
                preferenceRow["MeshHierarchyModeUIHidden"] = modelDesigner.MeshHierarchyModeUIHidden;
                
                // Object rotation, scaling and stepping options mirrored from menu items.
                preferenceRow["mnuMaintainObjectPositionOnRotation"] = ((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnRotation.Checked;
                preferenceRow["mnuObjectSpaceRotation"] = ((AnimationDesignForm)mainForm).mnuObjectSpaceRotation.Checked;
                preferenceRow["MaintainObjectPositionOnScaling"] = ((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnScaling.Checked;
                preferenceRow["MaintainObjectScaleOnScaling"] = ((AnimationDesignForm)mainForm).mnuMaintainObjectScaleOnScaling.Checked;
                preferenceRow["ManipulatorSpaceObjectScalingDisabled"] = ((AnimationDesignForm)mainForm).mnuManipulatorSpaceObjectScalingDisabled.Checked;
                preferenceRow["mnuObjectSteppingScaleIterate"] = ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIterate.Checked;
                preferenceRow["mnuObjectSteppingScaleRelative"] = ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleRelative.Checked;
                preferenceRow["mnuObjectSteppingScaleIncremental"] = ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIncremental.Checked;
                // Pivot and selection center options from menu items.
                preferenceRow["GroupPivotGoesWithObjects"] = ((AnimationDesignForm)mainForm).mnuGroupPivotGoesWithObjects.Checked;
                preferenceRow["SubobjectSelectionCenterIsBoundingCenter"] = ((AnimationDesignForm)mainForm).mnuSubobjectSelectionCenterIsBoundingCenter.Checked;
                // Subobject hotkey, collapse, cancel and snapping flags from ModelDesigner
                // statics.
                preferenceRow["AllowSuobjectTypeHotkeyToggleBetweenPreviousType"] = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
                preferenceRow["AllowSuobjectTypeHotkeyToggleBetweenObjectType"] = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType;
                preferenceRow["AllowEdgeLoopRingCollapseOnHighlightedEdge"] = ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge;
                preferenceRow["RMBActionCancelEnabled"] = ModelDesigner.RMBActionCancelEnabled;
                preferenceRow["DisableSnappingBySpace"] = ModelDesigner.DisableSnappingBySpace;
                // Load, export and selection flags, static on ModelDesigner.
                preferenceRow["AutoSaveLoad"] = ModelDesigner.AutoSaveLoad;
                preferenceRow["LoadSceneWarningMsgDisabled"] = ModelDesigner.LoadSceneWarningMsgDisabled;
                preferenceRow["OptimizePolygonsWithOverlapFacesOnExporting"] = ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting;
                preferenceRow["ShowFormatOptionsOnImportExport"] = ModelDesigner.ShowFormatOptionsOnImportExport;
                preferenceRow["AutoSelectUnhiddenObjects"] = ModelDesigner.AutoSelectUnhiddenObjects;
                preferenceRow["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"] = ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects;
                preferenceRow["SurfaceAlignIsDefaultCircularize"] = ModelDesigner.SurfaceAlignIsDefaultCircularize;
                // Edge hole selection and mode change flags.
                preferenceRow["DoubleLMBClickEdgeForHoleSelection"] = ModelDesigner.DoubleLMBClickEdgeForHoleSelection;
                preferenceRow["MultiSelectionDisabledOnModeChanged"] = ModelDesigner.MultiSelectionDisabledOnModeChanged;
                preferenceRow["MultiSelectionTurnedOffOnModeChanged"] = ModelDesigner.MultiSelectionTurnedOffOnModeChanged;
                // Read from the modelDesigner instance, unlike the surrounding static flags.
                preferenceRow["AllowBridgeHolesWithDifferentEdgeNumber"] = modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber;
                // Static flag.
                preferenceRow["AutoSelectLoopcutEdges"] = ModelDesigner.AutoSelectLoopcutEdges;
                // Float from the static Character.RetopoZOffset.
                preferenceRow["RetopoZOffset"] = Character.RetopoZOffset;
                // Orthographic zoom flags from the model designer instance; this single value is
                // separate from the four per-target columns.
                preferenceRow["AdvanceLookAtPointOnZoomingInOrthographicView"] = modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView;
                preferenceRow["MaintainBothCameraFocusPositionOnOrhtoViewZooming"] = modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming;
                preferenceRow["UseVertexNormalForRetopSnappingOnTransform"] = modelDesigner.UseVertexNormalForRetopSnappingOnTransform;
                // Multisampling values from AbstractGraphicWindow statics.
                preferenceRow["MultisampleType"] = AbstractGraphicWindow.MultisampleType;
                preferenceRow["MultisampleQuality"] = AbstractGraphicWindow.MultisampleQuality;
                // Unit flags; useCMUnit and useMMUnit are filled from members spelt out in full.
                preferenceRow["useGenericUnit"] = AbstractGraphicWindow.useGenericUnit;
                preferenceRow["useMeterUnit"] = AbstractGraphicWindow.useMeterUnit;
                preferenceRow["useInchUnit"] = AbstractGraphicWindow.useInchUnit;
                preferenceRow["useCMUnit"] = AbstractGraphicWindow.useCentimeterUnit;
                preferenceRow["useMMUnit"] = AbstractGraphicWindow.useMillimeterUnit;
                // Unit scales as floats; the cm and mm keys are filled from centimeterUnitScale
                // and millimeterUnitScale.
                preferenceRow["meterUnitScale"] = AbstractGraphicWindow.meterUnitScale;
                preferenceRow["inchUnitScale"] = AbstractGraphicWindow.inchUnitScale;
                preferenceRow["cmUnitScale"] = AbstractGraphicWindow.centimeterUnitScale;
                preferenceRow["mmUnitScale"] = AbstractGraphicWindow.millimeterUnitScale;

                // Decimal places from the static My3DUtil.DefaultPresentDecimalPlaces.
                preferenceRow["DefaultPresentDecimalPlaces"] = My3DUtil.DefaultPresentDecimalPlaces;

                // Edge display menu flags from the main form.
                preferenceRow["ShowEdgesOnUnselected"] = ((AnimationDesignForm)mainForm).mnuShowEdgesOnUnselected.Checked;
                preferenceRow["ShowEdgesOnFrozen"] = ((AnimationDesignForm)mainForm).mnuShowEdgesOnFrozen.Checked;
                preferenceRow["HideEdgeVertexOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideEdgeVertexOnViewportNavigating.Checked;
                preferenceRow["mnuExceptHardEdgeHidingOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuExceptHardEdgeHidingOnViewportNavigating.Checked;
                // Sharp-edge menu flags, including the Sharpl spelling shared by column and menu
                // item.
                preferenceRow["mnuSharplEdgesOffOnSubdMesh"] = ((AnimationDesignForm)mainForm).mnuSharplEdgesOffOnSubdMesh.Checked;
                preferenceRow["mnuSharpEdgesOnOnNewObject"] = ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewObject.Checked;
                preferenceRow["mnuSharpEdgesOnOnNewOrganicObject"] = ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewOrganicObject.Checked;
                preferenceRow["mnuSharpEdgesOnOpenMergeImport"] = ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOpenMergeImport.Checked;
                preferenceRow["mnuShowSplineTangents"] = ((AnimationDesignForm)mainForm).mnuShowSplineTangents.Checked;
                preferenceRow["mnuUseObjectOrientationInSuobjectSnapping"] = ((AnimationDesignForm)mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked;
                // Properties of this window.
                preferenceRow["HideImagePlaneUIInPlaneTool"] = this.HideImagePlaneUIInPlaneTool;

                preferenceRow["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"] = this.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
                preferenceRow["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"] = this.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;
                // GraphicForm static, then this window's snapshot file flag.
                preferenceRow["ReplaceMainMenuWithMenuStrip"] = LanlaNor.GraphicForm.ReplaceMainMenuWithMenuStrip;
                preferenceRow["SaveFileSnapShotFileEnabled"] = SaveFileSnapShotFileEnabled;
                // Cube map settings from Character statics, written here although their columns
                // are declared at the end of the list.
                preferenceRow["StaticCubeMap"] = Character.StaticCubeMap;
                preferenceRow["SphericalCubeMap"] = Character.SphericalCubeMap;
                preferenceRow["FrontOnlyOnCubeMap"] = Character.FrontOnlyOnCubeMap;
                preferenceRow["FlipUVOnCubeMap"] = Character.FlipUVOnCubeMap;
                preferenceRow["Character_CubeMapUVScale"] = Character.CubeMapUVScale;
                // Properties of this window.
                preferenceRow["SaveBGImageWithFile"] = this.SaveBGImageWithFile;
                preferenceRow["DrawMeshToolHelpTextVisible"] = this.DrawMeshToolHelpTextVisible;
                // Crease group sort flag and type from the control's statics.
                preferenceRow["SubdEdgeCreaseGroupSortAscend"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                preferenceRow["SubdEdgeCreaseGroupType"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType;
                // Reached through modelDesigner.mainForm rather than the cast mainForm used
                // elsewhere.
                preferenceRow["UseWorkplaneAsInputSpace"] = modelDesigner.mainForm.transformListControl.UseWorkplaneAsInputSpace;

                // Static snapping flag of CharacterHolder.
                preferenceRow["SnapToFrozenObjectEnabled"] = CharacterHolder.SnapToFrozenObjectEnabled;


                // HUD menu flags.
                preferenceRow["mnuFPS"] = ((AnimationDesignForm)mainForm).mnuFPS.Checked;
                preferenceRow["mnuShowSubdLevel"] = ((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked;
                preferenceRow["mnuShowIsolateOperationStatus"] = ((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked;
                // Per-target display flags; each block reads the same field for targets 0 to 3.
                preferenceRow["ShowMesh0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showMeshSelected;
                preferenceRow["ShowMesh1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showMeshSelected;
                preferenceRow["ShowMesh2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showMeshSelected;
                preferenceRow["ShowMesh3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showMeshSelected;
                preferenceRow["ShowMeshUnselected0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showMeshUnselected;
                preferenceRow["ShowMeshUnselected1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showMeshUnselected;
                preferenceRow["ShowMeshUnselected2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showMeshUnselected;
                preferenceRow["ShowMeshUnselected3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showMeshUnselected;
                preferenceRow["ShowEdges0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showEdges;
                preferenceRow["ShowEdges1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showEdges;
                preferenceRow["ShowEdges2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showEdges;
                preferenceRow["ShowEdges3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showEdges;
                preferenceRow["ShowVertices0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showVertices;
                preferenceRow["ShowVertices1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showVertices;
                preferenceRow["ShowVertices2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showVertices;
                preferenceRow["ShowVertices3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showVertices;
                preferenceRow["ShowPolygons0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showPolygons;
                preferenceRow["ShowPolygons1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showPolygons;
                preferenceRow["ShowPolygons2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showPolygons;
                preferenceRow["ShowPolygons3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showPolygons;
                preferenceRow["ShowBoundingBox0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showBoundingBox;
                preferenceRow["ShowBoundingBox1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showBoundingBox;
                preferenceRow["ShowBoundingBox2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showBoundingBox;
                preferenceRow["ShowBoundingBox3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showBoundingBox;
                // Same showGrid field already stored under GridVisible0 to GridVisible3.
                preferenceRow["ShowGrid0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).showGrid;
                preferenceRow["ShowGrid1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).showGrid;
                preferenceRow["ShowGrid2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).showGrid;
                preferenceRow["ShowGrid3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).showGrid;
                // Per-target base ambient occlusion flag.
                preferenceRow["aoEnabledBase0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).aoEnabledBase;
                preferenceRow["aoEnabledBase1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).aoEnabledBase;
                preferenceRow["aoEnabledBase2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).aoEnabledBase;
                preferenceRow["aoEnabledBase3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).aoEnabledBase;
                // Help and stream-engine options from the main form.
                preferenceRow["ShowInstantHelp"] = ((AnimationDesignForm)mainForm).mnuShowInstantHelp.Checked;
                preferenceRow["StreamLineEngineEnabled"] = ((AnimationDesignForm)mainForm).mnuStreamEngineEnabled.Checked;
                // The mode index comes from a method on the main form rather than from a menu
                // item.
                preferenceRow["StreamEngineModeIndex"] = ((AnimationDesignForm)mainForm).GetStreamLineEngineModeIndex();
                preferenceRow["StreamEngineTweakMultiSelection"] = ((AnimationDesignForm)mainForm).mnuTweakMultiSelection.Checked;
                preferenceRow["StreamEngineTweakPointPick"] = ((AnimationDesignForm)mainForm).mnuTweakPointPick.Checked;
                // Both indexes are obtained through main-form getter methods.
                preferenceRow["SmartTipsOptionIndex"] = ((AnimationDesignForm)mainForm).GetSmartTipsOptionIndex();
                preferenceRow["SymmetryAxisIndex"] = ((AnimationDesignForm)mainForm).GetShortcutSymmetryAxis();
                // Real-time selection menu flag.
                preferenceRow["RealtimeSelectionEnabled"] = ((AnimationDesignForm)mainForm).mnuRealtimeSelectionEnabled.Checked;
                // Soft selection style from the main form's soft selection control.
                preferenceRow["SurfaceSoftSelectionStyle"] = ((AnimationDesignForm)mainForm).modellingSoftSelectionControl.SurfaceSoftSelectionStyle;
                // Model designer instance flags.
                preferenceRow["AutoRestoreLastSubobjectSelection"] = modelDesigner.AutoRestoreLastSubobjectSelection;
                preferenceRow["ThreeDCoatAppLingkEnabled"] = modelDesigner.ThreeDCoatAppLingkEnabled;

                // Highlight colors converted with ToArgb.
                preferenceRow["modelHighlightColor"] = (LanlaNor.AbstractGraphicWindow.modelHighlightColor.ToArgb());
                preferenceRow["modelHighlightColor2"] = (LanlaNor.AbstractGraphicWindow.modelHighlightColor2.ToArgb());
                // Grid colors and alpha are stored without conversion.
                preferenceRow["GridColor1"] = LanlaNor.AbstractGraphicWindow.GridColor1;
                preferenceRow["GridColor2"] = LanlaNor.AbstractGraphicWindow.GridColor2;
                preferenceRow["GridColor3"] = LanlaNor.AbstractGraphicWindow.GridColor3;
                preferenceRow["ViewGridAlpha"] = LanlaNor.AbstractGraphicWindow.ViewGridAlpha;

                // Floor colors from AbstractGraphicWindow and alpha from Floor.
                preferenceRow["FloorColor1"] = LanlaNor.AbstractGraphicWindow.FloorColor1;
                preferenceRow["FloorColor2"] = LanlaNor.AbstractGraphicWindow.FloorColor2;
                preferenceRow["FloorColor3"] = LanlaNor.AbstractGraphicWindow.FloorColor3;
                preferenceRow["FloorGridAlpha"] = Floor.FloorGridAlpha;

                // Work-plane colors and alpha, split in the same way.
                preferenceRow["WorkplaneColor1"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor1;
                preferenceRow["WorkplaneColor2"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor2;
                preferenceRow["WorkplaneColor3"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor3;
                preferenceRow["WorkplaneGridAlpha"] = Floor.WorkplaneGridAlpha;

                // BackColor2 and ForeColor2 come from the fixed highlight colors.
                preferenceRow["RadialMenuBackColor1"] = RadialMenuUnit.RadialMenuItem.fixedBackColor.ToArgb();
                preferenceRow["RadialMenuBackColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor.ToArgb();
                preferenceRow["RadialMenuForeColor1"] = RadialMenuUnit.RadialMenuItem.fixedForeColor.ToArgb();
                preferenceRow["RadialMenuForeColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor.ToArgb();

                // Float opacity of the radial menu items.
                preferenceRow["RadialMenuItemOpacity"] = RadialMenuUnit.RadialMenuItem.Opacity;


                // Smart tips colors as ARGB ints.
                preferenceRow["SmartTipsBackColor1"] = SmartTipsSystem.SmartTipsBackColor1.ToArgb();
                preferenceRow["SmartTipsBackColor2"] = SmartTipsSystem.SmartTipsBackColor2.ToArgb();
                preferenceRow["SmartTipsTextColor"] = SmartTipsSystem.SmartTipsTextColor.ToArgb();
                preferenceRow["SmartTipsBackColorHighlight"] = SmartTipsSystem.SmartTipsBackColorHighlight.ToArgb();
                preferenceRow["SmartTipsTextColorHighlight"] = SmartTipsSystem.SmartTipsTextColorHighlight.ToArgb();

                // Gizmo colors via ToArgb.
                preferenceRow["XColor"] = BaseGismo.XColor.ToArgb();
                preferenceRow["YColor"] = BaseGismo.YColor.ToArgb();
                preferenceRow["ZColor"] = BaseGismo.ZColor.ToArgb();
                preferenceRow["PivotColor"] = BaseGismo.PivotColor.ToArgb();
                preferenceRow["HighlightColor"] = BaseGismo.HighlightColor.ToArgb();
                preferenceRow["RotationOuterCircleColor"] = BaseGismo.RotationOuterCircleColor.ToArgb();
                preferenceRow["RotationSphereColor"] = BaseGismo.RotationSphereColor.ToArgb();
                preferenceRow["RotationAreaColor"] = BaseGismo.RotationAreaColor.ToArgb();
                // Alpha values are stored directly without conversion.
                preferenceRow["HighlightColorAlpha"] = BaseGismo.HighlightColorAlpha;
                preferenceRow["RotationSphereColorAlpha"] = BaseGismo.RotationSphereColorAlpha;
                preferenceRow["RotationAreaColorAlpha"] = BaseGismo.RotationAreaColorAlpha;



                // Global flags from AbstractGraphicWindow statics.
                preferenceRow["MultiThreadingDisabled"] = AbstractGraphicWindow.MultiThreadingDisabled;
                preferenceRow["DirectionalOrthgraphicViewRotationLocked"] = AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked;
                preferenceRow["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"] = AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                preferenceRow["UseStylusPressure"] = AbstractGraphicWindow.UseStylusPressure;

                // Model colors from fields of this window.
                preferenceRow["modelVertexColor"] = modelVertexColor.ToArgb();
                preferenceRow["modelSelectionColor"] = modelSelectionColor.ToArgb();
                preferenceRow["modelSoftColor"] = modelSoftColor.ToArgb();
                preferenceRow["modelSoftColor2"] = modelSoftColor2.ToArgb();
                preferenceRow["modelBackFaceColor"] = modelBackFaceColor.ToArgb();
                // Edge colors stored as they are, unlike the ToArgb ones a few lines down.
                preferenceRow["EdgeNormalColor1"] = ModelDesigner.EdgeNormalColor1;
                preferenceRow["EdgeNormalColor2"] = ModelDesigner.EdgeNormalColor2;
                preferenceRow["EdgeNormalColorInactive"] = ModelDesigner.EdgeNormalColorInactive;
                preferenceRow["EdgeNormalColor1Instance"] = ModelDesigner.EdgeNormalColor1Instance;
                preferenceRow["EdgeNormalColor2Instance"] = ModelDesigner.EdgeNormalColor2Instance;
                preferenceRow["EdgeNormalColorInactiveInstance"] = ModelDesigner.EdgeNormalColorInactiveInstance;
                preferenceRow["EdgeUVSeamColor"] = ModelDesigner.EdgeUVSeamColor;
                // Crease, open, hard and creation edge colors converted with ToArgb.
                preferenceRow["CreaseEdgeThickColor"] = ModelDesigner.CreaseEdgeThickColor.ToArgb();
                preferenceRow["CreaseEdgeThinColor"] = ModelDesigner.CreaseEdgeThinColor.ToArgb();
                preferenceRow["OpenEdgeColor"] = ModelDesigner.OpenEdgeColor.ToArgb();
                preferenceRow["HardEdgeColor"] = ModelDesigner.HardEdgeColor.ToArgb();
                // HardEdgeColor2 is filled from HardenSoftenFlaggedEdgeColor.
                preferenceRow["HardEdgeColor2"] = ModelDesigner.HardenSoftenFlaggedEdgeColor.ToArgb();
                preferenceRow["CreationEdgeColor"] = ModelDesigner.CreationEdgeColor.ToArgb();
                // Guide-line and curve colors stored without conversion.
                preferenceRow["GuidLineColor"] = ModelDesigner.GuidLineColor;
                preferenceRow["CurveLineColor"] = LanlaNor.Curve.CurveLineColor;
                preferenceRow["CurveLineHighLightColor"] = LanlaNor.Curve.CurveLineHighLightColor;
                preferenceRow["CurvePointColorActive"] = LanlaNor.Curve.CurvePointColorActive;
                preferenceRow["CurvePointColorInactive"] = LanlaNor.Curve.CurvePointColorInactive;
                preferenceRow["CurvePointColorSelected"] = LanlaNor.Curve.CurvePointColorSelected;
                preferenceRow["CurveTangentColorY"] = LanlaNor.Curve.CurveTangentColorY;
                preferenceRow["CurveTangentColorXZ"] = LanlaNor.Curve.CurveTangentColorXZ;
                // Static plane scales shared by all targets.
                preferenceRow["NearPlaneScale"] = AbstractGraphicWindow.PresentTarget.NearPlaneScale;
                preferenceRow["FarPlaneScale"] = AbstractGraphicWindow.PresentTarget.FarPlaneScale;
                // Each target contributes its clipping flag and both plane positions.
                preferenceRow["usingUserClippingPlanes0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).usingUserClippingPlanes;
                preferenceRow["userNearViewPlanePos0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).userNearViewPlanePos;
                preferenceRow["userFarViewPlanePos0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).userFarViewPlanePos;
                preferenceRow["usingUserClippingPlanes1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).usingUserClippingPlanes;
                preferenceRow["userNearViewPlanePos1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).userNearViewPlanePos;
                preferenceRow["userFarViewPlanePos1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).userFarViewPlanePos;
                preferenceRow["usingUserClippingPlanes2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).usingUserClippingPlanes;
                preferenceRow["userNearViewPlanePos2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).userNearViewPlanePos;
                preferenceRow["userFarViewPlanePos2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).userFarViewPlanePos;
                preferenceRow["usingUserClippingPlanes3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).usingUserClippingPlanes;
                preferenceRow["userNearViewPlanePos3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).userNearViewPlanePos;
                preferenceRow["userFarViewPlanePos3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).userFarViewPlanePos;

                // Auto far-plane flag for each target.
                preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects0"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[0]).computeAutoFarClipPlaneBaseOnSceneObjects;
                preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects1"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[1]).computeAutoFarClipPlaneBaseOnSceneObjects;
                preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects2"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[2]).computeAutoFarClipPlaneBaseOnSceneObjects;
                preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects3"] = ((AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[3]).computeAutoFarClipPlaneBaseOnSceneObjects;
                // Size values: the vertex size from this window, spline sizes from Curve statics,
                // and edge widths from fields of this window.
                preferenceRow["vertexSize"] = this.vertexSizeSet;
                preferenceRow["SplineVertexSize"] = LanlaNor.Curve.SplineVertexSizeSet;
                preferenceRow["SplineTangentSize"] = LanlaNor.Curve.SplineTangentSizeSet;
                preferenceRow["edgeWidthSelectedMesh"] = edgeWidthSelectedMesh;
                preferenceRow["edgeWidthUnselectedMesh"] = edgeWidthUnselectedMesh;
                preferenceRow["edgeWidthOneMinEdgeNumber"] = edgeWidthOneMinEdgeNumber;
                preferenceRow["highlightEdgeWidth"] = highlightEdgeWidth;
                preferenceRow["highlightHardOpenEdgeWidth"] = highlightHardOpenEdgeWidth;
                // Snapshot size from this window and cube map resolution from Character.
                preferenceRow["FileSnapShotSize"] = this.FileSnapShotSize;
                preferenceRow["CubeMapResolution"] = Character.CubeMapResolution;


                // Mask size from this window and curve widths from Curve statics.
                preferenceRow["DrawMeshMaskSize"] = this.DrawMeshMaskSize;
                preferenceRow["CurveSelectionWidth"] = LanlaNor.Curve.CurveSelectionWidth;
                preferenceRow["CurveUnselectionWidth"] = LanlaNor.Curve.CurveUnselectionWidth;
                // Orthographic grid fields of this window.
                preferenceRow["orthgraphicGridInterval"] = orthgraphicGridInterval;
                preferenceRow["orthgraphicGridNumIntervals"] = orthgraphicGridNumIntervals;
                preferenceRow["OrthgraphicGridMinScrnInterval"] = OrthgraphicGridMinScrnInterval;
                preferenceRow["OrthgraphicGridIntervalAutoShrinkDisabled"] = OrthgraphicGridIntervalAutoShrinkDisabled;
                // Floor and work-plane grid values from Floor statics.
                preferenceRow["floorGridInterval"] = Floor.FloorGridInterval;
                preferenceRow["NumIntervalsPerMajorStride"] = Floor.NumIntervalsPerMajorStride;
                preferenceRow["NumMajorStride"] = Floor.NumMajorStride;
                preferenceRow["GridIntervalWorkplane"] = Floor.GridIntervalWorkplane;
                preferenceRow["NumIntervalsPerMajorStrideWorkplane"] = Floor.NumIntervalsPerMajorStrideWorkplane;
                preferenceRow["NumMajorStrideWorkplane"] = Floor.NumMajorStrideWorkplane;

                // Gizmo scale and manipulator sizes from BaseGismo.
                preferenceRow["RotationGizmoScale"] = BaseGismo.RotationGizmoScale;
                preferenceRow["ManipulatorSize"] = BaseGismo.ManipulatorSizeSet;
                preferenceRow["ManipulatorSizeDefault"] = BaseGismo.ManipulatorSizeDefaultSet;
                preferenceRow["PivotManipulatorSize"] = BaseGismo.PivotManipulatorSize;

                // Pivot and highlight menu flags.
                preferenceRow["mnuPivotTransformVisibleInSelectionMode"] = ((AnimationDesignForm)mainForm).mnuPivotTransformVisibleInSelectionMode.Checked;
                preferenceRow["mnuPivotTransformHiddenAllTime"] = ((AnimationDesignForm)mainForm).mnuPivotTransformHiddenAllTime.Checked;
                preferenceRow["mnuObjectHighlightEnabled"] = ((AnimationDesignForm)mainForm).mnuObjectHighlightEnabled.Checked;
                preferenceRow["mnuSubobjectHighlightEnabled"] = ((AnimationDesignForm)mainForm).mnuSubobjectHighlightEnabled.Checked;






                // Head light flag of this window.
                preferenceRow["HeadLightOn"] = HeadLightOn;
                // Stepping settings read from the modelling bottom bar on the main form.
                preferenceRow["SteppingEnabledOnCtrlDown"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingEnabledOnCtrlDown;
                preferenceRow["UsingGridIntervalForStepping"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForStepping;
                preferenceRow["MoveStepValueSet"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.MoveStepValueSet;
                // Stored into a string column; the value is taken from the bottom bar as it is.
                preferenceRow["AngleSnapValueSet"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.AngleSnapValueSet;
                preferenceRow["ScaleStepValueSet"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSet;
                preferenceRow["ScaleStepValueSetMaya"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSetMaya;
                // Master snapping flag from the bottom bar, followed by one menu item for each
                // snap target.
                preferenceRow["SnappingEnabled"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.SnappingEnabled;
                preferenceRow["SnapToVertex"] = ((AnimationDesignForm)mainForm).mnuSnappingVertex.Checked;
                preferenceRow["SnapToEdgeMidPoint"] = ((AnimationDesignForm)mainForm).mnuSnappingEdgeMidPoint.Checked;
                preferenceRow["SnapToEdge"] = ((AnimationDesignForm)mainForm).mnuSnappingEdge.Checked;
                preferenceRow["SnapToFace"] = ((AnimationDesignForm)mainForm).mnuSnappingFace.Checked;
                preferenceRow["SnapToPolyCenter"] = ((AnimationDesignForm)mainForm).mnuSnappingPolygonCenter.Checked;
                preferenceRow["SnapToSpline"] = ((AnimationDesignForm)mainForm).mnuSnappingSpline.Checked;
                preferenceRow["SnapToPlane"] = ((AnimationDesignForm)mainForm).mnuSnappingPlane.Checked;
                preferenceRow["SnapToGridPoint"] = ((AnimationDesignForm)mainForm).mnuSnappingGridPoint.Checked;
                preferenceRow["SnapToGridLine"] = ((AnimationDesignForm)mainForm).mnuSnappingGridLine.Checked;
                preferenceRow["SnapToObject"] = ((AnimationDesignForm)mainForm).mnuSnappingObject.Checked;
                preferenceRow["SnapToMesh"] = ((AnimationDesignForm)mainForm).mnuSnappingMesh.Checked;

                // A checked safe-style item gives 0 and an unchecked one gives 1.
                preferenceRow["RadialMenuStyle"] = ((AnimationDesignForm)mainForm).mnuRadialMenuSafeStyle.Checked ? 0 : 1;
                // Radial menu options mirrored from menu items.
                preferenceRow["RadialMenuShowHotKeys"] = ((AnimationDesignForm)mainForm).mnuRadialMenuShowHotKeys.Checked;
                preferenceRow["RadialMenuEnabled"] = ((AnimationDesignForm)mainForm).mnuRadialMenuEnabled.Checked;
                preferenceRow["RadialMenuRightClickToStay"] = ((AnimationDesignForm)mainForm).mnuRadialMenuRightClickToStay.Checked;
                preferenceRow["RadialShownInScrCenter"] = ((AnimationDesignForm)mainForm).mnuShowRadialMenuCenterScr.Checked;
                preferenceRow["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)mainForm).mnuRadialMenuCenterOnCursorPosition.Checked;
                preferenceRow["RadialMenuDefaultPos"] = ((AnimationDesignForm)mainForm).mnuRadialMenuPositioningDefault.Checked;

                preferenceRow["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)mainForm).mnuRadialMenuCenterOnCursorPosition.Checked;
                // Int colors from fields of this window.
                preferenceRow["clrKeysTates"] = clrKeyStates;
                preferenceRow["clrLastExecutedCommand"] = clrLastExecutedCommand;
                // HUD color via ToArgb.
                preferenceRow["HUDColor"] = AbstractGraphicWindow.HUDColor.ToArgb();
                // Field of this window.
                preferenceRow["ShowLastExecutedCommand"] = ShowLastExecutedCommand;
                // HUD menu flags from the main form.
                preferenceRow["HUDHorizontalStyle"] = ((AnimationDesignForm)mainForm).mnuHUDHorizontalStyle.Checked;
                preferenceRow["ShowHUD"] = ((AnimationDesignForm)mainForm).mnuShowHUD.Checked;
                preferenceRow["ShowSceneInfo"] = ((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked;
                preferenceRow["mnuShowActivatedToolCueInfo"] = ((AnimationDesignForm)mainForm).mnuShowActivatedToolCueInfo.Checked;
                preferenceRow["ShowObjectScale"] = ((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked;
                preferenceRow["ShowManipulationData"] = ((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked;
                preferenceRow["ShowViewSize"] = ((AnimationDesignForm)mainForm).mnuShowViewSize.Checked;
                preferenceRow["ShowManipulatorState"] = ((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked;
                preferenceRow["ShowSteppingState"] = ((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked;
                preferenceRow["mnuShowStreamLineToolHotkeyPrompt"] = ((AnimationDesignForm)mainForm).mnuShowStreamLineToolHotkeyPrompt.Checked;
                preferenceRow["ShowSnappingState"] = ((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked;
                // ShowGridSize is filled from mnuDisplayGridSize.
                preferenceRow["ShowGridSize"] = ((AnimationDesignForm)mainForm).mnuDisplayGridSize.Checked;
                // Transform value display flags; the cursor-point column reads
                // mnuTransformValueDisplayFloatingPos.
                preferenceRow["transformationValueDisplayEnabled"] = ((AnimationDesignForm)mainForm).mnuTransformValueDisplayEnabled.Checked;
                preferenceRow["transformationValueDisplayAtCursorPt"] = ((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked;
                // Int color field of this window.
                preferenceRow["transformationValueDisplayColor"] = clrTransformationValueDisplay;
                // Menu flag on the main form.
                preferenceRow["ManipulatorGoesWithSelectionInManualMode"] = ((AnimationDesignForm)mainForm).mnuManipulatorGoesWithSelectionInManualMode.Checked;
                // Edge coloring and pivot flags from this.modelDesigner.
                preferenceRow["ShowCreaseEdgeColor"] = this.modelDesigner.ShowCreaseEdgeColor;
                preferenceRow["ShowUVSeamEdgeColor"] = this.modelDesigner.ShowUVSeamEdgeColor;
                preferenceRow["ShowSubdEdges"] = this.modelDesigner.ShowSubdEdges;
                preferenceRow["ShowCreaseEdgeColorOnUnsubdOrganicMesh"] = this.modelDesigner.ShowCreaseEdgeColorOnUnsubdOrganicMesh;
                preferenceRow["ShowOpenEdgeColor"] = this.modelDesigner.ShowOpenEdgeColor;
                preferenceRow["ShowHardEdgeColor"] = this.modelDesigner.ShowHardEdgeColor;
                preferenceRow["ShowHardEdgeColor2"] = this.modelDesigner.ShowHardEdgeColor2;
                preferenceRow["ShowHardEdgeColorOnUnSelected"] = this.modelDesigner.ShowHardEdgeColorOnUnSelected;
                preferenceRow["HideEdgesInObjectMode"] = this.modelDesigner.HideEdgesInObjectMode;
                preferenceRow["RenderEdgesWithSpecifiedColorInObjectMode"] = this.modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode;
                preferenceRow["ShowGuidLines"] = this.modelDesigner.ShowGuidLines;
                preferenceRow["RenderImagePlaneWithSpecialOptions"] = this.modelDesigner.RenderImagePlaneWithSpecialOptions;
                preferenceRow["ShowObjectPivotInObjectMeshMode"] = this.modelDesigner.ShowObjectPivotInObjectMeshMode;
                preferenceRow["ShowObjectPivotInSubobjectMode"] = this.modelDesigner.ShowObjectPivotInSubobjectMode;

                // Scene background colors from the abstract base, converted with ToArgb.
                preferenceRow["sceneWindowBackColor1"] = ((AbstractGraphicWindow)this).sceneWindowBackColor1.ToArgb();
                preferenceRow["sceneWindowBackColor2"] = ((AbstractGraphicWindow)this).sceneWindowBackColor2.ToArgb();
                // Volume scale and ambient color read through base.
                preferenceRow["VolumeScale"] = base.VolumeScale;
                preferenceRow["GlobalAmbientColor"] = base.GlobalAmbientColor.ToArgb();

                // The light member is named Enabledk, and the three lights are read from lights[0]
                // to lights[2]; a lights collection with fewer than three entries throws and
                // aborts the save.
                preferenceRow["FirstLightEnabled"] = ((AbstractGraphicWindow)this).lights[0].Enabledk;
                // Diffuse, ambient and specular colors of each light, each packed with ToArgb.
                preferenceRow["FirstLightColor"] = ((AbstractGraphicWindow)this).lights[0].Diffuse.ToArgb();
                preferenceRow["FirstLightColorAmbient"] = ((AbstractGraphicWindow)this).lights[0].Ambient.ToArgb();
                preferenceRow["FirstLightColorSpecular"] = ((AbstractGraphicWindow)this).lights[0].Specular.ToArgb();

                // Second light, same four values.
                preferenceRow["SecondLightEnabled"] = ((AbstractGraphicWindow)this).lights[1].Enabledk;
                preferenceRow["SecondLightColor"] = ((AbstractGraphicWindow)this).lights[1].Diffuse.ToArgb();
                preferenceRow["SecondLightColorAmbient"] = ((AbstractGraphicWindow)this).lights[1].Ambient.ToArgb();
                preferenceRow["SecondLightColorSpecular"] = ((AbstractGraphicWindow)this).lights[1].Specular.ToArgb();

                // Third light, same four values.
                preferenceRow["ThirdLightEnabled"] = ((AbstractGraphicWindow)this).lights[2].Enabledk;
                preferenceRow["ThirdLightColor"] = ((AbstractGraphicWindow)this).lights[2].Diffuse.ToArgb();
                preferenceRow["ThirdLightColorAmbient"] = ((AbstractGraphicWindow)this).lights[2].Ambient.ToArgb();
                preferenceRow["ThirdLightColorSpecular"] = ((AbstractGraphicWindow)this).lights[2].Specular.ToArgb();

                // When the head light is on or lightcamera is set, the first light's direction is
                // taken from firstLightDirSave instead of the live lights[0].Direction.
                if (((AbstractGraphicWindow)this).headLightOn || (object)lightcamera != null)
                {
                    // The saved copy supplies all three components together, so X, Y and Z always
                    // come from the same source.
                    preferenceRow["FirstLightDirX"] = firstLightDirSave.X;
                    preferenceRow["FirstLightDirY"] = firstLightDirSave.Y;
                    preferenceRow["FirstLightDirZ"] = firstLightDirSave.Z;
                }
                else
                {
                    // Otherwise the live direction of the first light is stored.
                    preferenceRow["FirstLightDirX"] = ((AbstractGraphicWindow)this).lights[0].Direction.X;
                    preferenceRow["FirstLightDirY"] = ((AbstractGraphicWindow)this).lights[0].Direction.Y;
                    preferenceRow["FirstLightDirZ"] = ((AbstractGraphicWindow)this).lights[0].Direction.Z;
                }

                // The second and third lights always store their live directions; only the first
                // light has the alternative source.
                preferenceRow["SecondLightDirX"] = ((AbstractGraphicWindow)this).lights[1].Direction.X;
                preferenceRow["SecondLightDirY"] = ((AbstractGraphicWindow)this).lights[1].Direction.Y;
                preferenceRow["SecondLightDirZ"] = ((AbstractGraphicWindow)this).lights[1].Direction.Z;

                preferenceRow["ThirdLightDirX"] = ((AbstractGraphicWindow)this).lights[2].Direction.X;
                preferenceRow["ThirdLightDirY"] = ((AbstractGraphicWindow)this).lights[2].Direction.Y;
                preferenceRow["ThirdLightDirZ"] = ((AbstractGraphicWindow)this).lights[2].Direction.Z;

                // Count of all present targets, which can exceed the four that have per-viewport
                // columns.
                preferenceRow["NumPresentTargets"] = ((AbstractGraphicWindow)this).presentTargets.Count;
                // Fixed at 3, matching the three lights written above.
                preferenceRow["NumLights"] = 3;

                // Walks every present target, but only the first four have attach columns.
                for (int i = 0; i < ((AbstractGraphicWindow)this).presentTargets.Count; i++)
                {
                    // Each entry is cast to PresentTarget; an entry of another type would throw
                    // here.
                    AbstractGraphicWindow.PresentTarget pt = (AbstractGraphicWindow.PresentTarget)((AbstractGraphicWindow)this).presentTargets[i];
                    // Targets without attach info are skipped, leaving their nine columns empty in
                    // the row.
                    if ((object)pt.lightsViewportAttachingInfo != null)
                    {
                        // The index picks the column group: target 2, for example, fills
                        // LightViewportAttachDirX20 to LightViewportAttachDirz22.
                        switch (i)
                        {
                            // Targets from index 4 up have no columns and are skipped; continue
                            // here moves on to the next loop iteration.
                            default: continue;
                            // refDir0, refDir1 and refDir2 map to the second digit 0, 1 and 2 of
                            // the column names.
                            case 0:
                                preferenceRow["LightViewportAttachDirX00"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                preferenceRow["LightViewportAttachDiry00"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                preferenceRow["LightViewportAttachDirz00"] = pt.lightsViewportAttachingInfo.refDir0.Z;
                                preferenceRow["LightViewportAttachDirX01"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                preferenceRow["LightViewportAttachDiry01"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                preferenceRow["LightViewportAttachDirz01"] = pt.lightsViewportAttachingInfo.refDir1.Z;
                                preferenceRow["LightViewportAttachDirX02"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                preferenceRow["LightViewportAttachDiry02"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                preferenceRow["LightViewportAttachDirz02"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                // Leaves the switch and continues the for loop with the next
                                // target.
                                continue;
                            case 1:
                                preferenceRow["LightViewportAttachDirX10"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                preferenceRow["LightViewportAttachDiry10"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                preferenceRow["LightViewportAttachDirz10"] = pt.lightsViewportAttachingInfo.refDir0.Z;
                                preferenceRow["LightViewportAttachDirX11"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                preferenceRow["LightViewportAttachDiry11"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                preferenceRow["LightViewportAttachDirz11"] = pt.lightsViewportAttachingInfo.refDir1.Z;
                                preferenceRow["LightViewportAttachDirX12"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                preferenceRow["LightViewportAttachDiry12"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                preferenceRow["LightViewportAttachDirz12"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                continue;
                            case 2:
                                preferenceRow["LightViewportAttachDirX20"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                preferenceRow["LightViewportAttachDiry20"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                preferenceRow["LightViewportAttachDirz20"] = pt.lightsViewportAttachingInfo.refDir0.Z;
                                preferenceRow["LightViewportAttachDirX21"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                preferenceRow["LightViewportAttachDiry21"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                preferenceRow["LightViewportAttachDirz21"] = pt.lightsViewportAttachingInfo.refDir1.Z;
                                preferenceRow["LightViewportAttachDirX22"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                preferenceRow["LightViewportAttachDiry22"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                preferenceRow["LightViewportAttachDirz22"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                continue;
                            case 3:
                                preferenceRow["LightViewportAttachDirX30"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                preferenceRow["LightViewportAttachDiry30"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                preferenceRow["LightViewportAttachDirz30"] = pt.lightsViewportAttachingInfo.refDir0.Z;
                                preferenceRow["LightViewportAttachDirX31"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                preferenceRow["LightViewportAttachDiry31"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                preferenceRow["LightViewportAttachDirz31"] = pt.lightsViewportAttachingInfo.refDir1.Z;
                                preferenceRow["LightViewportAttachDirX32"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                preferenceRow["LightViewportAttachDiry32"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                preferenceRow["LightViewportAttachDirz32"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                continue;
                        }

                    }
                }

                // Floor state read from the floor instance; a null floor throws here.
                preferenceRow["FloorVisible"] = floor.Visible;
                preferenceRow["FloorTxCharacterID"] = floor.textureCharacterID;
                preferenceRow["FloorTxMeshID"] = floor.textureMeshID;
                preferenceRow["FloorTxHasAlpha"] = floor.textureHasAlpha;
                preferenceRow["FloorAlpha"] = floor.alphaValue;
                preferenceRow["FloorNormallMaping"] = floor.isNormalMap;
                preferenceRow["FloorTile"] = floor.tile;


                // UV wrapping colors via ToArgb; the opacity and the show flag are stored
                // directly.
                preferenceRow["UVWrapingLineColorStatic"] = BaseCharacterHolder.UVWrapingLineColorStatic.ToArgb();
                preferenceRow["UVWrapingSeamColorStatic"] = BaseCharacterHolder.UVWrapingSeamColorStatic.ToArgb();
                preferenceRow["UVWrapingPolyColorStatic"] = BaseCharacterHolder.UVWrapingPolyColorStatic.ToArgb();
                preferenceRow["UVWrapingPolyColorOpacityStatic"] = BaseCharacterHolder.UVWrapingPolyColorOpacityStatic;
                preferenceRow["UVWrapingShowPolyColor"] = BaseCharacterHolder.UVWrapingShowPolyColor;
                preferenceRow["UVWrapingBgColorStatic"] = BaseCharacterHolder.UVWrapingBgColorStatic.ToArgb();
                preferenceRow["UVWrapingSelectionColorStatic"] = BaseCharacterHolder.UVWrapingSelectionColorStatic.ToArgb();
                preferenceRow["UVWrapingSoftSelectionColorStatic"] = BaseCharacterHolder.UVWrapingSoftSelectionColorStatic.ToArgb();
                preferenceRow["UVWrapingUnselectionColorStatic"] = BaseCharacterHolder.UVWrapingUnselectionColorStatic.ToArgb();
                preferenceRow["UVWrapingGridColorStatic"] = BaseCharacterHolder.UVWrapingGridColorStatic.ToArgb();
                preferenceRow["UVWrapingPeltControlColorStatic"] = BaseCharacterHolder.UVWrapingPeltControlColorStatic.ToArgb();
                preferenceRow["UVWrapingPeltEdgeTensionColorStatic"] = BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic.ToArgb();
                preferenceRow["UVWrapingPeltEdgeTensionShrunkColorStatic"] = BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic.ToArgb();
                // Both flags are always written as false, whatever the current rotation setting.
                preferenceRow["InterestPointViewTumbling"] = false;
                preferenceRow["AlwaysUseCameraFocusPointForRotation"] = false;
                // Pivot option enums stored as their int values.
                preferenceRow["ViewRotatePivotStyleWithSelection"] = (int)viewRotationPivotOptionWithSelection;
                preferenceRow["ViewRotatePivotStyleNoSelection"] = (int)viewRotationPivotOptionNoSelection;
                // Core count from AbstractGraphicWindow, then the undo level and design mode from
                // this window.
                preferenceRow["NumCores"] = AbstractGraphicWindow.numCores;
                preferenceRow["MaxNumUndos"] = undoLevels;
                preferenceRow["DesignModeIndex"] = (int)designMode;

                // A null device name is written as an empty string.
                preferenceRow["SoundRecordingDeviceName"] = (WaveDeviceAndFormatSepupForm.currentDeviceName != null) ? WaveDeviceAndFormatSepupForm.currentDeviceName : string.Empty;
                preferenceRow["SoundRecordingWaveFormat"] = WaveDeviceAndFormatSepupForm.currentFormatIndex;

                // Marquee flags from SquareVertexSelection.
                preferenceRow["SquareMarqueeDefaultBehaviour"] = SquareVertexSelection.DefaultBehaviour;
                preferenceRow["SquareMarqueeLeftToRightWindow"] = SquareVertexSelection.LeftToRightWindow;
                preferenceRow["SquareMarqueeRightToLeftWindow"] = SquareVertexSelection.RightToLeftWindow;


                // The polygon delete flag comes from RemovePolygonOptions and the three edge
                // delete flags from RemoveEdgeOptions.
                preferenceRow["RemoveIsolatedVerticesOnPolygonDelete"] = RemovePolygonOptions.RemoveIsolatedVerticesStatic;
                preferenceRow["RemoveIsolatedVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveIsolatedVerticesStatic;
                preferenceRow["RemoveClosedSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveClosedSingleLineVerticesStatic;
                preferenceRow["RemoveOpenSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveOpenSingleLineVerticesStatic;

                // Fixed indexes 0 to 5 require each orientation and position flag array to hold at
                // least six entries.
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags0"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0];
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags1"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1];
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags2"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2];
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags3"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3];
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags4"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4];
                preferenceRow["CycleManipulatorOrientationStyleFilterFlags5"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags0"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[0];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags1"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[1];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags2"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[2];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags3"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[3];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags4"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[4];
                preferenceRow["CycleManipulatorPositionStyleFilterFlags5"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[5];
                // The individual shading array is read at indexes 0 to 3, object mode at 0 to 5
                // and shading at 0 to 2.
                preferenceRow["CycleObjectIndividualShadingFilterFlags0"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[0];
                preferenceRow["CycleObjectIndividualShadingFilterFlags1"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[1];
                preferenceRow["CycleObjectIndividualShadingFilterFlags2"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[2];
                preferenceRow["CycleObjectIndividualShadingFilterFlags3"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[3];
                preferenceRow["CycleObjectModeFilterFlags0"] = modelDesigner.CycleObjectModeFilterFlags[0];
                preferenceRow["CycleObjectModeFilterFlags1"] = modelDesigner.CycleObjectModeFilterFlags[1];
                preferenceRow["CycleObjectModeFilterFlags2"] = modelDesigner.CycleObjectModeFilterFlags[2];
                preferenceRow["CycleObjectModeFilterFlags3"] = modelDesigner.CycleObjectModeFilterFlags[3];
                preferenceRow["CycleObjectModeFilterFlags4"] = modelDesigner.CycleObjectModeFilterFlags[4];
                preferenceRow["CycleObjectModeFilterFlags5"] = modelDesigner.CycleObjectModeFilterFlags[5];
                preferenceRow["CycleShadingFilterFlags0"] = modelDesigner.CycleShadingFilterFlags[0];
                preferenceRow["CycleShadingFilterFlags1"] = modelDesigner.CycleShadingFilterFlags[1];
                preferenceRow["CycleShadingFilterFlags2"] = modelDesigner.CycleShadingFilterFlags[2];

                // Static string of AnimationDesignForm, stored as it is.
                preferenceRow["HiddenDockPanelIDs"] = AnimationDesignForm.strCaptionHiddenDockPanelIDs;
                // Recorded first because it decides whether the custom font columns below are
                // filled.
                preferenceRow["DockPanelCaptionFontUsingGUIScale"] = ((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale;

                {
                    // The custom font is saved only when GUI scaling is off; with scaling on, the
                    // three font columns stay empty.
                    if (!((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale)
                    {
                        // A null custom font also leaves the font columns empty.
                        Font DockPanelFont_Cust = ((AnimationDesignForm)mainForm).DockPanelFont_Cust;
                        if ((object)DockPanelFont_Cust != null)
                        {
                            // Uses the font family's Name as the stored family.
                            string fontFamilyName = DockPanelFont_Cust.FontFamily.Name;
                            // An empty or whitespace-only name is replaced so the file always
                            // names some family.
                            if (string.IsNullOrWhiteSpace(fontFamilyName))
                            {
                                // Falls back to the default family name from My3DUtil.
                                fontFamilyName = My3DUtil.defaultFontFamilyName;
                            }
                            preferenceRow["DockPanelCaptionFontFamilyName"] = fontFamilyName;
                            // The FontStyle flags are stored as their combined int value; bold
                            // plus italic, for example, is 1 + 2 = 3.
                            preferenceRow["DockPanelCaptionFontStyle"] = (int)DockPanelFont_Cust.Style;
                            // Never below the default size: with a default of 9 and a custom size
                            // of 7.5, 9 is stored.
                            preferenceRow["DockPanelCaptionFontSize"] = Math.Max(My3DUtil.defaultFontSize, DockPanelFont_Cust.Size);
                        }
                    }

                    // Checked because the next line reads .color from this object.
                    if ((object)((AnimationDesignForm)mainForm).AutoHideButtonColor != null)
                    {
                        // Stored as an ARGB int; when the object is null the column stays empty.
                        preferenceRow["AutoHideButtonColor"] = ((AnimationDesignForm)mainForm).AutoHideButtonColor.color.ToArgb();
                    }

                    // Viewport overlay menu flags.
                    preferenceRow["mnuShowViewportCornerGadgets"] = ((AnimationDesignForm)mainForm).mnuShowViewportCornerGadgets.Checked;
                    preferenceRow["mnuShowViewportButtons"] = ((AnimationDesignForm)mainForm).mnuShowViewportButtons.Checked;
                    preferenceRow["mnuShowViewportHotToolButtons"] = ((AnimationDesignForm)mainForm).mnuShowViewportHotToolButtons.Checked;
                    preferenceRow["mnuShowViewportCameraInfo"] = ((AnimationDesignForm)mainForm).mnuShowViewportCameraInfo.Checked;
                    // Corner gadget positions from the gadget manager.
                    preferenceRow["ViewCornerGadget1Position"] = viewCornerGadgetManager.ViewCornerGadget1Position;
                    preferenceRow["ViewCornerGadget2Position"] = viewCornerGadgetManager.ViewCornerGadget2Position;
                    preferenceRow["ViewCornerGadget3Position"] = viewCornerGadgetManager.ViewCornerGadget3Position;
                    preferenceRow["ViewCornerGadget4Position"] = viewCornerGadgetManager.ViewCornerGadget4Position;
                    // Navigation types are enums stored as ints.
                    preferenceRow["LMBViewNavigateType"] = (int)viewCornerGadgetManager.LMBViewNavigateType;
                    preferenceRow["MMBViewNavigateType"] = (int)viewCornerGadgetManager.MMBViewNavigateType;
                    preferenceRow["RMBViewNavigateType"] = (int)viewCornerGadgetManager.RMBViewNavigateType;
                    // Font and UI scale factors from their static owners, and this window's
                    // viewport font scale.
                    preferenceRow["RadialMenuFontScale"] = RadialMenuUnit.RadialMenuItem.FontScaleSet;
                    preferenceRow["SmartTipsSystemFontScale"] = SmartTipsSystem.ScaleFontSet2;
                    preferenceRow["ViewPortFontScale"] = this.viewPortFontScaleSet;
                    preferenceRow["viewPortBtnScale"] = My3DUtil.viewPortBtnScaleSet;
                    preferenceRow["OverallScale"] = My3DUtil.OverallScale;
                    preferenceRow["TextFontScale"] = My3DUtil.TextFontScale;
                    preferenceRow["ToolbarScale"] = My3DUtil.ToolbarScale;
                    preferenceRow["menuItemScaleSet"] = My3DUtil.menuItemScaleSet;
                    preferenceRow["treeViewItemScaleSet"] = My3DUtil.treeViewItemScaleSet;
                    preferenceRow["tooltipScaleSet"] = My3DUtil.tooltipScaleSet;
                    preferenceRow["HiddenDockPanelCaptionScale"] = My3DUtil.HiddenDockPanelCaptionScale;
                    // Radial menu font family, style as int, size, gap and scale.
                    preferenceRow["RadialMenuFontFamilyName"] = RadialMenuUnit.RadialMenuItem.FontFamilyName;
                    preferenceRow["RadialMenuFontStyle"] = (int)RadialMenuUnit.RadialMenuItem.FontStyle;
                    preferenceRow["RadialMenuFontSize"] = RadialMenuUnit.RadialMenuItem.FontSize;
                    preferenceRow["RadialMenuItemGap"] = RadialMenuUnit.RadialMenuItem.ItemGap;
                    preferenceRow["RadialMenuScale"] = RadialMenuUnit.RadialMenuScaleSet;
                    // Smart tips scale from a static of SmartTipsSystem.
                    preferenceRow["SmartTipsScale"] = SmartTipsSystem.SmartTipsScaleSet2;
                    // Read from the static tooltip controller on AnimationDesignForm.
                    preferenceRow["TooltipElapseTime"] = AnimationDesignForm.toolTipController.AutoPopDelay;
                    // Location of the extrusion preview form, read from a static field.
                    preferenceRow["ExtrusionPreviewFormX"] = ExtrusionPreviewForm.location.X;
                    preferenceRow["ExtrusionPreviewFormY"] = ExtrusionPreviewForm.location.Y;
                    // Field of this window, followed by flags read through modelDesigner.mainForm.
                    preferenceRow["viewSpinCircleVisible"] = viewSpinCircleVisible;
                    preferenceRow["HideManipulatorOnViewportNavigating"] = modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating.Checked;
                    preferenceRow["mnuHideSplineOnPreview"] = modelDesigner.mainForm.mnuHideSplineOnPreview.Checked;
                    // Global flags from AbstractGraphicWindow and BaseGismo.
                    preferenceRow["zoomAtCursor"] = AbstractGraphicWindow.zoomAtCursor;
                    preferenceRow["MoveGizmoToScreenCenterIsOffSight"] = BaseGismo.MoveGizmoToScreenCenterIsOffSight;
                    preferenceRow["ToolTipEnabled"] = AbstractGraphicWindow.ToolTipEnabled;
                    // A run of flags held in this window and in static owners.
                    preferenceRow["LoadDefaultSettingsOnStart"] = LoadDefaultSettingsOnStart;
                    preferenceRow["UserToolWindowCustomizeEnabled"] = UserToolWindowControl.UserToolWindowCustomizeEnabled;
                    preferenceRow["WindowDockingDisabled"] = WindowDockingDisabled;
                    preferenceRow["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
                    preferenceRow["ViewportVewTypeLablesVisible"] = ViewportVewTypeLablesVisible;
                    preferenceRow["ActiveToolNameViewportDisplayEnabled"] = ActiveToolNameViewportDisplayEnabled;
                    preferenceRow["ActiveToolNameViewportDisplayNearPivot"] = ActiveToolNameViewportDisplayNearPivot;
                    preferenceRow["DropStreamLineToolByKeyWillActivateLastStreamLineTool"] = DropStreamLineToolByKeyWillActivateLastStreamLineTool;
                    preferenceRow["ShowHUDInbiggestViewport"] = AbstractGraphicWindow.ShowHUDInbiggestViewport;
                    preferenceRow["OrthographicViewportGradientBackColorEnabled"] = OrthographicViewportGradientBackColorEnabled;
                    preferenceRow["TemporarySnappingHotKeyStickyEnabled"] = TemporarySnappingHotKeyStickyEnabled;
                    preferenceRow["UseKeylessContextualSelectionOperator"] = UseKeylessContextualSelectionOperator;

                    // View navigation flags, static on AbstractGraphicWindow.
                    preferenceRow["ActivateViewportOnMouseEnter"] = AbstractGraphicWindow.ActivateViewportOnMouseEnter;
                    preferenceRow["LMBRMBPanView"] = AbstractGraphicWindow.LMBRMBPanView;
                    preferenceRow["KeyNMBPanView"] = AbstractGraphicWindow.KeyNMBPanView;
                    preferenceRow["PolygonDetachOptionUseSimpleOption"] = PolygonDetachOptions.PolygonDetachOptionUseSimpleOption;

                    // Render order and transparency flags held in this window.
                    preferenceRow["RenderBGImageInFront"] = RenderBGImageInFront;
                    preferenceRow["RenderGridBehindObjects"] = RenderGridBehindObjects;
                    preferenceRow["RenderUnselectedObjectInTransparent"] = RenderUnselectedObjectInTransparent;
                    preferenceRow["UnselectedObjectInTransparentDisabledOnViewNavigating"] = UnselectedObjectInTransparentDisabledOnViewNavigating;
                    // Int alpha from ModelUtil.
                    preferenceRow["UnselectedObjectAlpha"] = ModelUtil.UnselectedObjectAlpha;
                    // When no viewport radial menu unit exists, null is assigned instead of an ID.
                    preferenceRow["viewportRadialMenuUnitID"] = (RadialMenuUnit.ViewportRadialMenuUnit != null) ? RadialMenuUnit.ViewportRadialMenuUnit.idName : null;
                    // Taken from a static member meant for saving on the stream-line tool.
                    preferenceRow["ViewPortStreamLineToolID"] = ModelDesigner.StreamLineTool.ViewPortStreamLineToolIDToSave;

                    // Top menu visibility and symmetry check box from the main form.
                    preferenceRow["TopMenuVisible"] = ((AnimationDesignForm)mainForm).IsTopMenuVisible;
                    preferenceRow["SymmetryEnabled"] = ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxSymmetry.Checked;
                    // Float transparency from ViewPortBackgroundImage.
                    preferenceRow["BGImgTransparency"] = ViewPortBackgroundImage.BGImgTransparency;

                    // Retopology offset and hierarchy settings from Character statics.
                    preferenceRow["RetopoOffset"] = Character.RetopoOffset;
                    preferenceRow["RetopoOffsetEnabled"] = Character.RetopoOffsetEnabled;
                    preferenceRow["UseCameraDirectionForRetopoOffset"] = Character.UseCameraDirectionForRetopoOffset;
                    preferenceRow["HierarchyTransformEnabled"] = Character.HierarchyTransformEnabled;

                    // Mouse-up reversal flags from the stream-line base tool.
                    preferenceRow["OnNoActionMouseUpReversed"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed;
                    preferenceRow["OnNoActionMouseUpReversedHotKey"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey;
                    // Viewport tool and menu flags from the main form.
                    preferenceRow["ViewportStreamLineToolEnabled"] = ((AnimationDesignForm)mainForm).mnuViewportStreamLineToolEnabled.Checked;
                    preferenceRow["ViewportRadialMenuEnabled"] = ((AnimationDesignForm)mainForm).mnuViewportRadialMenuEnabled.Checked;

                    // Hierarchy line and undo menu flags.
                    preferenceRow["mnuShowHierarchyLine"] = ((AnimationDesignForm)mainForm).mnuShowHierarchyLine.Checked;
                    preferenceRow["mnuHideHierarchyLineOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideHierarchyLineOnViewportNavigating.Checked;
                    preferenceRow["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"] = ((AnimationDesignForm)mainForm).mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked;


                    // Preview rendering menu flags.
                    preferenceRow["mnuHardEdgeStylePolygon"] = ((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked;
                    preferenceRow["mnuSharpEdgeStyleRenderingDisabledOnPreview"] = ((AnimationDesignForm)mainForm).mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked;
                    preferenceRow["mnuShowMeshOnPreview"] = ((AnimationDesignForm)mainForm).mnuShowMeshOnPreview.Checked;

                    // Navigation hiding and back-face menu flags.
                    preferenceRow["mnuHideHUDOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideHUDOnViewportNavigating.Checked;
                    preferenceRow["mnuHideViewTypeLabelsOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideViewTypeLabelsOnViewportNavigating.Checked;
                    preferenceRow["mnuModelingBackFaceInGray"] = ((AnimationDesignForm)mainForm).mnuModelingBackFaceInGray.Checked;
                    // Filled from a Character static rather than a menu item.
                    preferenceRow["mnuRenderInstancesInInstanceMaterial"] = Character.drawInstanceInInstanceMaterial;

                    // Key stroke settings; the enable flag is an instance member and the four
                    // float values are statics.
                    preferenceRow["KeyStrokeDisplayEnabled"] = modelDesigner.KeyStrokeDisplayEnabled;
                    preferenceRow["KeyStrokeColorAlpha"] = ModelDesigner.KeyStrokeColorAlpha;
                    preferenceRow["KeyStrokeIconScale"] = ModelDesigner.KeyStrokeIconScale;
                    preferenceRow["KeyStrokeColorAlpha_UI"] = ModelDesigner.KeyStrokeColorAlpha_UI;
                    preferenceRow["KeyStrokeIconScale_UI"] = ModelDesigner.KeyStrokeIconScale_UI;

                    // Pan and zoom frame flag from the instance.
                    preferenceRow["Show2DPanZoomFrameEnabled"] = modelDesigner.Show2DPanZoomFrameEnabled;
                    // Layout style flags read from controls on modelDesigner.mainForm.
                    preferenceRow["MaterialLibraryWindowHorizontalStyle"] = modelDesigner.mainForm.materialLibraryControl2.horizontalStyle;
                    preferenceRow["SimpleMaterialWindowHorizontalStyle"] = modelDesigner.mainForm.simpleMaterialControl.horizontalStyle;

                    

                    // Selected group index of the material library control.
                    preferenceRow["MaterialLibrarySelectedGroup"] = modelDesigner.mainForm.materialLibraryControl2.SelectedGroupIndex;
                    // Two saved locations of the material editor form, read from its static
                    // records.
                    preferenceRow["MaterialEditFormLocationX"] = SkinMaterialEditForm.formRecord.location.X;
                    preferenceRow["MaterialEditFormLocationY"] = SkinMaterialEditForm.formRecord.location.Y;
                    preferenceRow["MaterialEditFormLocationX2"] = SkinMaterialEditForm.formRecord2.location.X;
                    preferenceRow["MaterialEditFormLocationY2"] = SkinMaterialEditForm.formRecord2.location.Y;


                    // Mat-cap window layout and scroll bar state.
                    preferenceRow["MatCapWindowHorizontalStyle"] = modelDesigner.mainForm.matCapControl.horizontalStyle;
                    preferenceRow["MatCapWindowSrollBarVisible"] = modelDesigner.mainForm.matCapControl.ScrollBarVisible;
                    // Field of this window.
                    preferenceRow["EnvMapFrozen"] = EnvMapFrozen;
                    // Reached through the transform manager's manipulation input control.
                    preferenceRow["IsManipulationInputSimpleLayout"] = modelDesigner.transformManager.manipulationInputControl.isSimpleLayout;

                    // The location and size read below belong to this object, so a missing
                    // instance is created first.
                    if (SnapShotForm.customSettings == null)
                    {
                        // Saving therefore leaves SnapShotForm.customSettings non-null as a side
                        // effect.
                        SnapShotForm.customSettings = new SnapShotForm.CustomSettings();
                    }

                    // The Snapshot_isFullOptionUI column is filled from isFullEdgeOptionUI.
                    preferenceRow["Snapshot_isFullOptionUI"] = SnapShotForm.isFullEdgeOptionUI;
                    preferenceRow["Snapshot_keepSceneObjectsOnly"] = SnapShotForm.keepSceneObjectsOnly;
                    preferenceRow["Snapshot_transparentBackground"] = SnapShotForm.transparentBackground;
                    preferenceRow["Snapshot_showBackgroundImg"] = SnapShotForm.showBackgroundImg;
                    preferenceRow["Snapshot_showEdges"] = SnapShotForm.showEdges;
                    // Edge width and wireframe options come from AbstractGraphicWindow rather than
                    // SnapShotForm.
                    preferenceRow["Snapshot_edgeWidth"] = LanlaNor.AbstractGraphicWindow.renderingScrSnapShot_edgeWidth;
                    preferenceRow["Snapshot_openFolderAfterSaveToFile"] = SnapShotForm.openFolderAfterSaveToFile;
                    preferenceRow["Snapshot_renderingScrSnapShot_wireFrameOnly"] = AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly;
                    preferenceRow["Snapshot_renderingScrSnapShot_showHiddenWireFrame"] = AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame;
                    preferenceRow["Snapshot_ImageSize"] = SnapShotForm.ImageSize;
                    // Position and size of the snapshot window from the custom settings.
                    preferenceRow["Snapshot_PosX"] = SnapShotForm.customSettings.location.X;
                    preferenceRow["Snapshot_PosY"] = SnapShotForm.customSettings.location.Y;
                    preferenceRow["Snapshot_SizeW"] = SnapShotForm.customSettings.size.Width;
                    preferenceRow["Snapshot_SizeH"] = SnapShotForm.customSettings.size.Height;
                    // Null file names are stored as empty strings.
                    preferenceRow["Snapshot_FileNameUsedPrev"] = (SnapShotForm.customSettings.FileNameUsedPrev != null) ? SnapShotForm.customSettings.FileNameUsedPrev : string.Empty;
                    preferenceRow["Snapshot_FileNameUsedPrevFull"] = (SnapShotForm.customSettings.FileNameUsedPrevFull != null) ? SnapShotForm.customSettings.FileNameUsedPrevFull : string.Empty;

                    // Snapshot option panels and preview modes.
                    preferenceRow["Snapshot_isFullAOOptionUI"] = SnapShotForm.isFullAOOptionUI;
                    preferenceRow["Snapshot_isFullNormalMapOptionUI"] = SnapShotForm.isFullNormalMapOptionUI;
                    preferenceRow["Snapshot_isHelpInfoVisible"] = SnapShotForm.isHelpInfoVisible;
                    preferenceRow["Snapshot_AOEnabled"] = SnapShotForm.AOEnabled;
                    preferenceRow["Snapshot_ShowRawAO"] = SnapShotForm.ShowRawAO;
                    preferenceRow["Snapshot_ShowNormalMap"] = SnapShotForm.ShowNormalMap;
                    preferenceRow["Snapshot_ShowNormalMapWorld"] = SnapShotForm.ShowNormalMapWorld;
                    // Int values read from SnapShotForm.xi, yi and zi.
                    preferenceRow["Snapshot_xi"] = SnapShotForm.xi;
                    preferenceRow["Snapshot_yi"] = SnapShotForm.yi;
                    preferenceRow["Snapshot_zi"] = SnapShotForm.zi;
                    // Float parameters from SnapShotForm's g_ fields.
                    preferenceRow["Snapshot_g_sample_rad"] = SnapShotForm.g_sample_rad;
                    preferenceRow["Snapshot_g_intensity"] = SnapShotForm.g_intensity;
                    preferenceRow["Snapshot_g_scale"] = SnapShotForm.g_scale;
                    preferenceRow["Snapshot_g_bias"] = SnapShotForm.g_bias;
                    // Output size and edge options.
                    preferenceRow["Snapshot_saveToSize"] = SnapShotForm.saveToSize;
                    preferenceRow["Snapshot_eightBit"] = SnapShotForm.eightBit;
                    preferenceRow["Snapshot_normalEdges"] = SnapShotForm.normalEdges;
                    preferenceRow["Snapshot_showHardEdges"] = SnapShotForm.showHardEdges;

                    // Shadow options and three float strengths.
                    preferenceRow["Snapshot_isFullShadowOptionUI"] = SnapShotForm.isFullShadowOptionUI;
                    preferenceRow["Snapshot_ShadowEnabled"] = SnapShotForm.ShadowEnabled;
                    preferenceRow["Snapshot_ShowShadowMap"] = SnapShotForm.ShowShadowMap;
                    preferenceRow["Snapshot_ShadowAcceptorOnly"] = SnapShotForm.ShadowAcceptorOnly;

                    preferenceRow["Snapshot_ShadowStrength1"] = SnapShotForm.ShadowStrength1;
                    preferenceRow["Snapshot_ShadowStrength2"] = SnapShotForm.ShadowStrength2;
                    preferenceRow["Snapshot_ShadowStrength3"] = SnapShotForm.ShadowStrength3;

                    // The fog enable flag is this window's, while the color and parameters are
                    // Character statics.
                    preferenceRow["FogEnabled"] = FogEnabled;
                    // Fog color as an ARGB int.
                    preferenceRow["FogColor"] = Character.FogColor.ToArgb();
                    preferenceRow["FogPow"] = Character.FogPow;
                    preferenceRow["FogStart"] = Character.FogStart;
                    preferenceRow["FogEnd"] = Character.FogEnd;
                    preferenceRow["FogIntensity"] = Character.FogIntensity;



                    // Last value of the preference row.
                    preferenceRow["AntiAliasEnabled"] = AntiAliasEnabled;
                }
                }

                // Called after the row is complete; it receives the same DataSet, so whatever it
                // adds is written in the same file.
                SaveHotBoxSettings(ds);

                // Also adds to the same DataSet before the write.
                SaveLayoutCamSettings(ds);

                // The model designer contributes its settings into this DataSet before the file is
                // written.
                modelDesigner.RetrieveModelingSettings(ds);

                //save all custom color info
                MyColorDialog.SaveCustomColors(ds);

                //save the whoe damn thingy
                ds.WriteXml(fileName, XmlWriteMode.WriteSchema);


            }
            catch (Exception pgSetException)
            {
                // Runs for any exception in the block; whether a file exists afterwards depends on
                // whether WriteXml had started.
                OnSettingSavingError();

                // The exception details are shown only when the static debug flag is set;
                // otherwise only OnSettingSavingError reports the failure.
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    // Shows the full exception text, including the stack trace, in a message box.
                    MessageBox.Show(pgSetException.ToString());
                }
            }

        }

    }

}
