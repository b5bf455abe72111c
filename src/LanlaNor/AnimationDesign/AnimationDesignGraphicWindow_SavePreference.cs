/*
 * Captures the editor's current preferences from this window, its main form, its viewports, its
 * lights and many shared settings, and writes them to one XML file with an inline schema.
 * SavePreferenceSettings builds a DataSet holding a Themes table, with one row per theme name, and
 * a one-row preference table. Every typed column of that table is declared first; then the single
 * row is created and filled by column name. Once the row is complete, four helper calls receive
 * the same DataSet and add their own content. Only after that is the whole set written to the
 * given path, and any exception on the way skips the write and goes to the error handler.
 */
using System;
using System.Data;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
    {

        /// <summary>
        /// Saves every preference to fileName in four phases: declare the columns, create and fill
        /// the single row, let the helpers add their sections to the same DataSet, then write. The
        /// DataRow indexer throws when a name has no matching column, so every name used in the
        /// fill phase must have been added in the declaration phase. A column that is added but
        /// never filled stays DBNull, and DataSet.WriteXml leaves such values out of that row's
        /// XML. Keep column names exactly as they are, because they are also the element names in
        /// the file.
        /// </summary>
        private void SavePreferenceSettings(string fileName)
        {
            // The try covers the full-screen step, every cast of mainForm, every fixed index into
            // presentTargets, lights and the filter-flag arrays, and the final write. Any failure
            // among them ends the save at that point and reaches the catch block instead of the
            // caller.
            try
            {
                // This runs before a single value is read, so everything captured below reflects
                // the state after ResumeAutoHideDocingPanelsOnFullScreenExit has run. The
                // FullScreen column reads isInFullScreenMode again later, as it stands at that
                // moment.
                if (isInFullScreenMode)
                {
                    ResumeAutoHideDocingPanelsOnFullScreenExit();
                }

                // All output gathers in this one DataSet: the Themes table, the preference table,
                // and whatever SaveHotBoxSettings, SaveLayoutCamSettings, RetrieveModelingSettings
                // and SaveCustomColors add to it. WriteXml at the end serialises the set as a
                // single document, so nothing reaches disk until every part has been built.
                DataSet bigCrate = new DataSet();
                DataTable inventory;
                // The preference table gets exactly one row, held in this variable. Each setting
                // is a column of that row rather than a row of its own, so adding a setting means
                // adding a column below and also an assignment into this row further down.
                DataRow contents;

                #region Themes

                // The table name becomes the element name of each theme row in the XML. Its single
                // string column holds one theme name per row.
                DataTable dt0 = new DataTable("Themes");
                bigCrate.Tables.Add(dt0);
                dt0.Columns.Add(new DataColumn("Name", typeof(string)));


                // One row per entry, in the order themeNames yields them. There is no key or
                // unique constraint, so a repeated name gives a repeated row. An empty collection
                // gives a table with no rows, but its schema is still written. A null collection
                // throws here and ends the save before anything is written.
                foreach (string name in themeNames)
                {
                    DataRow row0 = dt0.NewRow();
                    // The row is attached before Name is set. That is allowed because a new column
                    // accepts DBNull by default, and Name holds DBNull between these two
                    // statements.
                    dt0.Rows.Add(row0);
                    row0["Name"] = name;
                }



                #endregion

                // The table name depends on the save mode: this default name, or the _Rocket
                // variant set just below. The name is the element name of the row in the XML. A
                // file saved in one mode therefore carries its settings under a different element
                // than a file saved in the other, and anything looking the table up by name has to
                // use the matching one.
                inventory = new DataTable("PreferenceTable");
                if (IsRocket3DSave)
                {
                    inventory.TableName = "PreferenceTable_Rocket";
                }




                // The table joins the set before it has any columns. That is fine, because the
                // schema is produced from the final column list when WriteXml runs.
                bigCrate.Tables.Add(inventory);

                // The Rocket3FVersion column exists only in this mode, and the matching assignment
                // further down is guarded by the same IsRocket3DSave test. The two checks must
                // stay in agreement. Filling the column when it was never added would throw and
                // abort the whole save; adding it without filling it would leave it DBNull and
                // absent from the row's XML.
                if (IsRocket3DSave)
                {
                    inventory.Columns.Add(new DataColumn("Rocket3FVersion", typeof(string)));
                }
                // From here on, each column's declared type decides how a value is converted when
                // it is assigned and how it is written. Integers and floats are written as
                // numbers, bools as true or false, and strings as text. A value that cannot be
                // converted to the declared type makes its assignment throw, which aborts the
                // save.
                inventory.Columns.Add(new DataColumn("SettingFileVersion", typeof(int)));
                inventory.Columns.Add(new DataColumn("ColorSettingsMovedToDifferentFile", typeof(bool)));

                // Two integer columns, filled from Rocket3DAuth.WebSecurityProtocol and from this
                // window's preferenceColorScheme.
                inventory.Columns.Add(new DataColumn("WebSecurityProtocol", typeof(int)));
                inventory.Columns.Add(new DataColumn("preferenceColorScheme", typeof(int)));




                // Curve guide-line settings, filled from members of LanlaNor.Curve: two flags,
                // then line width and transparency as integers.
                inventory.Columns.Add(new DataColumn("CurveGuideLineVisible", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CurveGuideLineFrozen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CurveGuideLineWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveGuideLineTransparency", typeof(int)));

                // Filled from LanlaNor.Curve.RetopoLineWidth, next to the guide-line values.
                inventory.Columns.Add(new DataColumn("RetopoLineWidth", typeof(int)));






                // Dot-object and spline-display flags, plus DotObjectSize as an integer, all read
                // from members of LanlaNor.Curve.
                inventory.Columns.Add(new DataColumn("DotObjectFrozen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DotObjectVisibleInDrawMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DotObjectRenderNoCull", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DotObjectSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("ShowLineSplinePoint", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowGuideLineSplinePoint", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IsSplineNormalProjection", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IsSplineSnapNormalProjection", typeof(bool)));

                // Read from DrawMeshControl. The column name is kept exactly as written because it
                // is the stored element name.
                inventory.Columns.Add(new DataColumn("RandomeMeshShellMaterialAssign", typeof(bool)));
                // Four tolerance radii stored as integers. SelectionRadius is rounded from
                // My3DUtil.mouseSelectionAllowanceSet. The other three are copied without rounding
                // from snappingToleranceSet, BaseGismo.ManipulatorToleranceSet and
                // UVUnwrapForm.SelectionAllowanceSet.
                inventory.Columns.Add(new DataColumn("SelectionRadius", typeof(int)));
                inventory.Columns.Add(new DataColumn("snappingTolerance", typeof(int)));
                inventory.Columns.Add(new DataColumn("ManipulatorTolerance", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVSelectionRadius", typeof(int)));

                // Filled from the Checked state of the main form's mnuAutoWeldEnabled menu item.
                inventory.Columns.Add(new DataColumn("AutoWeldEnabled", typeof(bool)));



                // This block of flags is filled from the Checked state of menu items on the main
                // form, reached through a cast to AnimationDesignForm. Most columns here carry the
                // menu item's own name.
                inventory.Columns.Add(new DataColumn("mnuDroppingSLToolByHotkeyButtonDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuPreviewInInactiveViewportEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideSymmetryPlaneOnPreview", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideSilhouetteOnPreview", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuAOEnabledOnPreview", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuWindowZoomViewEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideGridOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideGridAxisOnViewportNavigating", typeof(bool)));

                // Grid-axis visibility, also taken from a menu item's Checked state.
                inventory.Columns.Add(new DataColumn("mnuShowGridAxis", typeof(bool)));

                inventory.Columns.Add(new DataColumn("mnuHideWorkplaneOnViewportNavigating", typeof(bool)));

                // The global world-up rotation flag from the menu. The per-viewport versions are
                // separate columns, UseWorldUpAxisInViewportRotation0 to 3.
                inventory.Columns.Add(new DataColumn("mnuUseWorldUpAxisInViewportRotation", typeof(bool)));

                inventory.Columns.Add(new DataColumn("mnuShowUnselectedSplinePoints", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowSplinePointsInVertexModeOnly", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuRenderPreviewObjectInSilhouette", typeof(bool)));
                // These two columns drop the mnu prefix, but they are still filled from the
                // mnuStreamLineEngine menu items.
                inventory.Columns.Add(new DataColumn("StreamLineEngineActivationCommandEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("StreamLineEngineNMBActionEnabled", typeof(bool)));

                // Filled from the modelDesigner instance rather than from a menu item.
                inventory.Columns.Add(new DataColumn("SynchronizeObjectHierarchyNodeSelection", typeof(bool)));

                // Form colours are stored as 32-bit ARGB integers produced by ToArgb. An opaque
                // colour has 255 in the top byte, so it comes out negative; for example, opaque
                // white is stored as -1.
                inventory.Columns.Add(new DataColumn("FormBackColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("FormForeColor", typeof(int)));
                // DxpScheme and dockHideSpeed are integers read straight from the main form's
                // fields.
                inventory.Columns.Add(new DataColumn("DxpScheme", typeof(int)));
                inventory.Columns.Add(new DataColumn("dockHideSpeed", typeof(int)));


                // Visual-style and dark-scheme flags, filled from members of LanlaNor.GraphicForm.
                inventory.Columns.Add(new DataColumn("useVisualStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("useVisualStyleBackColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IsDarkScheme", typeof(bool)));


                // MaterialIconScale is a float from MaterialLibraryControl. The primitive-object
                // colours after it are ARGB integers, and the specular power is a float copied
                // as-is.
                inventory.Columns.Add(new DataColumn("MaterialIconScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("PrimitiveObjectColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("PrimitiveObjectAmbientColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("PrimitiveObjectEmissiveColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("PrimitiveObjectSpecularColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("PrimitiveObjectSpecularPower", typeof(float)));

                // SelectedViewport is filled from SelectedPresentTargetIndex, FullScreen from
                // isInFullScreenMode, and ViewPortLayoutStyle from the main form's
                // viewPortLayoutIndex.
                inventory.Columns.Add(new DataColumn("SelectedViewport", typeof(int)));
                inventory.Columns.Add(new DataColumn("FullScreen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ViewPortLayoutStyle", typeof(int)));
                // Each layout style has one integer column per slot, numbered from zero: four
                // slots for Four, three for each Three layout, two for each Two layout and one for
                // One. They are filled by index from the main form's arrays of the same names, so
                // each array needs at least that many entries or the fill throws.
                inventory.Columns.Add(new DataColumn("viewPortLayout_Four0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_Four1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_Four2", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_Four3", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeTop0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeTop1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeTop2", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeBottom2", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeLeft2", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeRight0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeRight1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_ThreeRight2", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_TwoHorizontal1", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_TwoVertical0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewPortLayout_TwoVertical1", typeof(int)));

                inventory.Columns.Add(new DataColumn("viewPortLayout_One0", typeof(int)));

                // One width ratio and one height ratio per layout style, stored as floats. They
                // are read from the main form's matching viewPortWRatio_ and viewPortHRatio_
                // fields.
                inventory.Columns.Add(new DataColumn("viewPortWRatio_Four", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_Four", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_ThreeTop", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_ThreeTop", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_ThreeBottom", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_ThreeBottom", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_ThreeLeft", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_ThreeLeft", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_ThreeRight", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_ThreeRight", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_TwoHorizontal", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_TwoHorizontal", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_TwoVertical", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_TwoVertical", typeof(float)));

                inventory.Columns.Add(new DataColumn("viewPortWRatio_One", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortHRatio_One", typeof(float)));

                // Full-screen flags, filled from the mnuHideToolBarOnFullScreen and
                // mnuHideTitleNMenuOnFullScreen menu items.
                inventory.Columns.Add(new DataColumn("HideBarsOnFullScreen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HideTitleNMenuOnFullScreen", typeof(bool)));

                // Filled from isInMultyWindowDisplay on this window.
                inventory.Columns.Add(new DataColumn("MultyViewPort", typeof(bool)));

                // A second pair of ratios, separate from the per-layout ones, read from the main
                // form's ViewPortWRatio and ViewPortHRatio.
                inventory.Columns.Add(new DataColumn("ViewPortWRatio", typeof(float)));
                inventory.Columns.Add(new DataColumn("ViewPortHRatio", typeof(float)));

                // Directory strings. The fill code substitutes an empty string for a null field,
                // so these two columns always get a value.
                inventory.Columns.Add(new DataColumn("LastAccessedDirectory", typeof(string)));
                inventory.Columns.Add(new DataColumn("LastAccessedUserSettingDirectory", typeof(string)));

                // Window placement: a state code, then the bounds as integers. How the code and
                // the bounds are chosen is explained where they are filled.
                inventory.Columns.Add(new DataColumn("WindowState", typeof(int)));
                inventory.Columns.Add(new DataColumn("WindowWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("WindowHeight", typeof(int)));
                inventory.Columns.Add(new DataColumn("WindowLocationX", typeof(int)));
                inventory.Columns.Add(new DataColumn("WindowLocationY", typeof(int)));

                // Integer size modifiers from the main form, and the help-system height from
                // ToolInstantHelpSystem.menuHeightStatic.
                inventory.Columns.Add(new DataColumn("WidthModifier", typeof(int)));
                inventory.Columns.Add(new DataColumn("HeightModifier", typeof(int)));
                inventory.Columns.Add(new DataColumn("ToolInstantHelpSystemHeight", typeof(int)));

                // From here on, many settings come in groups of four with suffixes 0 to 3, one per
                // entry of presentTargets. The fill code reads each of them by fixed index. These
                // four hold each viewport's eyeViewAngle.
                inventory.Columns.Add(new DataColumn("viewportFOV0", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewportFOV1", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewportFOV2", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewportFOV3", typeof(float)));

                // Each viewport's orthoLength, stored as a float.
                inventory.Columns.Add(new DataColumn("orthoLength0", typeof(float)));
                inventory.Columns.Add(new DataColumn("orthoLength1", typeof(float)));
                inventory.Columns.Add(new DataColumn("orthoLength2", typeof(float)));
                inventory.Columns.Add(new DataColumn("orthoLength3", typeof(float)));

                // Each viewport's viewType, stored as the enum's integer value. The file therefore
                // records the enum's numbering, and renumbering or reordering that enum changes
                // what existing saved numbers mean.
                inventory.Columns.Add(new DataColumn("viewType0", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewType1", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewType2", typeof(int)));
                inventory.Columns.Add(new DataColumn("viewType3", typeof(int)));

                // Each viewport's orthographicView flag.
                inventory.Columns.Add(new DataColumn("orthographicView0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("orthographicView1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("orthographicView2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("orthographicView3", typeof(bool)));

                // GridVisible0 to 3 and ShowGrid0 to 3 are both filled from each viewport's
                // showGrid field, so the two groups always hold equal values in the file.
                inventory.Columns.Add(new DataColumn("GridVisible0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("GridVisible1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("GridVisible2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("GridVisible3", typeof(bool)));

                // Each viewport's isUVView flag.
                inventory.Columns.Add(new DataColumn("isUVView0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("isUVView1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("isUVView2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("isUVView3", typeof(bool)));

                // Per-viewport world-up flags, filled from
                // UseWorldUpAxisInViewportRotation_IndividualViewport rather than from the global
                // menu item.
                inventory.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation3", typeof(bool)));

                // Filled from each viewport's
                // useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime field. The column name and
                // the field name differ; the column name is what the file uses.
                inventory.Columns.Add(new DataColumn("UseWorldSpaceNavigation0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldSpaceNavigation1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldSpaceNavigation2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseWorldSpaceNavigation3", typeof(bool)));

                // Per-viewport ortho-zoom flags. The column names must match the fill code
                // character for character.
                inventory.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming3", typeof(bool)));

                // The per-viewport "both" variant. A single global column with the same base name
                // is added further down.
                inventory.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming3", typeof(bool)));

                // Screen positions of the smart-tips and instant-help panels, taken from their
                // LocationX and LocationY.
                inventory.Columns.Add(new DataColumn("smartTipsSystemX", typeof(int)));
                inventory.Columns.Add(new DataColumn("smartTipsSystemY", typeof(int)));


                inventory.Columns.Add(new DataColumn("toolInstantHelpSystemX", typeof(int)));
                inventory.Columns.Add(new DataColumn("toolInstantHelpSystemY", typeof(int)));


                // Coordinates of two modelDesigner points, VisualToolFloatControlLoaction and
                // StreamLineToolOptionControlPt, each split into X and Y integers.
                inventory.Columns.Add(new DataColumn("VisualToolFloatControlLoactionX", typeof(int)));
                inventory.Columns.Add(new DataColumn("VisualToolFloatControlLoactionY", typeof(int)));

                inventory.Columns.Add(new DataColumn("StreamLineToolOptionControlX", typeof(int)));
                inventory.Columns.Add(new DataColumn("StreamLineToolOptionControlY", typeof(int)));


                // Filled from the main form's toolSearchControl.ToolSearchWindowHeight2.
                inventory.Columns.Add(new DataColumn("ToolSearchWindowHeight", typeof(int)));


                // Subdivision flags and CameraRenderingEnabled, copied from fields of this window.
                inventory.Columns.Add(new DataColumn("SudivisionSmoothingSameAsBaseMesh", typeof(bool)));
                inventory.Columns.Add(new DataColumn("evenEdgeSpacingOnCreaseSubdivision", typeof(bool)));

                inventory.Columns.Add(new DataColumn("CameraRenderingEnabled", typeof(bool)));

                // A flag on the PresentTarget type itself, shared by all viewports, so it has one
                // column rather than four.
                inventory.Columns.Add(new DataColumn("IndividualViewTypeViewSettingsEnabled", typeof(bool)));

                // Filled from AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation.
                inventory.Columns.Add(new DataColumn("IsTrackBallStyleRotation", typeof(bool)));

                // Cursor-transform and zoom-direction flags. The first four come from this
                // window's fields; LeftZoomOut and UpZoomOut come from
                // LanlaNor.AbstractGraphicWindow.
                inventory.Columns.Add(new DataColumn("cursorLeftRightTransforming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cursorLeftRightTransformingInvert", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cursorUpDownTransforming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cursorUpDownTransformingInvert", typeof(bool)));
                inventory.Columns.Add(new DataColumn("LeftZoomOut", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UpZoomOut", typeof(bool)));

                // A selection-pattern flag, then edge and weld thresholds. HardEdgeThresholdAngle
                // is a float, while PolygonExtrusionAutoWeldThreshAngle is an integer.
                inventory.Columns.Add(new DataColumn("canChangeSelectionPattern", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HardEdgeThresholdAngle", typeof(float)));
                // This column always receives a finite number, because the fill code turns NaN or
                // infinity into 0.0f.
                inventory.Columns.Add(new DataColumn("DrawMeshAutoWeldThreshold", typeof(float)));
                inventory.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldThreshAngle", typeof(int)));
                inventory.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldSnapEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("PolygonExtrusionUseMoveStepValueInPushPull", typeof(bool)));

                // Mouse-wheel speed from AbstractGraphicWindow and crease weight from
                // BaseCharacterHolder, both stored as floats.
                inventory.Columns.Add(new DataColumn("MouseWheelSpeed", typeof(float)));
                inventory.Columns.Add(new DataColumn("AutoSubDCreaseWeight", typeof(float)));

                // Integer tool and auto-save settings read from ModelDesigner, plus the
                // AutoSaveEnabled flag. ExtrudeThreshold is filled from
                // MinMouseMoveExtrusionThresholdSet.
                inventory.Columns.Add(new DataColumn("ExtrudeThreshold", typeof(int)));
                inventory.Columns.Add(new DataColumn("streamLineSelectionRotationSpeed", typeof(int)));
                inventory.Columns.Add(new DataColumn("startupSubdivisionLevel", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaxSubdPolyNumber", typeof(int)));
                inventory.Columns.Add(new DataColumn("SubdivisionIncreaseCapLevel", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeDoubleLoopSlideConstraintStyle", typeof(int)));
                inventory.Columns.Add(new DataColumn("AutoSaveTimeInterval", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaxNumAutoSaveFiles", typeof(int)));
                inventory.Columns.Add(new DataColumn("AutoSaveEnabled", typeof(bool)));

                // Two float thresholds, SelectSimilarThreshold and SelectSimilarThresholdNormal,
                // from ModelDesigner.
                inventory.Columns.Add(new DataColumn("SelectSimilarThreshold", typeof(float)));
                inventory.Columns.Add(new DataColumn("SelectSimilarThresholdNormal", typeof(float)));

                // Float speeds, weights and timings. The three speeds come from
                // AbstractGraphicWindow; the relax weights and StreamLine timings come from
                // ModelDesigner.
                inventory.Columns.Add(new DataColumn("fineTransformNavigateSpeed", typeof(float)));
                inventory.Columns.Add(new DataColumn("tweakSpeed", typeof(float)));
                inventory.Columns.Add(new DataColumn("fineNavigateSpeed", typeof(float)));
                inventory.Columns.Add(new DataColumn("RelaxDefaultWeight", typeof(float)));
                inventory.Columns.Add(new DataColumn("RelaxLoopDefaultWeight", typeof(float)));
                inventory.Columns.Add(new DataColumn("StreamLineDelayEventTiming", typeof(float)));
                inventory.Columns.Add(new DataColumn("StreamLineClickEventTiming", typeof(float)));
                inventory.Columns.Add(new DataColumn("StreamLineMBEventTiming", typeof(float)));


                // Four mouse-button switch flags from ModelDesigner.
                inventory.Columns.Add(new DataColumn("SwitchMarqueeSelectThroughFromMMBToLMB", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SwitchPaintSelectFromMMBToLMB", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SwitchSimilarFacingSelectFromMMBToLMB", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SwitchObjectCycleSelectionFromMMBToLMB", typeof(bool)));

                // Two MatCap assignment flags from ModelDesigner.
                inventory.Columns.Add(new DataColumn("MatCapAssignmentUndoRedoEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MatCapDragDropAssignmentWorksOnlyOnSelectedObjects", typeof(bool)));

                // Mixed flags. Some are read from ModelDesigner, others from the modelDesigner
                // instance, LanlaNor.Character or workPlane, as the fill code shows one by one.
                inventory.Columns.Add(new DataColumn("UseSplineDirectionStripStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RevertToDefaultRadialMenuInEmptySpace", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EdgeColorSwitched", typeof(bool)));
                inventory.Columns.Add(new DataColumn("isRenderingBackFaceInBlack", typeof(bool)));
                inventory.Columns.Add(new DataColumn("WorkPlaneVisible", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ApplyDefaultTexture", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RetopoModeEnabled", typeof(bool)));
                // The column names spell Natrualize, while the modelDesigner properties that fill
                // them spell Naturalize. Only the column spelling appears in the file.
                inventory.Columns.Add(new DataColumn("AutoNatrualizeOnSplinePointTransforming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoNatrualizeWholeOnSplinePointTransforming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSubdCreaseEnabled", typeof(bool)));

                inventory.Columns.Add(new DataColumn("SetOrganicFlagOnNewPrimitive", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeepTrianglesInHoleCapping", typeof(bool)));

                inventory.Columns.Add(new DataColumn("EdgeChamferOption1Enabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EdgeChamferOption2Enabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("BooleanFullConnectionLines", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SortObjectRenderOrderEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ManipulatorVisibleToggleDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UpdateMirrorInstancesInRealTime", typeof(bool)));

                // States of the four checkboxes on the main form's modellingControlBottomBar.
                inventory.Columns.Add(new DataColumn("cbxMoveChecked", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cbxRotateChecked", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cbxScaleChecked", typeof(bool)));
                inventory.Columns.Add(new DataColumn("cbxUMChecked", typeof(bool)));
                inventory.Columns.Add(new DataColumn("TemporarySubdivisionEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoNaturalizeOnSelectedAdjSplinePointTransforming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoDepthInSplineCreation", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSetNewSplinePointSpaceInfo", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SynchronizeUVSelectionAndPolygonSelection", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSetSceneScaleEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IgnoreWiredPolygonOnSelection", typeof(bool)));

                // Occluded-selection and pose-offset flags from modelDesigner.
                inventory.Columns.Add(new DataColumn("OccludedSelectionEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ObjectPoseOffsetEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OccludedSelectionEnabled_Object", typeof(bool)));


                // allowNGonLoopCut is filled from the mnuAllowLoopSlideInMixedNPolygons menu item,
                // not from a member of the same name. The others here come from modelDesigner.
                inventory.Columns.Add(new DataColumn("ProportionalSubobjectSlide", typeof(bool)));
                inventory.Columns.Add(new DataColumn("allowNGonLoopCut", typeof(bool)));
                inventory.Columns.Add(new DataColumn("allowZeroExtrusion", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EvenBrushWeight", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EdgeLoopStopAtPoles", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EqualChamferAmount", typeof(bool)));

                inventory.Columns.Add(new DataColumn("IsLassoDefaultSelectionStyle", typeof(bool)));

                // The column UsingSavedManualTranform is filled from the modelDesigner property
                // spelled UsingSavedManualTransform.
                inventory.Columns.Add(new DataColumn("LoadViewportLayoutFromFile", typeof(bool)));
                inventory.Columns.Add(new DataColumn("LoadLightSettingsFromFile", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UsingSavedManualTranform", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ClearViewportLayoutOnNewScene", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ClearClipboardOnShutDown", typeof(bool)));

                // Scene-explorer and manipulation-window flags from modelDesigner. Column and
                // property share the same spelling here.
                inventory.Columns.Add(new DataColumn("KeepSceneHierarchyInSceneExplorer", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeepSteppingsInfoInManipulationWindwo", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeepObjectListInSceneExplorer", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeepRetopoInSceneExplorer", typeof(bool)));

                // An integer style from modelDesigner, then two flags taken from UI controls: a
                // menu item, and the rdbShoulderStyle radio button inside the edge-extrude
                // control.
                inventory.Columns.Add(new DataColumn("PolygonCursorControlExtrusionOrientStyle", typeof(int)));
                inventory.Columns.Add(new DataColumn("EnsureSteppingHappeningInExtrusion", typeof(bool)));
                inventory.Columns.Add(new DataColumn("EdgeShoulderStyleExtrusion", typeof(bool)));

                // Selection-stack and undo-view flags from main-form menu items.
                inventory.Columns.Add(new DataColumn("KeepSuobjectSelectionsInSeperateStack", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeepObjectSelectionsInSeperateStack", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ViewInfoEnabledOnUndoRedo", typeof(bool)));

                inventory.Columns.Add(new DataColumn("MeshHierarchyModeUIHidden", typeof(bool)));

                // Object rotation and scaling options. All are read from main-form menu items'
                // Checked state, even where the column lacks the mnu prefix.
                inventory.Columns.Add(new DataColumn("mnuMaintainObjectPositionOnRotation", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuObjectSpaceRotation", typeof(bool)));

                inventory.Columns.Add(new DataColumn("MaintainObjectPositionOnScaling", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MaintainObjectScaleOnScaling", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ManipulatorSpaceObjectScalingDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuObjectSteppingScaleIterate", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuObjectSteppingScaleRelative", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuObjectSteppingScaleIncremental", typeof(bool)));

                inventory.Columns.Add(new DataColumn("GroupPivotGoesWithObjects", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SubobjectSelectionCenterIsBoundingCenter", typeof(bool)));


                // Flags from ModelDesigner for hotkey toggling, loop collapse, right-button
                // cancel, snapping and auto-save loading.
                inventory.Columns.Add(new DataColumn("AllowSuobjectTypeHotkeyToggleBetweenPreviousType", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AllowSuobjectTypeHotkeyToggleBetweenObjectType", typeof(bool)));

                inventory.Columns.Add(new DataColumn("AllowEdgeLoopRingCollapseOnHighlightedEdge", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RMBActionCancelEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DisableSnappingBySpace", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSaveLoad", typeof(bool)));

                // Import, export and selection flags from ModelDesigner. The exception is
                // AllowBridgeHolesWithDifferentEdgeNumber, which is read from the modelDesigner
                // instance.
                inventory.Columns.Add(new DataColumn("LoadSceneWarningMsgDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OptimizePolygonsWithOverlapFacesOnExporting", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowFormatOptionsOnImportExport", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSelectUnhiddenObjects", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OcclusionSelectionSnappingIncludeRetopoReferenceObjects", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SurfaceAlignIsDefaultCircularize", typeof(bool)));

                inventory.Columns.Add(new DataColumn("DoubleLMBClickEdgeForHoleSelection", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MultiSelectionDisabledOnModeChanged", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MultiSelectionTurnedOffOnModeChanged", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AllowBridgeHolesWithDifferentEdgeNumber", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoSelectLoopcutEdges", typeof(bool)));

                // RetopoZOffset is a float from LanlaNor.Character; the flags after it come from
                // modelDesigner.
                inventory.Columns.Add(new DataColumn("RetopoZOffset", typeof(float)));
                inventory.Columns.Add(new DataColumn("AdvanceLookAtPointOnZoomingInOrthographicView", typeof(bool)));
                // The global column. The per-viewport versions are the four columns with suffixes
                // 0 to 3 declared earlier.
                inventory.Columns.Add(new DataColumn("MaintainBothCameraFocusPositionOnOrhtoViewZooming", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseVertexNormalForRetopSnappingOnTransform", typeof(bool)));

                // Multisample type and quality as integers, from LanlaNor.AbstractGraphicWindow.
                inventory.Columns.Add(new DataColumn("MultisampleType", typeof(int)));
                inventory.Columns.Add(new DataColumn("MultisampleQuality", typeof(int)));

                // Five unit flags, then four scale factors; the generic unit has no scale.
                // useCMUnit and useMMUnit are filled from useCentimeterUnit and useMillimeterUnit.
                inventory.Columns.Add(new DataColumn("useGenericUnit", typeof(bool)));
                inventory.Columns.Add(new DataColumn("useMeterUnit", typeof(bool)));
                inventory.Columns.Add(new DataColumn("useInchUnit", typeof(bool)));
                inventory.Columns.Add(new DataColumn("useCMUnit", typeof(bool)));
                inventory.Columns.Add(new DataColumn("useMMUnit", typeof(bool)));

                inventory.Columns.Add(new DataColumn("meterUnitScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("inchUnitScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("mmUnitScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("cmUnitScale", typeof(float)));

                // Decimal places from My3DUtil, followed by edge-display and sharp-edge menu
                // flags.
                inventory.Columns.Add(new DataColumn("DefaultPresentDecimalPlaces", typeof(int)));
                inventory.Columns.Add(new DataColumn("ShowEdgesOnUnselected", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowEdgesOnFrozen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HideEdgeVertexOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuExceptHardEdgeHidingOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSharplEdgesOffOnSubdMesh", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewObject", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewOrganicObject", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSharpEdgesOnOpenMergeImport", typeof(bool)));

                // Spline-tangent display and snapping-orientation menu flags.
                inventory.Columns.Add(new DataColumn("mnuShowSplineTangents", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuUseObjectOrientationInSuobjectSnapping", typeof(bool)));

                // Filled from this window's HideImagePlaneUIInPlaneTool.
                inventory.Columns.Add(new DataColumn("HideImagePlaneUIInPlaneTool", typeof(bool)));

                // Two flags copied from this window's fields of the same names.
                inventory.Columns.Add(new DataColumn("AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible", typeof(bool)));
                inventory.Columns.Add(new DataColumn("LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled", typeof(bool)));

                // ReplaceMainMenuWithMenuStrip is read from GraphicForm; the two save flags come
                // from this window.
                inventory.Columns.Add(new DataColumn("ReplaceMainMenuWithMenuStrip", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SaveFileSnapShotFileEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SaveBGImageWithFile", typeof(bool)));

                inventory.Columns.Add(new DataColumn("DrawMeshToolHelpTextVisible", typeof(bool)));

                // The crease-group sort flag and type come from EdgeSubdCreaseGroupItemControl.
                // UseWorkplaneAsInputSpace is read through
                // modelDesigner.mainForm.transformListControl, and SnapToFrozenObjectEnabled from
                // CharacterHolder.
                inventory.Columns.Add(new DataColumn("SubdEdgeCreaseGroupSortAscend", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SubdEdgeCreaseGroupType", typeof(int)));
                inventory.Columns.Add(new DataColumn("UseWorkplaneAsInputSpace", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToFrozenObjectEnabled", typeof(bool)));


                // HUD-related menu flags.
                inventory.Columns.Add(new DataColumn("mnuFPS", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowSubdLevel", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowIsolateOperationStatus", typeof(bool)));

                // Per-viewport display flags, four columns each. ShowMesh0 to 3 take
                // showMeshSelected; the other groups take the viewport field whose name matches
                // the column.
                inventory.Columns.Add(new DataColumn("ShowMesh0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMesh1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMesh2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMesh3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowMeshUnselected0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMeshUnselected1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMeshUnselected2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowMeshUnselected3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowEdges0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowEdges1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowEdges2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowEdges3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowVertices0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowVertices1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowVertices2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowVertices3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowPolygons0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowPolygons1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowPolygons2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowPolygons3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowBoundingBox0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowBoundingBox1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowBoundingBox2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowBoundingBox3", typeof(bool)));

                inventory.Columns.Add(new DataColumn("ShowGrid0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowGrid1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowGrid2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowGrid3", typeof(bool)));

                // Each viewport's aoEnabledBase flag.
                inventory.Columns.Add(new DataColumn("aoEnabledBase0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("aoEnabledBase1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("aoEnabledBase2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("aoEnabledBase3", typeof(bool)));

                // Instant-help and StreamLine engine settings. StreamEngineModeIndex is an integer
                // returned by GetStreamLineEngineModeIndex on the main form, not a stored field.
                inventory.Columns.Add(new DataColumn("ShowInstantHelp", typeof(bool)));

                inventory.Columns.Add(new DataColumn("StreamLineEngineEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("StreamEngineModeIndex", typeof(int)));
                inventory.Columns.Add(new DataColumn("StreamEngineTweakMultiSelection", typeof(bool)));
                inventory.Columns.Add(new DataColumn("StreamEngineTweakPointPick", typeof(bool)));

                // Integers returned by GetSmartTipsOptionIndex and GetShortcutSymmetryAxis on the
                // main form.
                inventory.Columns.Add(new DataColumn("SmartTipsOptionIndex", typeof(int)));
                inventory.Columns.Add(new DataColumn("SymmetryAxisIndex", typeof(int)));

                // SurfaceSoftSelectionStyle is a bool column filled from the main form's
                // modellingSoftSelectionControl.
                inventory.Columns.Add(new DataColumn("RealtimeSelectionEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SurfaceSoftSelectionStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AutoRestoreLastSubobjectSelection", typeof(bool)));
                // Column and modelDesigner property share this spelling.
                inventory.Columns.Add(new DataColumn("ThreeDCoatAppLingkEnabled", typeof(bool)));

                // Highlight colours as ARGB integers, from LanlaNor.AbstractGraphicWindow.
                inventory.Columns.Add(new DataColumn("modelHighlightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("modelHighlightColor2", typeof(int)));



                // Grid, floor and workplane colours are assigned without ToArgb, so each source
                // member must already hold a value the int column accepts. The alpha values sit
                // beside them; the floor and workplane alphas are read from Floor rather than
                // AbstractGraphicWindow.
                inventory.Columns.Add(new DataColumn("GridColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("GridColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("GridColor3", typeof(int)));
                inventory.Columns.Add(new DataColumn("ViewGridAlpha", typeof(int)));

                inventory.Columns.Add(new DataColumn("FloorColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorColor3", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorGridAlpha", typeof(int)));

                inventory.Columns.Add(new DataColumn("WorkplaneColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("WorkplaneColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("WorkplaneColor3", typeof(int)));
                inventory.Columns.Add(new DataColumn("WorkplaneGridAlpha", typeof(int)));

                // Radial-menu colours as ARGB integers and the item opacity as a float, all from
                // RadialMenuUnit.RadialMenuItem.
                inventory.Columns.Add(new DataColumn("RadialMenuBackColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuBackColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuForeColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuForeColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuItemOpacity", typeof(float)));

                // Smart-tips colours as ARGB integers, from SmartTipsSystem.
                inventory.Columns.Add(new DataColumn("SmartTipsBackColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("SmartTipsBackColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("SmartTipsTextColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("SmartTipsBackColorHighlight", typeof(int)));
                inventory.Columns.Add(new DataColumn("SmartTipsTextColorHighlight", typeof(int)));

                // Manipulator colours from BaseGismo. The eight colours go through ToArgb; the
                // three alpha columns take BaseGismo's separate alpha values directly.
                inventory.Columns.Add(new DataColumn("XColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("YColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("ZColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("PivotColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("HighlightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("RotationOuterCircleColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("RotationSphereColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("RotationAreaColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("HighlightColorAlpha", typeof(int)));
                inventory.Columns.Add(new DataColumn("RotationSphereColorAlpha", typeof(int)));
                inventory.Columns.Add(new DataColumn("RotationAreaColorAlpha", typeof(int)));

                // Threading, orthographic-rotation and stylus flags from
                // LanlaNor.AbstractGraphicWindow. Columns and members share their spelling.
                inventory.Columns.Add(new DataColumn("MultiThreadingDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DirectionalOrthgraphicViewRotationLocked", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IngoreDirectionalOrthgraphicViewRotationLockedInSnapView", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseStylusPressure", typeof(bool)));

                // Model vertex, selection, soft-selection and back-face colours, stored as ARGB
                // integers from this window's fields.
                inventory.Columns.Add(new DataColumn("modelVertexColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("modelSelectionColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("modelSoftColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("modelSoftColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("modelBackFaceColor", typeof(int)));


                // Edge colours from ModelDesigner. The EdgeNormal and UV seam entries are stored
                // without ToArgb; the crease, open, hard and creation colours go through ToArgb.
                inventory.Columns.Add(new DataColumn("EdgeNormalColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeNormalColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeNormalColorInactive", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeNormalColor1Instance", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeNormalColor2Instance", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeNormalColorInactiveInstance", typeof(int)));
                inventory.Columns.Add(new DataColumn("EdgeUVSeamColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("CreaseEdgeThickColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("CreaseEdgeThinColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("OpenEdgeColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("HardEdgeColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("HardEdgeColor2", typeof(int)));
                inventory.Columns.Add(new DataColumn("CreationEdgeColor", typeof(int)));

                // The guide-line colour from ModelDesigner and the curve colours from
                // LanlaNor.Curve, all assigned without conversion.
                inventory.Columns.Add(new DataColumn("GuidLineColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveLineColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveLineHighLightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurvePointColorActive", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurvePointColorInactive", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurvePointColorSelected", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveTangentColorY", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveTangentColorXZ", typeof(int)));


                // Two clip-plane scales shared through PresentTarget. After them, each viewport
                // has a flag and a near and far position, laid out one viewport at a time from 0
                // to 3.
                inventory.Columns.Add(new DataColumn("NearPlaneScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("FarPlaneScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("usingUserClippingPlanes0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("userNearViewPlanePos0", typeof(float)));
                inventory.Columns.Add(new DataColumn("userFarViewPlanePos0", typeof(float)));
                inventory.Columns.Add(new DataColumn("usingUserClippingPlanes1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("userNearViewPlanePos1", typeof(float)));
                inventory.Columns.Add(new DataColumn("userFarViewPlanePos1", typeof(float)));
                inventory.Columns.Add(new DataColumn("usingUserClippingPlanes2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("userNearViewPlanePos2", typeof(float)));
                inventory.Columns.Add(new DataColumn("userFarViewPlanePos2", typeof(float)));
                inventory.Columns.Add(new DataColumn("usingUserClippingPlanes3", typeof(bool)));
                inventory.Columns.Add(new DataColumn("userNearViewPlanePos3", typeof(float)));
                inventory.Columns.Add(new DataColumn("userFarViewPlanePos3", typeof(float)));
                // Each viewport's auto far-clip flag.
                inventory.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects3", typeof(bool)));

                // Vertex and spline point sizes as integers. vertexSize takes vertexSizeSet, and
                // the spline sizes take LanlaNor.Curve's SplineVertexSizeSet and
                // SplineTangentSizeSet.
                inventory.Columns.Add(new DataColumn("vertexSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("SplineVertexSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("SplineTangentSize", typeof(int)));

                // Edge widths as integers, from this window's fields.
                inventory.Columns.Add(new DataColumn("edgeWidthSelectedMesh", typeof(int)));
                inventory.Columns.Add(new DataColumn("edgeWidthUnselectedMesh", typeof(int)));
                inventory.Columns.Add(new DataColumn("edgeWidthOneMinEdgeNumber", typeof(int)));
                inventory.Columns.Add(new DataColumn("highlightEdgeWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("highlightHardOpenEdgeWidth", typeof(int)));

                // Curve widths come from LanlaNor.Curve, snapshot and mask sizes from this window,
                // and cube-map resolution from LanlaNor.Character.
                inventory.Columns.Add(new DataColumn("CurveSelectionWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("CurveUnselectionWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("FileSnapShotSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("CubeMapResolution", typeof(int)));
                inventory.Columns.Add(new DataColumn("DrawMeshMaskSize", typeof(int)));

                // Grid spacing: interval sizes are floats and counts are integers. The
                // orthographic values come from this window; the floor and workplane values come
                // from Floor.
                inventory.Columns.Add(new DataColumn("orthgraphicGridInterval", typeof(float)));
                inventory.Columns.Add(new DataColumn("orthgraphicGridNumIntervals", typeof(int)));
                inventory.Columns.Add(new DataColumn("OrthgraphicGridMinScrnInterval", typeof(int)));
                inventory.Columns.Add(new DataColumn("OrthgraphicGridIntervalAutoShrinkDisabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("floorGridInterval", typeof(float)));
                inventory.Columns.Add(new DataColumn("NumIntervalsPerMajorStride", typeof(int)));
                inventory.Columns.Add(new DataColumn("NumMajorStride", typeof(int)));
                inventory.Columns.Add(new DataColumn("GridIntervalWorkplane", typeof(float)));
                inventory.Columns.Add(new DataColumn("NumIntervalsPerMajorStrideWorkplane", typeof(int)));
                inventory.Columns.Add(new DataColumn("NumMajorStrideWorkplane", typeof(int)));
                // Gizmo scale and sizes from BaseGismo. ManipulatorSize and ManipulatorSizeDefault
                // take the ...Set members.
                inventory.Columns.Add(new DataColumn("RotationGizmoScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("ManipulatorSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("ManipulatorSizeDefault", typeof(int)));
                inventory.Columns.Add(new DataColumn("PivotManipulatorSize", typeof(int)));

                // Pivot and highlight menu flags.
                inventory.Columns.Add(new DataColumn("mnuPivotTransformVisibleInSelectionMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuPivotTransformHiddenAllTime", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuObjectHighlightEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSubobjectHighlightEnabled", typeof(bool)));

                // HeadLightOn comes from this window. The stepping values come from the main
                // form's modellingControlBottomBar.
                inventory.Columns.Add(new DataColumn("HeadLightOn", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SteppingEnabledOnCtrlDown", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UsingGridIntervalForStepping", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MoveStepValueSet", typeof(float)));
                // AngleSnapValueSet is the only string column among the step values; the move step
                // and both scale steps are floats.
                inventory.Columns.Add(new DataColumn("AngleSnapValueSet", typeof(string)));
                inventory.Columns.Add(new DataColumn("ScaleStepValueSet", typeof(float)));
                inventory.Columns.Add(new DataColumn("ScaleStepValueSetMaya", typeof(float)));
                // The snapping master flag from the bottom bar, then one flag per snap target from
                // the mnuSnapping menu items.
                inventory.Columns.Add(new DataColumn("SnappingEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToVertex", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToEdgeMidPoint", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToEdge", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToFace", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToPolyCenter", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToSpline", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToPlane", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToGridPoint", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToGridLine", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToObject", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SnapToMesh", typeof(bool)));

                // RadialMenuStyle is an integer code chosen from a menu check; the flags that the
                // fill code sets come from radial-menu menu items.
                inventory.Columns.Add(new DataColumn("RadialMenuStyle", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuShowHotKeys", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialMenuShowHotKeysFlag", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialMenuEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialMenuRightClickToStay", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialShownInScrCenter", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialConstrainOnCursorPos", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RadialMenuDefaultPos", typeof(bool)));


                // The key-state and last-command colours go in from the window's clrKeyStates and
                // clrLastExecutedCommand without conversion; HUDColor goes through ToArgb. The
                // first column name differs in letter case from its source field.
                inventory.Columns.Add(new DataColumn("clrKeysTates", typeof(int)));
                inventory.Columns.Add(new DataColumn("clrLastExecutedCommand", typeof(int)));
                inventory.Columns.Add(new DataColumn("HUDColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("ShowLastExecutedCommand", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HUDHorizontalStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowHUD", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowSceneInfo", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowActivatedToolCueInfo", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowManipulationData", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowObjectScale", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowViewSize", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowManipulatorState", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowSteppingState", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowSnappingState", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowStreamLineToolHotkeyPrompt", typeof(bool)));

                // Grid-size and transform-value display settings. The display colour is assigned
                // without ToArgb.
                inventory.Columns.Add(new DataColumn("ShowGridSize", typeof(bool)));
                inventory.Columns.Add(new DataColumn("transformationValueDisplayEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("transformationValueDisplayAtCursorPt", typeof(bool)));
                inventory.Columns.Add(new DataColumn("transformationValueDisplayColor", typeof(int)));

                // Edge and pivot display flags, mostly read from modelDesigner.
                inventory.Columns.Add(new DataColumn("ManipulatorGoesWithSelectionInManualMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowCreaseEdgeColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowUVSeamEdgeColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowSubdEdges", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowCreaseEdgeColorOnUnsubdOrganicMesh", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowOpenEdgeColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowHardEdgeColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowHardEdgeColor2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowHardEdgeColorOnUnSelected", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HideEdgesInObjectMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RenderEdgesWithSpecifiedColorInObjectMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowGuidLines", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RenderImagePlaneWithSpecialOptions", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowObjectPivotInObjectMeshMode", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ShowObjectPivotInSubobjectMode", typeof(bool)));
                // Two scene background colours as ARGB integers.
                inventory.Columns.Add(new DataColumn("sceneWindowBackColor1", typeof(int)));
                inventory.Columns.Add(new DataColumn("sceneWindowBackColor2", typeof(int)));

                // Volume scale and global ambient colour.
                inventory.Columns.Add(new DataColumn("VolumeScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("GlobalAmbientColor", typeof(int)));

                // Columns for three lights: an enabled flag and three ARGB colours each, filled
                // from lights[0] to lights[2].
                inventory.Columns.Add(new DataColumn("FirstLightEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FirstLightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("FirstLightColorAmbient", typeof(int)));
                inventory.Columns.Add(new DataColumn("FirstLightColorSpecular", typeof(int)));

                inventory.Columns.Add(new DataColumn("SecondLightEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SecondLightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("SecondLightColorAmbient", typeof(int)));
                inventory.Columns.Add(new DataColumn("SecondLightColorSpecular", typeof(int)));

                inventory.Columns.Add(new DataColumn("ThirdLightEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ThirdLightColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("ThirdLightColorAmbient", typeof(int)));
                inventory.Columns.Add(new DataColumn("ThirdLightColorSpecular", typeof(int)));

                // Directions of the three lights, one float column per component.
                inventory.Columns.Add(new DataColumn("FirstLightDirX", typeof(float)));
                inventory.Columns.Add(new DataColumn("FirstLightDirY", typeof(float)));
                inventory.Columns.Add(new DataColumn("FirstLightDirZ", typeof(float)));
                inventory.Columns.Add(new DataColumn("SecondLightDirX", typeof(float)));
                inventory.Columns.Add(new DataColumn("SecondLightDirY", typeof(float)));
                inventory.Columns.Add(new DataColumn("SecondLightDirZ", typeof(float)));
                inventory.Columns.Add(new DataColumn("ThirdLightDirX", typeof(float)));
                inventory.Columns.Add(new DataColumn("ThirdLightDirY", typeof(float)));
                inventory.Columns.Add(new DataColumn("ThirdLightDirZ", typeof(float)));

                // NumPresentTargets records presentTargets.Count at save time; NumLights is always
                // written as 3.
                inventory.Columns.Add(new DataColumn("NumPresentTargets", typeof(int)));
                inventory.Columns.Add(new DataColumn("NumLights", typeof(int)));
                // Thirty-six float columns: four viewports times three lights times three
                // components. The suffix gives the viewport index and then the light index, so
                // Diry12 is the Y component for viewport 1, light 2. X is upper case while y and z
                // are lower case, and the fill code matches that exactly.
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX00", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry00", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz00", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX01", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry01", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz01", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX02", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry02", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz02", typeof(float)));

                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX10", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry10", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz10", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX11", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry11", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz11", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX12", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry12", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz12", typeof(float)));

                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX20", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry20", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz20", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX21", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry21", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz21", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX22", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry22", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz22", typeof(float)));

                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX30", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry30", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz30", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX31", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry31", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz31", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirX32", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDiry32", typeof(float)));
                inventory.Columns.Add(new DataColumn("LightViewportAttachDirz32", typeof(float)));

                // Floor display and texture settings from the floor instance. The IDs, alpha and
                // tile count are integers.
                inventory.Columns.Add(new DataColumn("FloorVisible", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FloorTxCharacterID", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorTxMeshID", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorTxHasAlpha", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FloorAlpha", typeof(int)));
                inventory.Columns.Add(new DataColumn("FloorNormallMaping", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FloorTile", typeof(int)));

                // UV-wrapping colours as ARGB integers from BaseCharacterHolder, with the opacity
                // as an integer and ShowPolyColor as a flag.
                inventory.Columns.Add(new DataColumn("UVWrapingLineColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingSeamColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingPolyColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingPolyColorOpacityStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingShowPolyColor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UVWrapingBgColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingSelectionColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingSoftSelectionColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingUnselectionColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingGridColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingTileGridColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingTileGridColorNormalStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingPeltControlColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionColorStatic", typeof(int)));
                inventory.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionShrunkColorStatic", typeof(int)));
                // The fill code always writes false into both of these, whatever the current view
                // state.
                inventory.Columns.Add(new DataColumn("InterestPointViewTumbling", typeof(bool)));
                inventory.Columns.Add(new DataColumn("AlwaysUseCameraFocusPointForRotation", typeof(bool)));

                // View-rotate pivot options, stored as the integer values of their enums.
                inventory.Columns.Add(new DataColumn("ViewRotatePivotStyleWithSelection", typeof(int)));
                inventory.Columns.Add(new DataColumn("ViewRotatePivotStyleNoSelection", typeof(int)));
                // Core count and undo limit; MaxNumUndos is filled from undoLevels.
                inventory.Columns.Add(new DataColumn("NumCores", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaxNumUndos", typeof(int)));

                // The integer value of designMode.
                inventory.Columns.Add(new DataColumn("DesignModeIndex", typeof(int)));

                // The sound recording device name, which is never null in the file, and the format
                // index, both from WaveDeviceAndFormatSepupForm.
                inventory.Columns.Add(new DataColumn("SoundRecordingDeviceName", typeof(string)));
                inventory.Columns.Add(new DataColumn("SoundRecordingWaveFormat", typeof(int)));


                // Square-marquee behaviour flags from SquareVertexSelection.
                inventory.Columns.Add(new DataColumn("SquareMarqueeDefaultBehaviour", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SquareMarqueeLeftToRightWindow", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SquareMarqueeRightToLeftWindow", typeof(bool)));


                // Vertex-removal flags: one from RemovePolygonOptions and three from
                // RemoveEdgeOptions.
                inventory.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnPolygonDelete", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnEdgeDelete", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RemoveClosedSingleLineVerticesOnEdgeDelete", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RemoveOpenSingleLineVerticesOnEdgeDelete", typeof(bool)));

                // Filter-flag groups copied element by element from modelDesigner's arrays: six
                // orientation flags, six position flags, four individual-shading flags, six
                // object-mode flags and three shading flags. Each array must hold at least that
                // many entries, or the fill throws.
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags3", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags4", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags5", typeof(bool)));

                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags3", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags4", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags5", typeof(bool)));

                inventory.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags3", typeof(bool)));


                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags2", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags3", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags4", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleObjectModeFilterFlags5", typeof(bool)));

                inventory.Columns.Add(new DataColumn("CycleShadingFilterFlags0", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleShadingFilterFlags1", typeof(bool)));
                inventory.Columns.Add(new DataColumn("CycleShadingFilterFlags2", typeof(bool)));


                // Dock-panel caption settings. The font family, style and size are filled only
                // when the caption font does not follow the GUI scale and a custom font is set. In
                // any other case they stay DBNull and are left out of the row's XML.
                inventory.Columns.Add(new DataColumn("HiddenDockPanelIDs", typeof(string)));
                inventory.Columns.Add(new DataColumn("DockPanelCaptionFontUsingGUIScale", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DockPanelCaptionFontFamilyName", typeof(string)));
                inventory.Columns.Add(new DataColumn("DockPanelCaptionFontStyle", typeof(int)));
                inventory.Columns.Add(new DataColumn("DockPanelCaptionFontSize", typeof(float)));
                // Filled only when the main form's AutoHideButtonColor is not null.
                inventory.Columns.Add(new DataColumn("AutoHideButtonColor", typeof(int)));

                // Viewport gadget and button menu flags.
                inventory.Columns.Add(new DataColumn("mnuShowViewportCornerGadgets", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowViewportButtons", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowViewportHotToolButtons", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowViewportCameraInfo", typeof(bool)));

                // Corner gadget positions and the per-button navigate types, all from
                // viewCornerGadgetManager. The navigate types are enum values stored as integers.
                inventory.Columns.Add(new DataColumn("ViewCornerGadget1Position", typeof(int)));
                inventory.Columns.Add(new DataColumn("ViewCornerGadget2Position", typeof(int)));
                inventory.Columns.Add(new DataColumn("ViewCornerGadget3Position", typeof(int)));
                inventory.Columns.Add(new DataColumn("ViewCornerGadget4Position", typeof(int)));

                inventory.Columns.Add(new DataColumn("LMBViewNavigateType", typeof(int)));
                inventory.Columns.Add(new DataColumn("MMBViewNavigateType", typeof(int)));
                inventory.Columns.Add(new DataColumn("RMBViewNavigateType", typeof(int)));

                // Font and UI scales as floats, from RadialMenuUnit, SmartTipsSystem, this window
                // and My3DUtil.
                inventory.Columns.Add(new DataColumn("RadialMenuFontScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("SmartTipsSystemFontScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("ViewPortFontScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("viewPortBtnScale", typeof(float)));

                inventory.Columns.Add(new DataColumn("OverallScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("TextFontScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("ToolbarScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("menuItemScaleSet", typeof(float)));
                inventory.Columns.Add(new DataColumn("treeViewItemScaleSet", typeof(float)));
                inventory.Columns.Add(new DataColumn("tooltipScaleSet", typeof(float)));
                inventory.Columns.Add(new DataColumn("HiddenDockPanelCaptionScale", typeof(float)));

                // Radial-menu font family, style as an integer, size, item gap and overall scale.
                inventory.Columns.Add(new DataColumn("RadialMenuFontFamilyName", typeof(string)));
                inventory.Columns.Add(new DataColumn("RadialMenuFontStyle", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuFontSize", typeof(float)));
                inventory.Columns.Add(new DataColumn("RadialMenuItemGap", typeof(int)));
                inventory.Columns.Add(new DataColumn("RadialMenuScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("SmartTipsScale", typeof(float)));
                // Filled from the tooltip controller's AutoPopDelay.
                inventory.Columns.Add(new DataColumn("TooltipElapseTime", typeof(int)));
                // The location of ExtrusionPreviewForm, split into X and Y.
                inventory.Columns.Add(new DataColumn("ExtrusionPreviewFormX", typeof(int)));
                inventory.Columns.Add(new DataColumn("ExtrusionPreviewFormY", typeof(int)));
                // Filled from this window's viewSpinCircleVisible.
                inventory.Columns.Add(new DataColumn("viewSpinCircleVisible", typeof(bool)));


                // Both filled through menu items reached by way of modelDesigner.mainForm.
                inventory.Columns.Add(new DataColumn("HideManipulatorOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideSplineOnPreview", typeof(bool)));

                // View and tool flags from AbstractGraphicWindow, BaseGismo, UserToolWindowControl
                // and this window.
                inventory.Columns.Add(new DataColumn("zoomAtCursor", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MoveGizmoToScreenCenterIsOffSight", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ToolTipEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("LoadDefaultSettingsOnStart", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UserToolWindowCustomizeEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("WindowDockingDisabled", typeof(bool)));
                // Column and field share this spelling.
                inventory.Columns.Add(new DataColumn("MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime", typeof(bool)));

                // Filled from this window's field of the same name.
                inventory.Columns.Add(new DataColumn("ViewportVewTypeLablesVisible", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayNearPivot", typeof(bool)));
                inventory.Columns.Add(new DataColumn("DropStreamLineToolByKeyWillActivateLastStreamLineTool", typeof(bool)));

                // Viewport behaviour flags. Some come from LanlaNor.AbstractGraphicWindow and some
                // from this window.
                inventory.Columns.Add(new DataColumn("ShowHUDInbiggestViewport", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OrthographicViewportGradientBackColorEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("TemporarySnappingHotKeyStickyEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseKeylessContextualSelectionOperator", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ActivateViewportOnMouseEnter", typeof(bool)));
                inventory.Columns.Add(new DataColumn("LMBRMBPanView", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeyNMBPanView", typeof(bool)));


                // Filled from PolygonDetachOptions.
                inventory.Columns.Add(new DataColumn("PolygonDetachOptionUseSimpleOption", typeof(bool)));

                // Render-order and transparency flags from this window. UnselectedObjectAlpha is
                // an integer from LanlaNor.ModelUtil.
                inventory.Columns.Add(new DataColumn("RenderBGImageInFront", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RenderGridBehindObjects", typeof(bool)));
                inventory.Columns.Add(new DataColumn("RenderUnselectedObjectInTransparent", typeof(bool)));

                inventory.Columns.Add(new DataColumn("UnselectedObjectInTransparentDisabledOnViewNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UnselectedObjectAlpha", typeof(int)));
                // Two string IDs: the viewport radial-menu unit's idName, and the StreamLine tool
                // ID chosen for saving.
                inventory.Columns.Add(new DataColumn("viewportRadialMenuUnitID", typeof(string)));
                inventory.Columns.Add(new DataColumn("ViewPortStreamLineToolID", typeof(string)));
                // Top-menu visibility and the state of the bottom bar's symmetry checkbox.
                inventory.Columns.Add(new DataColumn("TopMenuVisible", typeof(bool)));

                inventory.Columns.Add(new DataColumn("SymmetryEnabled", typeof(bool)));


                // Background-image and image-plane rendering values, then retopo and hierarchy
                // settings from LanlaNor.Character and the StreamLineBasicTool mouse-up flags.
                inventory.Columns.Add(new DataColumn("BGImgTransparency", typeof(float)));
                inventory.Columns.Add(new DataColumn("RenderImagelPlaneInFront", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ImagePlaneFrontRenderOpacity", typeof(float)));
                inventory.Columns.Add(new DataColumn("RetopoOffset", typeof(float)));
                inventory.Columns.Add(new DataColumn("RetopoOffsetEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("UseCameraDirectionForRetopoOffset", typeof(bool)));
                inventory.Columns.Add(new DataColumn("HierarchyTransformEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OnNoActionMouseUpReversed", typeof(bool)));
                inventory.Columns.Add(new DataColumn("OnNoActionMouseUpReversedHotKey", typeof(bool)));

                // Viewport tool and hierarchy-line menu flags.
                inventory.Columns.Add(new DataColumn("ViewportStreamLineToolEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("ViewportRadialMenuEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowHierarchyLine", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideHierarchyLineOnViewportNavigating", typeof(bool)));

                // This column spells Compoite; the menu item that fills it is
                // mnuUndoRecordAddingDisabledOnCompositeToolExecuting.
                inventory.Columns.Add(new DataColumn("mnuUndoRecordAddingDisabledOnCompoiteToolExecuting", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHardEdgeStylePolygon", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuSharpEdgeStyleRenderingDisabledOnPreview", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuShowMeshOnPreview", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideHUDOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuHideViewTypeLabelsOnViewportNavigating", typeof(bool)));
                inventory.Columns.Add(new DataColumn("mnuModelingBackFaceInGray", typeof(bool)));
                // Filled from LanlaNor.Character.drawInstanceInInstanceMaterial, not from a menu
                // item.
                inventory.Columns.Add(new DataColumn("mnuRenderInstancesInInstanceMaterial", typeof(bool)));

                // Key-stroke display: the flag comes from modelDesigner, and the alphas and icon
                // scales are floats from ModelDesigner.
                inventory.Columns.Add(new DataColumn("KeyStrokeDisplayEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("KeyStrokeColorAlpha", typeof(float)));
                inventory.Columns.Add(new DataColumn("KeyStrokeIconScale", typeof(float)));
                inventory.Columns.Add(new DataColumn("KeyStrokeColorAlpha_UI", typeof(float)));
                inventory.Columns.Add(new DataColumn("KeyStrokeIconScale_UI", typeof(float)));

                // Filled from modelDesigner.Show2DPanZoomFrameEnabled.
                inventory.Columns.Add(new DataColumn("Show2DPanZoomFrameEnabled", typeof(bool)));

                // Material window layouts and the selected group, read through
                // modelDesigner.mainForm, then the material edit form's location from
                // SkinMaterialEditForm.formRecord.
                inventory.Columns.Add(new DataColumn("MaterialLibraryWindowHorizontalStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SimpleMaterialWindowHorizontalStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MaterialLibrarySelectedGroup", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaterialEditFormLocationX", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaterialEditFormLocationY", typeof(int)));

                // The second location pair comes from SkinMaterialEditForm.formRecord2.
                inventory.Columns.Add(new DataColumn("MaterialEditFormLocationX2", typeof(int)));
                inventory.Columns.Add(new DataColumn("MaterialEditFormLocationY2", typeof(int)));

                // MatCap window layout and scroll-bar visibility.
                inventory.Columns.Add(new DataColumn("MatCapWindowHorizontalStyle", typeof(bool)));
                inventory.Columns.Add(new DataColumn("MatCapWindowSrollBarVisible", typeof(bool)));


                // EnvMapFrozen from this window, and the simple-layout flag of the manipulation
                // input control.
                inventory.Columns.Add(new DataColumn("EnvMapFrozen", typeof(bool)));
                inventory.Columns.Add(new DataColumn("IsManipulationInputSimpleLayout", typeof(bool)));

                #region SnapshotForm
                // Snapshot dialog settings, each prefixed Snapshot_. Most come from members of
                // SnapShotForm; the edge width and the two wire-frame flags come from
                // LanlaNor.AbstractGraphicWindow.
                inventory.Columns.Add(new DataColumn("Snapshot_isFullOptionUI", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_keepSceneObjectsOnly", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_transparentBackground", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_showBackgroundImg", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_showEdges", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_edgeWidth", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_openFolderAfterSaveToFile", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_wireFrameOnly", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_showHiddenWireFrame", typeof(bool)));

                // Image size, then position and size taken from SnapShotForm.customSettings, which
                // the fill code creates first if it is absent.
                inventory.Columns.Add(new DataColumn("Snapshot_ImageSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_PosX", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_PosY", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_SizeW", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_SizeH", typeof(int)));
                // Previously used file names. An empty string stands in for null, so these columns
                // always have text.
                inventory.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrev", typeof(string)));
                inventory.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrevFull", typeof(string)));

                // Option-panel flags of the snapshot dialog.
                inventory.Columns.Add(new DataColumn("Snapshot_isFullAOOptionUI", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_isFullNormalMapOptionUI", typeof(bool)));

                inventory.Columns.Add(new DataColumn("Snapshot_isHelpInfoVisible", typeof(bool)));

                // Ambient-occlusion display flags.
                inventory.Columns.Add(new DataColumn("Snapshot_AOEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShowRawAO", typeof(bool)));

                // Normal-map display flags.
                inventory.Columns.Add(new DataColumn("Snapshot_ShowNormalMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShowNormalMapWorld", typeof(bool)));

                // The integer fields xi, yi and zi, copied from SnapShotForm.
                inventory.Columns.Add(new DataColumn("Snapshot_xi", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_yi", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_zi", typeof(int)));

                // Float parameters copied from SnapShotForm's g_ fields.
                inventory.Columns.Add(new DataColumn("Snapshot_g_sample_rad", typeof(float)));
                inventory.Columns.Add(new DataColumn("Snapshot_g_intensity", typeof(float)));
                inventory.Columns.Add(new DataColumn("Snapshot_g_scale", typeof(float)));
                inventory.Columns.Add(new DataColumn("Snapshot_g_bias", typeof(float)));

                // The save size as an integer and the eightBit flag.
                inventory.Columns.Add(new DataColumn("Snapshot_saveToSize", typeof(int)));
                inventory.Columns.Add(new DataColumn("Snapshot_eightBit", typeof(bool)));

                // Edge options of the snapshot.
                inventory.Columns.Add(new DataColumn("Snapshot_normalEdges", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_showHardEdges", typeof(bool)));

                // Shadow options: flags, then three float strengths.
                inventory.Columns.Add(new DataColumn("Snapshot_isFullShadowOptionUI", typeof(bool)));

                inventory.Columns.Add(new DataColumn("Snapshot_ShadowEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShowShadowMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShadowAcceptorOnly", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShadowStrength1", typeof(float)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShadowStrength2", typeof(float)));
                inventory.Columns.Add(new DataColumn("Snapshot_ShadowStrength3", typeof(float)));

                #endregion

                // Fog settings. The flag comes from this window, the colour is stored as ARGB, and
                // four floats come from LanlaNor.Character.
                inventory.Columns.Add(new DataColumn("FogEnabled", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FogColor", typeof(int)));
                inventory.Columns.Add(new DataColumn("FogPow", typeof(float)));
                inventory.Columns.Add(new DataColumn("FogStart", typeof(float)));
                inventory.Columns.Add(new DataColumn("FogEnd", typeof(float)));
                inventory.Columns.Add(new DataColumn("FogIntensity", typeof(float)));

                // Filled from this window's AntiAliasEnabled.
                inventory.Columns.Add(new DataColumn("AntiAliasEnabled", typeof(bool)));

                // Cube-map flags and the UV scale from LanlaNor.Character. They are filled much
                // earlier in the row than their place in the column list suggests.
                inventory.Columns.Add(new DataColumn("StaticCubeMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("SphericalCubeMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FrontOnlyOnCubeMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("FlipUVOnCubeMap", typeof(bool)));
                inventory.Columns.Add(new DataColumn("Character_CubeMapUVScale", typeof(float)));

                // The row is created only after the column list is complete, so it has a slot for
                // every name used below, each holding DBNull until it is set.
                contents = inventory.NewRow();
                // The row is attached before it is filled, so each assignment below lands directly
                // in the table that WriteXml serialises.
                inventory.Rows.Add(contents);

                // The same test as where the column was added; the two must agree or this
                // assignment throws.
                if (IsRocket3DSave)
                {
                    contents["Rocket3FVersion"] = LanlaNor.AbstractGraphicWindow.Rocket3FVersion;
                }

                // The settings-file version number, written with each file.
                contents["SettingFileVersion"] = SettingFileVersion;

                // Copied from Rocket3DAuth into an integer column.
                contents["WebSecurityProtocol"] = LanlaNor.Rocket3DAuth.WebSecurityProtocol;
                contents["preferenceColorScheme"] = preferenceColorScheme;

                // Curve settings are read from LanlaNor.Curve itself, so no curve instance is
                // needed to save them.
                contents["CurveGuideLineVisible"] = LanlaNor.Curve.CurveGuideLineVisible;
                contents["CurveGuideLineFrozen"] = LanlaNor.Curve.CurveGuideLineFrozen;
                contents["CurveGuideLineWidth"] = LanlaNor.Curve.CurveGuideLineWidth;
                contents["CurveGuideLineTransparency"] = LanlaNor.Curve.CurveGuideLineTransparency;

                contents["RetopoLineWidth"] = LanlaNor.Curve.RetopoLineWidth;



                // Dot-object and spline-point values, also from LanlaNor.Curve.
                contents["DotObjectFrozen"] = LanlaNor.Curve.DotObjectFrozen;
                contents["DotObjectVisibleInDrawMode"] = LanlaNor.Curve.DotObjectVisibleInDrawMode;
                contents["DotObjectRenderNoCull"] = LanlaNor.Curve.DotObjectRenderNoCull;
                contents["DotObjectSize"] = LanlaNor.Curve.DotObjectSize;
                contents["ShowLineSplinePoint"] = LanlaNor.Curve.ShowLineSplinePoint;
                contents["ShowGuideLineSplinePoint"] = LanlaNor.Curve.ShowGuideLineSplinePoint;
                contents["IsSplineNormalProjection"] = LanlaNor.Curve.IsSplineNormalProjection;
                contents["IsSplineSnapNormalProjection"] = LanlaNor.Curve.IsSplineSnapNormalProjection;

                // Read from DrawMeshControl.
                contents["RandomeMeshShellMaterialAssign"] = DrawMeshControl.RandomeMeshShellMaterialAssign;
                // Adding 0.5 and then casting to int rounds to the nearest whole number for
                // non-negative values: 4.6 becomes 5.1 and then 5, while 4.4 becomes 4.9 and then
                // 4. The cast truncates toward zero, so -1.2 becomes -0.7 and then 0.
                contents["SelectionRadius"] = (int)(LanlaNor.My3DUtil.mouseSelectionAllowanceSet + 0.5f);
                // Copied without rounding, unlike SelectionRadius just above.
                contents["snappingTolerance"] = snappingToleranceSet;
                contents["ManipulatorTolerance"] = BaseGismo.ManipulatorToleranceSet;
                contents["UVSelectionRadius"] = UVUnwrapForm.SelectionAllowanceSet;
                // Each main-form read casts mainForm to AnimationDesignForm. If mainForm is some
                // other kind of form, the cast throws InvalidCastException and the save ends in
                // the catch block.
                contents["AutoWeldEnabled"] = ((AnimationDesignForm)mainForm).mnuAutoWeldEnabled.Checked;

                // Checked is read from each menu item whether or not the item is currently shown
                // or enabled, so the file records the flag as it was last set.
                contents["mnuDroppingSLToolByHotkeyButtonDisabled"] = ((AnimationDesignForm)mainForm).mnuDroppingSLToolByHotkeyButtonDisabled.Checked;
                contents["mnuPreviewInInactiveViewportEnabled"] = ((AnimationDesignForm)mainForm).mnuPreviewInInactiveViewportEnabled.Checked;
                contents["mnuHideSymmetryPlaneOnPreview"] = ((AnimationDesignForm)mainForm).mnuHideSymmetryPlaneOnPreview.Checked;
                contents["mnuHideSilhouetteOnPreview"] = ((AnimationDesignForm)mainForm).mnuHideSilhouetteOnPreview.Checked;
                contents["mnuAOEnabledOnPreview"] = ((AnimationDesignForm)mainForm).mnuAOEnabledOnPreview.Checked;
                contents["mnuWindowZoomViewEnabled"] = ((AnimationDesignForm)mainForm).mnuWindowZoomViewEnabled.Checked;
                contents["mnuHideGridOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideGridOnViewportNavigating.Checked;
                contents["mnuHideGridAxisOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideGridAxisOnViewportNavigating.Checked;
                contents["mnuShowGridAxis"] = ((AnimationDesignForm)mainForm).mnuShowGridAxis.Checked;

                contents["mnuHideWorkplaneOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideWorkplaneOnViewportNavigating.Checked;

                contents["mnuUseWorldUpAxisInViewportRotation"] = ((AnimationDesignForm)mainForm).mnuUseWorldUpAxisInViewportRotation.Checked;

                contents["mnuShowUnselectedSplinePoints"] = ((AnimationDesignForm)mainForm).mnuShowUnselectedSplinePoints.Checked;
                contents["mnuShowSplinePointsInVertexModeOnly"] = ((AnimationDesignForm)mainForm).mnuShowSplinePointsInVertexModeOnly.Checked;
                contents["mnuRenderPreviewObjectInSilhouette"] = ((AnimationDesignForm)mainForm).mnuRenderPreviewObjectInSilhouette.Checked;
                // The menu items carry the mnu prefix even though these columns do not.
                contents["StreamLineEngineActivationCommandEnabled"] = ((AnimationDesignForm)mainForm).mnuStreamLineEngineActivationCommandEnabled.Checked;
                contents["StreamLineEngineNMBActionEnabled"] = ((AnimationDesignForm)mainForm).mnuStreamLineEngineNMBActionEnabled.Checked;

                // Taken from the modelDesigner instance rather than from a menu item.
                contents["SynchronizeObjectHierarchyNodeSelection"] = modelDesigner.SynchronizeObjectHierarchyNodeSelection;

                // Colours are flattened into single integers with ToArgb. The back colour comes
                // from formColorScheme.controlBackColorInternal.
                contents["FormBackColor"] = LanlaNor.GraphicForm.formColorScheme.controlBackColorInternal.ToArgb();
                contents["FormForeColor"] = LanlaNor.GraphicForm.formColorScheme.controlForeColor.ToArgb();

                // These values come straight from the main form's fields, not from controls.
                contents["DxpScheme"] = ((AnimationDesignForm)this.mainForm).DxpScheme;
                contents["dockHideSpeed"] = ((AnimationDesignForm)this.mainForm).dockHideSpeed;
                // Visual-style and scheme flags read from LanlaNor.GraphicForm.
                contents["useVisualStyle"] = LanlaNor.GraphicForm.UseVisualStyle;
                contents["useVisualStyleBackColor"] = LanlaNor.GraphicForm.UseVisualStyleBackColor;
                contents["IsDarkScheme"] = LanlaNor.GraphicForm.IsDarkScheme;

                // Copied as a float from MaterialLibraryControl.
                contents["MaterialIconScale"] = MaterialLibraryControl.MaterialIconScale;
                // Each primitive colour becomes one ARGB integer. Fully opaque colours come out
                // negative because alpha is the top byte.
                contents["PrimitiveObjectColor"] = primitiveObjectColor.ToArgb();
                contents["PrimitiveObjectAmbientColor"] = primitiveObjectAmbientColor.ToArgb();
                contents["PrimitiveObjectEmissiveColor"] = primitiveObjectEmissiveColor.ToArgb();
                contents["PrimitiveObjectSpecularColor"] = primitiveObjectSpecularColor.ToArgb();
                // The specular power is copied as a float without conversion.
                contents["PrimitiveObjectSpecularPower"] = primitiveObjectSpecularPower;

                // The index of the currently selected viewport.
                contents["SelectedViewport"] = SelectedPresentTargetIndex;
                // The layout index, and the per-slot arrays below, are read from the main form.
                // Each array is indexed up to its column count.
                contents["ViewPortLayoutStyle"] = ((AnimationDesignForm)this.mainForm).viewPortLayoutIndex;

                // Each slot value is copied as-is into its integer column; an array shorter than
                // four entries would throw here.
                contents["viewPortLayout_Four0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_Four[0];
                contents["viewPortLayout_Four1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_Four[1];
                contents["viewPortLayout_Four2"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_Four[2];
                contents["viewPortLayout_Four3"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_Four[3];

                contents["viewPortLayout_ThreeTop0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeTop[0];
                contents["viewPortLayout_ThreeTop1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeTop[1];
                contents["viewPortLayout_ThreeTop2"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeTop[2];

                contents["viewPortLayout_ThreeBottom0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeBottom[0];
                contents["viewPortLayout_ThreeBottom1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeBottom[1];
                contents["viewPortLayout_ThreeBottom2"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeBottom[2];

                contents["viewPortLayout_ThreeLeft0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeLeft[0];
                contents["viewPortLayout_ThreeLeft1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeLeft[1];
                contents["viewPortLayout_ThreeLeft2"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeLeft[2];

                contents["viewPortLayout_ThreeRight0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeRight[0];
                contents["viewPortLayout_ThreeRight1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeRight[1];
                contents["viewPortLayout_ThreeRight2"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_ThreeRight[2];

                contents["viewPortLayout_TwoHorizontal0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_TwoHorizontal[0];
                contents["viewPortLayout_TwoHorizontal1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_TwoHorizontal[1];

                contents["viewPortLayout_TwoVertical0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_TwoVertical[0];
                contents["viewPortLayout_TwoVertical1"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_TwoVertical[1];

                contents["viewPortLayout_One0"] = ((AnimationDesignForm)this.mainForm).viewPortLayout_One[0];

                // Ratios are copied per layout style, one width and one height each.
                contents["viewPortWRatio_Four"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_Four;
                contents["viewPortHRatio_Four"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_Four;

                contents["viewPortWRatio_ThreeTop"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_ThreeTop;
                contents["viewPortHRatio_ThreeTop"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_ThreeTop;

                contents["viewPortWRatio_ThreeBottom"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_ThreeBottom;
                contents["viewPortHRatio_ThreeBottom"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_ThreeBottom;

                contents["viewPortWRatio_ThreeLeft"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_ThreeLeft;
                contents["viewPortHRatio_ThreeLeft"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_ThreeLeft;

                contents["viewPortWRatio_ThreeRight"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_ThreeRight;
                contents["viewPortHRatio_ThreeRight"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_ThreeRight;

                contents["viewPortWRatio_TwoHorizontal"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_TwoHorizontal;
                contents["viewPortHRatio_TwoHorizontal"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_TwoHorizontal;

                contents["viewPortWRatio_TwoVertical"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_TwoVertical;
                contents["viewPortHRatio_TwoVertical"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_TwoVertical;

                contents["viewPortWRatio_One"] = ((AnimationDesignForm)this.mainForm).viewPortWRatio_One;
                contents["viewPortHRatio_One"] = ((AnimationDesignForm)this.mainForm).viewPortHRatio_One;

                // Read again here, after the optional call at the top of the method.
                contents["FullScreen"] = isInFullScreenMode;
                contents["HideBarsOnFullScreen"] = ((AnimationDesignForm)this.mainForm).mnuHideToolBarOnFullScreen.Checked;
                contents["HideTitleNMenuOnFullScreen"] = ((AnimationDesignForm)this.mainForm).mnuHideTitleNMenuOnFullScreen.Checked;

                // Filled from isInMultyWindowDisplay on this window.
                contents["MultyViewPort"] = isInMultyWindowDisplay;

                // The main form's overall ratios, separate from the per-layout ones above.
                contents["ViewPortWRatio"] = ((AnimationDesignForm)this.mainForm).ViewPortWRatio;
                contents["ViewPortHRatio"] = ((AnimationDesignForm)this.mainForm).ViewPortHRatio;

                // A null directory is stored as an empty string, so this column never holds DBNull
                // and always appears in the row's XML.
                contents["LastAccessedDirectory"] = currentDirectory != null ? currentDirectory : string.Empty;
                contents["LastAccessedUserSettingDirectory"] = currentUserSettingDirectory != null ? currentUserSettingDirectory : string.Empty;


                // Maximized is stored as 0. Every other state, Normal or Minimized, is stored as
                // 1. Width, height and location are read as they are at this moment, so a
                // maximized window records those bounds; a minimized one records its restore
                // bounds, not its minimized placeholder.
                contents["WindowState"] = (mainForm.WindowState == FormWindowState.Maximized) ? 0 : 1;
                System.Drawing.Rectangle windowBounds = mainForm.WindowState == FormWindowState.Minimized ? mainForm.RestoreBounds : mainForm.Bounds;
                // Form.Bounds and RestoreBounds describe the outer window, including its border
                // and caption, so the stored width and height are frame sizes rather than
                // client-area sizes.
                contents["WindowWidth"] = windowBounds.Width;
                contents["WindowHeight"] = windowBounds.Height;
                contents["WindowLocationX"] = windowBounds.X;
                contents["WindowLocationY"] = windowBounds.Y;

                // Integer modifiers read from the main form's widthModifier and heightModifier
                // fields.
                contents["WidthModifier"] = ((AnimationDesignForm)this.mainForm).widthModifier;
                contents["HeightModifier"] = ((AnimationDesignForm)this.mainForm).heightModifier;
                // The instant-help menu height, read from ToolInstantHelpSystem.
                contents["ToolInstantHelpSystemHeight"] = ToolInstantHelpSystem.menuHeightStatic;

                // presentTargets is read at fixed indices 0 to 3 here and in every other
                // per-viewport group. It must hold at least four entries, each castable to
                // PresentTarget; otherwise the index or the cast throws and the save ends in the
                // catch block.
                contents["viewportFOV0"] = ((PresentTarget)presentTargets[0]).eyeViewAngle;
                contents["viewportFOV1"] = ((PresentTarget)presentTargets[1]).eyeViewAngle;
                contents["viewportFOV2"] = ((PresentTarget)presentTargets[2]).eyeViewAngle;
                contents["viewportFOV3"] = ((PresentTarget)presentTargets[3]).eyeViewAngle;

                // Each viewport's orthoLength.
                contents["orthoLength0"] = ((PresentTarget)presentTargets[0]).orthoLength;
                contents["orthoLength1"] = ((PresentTarget)presentTargets[1]).orthoLength;
                contents["orthoLength2"] = ((PresentTarget)presentTargets[2]).orthoLength;
                contents["orthoLength3"] = ((PresentTarget)presentTargets[3]).orthoLength;

                // The enum value is stored as its integer; for example, a member whose value is 2
                // is saved as 2. The file therefore depends on the enum's numbering staying the
                // same.
                contents["viewType0"] = (int)((PresentTarget)presentTargets[0]).viewType;
                contents["viewType1"] = (int)((PresentTarget)presentTargets[1]).viewType;
                contents["viewType2"] = (int)((PresentTarget)presentTargets[2]).viewType;
                contents["viewType3"] = (int)((PresentTarget)presentTargets[3]).viewType;

                // Each viewport's orthographic flag.
                contents["orthographicView0"] = ((PresentTarget)presentTargets[0]).orthographicView;
                contents["orthographicView1"] = ((PresentTarget)presentTargets[1]).orthographicView;
                contents["orthographicView2"] = ((PresentTarget)presentTargets[2]).orthographicView;
                contents["orthographicView3"] = ((PresentTarget)presentTargets[3]).orthographicView;

                // The same source field as ShowGrid0 to 3 further down.
                contents["GridVisible0"] = ((PresentTarget)presentTargets[0]).showGrid;
                contents["GridVisible1"] = ((PresentTarget)presentTargets[1]).showGrid;
                contents["GridVisible2"] = ((PresentTarget)presentTargets[2]).showGrid;
                contents["GridVisible3"] = ((PresentTarget)presentTargets[3]).showGrid;


                // Each viewport's UV-view flag.
                contents["isUVView0"] = ((PresentTarget)presentTargets[0]).isUVView;
                contents["isUVView1"] = ((PresentTarget)presentTargets[1]).isUVView;
                contents["isUVView2"] = ((PresentTarget)presentTargets[2]).isUVView;
                contents["isUVView3"] = ((PresentTarget)presentTargets[3]).isUVView;

                // Per-viewport world-up flags, independent of the menu value stored under
                // mnuUseWorldUpAxisInViewportRotation.
                contents["UseWorldUpAxisInViewportRotation0"] = ((PresentTarget)presentTargets[0]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                contents["UseWorldUpAxisInViewportRotation1"] = ((PresentTarget)presentTargets[1]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                contents["UseWorldUpAxisInViewportRotation2"] = ((PresentTarget)presentTargets[2]).UseWorldUpAxisInViewportRotation_IndividualViewport;
                contents["UseWorldUpAxisInViewportRotation3"] = ((PresentTarget)presentTargets[3]).UseWorldUpAxisInViewportRotation_IndividualViewport;

                // The column names and field names differ here; the column name is what the file
                // uses.
                contents["UseWorldSpaceNavigation0"] = ((PresentTarget)presentTargets[0]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                contents["UseWorldSpaceNavigation1"] = ((PresentTarget)presentTargets[1]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                contents["UseWorldSpaceNavigation2"] = ((PresentTarget)presentTargets[2]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                contents["UseWorldSpaceNavigation3"] = ((PresentTarget)presentTargets[3]).useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;


                // Per-viewport ortho-zoom flags.
                contents["maintainCameraPositionOnOrhtoViewZooming0"] = ((PresentTarget)presentTargets[0]).maintainCameraPositionOnOrhtoViewZooming;
                contents["maintainCameraPositionOnOrhtoViewZooming1"] = ((PresentTarget)presentTargets[1]).maintainCameraPositionOnOrhtoViewZooming;
                contents["maintainCameraPositionOnOrhtoViewZooming2"] = ((PresentTarget)presentTargets[2]).maintainCameraPositionOnOrhtoViewZooming;
                contents["maintainCameraPositionOnOrhtoViewZooming3"] = ((PresentTarget)presentTargets[3]).maintainCameraPositionOnOrhtoViewZooming;

                // Per-viewport "both" flags, separate from the global
                // MaintainBothCameraFocusPositionOnOrhtoViewZooming value stored later.
                contents["maintainBothCameraFocusPositionOnOrhtoViewZooming0"] = ((PresentTarget)presentTargets[0]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                contents["maintainBothCameraFocusPositionOnOrhtoViewZooming1"] = ((PresentTarget)presentTargets[1]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                contents["maintainBothCameraFocusPositionOnOrhtoViewZooming2"] = ((PresentTarget)presentTargets[2]).maintainBothCameraFocusPositionOnOrhtoViewZooming;
                contents["maintainBothCameraFocusPositionOnOrhtoViewZooming3"] = ((PresentTarget)presentTargets[3]).maintainBothCameraFocusPositionOnOrhtoViewZooming;





                // Panel positions read from the smart-tips and instant-help system instances.
                contents["smartTipsSystemX"] = smartTipsSystem.LocationX;
                contents["smartTipsSystemY"] = smartTipsSystem.LocationY;

                contents["toolInstantHelpSystemX"] = toolInstantHelpSystem.LocationX;
                contents["toolInstantHelpSystemY"] = toolInstantHelpSystem.LocationY;



                // The X and Y of two modelDesigner points, stored as separate integers.
                contents["VisualToolFloatControlLoactionX"] = modelDesigner.VisualToolFloatControlLoaction.X;
                contents["VisualToolFloatControlLoactionY"] = modelDesigner.VisualToolFloatControlLoaction.Y;

                contents["StreamLineToolOptionControlX"] = modelDesigner.StreamLineToolOptionControlPt.X;
                contents["StreamLineToolOptionControlY"] = modelDesigner.StreamLineToolOptionControlPt.Y;



                // Read through the main form's toolSearchControl.
                contents["ToolSearchWindowHeight"] = ((AnimationDesignForm)mainForm).toolSearchControl.ToolSearchWindowHeight2;



                // Subdivision and camera-rendering values from this window.
                contents["SudivisionSmoothingSameAsBaseMesh"] = sudivisionSmoothingSameAsBaseMesh;
                contents["evenEdgeSpacingOnCreaseSubdivision"] = evenEdgeSpacingOnCreaseSubdivision;
                contents["CameraRenderingEnabled"] = CameraRenderingEnabled;

                // A single value for all viewports, read from the PresentTarget type.
                contents["IndividualViewTypeViewSettingsEnabled"] = PresentTarget.IndividualViewTypeViewSettingsEnabled;

                // Reached through AbstractGraphicWindow.CursorClerk.
                contents["IsTrackBallStyleRotation"] = LanlaNor.AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation;

                // Cursor flags from this window. The two zoom flags after them come from
                // LanlaNor.AbstractGraphicWindow.
                contents["cursorLeftRightTransforming"] = cursorLeftRightTransforming;
                contents["cursorLeftRightTransformingInvert"] = cursorLeftRightTransformingInvert;
                contents["cursorUpDownTransforming"] = cursorUpDownTransforming;
                contents["cursorUpDownTransformingInvert"] = cursorUpDownTransformingInvert;
                contents["LeftZoomOut"] = LanlaNor.AbstractGraphicWindow.LeftZoomOut;
                contents["UpZoomOut"] = LanlaNor.AbstractGraphicWindow.UpZoomOut;

                // The selection-pattern flag and hard-edge angle, from this window.
                contents["canChangeSelectionPattern"] = canChangeSelectionPattern;
                contents["HardEdgeThresholdAngle"] = hardEdgeThresholdAngle;
                // NaN and infinity are replaced by 0.0f before storage, so this column only ever
                // holds a finite number. Any finite value, negative ones included, is kept as it
                // is: NaN is saved as 0, and 0.25 is saved as 0.25.
                if (float.IsNaN(DrawMeshAutoWeldThreshold) || float.IsInfinity(DrawMeshAutoWeldThreshold))
                {
                    contents["DrawMeshAutoWeldThreshold"] = 0.0f;
                }
                else
                {
                    contents["DrawMeshAutoWeldThreshold"] = DrawMeshAutoWeldThreshold;
                }

                // The threshold angle is read from ModelDesigner, while the three extrusion flags
                // come from the modelDesigner instance.
                contents["PolygonExtrusionAutoWeldThreshAngle"] = ModelDesigner.PolygonExtrusionAutoWeldThreshAngle;
                contents["PolygonExtrusionAutoWeldEnabled"] = modelDesigner.PolygonExtrusionAutoWeldEnabled;
                contents["PolygonExtrusionAutoWeldSnapEnabled"] = modelDesigner.PolygonExtrusionAutoWeldSnapEnabled;
                contents["PolygonExtrusionUseMoveStepValueInPushPull"] = modelDesigner.PolygonExtrusionUseMoveStepValueInPushPull;

                // Speed and crease values from LanlaNor.AbstractGraphicWindow and
                // LanlaNor.BaseCharacterHolder.
                contents["MouseWheelSpeed"] = LanlaNor.AbstractGraphicWindow.MouseWheelSpeed;
                contents["AutoSubDCreaseWeight"] = LanlaNor.BaseCharacterHolder.AutoSubDCreaseWeight;

                // Extrusion, subdivision and auto-save values from ModelDesigner.
                contents["ExtrudeThreshold"] = ModelDesigner.MinMouseMoveExtrusionThresholdSet;
                contents["streamLineSelectionRotationSpeed"] = ModelDesigner.streamLineSelectionRotationSpeed;
                contents["startupSubdivisionLevel"] = ModelDesigner.startupSubdivisionLevel;
                contents["MaxSubdPolyNumber"] = ModelDesigner.MaxSubdPolyNumber;
                contents["SubdivisionIncreaseCapLevel"] = ModelDesigner.SubdivisionIncreaseCapLevel;
                contents["EdgeDoubleLoopSlideConstraintStyle"] = ModelDesigner.EdgeDoubleLoopSlideConstraintStyle;
                contents["AutoSaveTimeInterval"] = ModelDesigner.AutoSaveTimeInterval;
                contents["MaxNumAutoSaveFiles"] = ModelDesigner.MaxNumAutoSaveFiles;
                contents["AutoSaveEnabled"] = ModelDesigner.AutoSaveEnabled;
                contents["SelectSimilarThreshold"] = ModelDesigner.SelectSimilarThreshold;
                contents["SelectSimilarThresholdNormal"] = ModelDesigner.SelectSimilarThresholdNormal;

                // Speeds from LanlaNor.AbstractGraphicWindow, then weights and timings from
                // ModelDesigner.
                contents["fineTransformNavigateSpeed"] = LanlaNor.AbstractGraphicWindow.fineTransformNavigateSpeed;
                contents["tweakSpeed"] = LanlaNor.AbstractGraphicWindow.tweakSpeed;
                contents["fineNavigateSpeed"] = LanlaNor.AbstractGraphicWindow.fineNavigateSpeed;
                contents["RelaxDefaultWeight"] = ModelDesigner.RelaxDefaultWeight;
                contents["RelaxLoopDefaultWeight"] = ModelDesigner.RelaxLoopDefaultWeight;
                contents["StreamLineDelayEventTiming"] = ModelDesigner.StreamLineDelayEventTiming;
                contents["StreamLineClickEventTiming"] = ModelDesigner.StreamLineClickEventTiming;
                contents["StreamLineMBEventTiming"] = ModelDesigner.StreamLineMBEventTiming;


                // Mouse-button switches from ModelDesigner.
                contents["SwitchMarqueeSelectThroughFromMMBToLMB"] = ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB;
                contents["SwitchPaintSelectFromMMBToLMB"] = ModelDesigner.SwitchPaintSelectFromMMBToLMB;
                contents["SwitchSimilarFacingSelectFromMMBToLMB"] = ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB;
                contents["SwitchObjectCycleSelectionFromMMBToLMB"] = ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB;

                // MatCap flags from ModelDesigner.
                contents["MatCapAssignmentUndoRedoEnabled"] = ModelDesigner.MatCapAssignmentUndoRedoEnabled;
                contents["MatCapDragDropAssignmentWorksOnlyOnSelectedObjects"] = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;

                contents["UseSplineDirectionStripStyle"] = ModelDesigner.UseSplineDirectionStripStyle;

                // RevertToDefaultRadialMenuInEmptySpace comes from the instance, and
                // EdgeColorSwitched from ModelDesigner.
                contents["RevertToDefaultRadialMenuInEmptySpace"] = modelDesigner.RevertToDefaultRadialMenuInEmptySpace;
                contents["EdgeColorSwitched"] = ModelDesigner.EdgeColorSwitched;
                // Read from LanlaNor.Character.
                contents["isRenderingBackFaceInBlack"] = LanlaNor.Character.isRenderingBackFaceInBlack;
                // The workplane instance's visible field.
                contents["WorkPlaneVisible"] = workPlane.visible;
                contents["ApplyDefaultTexture"] = modelDesigner.ApplyDefaultTexture;
                contents["RetopoModeEnabled"] = modelDesigner.RetopoModeEnabled;
                // The column spelling Natrualize differs from the property spelling Naturalize;
                // only the column spelling ends up in the file.
                contents["AutoNatrualizeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSplinePointTransforming;
                contents["AutoNatrualizeWholeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming;
                contents["AutoSubdCreaseEnabled"] = modelDesigner.AutoSubdCreaseEnabled;

                contents["SetOrganicFlagOnNewPrimitive"] = modelDesigner.SetOrganicFlagOnNewPrimitive;
                contents["KeepTrianglesInHoleCapping"] = modelDesigner.KeepTrianglesInHoleCapping;

                contents["EdgeChamferOption1Enabled"] = modelDesigner.EdgeChamferOption1Enabled;
                contents["EdgeChamferOption2Enabled"] = modelDesigner.EdgeChamferOption2Enabled;
                contents["BooleanFullConnectionLines"] = modelDesigner.BooleanFullConnectionLines;
                contents["SortObjectRenderOrderEnabled"] = modelDesigner.SortObjectRenderOrderEnabled;
                contents["ManipulatorVisibleToggleDisabled"] = modelDesigner.ManipulatorVisibleToggleDisabled;
                contents["UpdateMirrorInstancesInRealTime"] = modelDesigner.UpdateMirrorInstancesInRealTime;

                // Checkbox states on the main form's bottom bar.
                contents["cbxMoveChecked"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.cbxMove.Checked;
                contents["cbxRotateChecked"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.cbxRotate.Checked;
                contents["cbxScaleChecked"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.cbxScale.Checked;
                contents["cbxUMChecked"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.cbxUM.Checked;
                contents["TemporarySubdivisionEnabled"] = modelDesigner.TemporarySubdivisionEnabled;

                contents["AutoNaturalizeOnSelectedAdjSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming;
                contents["AutoDepthInSplineCreation"] = modelDesigner.AutoDepthInSplineCreation;
                contents["AutoSetNewSplinePointSpaceInfo"] = modelDesigner.AutoSetNewSplinePointSpaceInfo;

                contents["SynchronizeUVSelectionAndPolygonSelection"] = modelDesigner.SynchronizeUVSelectionAndPolygonSelection;
                contents["AutoSetSceneScaleEnabled"] = modelDesigner.AutoSetSceneScaleEnabled;
                contents["IgnoreWiredPolygonOnSelection"] = modelDesigner.IgnoreWiredPolygonOnSelection;

                contents["OccludedSelectionEnabled"] = modelDesigner.OccludedSelectionEnabled;
                contents["ObjectPoseOffsetEnabled"] = modelDesigner.ObjectPoseOffsetEnabled;
                contents["OccludedSelectionEnabled_Object"] = modelDesigner.OccludedSelectionEnabled_Object;

                contents["ProportionalSubobjectSlide"] = modelDesigner.ProportionalSubobjectSlide;

                // This column takes its value from a differently named menu item.
                contents["allowNGonLoopCut"] = ((AnimationDesignForm)this.mainForm).mnuAllowLoopSlideInMixedNPolygons.Checked;
                contents["allowZeroExtrusion"] = modelDesigner.allowZeroExtrusion;
                contents["EvenBrushWeight"] = modelDesigner.EvenBrushWeight;
                contents["EdgeLoopStopAtPoles"] = modelDesigner.EdgeLoopStopAtPoles;
                contents["EqualChamferAmount"] = modelDesigner.EqualChamferAmount;

                contents["IsLassoDefaultSelectionStyle"] = modelDesigner.IsLassoDefaultSelectionStyle;

                contents["LoadViewportLayoutFromFile"] = modelDesigner.LoadViewportLayoutFromFile;
                contents["LoadLightSettingsFromFile"] = modelDesigner.LoadLightSettingsFromFile;
                // The column is spelled Tranform while the property is spelled Transform.
                contents["UsingSavedManualTranform"] = modelDesigner.UsingSavedManualTransform;
                contents["ClearViewportLayoutOnNewScene"] = modelDesigner.ClearViewportLayoutOnNewScene;
                contents["ClearClipboardOnShutDown"] = modelDesigner.ClearClipboardOnShutDown;

                contents["KeepSceneHierarchyInSceneExplorer"] = modelDesigner.KeepSceneHierarchyInSceneExplorer;
                contents["KeepSteppingsInfoInManipulationWindwo"] = modelDesigner.KeepSteppingsInfoInManipulationWindwo;
                contents["KeepObjectListInSceneExplorer"] = modelDesigner.KeepObjectListInSceneExplorer;
                contents["KeepRetopoInSceneExplorer"] = modelDesigner.KeepRetopoInSceneExplorer;

                contents["PolygonCursorControlExtrusionOrientStyle"] = modelDesigner.PolygonCursorControlExtrusionOrientStyle;

                // Menu item and radio-button states read from controls nested in the main form.
                contents["EnsureSteppingHappeningInExtrusion"] = ((AnimationDesignForm)this.mainForm).mnuEnsureSteppingHappeningInExtrusionOperations.Checked;
                // Reads the rdbShoulderStyle radio button inside edgeModControl.extrudeEdgeCtrl.
                // Every link in that chain must be non-null, or this line throws and the save
                // ends.
                contents["EdgeShoulderStyleExtrusion"] = ((AnimationDesignForm)this.mainForm).edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked;

                // Selection-stack and undo-view menu flags.
                contents["KeepSuobjectSelectionsInSeperateStack"] = ((AnimationDesignForm)this.mainForm).mnuKeepSuobjectSelectionsInSeperateStack.Checked;
                contents["KeepObjectSelectionsInSeperateStack"] = ((AnimationDesignForm)this.mainForm).mnuKeepObjectSelectionsInSeperateStack.Checked;
                contents["ViewInfoEnabledOnUndoRedo"] = ((AnimationDesignForm)this.mainForm).mnuViewInfoEnabledOnUndoRedo.Checked;

                // Filled from modelDesigner.MeshHierarchyModeUIHidden.
                contents["MeshHierarchyModeUIHidden"] = modelDesigner.MeshHierarchyModeUIHidden;



                // Rotation and scaling menu flags.
                contents["mnuMaintainObjectPositionOnRotation"] = ((AnimationDesignForm)this.mainForm).mnuMaintainObjectPositionOnRotation.Checked;
                contents["mnuObjectSpaceRotation"] = ((AnimationDesignForm)this.mainForm).mnuObjectSpaceRotation.Checked;

                contents["MaintainObjectPositionOnScaling"] = ((AnimationDesignForm)this.mainForm).mnuMaintainObjectPositionOnScaling.Checked;
                contents["MaintainObjectScaleOnScaling"] = ((AnimationDesignForm)this.mainForm).mnuMaintainObjectScaleOnScaling.Checked;
                contents["ManipulatorSpaceObjectScalingDisabled"] = ((AnimationDesignForm)this.mainForm).mnuManipulatorSpaceObjectScalingDisabled.Checked;
                contents["mnuObjectSteppingScaleIterate"] = ((AnimationDesignForm)this.mainForm).mnuObjectSteppingScaleIterate.Checked;
                contents["mnuObjectSteppingScaleRelative"] = ((AnimationDesignForm)this.mainForm).mnuObjectSteppingScaleRelative.Checked;
                contents["mnuObjectSteppingScaleIncremental"] = ((AnimationDesignForm)this.mainForm).mnuObjectSteppingScaleIncremental.Checked;

                // Pivot and selection-centre menu flags.
                contents["GroupPivotGoesWithObjects"] = ((AnimationDesignForm)this.mainForm).mnuGroupPivotGoesWithObjects.Checked;
                contents["SubobjectSelectionCenterIsBoundingCenter"] = ((AnimationDesignForm)this.mainForm).mnuSubobjectSelectionCenterIsBoundingCenter.Checked;

                // Flags from ModelDesigner.
                contents["AllowSuobjectTypeHotkeyToggleBetweenPreviousType"] = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
                contents["AllowSuobjectTypeHotkeyToggleBetweenObjectType"] = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType;

                contents["AllowEdgeLoopRingCollapseOnHighlightedEdge"] = ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge;
                contents["RMBActionCancelEnabled"] = ModelDesigner.RMBActionCancelEnabled;
                contents["DisableSnappingBySpace"] = ModelDesigner.DisableSnappingBySpace;
                contents["AutoSaveLoad"] = ModelDesigner.AutoSaveLoad;


                // Loading, exporting and selection flags from ModelDesigner.
                contents["LoadSceneWarningMsgDisabled"] = ModelDesigner.LoadSceneWarningMsgDisabled;

                contents["OptimizePolygonsWithOverlapFacesOnExporting"] = ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting;

                contents["ShowFormatOptionsOnImportExport"] = ModelDesigner.ShowFormatOptionsOnImportExport;
                contents["AutoSelectUnhiddenObjects"] = ModelDesigner.AutoSelectUnhiddenObjects;

                contents["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"] = ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects;

                contents["SurfaceAlignIsDefaultCircularize"] = ModelDesigner.SurfaceAlignIsDefaultCircularize;
                contents["DoubleLMBClickEdgeForHoleSelection"] = ModelDesigner.DoubleLMBClickEdgeForHoleSelection;

                contents["MultiSelectionDisabledOnModeChanged"] = ModelDesigner.MultiSelectionDisabledOnModeChanged;
                contents["MultiSelectionTurnedOffOnModeChanged"] = ModelDesigner.MultiSelectionTurnedOffOnModeChanged;

                // Read from the instance, unlike the flags around it.
                contents["AllowBridgeHolesWithDifferentEdgeNumber"] = modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber;
                contents["AutoSelectLoopcutEdges"] = ModelDesigner.AutoSelectLoopcutEdges;

                // The retopo offset from LanlaNor.Character, then instance flags from
                // modelDesigner.
                contents["RetopoZOffset"] = LanlaNor.Character.RetopoZOffset;
                contents["AdvanceLookAtPointOnZoomingInOrthographicView"] = modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView;
                contents["MaintainBothCameraFocusPositionOnOrhtoViewZooming"] = modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming;
                contents["UseVertexNormalForRetopSnappingOnTransform"] = modelDesigner.UseVertexNormalForRetopSnappingOnTransform;

                // Multisample values from LanlaNor.AbstractGraphicWindow.
                contents["MultisampleType"] = LanlaNor.AbstractGraphicWindow.MultisampleType;
                contents["MultisampleQuality"] = LanlaNor.AbstractGraphicWindow.MultisampleQuality;

                // Unit flags. The CM and MM columns read the longer-named centimetre and
                // millimetre members.
                contents["useGenericUnit"] = LanlaNor.AbstractGraphicWindow.useGenericUnit;
                contents["useMeterUnit"] = LanlaNor.AbstractGraphicWindow.useMeterUnit;
                contents["useInchUnit"] = LanlaNor.AbstractGraphicWindow.useInchUnit;
                contents["useCMUnit"] = LanlaNor.AbstractGraphicWindow.useCentimeterUnit;
                contents["useMMUnit"] = LanlaNor.AbstractGraphicWindow.useMillimeterUnit;

                // Unit scales, again mapping the mm and cm columns to the millimeter and
                // centimeter members. The generic unit has no scale.
                contents["meterUnitScale"] = LanlaNor.AbstractGraphicWindow.meterUnitScale;
                contents["inchUnitScale"] = LanlaNor.AbstractGraphicWindow.inchUnitScale;
                contents["mmUnitScale"] = LanlaNor.AbstractGraphicWindow.millimeterUnitScale;
                contents["cmUnitScale"] = LanlaNor.AbstractGraphicWindow.centimeterUnitScale;

                // Read from My3DUtil.
                contents["DefaultPresentDecimalPlaces"] = LanlaNor.My3DUtil.DefaultPresentDecimalPlaces;
                // Edge-display menu flags.
                contents["ShowEdgesOnUnselected"] = ((AnimationDesignForm)this.mainForm).mnuShowEdgesOnUnselected.Checked;
                contents["ShowEdgesOnFrozen"] = ((AnimationDesignForm)this.mainForm).mnuShowEdgesOnFrozen.Checked;

                contents["HideEdgeVertexOnViewportNavigating"] = ((AnimationDesignForm)this.mainForm).mnuHideEdgeVertexOnViewportNavigating.Checked;
                contents["mnuExceptHardEdgeHidingOnViewportNavigating"] = ((AnimationDesignForm)this.mainForm).mnuExceptHardEdgeHidingOnViewportNavigating.Checked;

                // Sharp-edge menu flags.
                contents["mnuSharplEdgesOffOnSubdMesh"] = ((AnimationDesignForm)this.mainForm).mnuSharplEdgesOffOnSubdMesh.Checked;
                contents["mnuSharpEdgesOnOnNewObject"] = ((AnimationDesignForm)this.mainForm).mnuSharpEdgesOnOnNewObject.Checked;
                contents["mnuSharpEdgesOnOnNewOrganicObject"] = ((AnimationDesignForm)this.mainForm).mnuSharpEdgesOnOnNewOrganicObject.Checked;
                contents["mnuSharpEdgesOnOpenMergeImport"] = ((AnimationDesignForm)this.mainForm).mnuSharpEdgesOnOpenMergeImport.Checked;

                // Spline-tangent and snapping-orientation menu flags.
                contents["mnuShowSplineTangents"] = ((AnimationDesignForm)this.mainForm).mnuShowSplineTangents.Checked;
                contents["mnuUseObjectOrientationInSuobjectSnapping"] = ((AnimationDesignForm)this.mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked;

                // Fields of this window, copied as they are.
                contents["HideImagePlaneUIInPlaneTool"] = HideImagePlaneUIInPlaneTool;

                contents["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"] = AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
                contents["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"] = LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;


                // A flag from GraphicForm, then this window's snapshot-file flag.
                contents["ReplaceMainMenuWithMenuStrip"] = GraphicForm.ReplaceMainMenuWithMenuStrip;
                contents["SaveFileSnapShotFileEnabled"] = SaveFileSnapShotFileEnabled;

                // Cube-map settings from LanlaNor.Character, filled here although their columns
                // were declared near the end of the list.
                contents["StaticCubeMap"] = LanlaNor.Character.StaticCubeMap;
                contents["SphericalCubeMap"] = LanlaNor.Character.SphericalCubeMap;
                contents["FrontOnlyOnCubeMap"] = LanlaNor.Character.FrontOnlyOnCubeMap;
                contents["FlipUVOnCubeMap"] = LanlaNor.Character.FlipUVOnCubeMap;

                contents["Character_CubeMapUVScale"] = LanlaNor.Character.CubeMapUVScale;

                // This window's flag for saving the background image with the file.
                contents["SaveBGImageWithFile"] = SaveBGImageWithFile;

                // The help-text flag from this window, then the crease-group settings from
                // EdgeSubdCreaseGroupItemControl.
                contents["DrawMeshToolHelpTextVisible"] = DrawMeshToolHelpTextVisible;
                contents["SubdEdgeCreaseGroupSortAscend"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                contents["SubdEdgeCreaseGroupType"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType;

                // Reached through modelDesigner.mainForm, not through the cast of this.mainForm
                // used elsewhere.
                contents["UseWorkplaneAsInputSpace"] = this.modelDesigner.mainForm.transformListControl.UseWorkplaneAsInputSpace;
                // Read from CharacterHolder.
                contents["SnapToFrozenObjectEnabled"] = CharacterHolder.SnapToFrozenObjectEnabled;

                // HUD menu flags.
                contents["mnuFPS"] = ((AnimationDesignForm)this.mainForm).mnuFPS.Checked;
                contents["mnuShowSubdLevel"] = ((AnimationDesignForm)this.mainForm).mnuShowSubdLevel.Checked;
                contents["mnuShowIsolateOperationStatus"] = ((AnimationDesignForm)this.mainForm).mnuShowIsolateOperationStatus.Checked;

                // The ShowMesh columns take each viewport's showMeshSelected field.
                contents["ShowMesh0"] = ((PresentTarget)presentTargets[0]).showMeshSelected;
                contents["ShowMesh1"] = ((PresentTarget)presentTargets[1]).showMeshSelected;
                contents["ShowMesh2"] = ((PresentTarget)presentTargets[2]).showMeshSelected;
                contents["ShowMesh3"] = ((PresentTarget)presentTargets[3]).showMeshSelected;

                // Each viewport's showMeshUnselected.
                contents["ShowMeshUnselected0"] = ((PresentTarget)presentTargets[0]).showMeshUnselected;
                contents["ShowMeshUnselected1"] = ((PresentTarget)presentTargets[1]).showMeshUnselected;
                contents["ShowMeshUnselected2"] = ((PresentTarget)presentTargets[2]).showMeshUnselected;
                contents["ShowMeshUnselected3"] = ((PresentTarget)presentTargets[3]).showMeshUnselected;

                // Each viewport's showEdges.
                contents["ShowEdges0"] = ((PresentTarget)presentTargets[0]).showEdges;
                contents["ShowEdges1"] = ((PresentTarget)presentTargets[1]).showEdges;
                contents["ShowEdges2"] = ((PresentTarget)presentTargets[2]).showEdges;
                contents["ShowEdges3"] = ((PresentTarget)presentTargets[3]).showEdges;

                // Each viewport's showVertices.
                contents["ShowVertices0"] = ((PresentTarget)presentTargets[0]).showVertices;
                contents["ShowVertices1"] = ((PresentTarget)presentTargets[1]).showVertices;
                contents["ShowVertices2"] = ((PresentTarget)presentTargets[2]).showVertices;
                contents["ShowVertices3"] = ((PresentTarget)presentTargets[3]).showVertices;

                // Each viewport's showPolygons.
                contents["ShowPolygons0"] = ((PresentTarget)presentTargets[0]).showPolygons;
                contents["ShowPolygons1"] = ((PresentTarget)presentTargets[1]).showPolygons;
                contents["ShowPolygons2"] = ((PresentTarget)presentTargets[2]).showPolygons;
                contents["ShowPolygons3"] = ((PresentTarget)presentTargets[3]).showPolygons;

                // Each viewport's showBoundingBox.
                contents["ShowBoundingBox0"] = ((PresentTarget)presentTargets[0]).showBoundingBox;
                contents["ShowBoundingBox1"] = ((PresentTarget)presentTargets[1]).showBoundingBox;
                contents["ShowBoundingBox2"] = ((PresentTarget)presentTargets[2]).showBoundingBox;
                contents["ShowBoundingBox3"] = ((PresentTarget)presentTargets[3]).showBoundingBox;

                // The same showGrid fields already stored as GridVisible0 to 3.
                contents["ShowGrid0"] = ((PresentTarget)presentTargets[0]).showGrid;
                contents["ShowGrid1"] = ((PresentTarget)presentTargets[1]).showGrid;
                contents["ShowGrid2"] = ((PresentTarget)presentTargets[2]).showGrid;
                contents["ShowGrid3"] = ((PresentTarget)presentTargets[3]).showGrid;

                // Each viewport's aoEnabledBase.
                contents["aoEnabledBase0"] = ((PresentTarget)presentTargets[0]).aoEnabledBase;
                contents["aoEnabledBase1"] = ((PresentTarget)presentTargets[1]).aoEnabledBase;
                contents["aoEnabledBase2"] = ((PresentTarget)presentTargets[2]).aoEnabledBase;
                contents["aoEnabledBase3"] = ((PresentTarget)presentTargets[3]).aoEnabledBase;

                // The instant-help menu flag.
                contents["ShowInstantHelp"] = ((AnimationDesignForm)this.mainForm).mnuShowInstantHelp.Checked;

                // The StreamLine engine flag; the mode index after it is computed by a main-form
                // method.
                contents["StreamLineEngineEnabled"] = ((AnimationDesignForm)this.mainForm).mnuStreamEngineEnabled.Checked;
                contents["StreamEngineModeIndex"] = ((AnimationDesignForm)this.mainForm).GetStreamLineEngineModeIndex();
                contents["StreamEngineTweakMultiSelection"] = ((AnimationDesignForm)this.mainForm).mnuTweakMultiSelection.Checked;
                contents["StreamEngineTweakPointPick"] = ((AnimationDesignForm)this.mainForm).mnuTweakPointPick.Checked;

                // An index returned by the main form.
                contents["SmartTipsOptionIndex"] = ((AnimationDesignForm)this.mainForm).GetSmartTipsOptionIndex();

                // The symmetry axis index returned by GetShortcutSymmetryAxis.
                contents["SymmetryAxisIndex"] = ((AnimationDesignForm)this.mainForm).GetShortcutSymmetryAxis();

                // The realtime-selection menu flag.
                contents["RealtimeSelectionEnabled"] = ((AnimationDesignForm)this.mainForm).mnuRealtimeSelectionEnabled.Checked;

                // Read from the soft-selection control on the main form.
                contents["SurfaceSoftSelectionStyle"] = ((AnimationDesignForm)this.mainForm).modellingSoftSelectionControl.SurfaceSoftSelectionStyle;

                // Instance flags from modelDesigner.
                contents["AutoRestoreLastSubobjectSelection"] = modelDesigner.AutoRestoreLastSubobjectSelection;
                contents["ThreeDCoatAppLingkEnabled"] = modelDesigner.ThreeDCoatAppLingkEnabled;

                // Encodes the radial-menu style as an integer: 0 when mnuRadialMenuSafeStyle is
                // checked, and 1 otherwise.
                contents["RadialMenuStyle"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuSafeStyle.Checked ? 0 : 1;
                // Radial-menu flags from the main form's menu items. The hot-key,
                // centre-of-screen, cursor-position and default-position columns each read the
                // menu item that matches them.
                contents["RadialMenuShowHotKeys"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuShowHotKeys.Checked;
                contents["RadialMenuEnabled"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuEnabled.Checked;
                contents["RadialMenuRightClickToStay"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuRightClickToStay.Checked;
                contents["RadialShownInScrCenter"] = ((AnimationDesignForm)this.mainForm).mnuShowRadialMenuCenterScr.Checked;
                contents["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuCenterOnCursorPosition.Checked;
                contents["RadialMenuDefaultPos"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuPositioningDefault.Checked;
                contents["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)this.mainForm).mnuRadialMenuCenterOnCursorPosition.Checked;

                // Colour values stored without ToArgb, unlike HUDColor just below.
                contents["clrKeysTates"] = clrKeyStates;
                contents["clrLastExecutedCommand"] = clrLastExecutedCommand;
                // The HUD colour flattened with ToArgb.
                contents["HUDColor"] = LanlaNor.AbstractGraphicWindow.HUDColor.ToArgb();
                // The last-command flag from this window, then HUD menu flags.
                contents["ShowLastExecutedCommand"] = ShowLastExecutedCommand;
                contents["HUDHorizontalStyle"] = ((AnimationDesignForm)this.mainForm).mnuHUDHorizontalStyle.Checked;
                contents["ShowHUD"] = ((AnimationDesignForm)this.mainForm).mnuShowHUD.Checked;
                contents["ShowSceneInfo"] = ((AnimationDesignForm)this.mainForm).mnuShowSceneInfo.Checked;
                contents["mnuShowActivatedToolCueInfo"] = ((AnimationDesignForm)this.mainForm).mnuShowActivatedToolCueInfo.Checked;
                contents["ShowObjectScale"] = ((AnimationDesignForm)this.mainForm).mnuShowObjectScale.Checked;
                contents["ShowManipulationData"] = ((AnimationDesignForm)this.mainForm).mnuShowManipulationData.Checked;
                contents["ShowViewSize"] = ((AnimationDesignForm)this.mainForm).mnuShowViewSize.Checked;
                contents["ShowManipulatorState"] = ((AnimationDesignForm)this.mainForm).mnuShowManipulatorState.Checked;
                contents["ShowSteppingState"] = ((AnimationDesignForm)this.mainForm).mnuShowSteppingState.Checked;


                // The StreamLine hotkey prompt flag.
                contents["mnuShowStreamLineToolHotkeyPrompt"] = ((AnimationDesignForm)this.mainForm).mnuShowStreamLineToolHotkeyPrompt.Checked;


                // Snapping-state and grid-size menu flags; ShowGridSize reads mnuDisplayGridSize.
                contents["ShowSnappingState"] = ((AnimationDesignForm)this.mainForm).mnuShowSnappingState.Checked;
                contents["ShowGridSize"] = ((AnimationDesignForm)this.mainForm).mnuDisplayGridSize.Checked;
                // Transform-value display flags; the at-cursor flag reads
                // mnuTransformValueDisplayFloatingPos.
                contents["transformationValueDisplayEnabled"] = ((AnimationDesignForm)this.mainForm).mnuTransformValueDisplayEnabled.Checked;
                contents["transformationValueDisplayAtCursorPt"] = ((AnimationDesignForm)this.mainForm).mnuTransformValueDisplayFloatingPos.Checked;
                // A colour stored without conversion.
                contents["transformationValueDisplayColor"] = LanlaNor.AbstractGraphicWindow.clrTransformationValueDisplay;

                // A manipulator menu flag, then edge-display flags from modelDesigner.
                contents["ManipulatorGoesWithSelectionInManualMode"] = ((AnimationDesignForm)this.mainForm).mnuManipulatorGoesWithSelectionInManualMode.Checked;
                contents["ShowCreaseEdgeColor"] = modelDesigner.ShowCreaseEdgeColor;
                contents["ShowUVSeamEdgeColor"] = modelDesigner.ShowUVSeamEdgeColor;
                contents["ShowSubdEdges"] = modelDesigner.ShowSubdEdges;
                contents["ShowCreaseEdgeColorOnUnsubdOrganicMesh"] = modelDesigner.ShowCreaseEdgeColorOnUnsubdOrganicMesh;

                contents["ShowOpenEdgeColor"] = modelDesigner.ShowOpenEdgeColor;
                contents["ShowHardEdgeColor"] = modelDesigner.ShowHardEdgeColor;
                contents["ShowHardEdgeColor2"] = modelDesigner.ShowHardEdgeColor2;

                contents["ShowHardEdgeColorOnUnSelected"] = modelDesigner.ShowHardEdgeColorOnUnSelected;

                contents["HideEdgesInObjectMode"] = modelDesigner.HideEdgesInObjectMode;
                contents["RenderEdgesWithSpecifiedColorInObjectMode"] = modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode;

                contents["ShowGuidLines"] = modelDesigner.ShowGuidLines;
                contents["RenderImagePlaneWithSpecialOptions"] = modelDesigner.RenderImagePlaneWithSpecialOptions;

                contents["ShowObjectPivotInObjectMeshMode"] = modelDesigner.ShowObjectPivotInObjectMeshMode;
                contents["ShowObjectPivotInSubobjectMode"] = modelDesigner.ShowObjectPivotInSubobjectMode;



                // Highlight colours flattened with ToArgb.
                contents["modelHighlightColor"] = LanlaNor.AbstractGraphicWindow.modelHighlightColor.ToArgb();
                contents["modelHighlightColor2"] = LanlaNor.AbstractGraphicWindow.modelHighlightColor2.ToArgb();

                // Grid colours stored without ToArgb, followed by the view grid alpha.
                contents["GridColor1"] = LanlaNor.AbstractGraphicWindow.GridColor1;
                contents["GridColor2"] = LanlaNor.AbstractGraphicWindow.GridColor2;
                contents["GridColor3"] = LanlaNor.AbstractGraphicWindow.GridColor3;
                contents["ViewGridAlpha"] = LanlaNor.AbstractGraphicWindow.ViewGridAlpha;

                // Floor colours come from AbstractGraphicWindow, but the floor alpha comes from
                // Floor.
                contents["FloorColor1"] = LanlaNor.AbstractGraphicWindow.FloorColor1;
                contents["FloorColor2"] = LanlaNor.AbstractGraphicWindow.FloorColor2;
                contents["FloorColor3"] = LanlaNor.AbstractGraphicWindow.FloorColor3;
                contents["FloorGridAlpha"] = Floor.FloorGridAlpha;

                // Workplane colours and alpha, split between AbstractGraphicWindow and Floor in
                // the same way.
                contents["WorkplaneColor1"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor1;
                contents["WorkplaneColor2"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor2;
                contents["WorkplaneColor3"] = LanlaNor.AbstractGraphicWindow.WorkplaneColor3;
                contents["WorkplaneGridAlpha"] = Floor.WorkplaneGridAlpha;


                // Radial-menu item colours. BackColor2 takes fixedHighlightBackColor, and
                // ForeColor2 takes fixedHighlightForeColor.
                contents["RadialMenuBackColor1"] = RadialMenuUnit.RadialMenuItem.fixedBackColor.ToArgb();
                contents["RadialMenuBackColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor.ToArgb();
                contents["RadialMenuForeColor1"] = RadialMenuUnit.RadialMenuItem.fixedForeColor.ToArgb();
                contents["RadialMenuForeColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor.ToArgb();
                // The opacity is copied as a float.
                contents["RadialMenuItemOpacity"] = RadialMenuUnit.RadialMenuItem.Opacity;

                // Smart-tips colours as ARGB integers.
                contents["SmartTipsBackColor1"] = SmartTipsSystem.SmartTipsBackColor1.ToArgb();
                contents["SmartTipsBackColor2"] = SmartTipsSystem.SmartTipsBackColor2.ToArgb();
                contents["SmartTipsTextColor"] = SmartTipsSystem.SmartTipsTextColor.ToArgb();
                contents["SmartTipsBackColorHighlight"] = SmartTipsSystem.SmartTipsBackColorHighlight.ToArgb();
                contents["SmartTipsTextColorHighlight"] = SmartTipsSystem.SmartTipsTextColorHighlight.ToArgb();


                // Gizmo colours as ARGB integers.
                contents["XColor"] = BaseGismo.XColor.ToArgb();
                contents["YColor"] = BaseGismo.YColor.ToArgb();
                contents["ZColor"] = BaseGismo.ZColor.ToArgb();
                contents["PivotColor"] = BaseGismo.PivotColor.ToArgb();
                contents["HighlightColor"] = BaseGismo.HighlightColor.ToArgb();
                contents["RotationOuterCircleColor"] = BaseGismo.RotationOuterCircleColor.ToArgb();
                contents["RotationSphereColor"] = BaseGismo.RotationSphereColor.ToArgb();
                contents["RotationAreaColor"] = BaseGismo.RotationAreaColor.ToArgb();
                // Separate alpha values, copied as they are.
                contents["HighlightColorAlpha"] = BaseGismo.HighlightColorAlpha;
                contents["RotationSphereColorAlpha"] = BaseGismo.RotationSphereColorAlpha;
                contents["RotationAreaColorAlpha"] = BaseGismo.RotationAreaColorAlpha;


                // Flags from LanlaNor.AbstractGraphicWindow.
                contents["MultiThreadingDisabled"] = LanlaNor.AbstractGraphicWindow.MultiThreadingDisabled;
                contents["DirectionalOrthgraphicViewRotationLocked"] = LanlaNor.AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked;
                contents["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"] = LanlaNor.AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                contents["UseStylusPressure"] = LanlaNor.AbstractGraphicWindow.UseStylusPressure;
                // Model colours from this window, flattened with ToArgb.
                contents["modelVertexColor"] = modelVertexColor.ToArgb();

                contents["modelSelectionColor"] = modelSelectionColor.ToArgb();
                contents["modelSoftColor"] = modelSoftColor.ToArgb();
                contents["modelSoftColor2"] = modelSoftColor2.ToArgb();
                contents["modelBackFaceColor"] = modelBackFaceColor.ToArgb();



                // The first seven edge colours are stored as they are; from CreaseEdgeThickColor
                // on, ModelDesigner's colours go through ToArgb.
                contents["EdgeNormalColor1"] = ModelDesigner.EdgeNormalColor1;
                contents["EdgeNormalColor2"] = ModelDesigner.EdgeNormalColor2;
                contents["EdgeNormalColorInactive"] = ModelDesigner.EdgeNormalColorInactive;
                contents["EdgeNormalColor1Instance"] = ModelDesigner.EdgeNormalColor1Instance;
                contents["EdgeNormalColor2Instance"] = ModelDesigner.EdgeNormalColor2Instance;
                contents["EdgeNormalColorInactiveInstance"] = ModelDesigner.EdgeNormalColorInactiveInstance;
                contents["EdgeUVSeamColor"] = ModelDesigner.EdgeUVSeamColor;
                contents["CreaseEdgeThickColor"] = ModelDesigner.CreaseEdgeThickColor.ToArgb();
                contents["CreaseEdgeThinColor"] = ModelDesigner.CreaseEdgeThinColor.ToArgb();

                contents["OpenEdgeColor"] = ModelDesigner.OpenEdgeColor.ToArgb();
                contents["HardEdgeColor"] = ModelDesigner.HardEdgeColor.ToArgb();
                // HardEdgeColor2 is filled from HardenSoftenFlaggedEdgeColor.
                contents["HardEdgeColor2"] = ModelDesigner.HardenSoftenFlaggedEdgeColor.ToArgb();

                // The creation-edge colour flattened with ToArgb.
                contents["CreationEdgeColor"] = ModelDesigner.CreationEdgeColor.ToArgb();


                // Guide-line and curve colours, stored without conversion.
                contents["GuidLineColor"] = ModelDesigner.GuidLineColor;
                contents["CurveLineColor"] = LanlaNor.Curve.CurveLineColor;
                contents["CurveLineHighLightColor"] = LanlaNor.Curve.CurveLineHighLightColor;
                contents["CurvePointColorActive"] = LanlaNor.Curve.CurvePointColorActive;
                contents["CurvePointColorInactive"] = LanlaNor.Curve.CurvePointColorInactive;
                contents["CurvePointColorSelected"] = LanlaNor.Curve.CurvePointColorSelected;
                contents["CurveTangentColorY"] = LanlaNor.Curve.CurveTangentColorY;
                contents["CurveTangentColorXZ"] = LanlaNor.Curve.CurveTangentColorXZ;


                // Clip-plane scales read from the PresentTarget type, shared by all viewports.
                contents["NearPlaneScale"] = PresentTarget.NearPlaneScale;
                contents["FarPlaneScale"] = PresentTarget.FarPlaneScale;
                // Each viewport's user clip-plane flag and positions, one viewport at a time.
                contents["usingUserClippingPlanes0"] = ((PresentTarget)presentTargets[0]).usingUserClippingPlanes;
                contents["userNearViewPlanePos0"] = ((PresentTarget)presentTargets[0]).userNearViewPlanePos;
                contents["userFarViewPlanePos0"] = ((PresentTarget)presentTargets[0]).userFarViewPlanePos;
                contents["usingUserClippingPlanes1"] = ((PresentTarget)presentTargets[1]).usingUserClippingPlanes;
                contents["userNearViewPlanePos1"] = ((PresentTarget)presentTargets[1]).userNearViewPlanePos;
                contents["userFarViewPlanePos1"] = ((PresentTarget)presentTargets[1]).userFarViewPlanePos;
                contents["usingUserClippingPlanes2"] = ((PresentTarget)presentTargets[2]).usingUserClippingPlanes;
                contents["userNearViewPlanePos2"] = ((PresentTarget)presentTargets[2]).userNearViewPlanePos;
                contents["userFarViewPlanePos2"] = ((PresentTarget)presentTargets[2]).userFarViewPlanePos;
                contents["usingUserClippingPlanes3"] = ((PresentTarget)presentTargets[3]).usingUserClippingPlanes;
                contents["userNearViewPlanePos3"] = ((PresentTarget)presentTargets[3]).userNearViewPlanePos;
                contents["userFarViewPlanePos3"] = ((PresentTarget)presentTargets[3]).userFarViewPlanePos;
                // Each viewport's auto far-clip flag.
                contents["computeAutoFarClipPlaneBaseOnSceneObjects0"] = ((PresentTarget)presentTargets[0]).computeAutoFarClipPlaneBaseOnSceneObjects;
                contents["computeAutoFarClipPlaneBaseOnSceneObjects1"] = ((PresentTarget)presentTargets[1]).computeAutoFarClipPlaneBaseOnSceneObjects;
                contents["computeAutoFarClipPlaneBaseOnSceneObjects2"] = ((PresentTarget)presentTargets[2]).computeAutoFarClipPlaneBaseOnSceneObjects;
                contents["computeAutoFarClipPlaneBaseOnSceneObjects3"] = ((PresentTarget)presentTargets[3]).computeAutoFarClipPlaneBaseOnSceneObjects;


                // vertexSize stores vertexSizeSet; the edge widths follow from this window's
                // fields.
                contents["vertexSize"] = vertexSizeSet;
                contents["edgeWidthSelectedMesh"] = edgeWidthSelectedMesh;
                contents["edgeWidthUnselectedMesh"] = edgeWidthUnselectedMesh;
                contents["edgeWidthOneMinEdgeNumber"] = edgeWidthOneMinEdgeNumber;
                contents["highlightEdgeWidth"] = highlightEdgeWidth;
                contents["highlightHardOpenEdgeWidth"] = highlightHardOpenEdgeWidth;


                // Snapshot and mask sizes from this window, and cube-map resolution from
                // LanlaNor.Character.
                contents["FileSnapShotSize"] = FileSnapShotSize;
                contents["CubeMapResolution"] = LanlaNor.Character.CubeMapResolution;
                contents["DrawMeshMaskSize"] = DrawMeshMaskSize;
                // Curve widths and spline sizes from LanlaNor.Curve.
                contents["CurveSelectionWidth"] = LanlaNor.Curve.CurveSelectionWidth;
                contents["CurveUnselectionWidth"] = LanlaNor.Curve.CurveUnselectionWidth;
                contents["SplineVertexSize"] = LanlaNor.Curve.SplineVertexSizeSet;
                contents["SplineTangentSize"] = LanlaNor.Curve.SplineTangentSizeSet;



                // Orthographic grid values from this window.
                contents["orthgraphicGridInterval"] = orthgraphicGridInterval;
                contents["orthgraphicGridNumIntervals"] = orthgraphicGridNumIntervals;
                contents["OrthgraphicGridMinScrnInterval"] = OrthgraphicGridMinScrnInterval;
                contents["OrthgraphicGridIntervalAutoShrinkDisabled"] = OrthgraphicGridIntervalAutoShrinkDisabled;
                // Floor and workplane grid values from Floor.
                contents["floorGridInterval"] = Floor.FloorGridInterval;
                contents["NumIntervalsPerMajorStride"] = Floor.NumIntervalsPerMajorStride;
                contents["NumMajorStride"] = Floor.NumMajorStride;

                contents["GridIntervalWorkplane"] = Floor.GridIntervalWorkplane;
                contents["NumIntervalsPerMajorStrideWorkplane"] = Floor.NumIntervalsPerMajorStrideWorkplane;
                contents["NumMajorStrideWorkplane"] = Floor.NumMajorStrideWorkplane;


                // Gizmo scale and sizes from BaseGismo.
                contents["RotationGizmoScale"] = BaseGismo.RotationGizmoScale;
                contents["ManipulatorSize"] = BaseGismo.ManipulatorSizeSet;
                contents["ManipulatorSizeDefault"] = BaseGismo.ManipulatorSizeDefaultSet;
                contents["PivotManipulatorSize"] = BaseGismo.PivotManipulatorSize;

                // Pivot and highlight menu flags.
                contents["mnuPivotTransformVisibleInSelectionMode"] = ((AnimationDesignForm)this.mainForm).mnuPivotTransformVisibleInSelectionMode.Checked;
                contents["mnuPivotTransformHiddenAllTime"] = ((AnimationDesignForm)this.mainForm).mnuPivotTransformHiddenAllTime.Checked;
                contents["mnuObjectHighlightEnabled"] = ((AnimationDesignForm)this.mainForm).mnuObjectHighlightEnabled.Checked;
                contents["mnuSubobjectHighlightEnabled"] = ((AnimationDesignForm)this.mainForm).mnuSubobjectHighlightEnabled.Checked;


                // This reads HeadLightOn; the light-direction choice further down tests
                // headLightOn, spelled with a lower-case h.
                contents["HeadLightOn"] = HeadLightOn;
                // Stepping settings read from the bottom bar.
                contents["SteppingEnabledOnCtrlDown"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.SteppingEnabledOnCtrlDown;
                contents["UsingGridIntervalForStepping"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.UsingGridIntervalForStepping;
                contents["MoveStepValueSet"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.MoveStepValueSet;
                // Goes into the string column; the other step values go into float columns.
                contents["AngleSnapValueSet"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.AngleSnapValueSet;
                contents["ScaleStepValueSet"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.ScaleStepValueSet;
                contents["ScaleStepValueSetMaya"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.ScaleStepValueSetMaya;

                // The master snapping flag from the bottom bar. The per-target flags below come
                // from menu items.
                contents["SnappingEnabled"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.SnappingEnabled;

                // Snapping target flags; SnapToPolyCenter reads mnuSnappingPolygonCenter.
                contents["SnapToVertex"] = ((AnimationDesignForm)this.mainForm).mnuSnappingVertex.Checked;
                contents["SnapToEdgeMidPoint"] = ((AnimationDesignForm)this.mainForm).mnuSnappingEdgeMidPoint.Checked;
                contents["SnapToEdge"] = ((AnimationDesignForm)this.mainForm).mnuSnappingEdge.Checked;
                contents["SnapToFace"] = ((AnimationDesignForm)this.mainForm).mnuSnappingFace.Checked;
                contents["SnapToPolyCenter"] = ((AnimationDesignForm)this.mainForm).mnuSnappingPolygonCenter.Checked;
                contents["SnapToSpline"] = ((AnimationDesignForm)this.mainForm).mnuSnappingSpline.Checked;
                contents["SnapToPlane"] = ((AnimationDesignForm)this.mainForm).mnuSnappingPlane.Checked;
                contents["SnapToGridPoint"] = ((AnimationDesignForm)this.mainForm).mnuSnappingGridPoint.Checked;
                contents["SnapToGridLine"] = ((AnimationDesignForm)this.mainForm).mnuSnappingGridLine.Checked;
                contents["SnapToObject"] = ((AnimationDesignForm)this.mainForm).mnuSnappingObject.Checked;
                contents["SnapToMesh"] = ((AnimationDesignForm)this.mainForm).mnuSnappingMesh.Checked;

                // Background colours as ARGB integers.
                contents["sceneWindowBackColor1"] = sceneWindowBackColor1.ToArgb();
                contents["sceneWindowBackColor2"] = sceneWindowBackColor2.ToArgb();

                // The volume scale from this window.
                contents["VolumeScale"] = VolumeScale;
                // The ambient colour flattened with ToArgb.
                contents["GlobalAmbientColor"] = GlobalAmbientColor.ToArgb();

                // lights is read at indices 0, 1 and 2, so it must hold at least three entries.
                // The conditional yields the same value as Enabledk itself.
                contents["FirstLightEnabled"] = lights[0].Enabledk ? true : false;
                // The diffuse, ambient and specular colours of each light, each flattened to one
                // integer with ToArgb.
                contents["FirstLightColor"] = lights[0].Diffuse.ToArgb();
                contents["FirstLightColorAmbient"] = lights[0].Ambient.ToArgb();
                contents["FirstLightColorSpecular"] = lights[0].Specular.ToArgb();

                contents["SecondLightEnabled"] = lights[1].Enabledk ? true : false;
                contents["SecondLightColor"] = lights[1].Diffuse.ToArgb();
                contents["SecondLightColorAmbient"] = lights[1].Ambient.ToArgb();
                contents["SecondLightColorSpecular"] = lights[1].Specular.ToArgb();

                contents["ThirdLightEnabled"] = lights[2].Enabledk ? true : false;
                contents["ThirdLightColor"] = lights[2].Diffuse.ToArgb();
                contents["ThirdLightColorAmbient"] = lights[2].Ambient.ToArgb();
                contents["ThirdLightColorSpecular"] = lights[2].Specular.ToArgb();

                // When headLightOn is set or lightcamera is not null, the first light's saved
                // direction is the stored firstLightDirSave instead of lights[0].Direction. Only
                // the first light gets this choice; lights 1 and 2 are always saved from their
                // current directions.
                if (headLightOn || lightcamera != null)//if in the headlight mode
                {
                    // The stored copy, split into components.
                    contents["FirstLightDirX"] = firstLightDirSave.X;
                    contents["FirstLightDirY"] = firstLightDirSave.Y;
                    contents["FirstLightDirZ"] = firstLightDirSave.Z;
                }
                else
                {
                    // The current direction of the first light.
                    contents["FirstLightDirX"] = lights[0].Direction.X;
                    contents["FirstLightDirY"] = lights[0].Direction.Y;
                    contents["FirstLightDirZ"] = lights[0].Direction.Z;
                }

                // Lights 1 and 2 have no alternative source.
                contents["SecondLightDirX"] = lights[1].Direction.X;
                contents["SecondLightDirY"] = lights[1].Direction.Y;
                contents["SecondLightDirZ"] = lights[1].Direction.Z;
                contents["ThirdLightDirX"] = lights[2].Direction.X;
                contents["ThirdLightDirY"] = lights[2].Direction.Y;
                contents["ThirdLightDirZ"] = lights[2].Direction.Z;


                // Stores the actual count, even though the attachment loop below only saves
                // viewports 0 to 3.
                contents["NumPresentTargets"] = presentTargets.Count;
                // A fixed 3, matching the three lights written above.
                contents["NumLights"] = 3;

                // Walks every viewport, but the switch handles only indices 0 to 3. Any further
                // viewport matches no case and writes nothing.
                for (int i = 0; i < presentTargets.Count; i++)
                {
                    // The cast throws for an entry that is not a PresentTarget, which ends the
                    // save.
                    PresentTarget pt = (PresentTarget)presentTargets[i];

                    // A viewport with no attachment info leaves its nine columns DBNull, so they
                    // are omitted from the row's XML.
                    if (pt.lightsViewportAttachingInfo != null)
                    {
                        // The index is written out in each column name rather than computed,
                        // because each viewport and light pair has its own columns. The first
                        // digit is the viewport i; the second is 0, 1 or 2 for refDir0, refDir1 or
                        // refDir2.
                        switch (i)
                        {
                            // Viewport 0: refDir0 to refDir2 go into the columns ending 00, 01 and
                            // 02.
                            case 0:
                                contents["LightViewportAttachDirX00"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                contents["LightViewportAttachDiry00"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                contents["LightViewportAttachDirz00"] = pt.lightsViewportAttachingInfo.refDir0.Z;

                                contents["LightViewportAttachDirX01"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                contents["LightViewportAttachDiry01"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                contents["LightViewportAttachDirz01"] = pt.lightsViewportAttachingInfo.refDir1.Z;

                                contents["LightViewportAttachDirX02"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                contents["LightViewportAttachDiry02"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                contents["LightViewportAttachDirz02"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                break;

                            // Viewport 1, the same pattern with suffixes 10 to 12.
                            case 1:
                                contents["LightViewportAttachDirX10"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                contents["LightViewportAttachDiry10"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                contents["LightViewportAttachDirz10"] = pt.lightsViewportAttachingInfo.refDir0.Z;

                                contents["LightViewportAttachDirX11"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                contents["LightViewportAttachDiry11"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                contents["LightViewportAttachDirz11"] = pt.lightsViewportAttachingInfo.refDir1.Z;

                                contents["LightViewportAttachDirX12"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                contents["LightViewportAttachDiry12"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                contents["LightViewportAttachDirz12"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                break;


                            // Viewport 2, suffixes 20 to 22.
                            case 2:

                                contents["LightViewportAttachDirX20"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                contents["LightViewportAttachDiry20"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                contents["LightViewportAttachDirz20"] = pt.lightsViewportAttachingInfo.refDir0.Z;

                                contents["LightViewportAttachDirX21"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                contents["LightViewportAttachDiry21"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                contents["LightViewportAttachDirz21"] = pt.lightsViewportAttachingInfo.refDir1.Z;

                                contents["LightViewportAttachDirX22"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                contents["LightViewportAttachDiry22"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                contents["LightViewportAttachDirz22"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                break;

                            // Viewport 3, suffixes 30 to 32.
                            case 3:

                                contents["LightViewportAttachDirX30"] = pt.lightsViewportAttachingInfo.refDir0.X;
                                contents["LightViewportAttachDiry30"] = pt.lightsViewportAttachingInfo.refDir0.Y;
                                contents["LightViewportAttachDirz30"] = pt.lightsViewportAttachingInfo.refDir0.Z;

                                contents["LightViewportAttachDirX31"] = pt.lightsViewportAttachingInfo.refDir1.X;
                                contents["LightViewportAttachDiry31"] = pt.lightsViewportAttachingInfo.refDir1.Y;
                                contents["LightViewportAttachDirz31"] = pt.lightsViewportAttachingInfo.refDir1.Z;

                                contents["LightViewportAttachDirX32"] = pt.lightsViewportAttachingInfo.refDir2.X;
                                contents["LightViewportAttachDiry32"] = pt.lightsViewportAttachingInfo.refDir2.Y;
                                contents["LightViewportAttachDirz32"] = pt.lightsViewportAttachingInfo.refDir2.Z;
                                break;

                        }
                    }
                }


                // Floor values from the floor instance, whereas the grid alphas earlier came from
                // Floor.
                contents["FloorVisible"] = floor.Visible;
                contents["FloorTxCharacterID"] = floor.textureCharacterID;
                contents["FloorTxMeshID"] = floor.textureMeshID;
                contents["FloorTxHasAlpha"] = floor.textureHasAlpha;
                contents["FloorAlpha"] = floor.alphaValue;
                contents["FloorNormallMaping"] = floor.isNormalMap;
                contents["FloorTile"] = floor.tile;



                // UV-wrapping colours as ARGB integers.
                contents["UVWrapingLineColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingLineColorStatic.ToArgb();
                contents["UVWrapingSeamColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSeamColorStatic.ToArgb();
                contents["UVWrapingPolyColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPolyColorStatic.ToArgb();

                // The opacity, stored as an integer, and the show-colour flag, neither of them
                // converted.
                contents["UVWrapingPolyColorOpacityStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPolyColorOpacityStatic;
                contents["UVWrapingShowPolyColor"] = LanlaNor.BaseCharacterHolder.UVWrapingShowPolyColor;

                // The remaining UV-wrapping colours as ARGB integers.
                contents["UVWrapingBgColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingBgColorStatic.ToArgb();
                contents["UVWrapingSelectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSelectionColorStatic.ToArgb();
                contents["UVWrapingSoftSelectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingSoftSelectionColorStatic.ToArgb();
                contents["UVWrapingUnselectionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingUnselectionColorStatic.ToArgb();
                contents["UVWrapingGridColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingGridColorStatic.ToArgb();
                contents["UVWrapingTileGridColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingTileGridColorStatic.ToArgb();
                contents["UVWrapingTileGridColorNormalStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingTileGridColorNormalStatic.ToArgb();
                contents["UVWrapingPeltControlColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic.ToArgb();
                contents["UVWrapingPeltEdgeTensionColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic.ToArgb();
                contents["UVWrapingPeltEdgeTensionShrunkColorStatic"] = LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic.ToArgb();


                // These two columns are always written as constant false, whatever the current
                // settings.
                contents["InterestPointViewTumbling"] = false;
                contents["AlwaysUseCameraFocusPointForRotation"] = false;
                // The enum options are stored by their integer values.
                contents["ViewRotatePivotStyleWithSelection"] = (int)viewRotationPivotOptionWithSelection;
                contents["ViewRotatePivotStyleNoSelection"] = (int)viewRotationPivotOptionNoSelection;
                // Read from LanlaNor.AbstractGraphicWindow.
                contents["NumCores"] = LanlaNor.AbstractGraphicWindow.numCores;

                // undoLevels is stored under MaxNumUndos.
                contents["MaxNumUndos"] = undoLevels;

                // The design mode, stored by its enum integer value.
                contents["DesignModeIndex"] = (int)designMode;

                // A null device name becomes an empty string; the format index is copied as it is.
                contents["SoundRecordingDeviceName"] = WaveDeviceAndFormatSepupForm.currentDeviceName != null ? WaveDeviceAndFormatSepupForm.currentDeviceName : string.Empty;
                contents["SoundRecordingWaveFormat"] = WaveDeviceAndFormatSepupForm.currentFormatIndex;

                // Marquee behaviour flags from SquareVertexSelection.
                contents["SquareMarqueeDefaultBehaviour"] = SquareVertexSelection.DefaultBehaviour;
                contents["SquareMarqueeLeftToRightWindow"] = SquareVertexSelection.LeftToRightWindow;
                contents["SquareMarqueeRightToLeftWindow"] = SquareVertexSelection.RightToLeftWindow;

                // The polygon-delete and edge-delete options each keep their own flags.
                contents["RemoveIsolatedVerticesOnPolygonDelete"] = RemovePolygonOptions.RemoveIsolatedVerticesStatic;
                contents["RemoveIsolatedVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveIsolatedVerticesStatic;
                contents["RemoveClosedSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveClosedSingleLineVerticesStatic;
                contents["RemoveOpenSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveOpenSingleLineVerticesStatic;

                // Indices 0 to 5 are read, so the array must hold at least six entries.
                contents["CycleManipulatorOrientationStyleFilterFlags0"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0];
                contents["CycleManipulatorOrientationStyleFilterFlags1"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1];
                contents["CycleManipulatorOrientationStyleFilterFlags2"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2];
                contents["CycleManipulatorOrientationStyleFilterFlags3"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3];
                contents["CycleManipulatorOrientationStyleFilterFlags4"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4];
                contents["CycleManipulatorOrientationStyleFilterFlags5"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5];

                // The six position flags.
                contents["CycleManipulatorPositionStyleFilterFlags0"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[0];
                contents["CycleManipulatorPositionStyleFilterFlags1"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[1];
                contents["CycleManipulatorPositionStyleFilterFlags2"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[2];
                contents["CycleManipulatorPositionStyleFilterFlags3"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[3];
                contents["CycleManipulatorPositionStyleFilterFlags4"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[4];
                contents["CycleManipulatorPositionStyleFilterFlags5"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[5];

                // The four individual-shading flags.
                contents["CycleObjectIndividualShadingFilterFlags0"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[0];
                contents["CycleObjectIndividualShadingFilterFlags1"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[1];
                contents["CycleObjectIndividualShadingFilterFlags2"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[2];
                contents["CycleObjectIndividualShadingFilterFlags3"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[3];

                // The six object-mode flags.
                contents["CycleObjectModeFilterFlags0"] = modelDesigner.CycleObjectModeFilterFlags[0];
                contents["CycleObjectModeFilterFlags1"] = modelDesigner.CycleObjectModeFilterFlags[1];
                contents["CycleObjectModeFilterFlags2"] = modelDesigner.CycleObjectModeFilterFlags[2];
                contents["CycleObjectModeFilterFlags3"] = modelDesigner.CycleObjectModeFilterFlags[3];
                contents["CycleObjectModeFilterFlags4"] = modelDesigner.CycleObjectModeFilterFlags[4];
                contents["CycleObjectModeFilterFlags5"] = modelDesigner.CycleObjectModeFilterFlags[5];

                // The three shading flags.
                contents["CycleShadingFilterFlags0"] = modelDesigner.CycleShadingFilterFlags[0];
                contents["CycleShadingFilterFlags1"] = modelDesigner.CycleShadingFilterFlags[1];
                contents["CycleShadingFilterFlags2"] = modelDesigner.CycleShadingFilterFlags[2];



                // A string of hidden dock-panel IDs read from AnimationDesignForm, copied as it
                // is.
                contents["HiddenDockPanelIDs"] = AnimationDesignForm.strCaptionHiddenDockPanelIDs;
                // This flag is always written; whether the font columns are filled depends on it.
                contents["DockPanelCaptionFontUsingGUIScale"] = ((AnimationDesignForm)this.mainForm).DockPanelCaptionFontUsingGUIScale;
                // The custom font is stored only when the caption font does not follow the GUI
                // scale. Otherwise the three font columns stay DBNull.
                if (!((AnimationDesignForm)this.mainForm).DockPanelCaptionFontUsingGUIScale)
                {
                    // A null custom font also leaves the font columns DBNull.
                    System.Drawing.Font font = ((AnimationDesignForm)this.mainForm).DockPanelFont_Cust;

                    if (font != null)
                    {
                        // A blank family name falls back to My3DUtil.defaultFontFamilyName, so the
                        // saved family is never empty or whitespace.
                        string fontFamilyName = font.FontFamily.Name;
                        if (String.IsNullOrWhiteSpace(fontFamilyName))
                        {
                            fontFamilyName = LanlaNor.My3DUtil.defaultFontFamilyName;
                        }

                        contents["DockPanelCaptionFontFamilyName"] = fontFamilyName;
                        // FontStyle is a flags enum, so the stored integer combines its bits:
                        // Regular is 0, Bold 1 and Italic 2, so Bold with Italic is stored as 3.
                        contents["DockPanelCaptionFontStyle"] = (int)font.Style;
                        // The size is raised to at least My3DUtil.defaultFontSize. If that default
                        // were 9, a 7.5 font would be saved as 9, while a 12 font would be saved
                        // as 12.
                        contents["DockPanelCaptionFontSize"] = Math.Max(LanlaNor.My3DUtil.defaultFontSize, font.Size);
                    }
                }

                {
                    // The block scope keeps cors local to this step.
                    var cors = ((AnimationDesignForm)this.mainForm).AutoHideButtonColor;
                    // With no colour object, the column stays DBNull; otherwise its color is
                    // flattened with ToArgb.
                    if (cors != null)
                    {
                        contents["AutoHideButtonColor"] = cors.color.ToArgb();
                    }
                }

                // Viewport gadget menu flags.
                contents["mnuShowViewportCornerGadgets"] = ((AnimationDesignForm)this.mainForm).mnuShowViewportCornerGadgets.Checked;
                contents["mnuShowViewportButtons"] = ((AnimationDesignForm)this.mainForm).mnuShowViewportButtons.Checked;
                contents["mnuShowViewportHotToolButtons"] = ((AnimationDesignForm)this.mainForm).mnuShowViewportHotToolButtons.Checked;
                contents["mnuShowViewportCameraInfo"] = ((AnimationDesignForm)this.mainForm).mnuShowViewportCameraInfo.Checked;



                // Corner gadget positions from viewCornerGadgetManager.
                contents["ViewCornerGadget1Position"] = viewCornerGadgetManager.ViewCornerGadget1Position;
                contents["ViewCornerGadget2Position"] = viewCornerGadgetManager.ViewCornerGadget2Position;
                contents["ViewCornerGadget3Position"] = viewCornerGadgetManager.ViewCornerGadget3Position;
                contents["ViewCornerGadget4Position"] = viewCornerGadgetManager.ViewCornerGadget4Position;

                // Mouse-button navigate types, stored as enum integer values.
                contents["LMBViewNavigateType"] = (int)viewCornerGadgetManager.LMBViewNavigateType;
                contents["MMBViewNavigateType"] = (int)viewCornerGadgetManager.MMBViewNavigateType;
                contents["RMBViewNavigateType"] = (int)viewCornerGadgetManager.RMBViewNavigateType;


                // Scale values copied as floats; SmartTipsSystemFontScale takes ScaleFontSet2.
                contents["RadialMenuFontScale"] = RadialMenuUnit.RadialMenuItem.FontScaleSet;
                contents["SmartTipsSystemFontScale"] = SmartTipsSystem.ScaleFontSet2;
                contents["ViewPortFontScale"] = viewPortFontScaleSet;
                contents["viewPortBtnScale"] = LanlaNor.My3DUtil.viewPortBtnScaleSet;

                // UI scales from My3DUtil.
                contents["OverallScale"] = LanlaNor.My3DUtil.OverallScale;
                contents["TextFontScale"] = LanlaNor.My3DUtil.TextFontScale;
                contents["ToolbarScale"] = LanlaNor.My3DUtil.ToolbarScale;
                contents["menuItemScaleSet"] = LanlaNor.My3DUtil.menuItemScaleSet;
                contents["treeViewItemScaleSet"] = LanlaNor.My3DUtil.treeViewItemScaleSet;
                contents["tooltipScaleSet"] = LanlaNor.My3DUtil.tooltipScaleSet;
                contents["HiddenDockPanelCaptionScale"] = LanlaNor.My3DUtil.HiddenDockPanelCaptionScale;



                // The radial-menu font: family name, style as its flag integer, size and item gap.
                contents["RadialMenuFontFamilyName"] = RadialMenuUnit.RadialMenuItem.FontFamilyName;
                contents["RadialMenuFontStyle"] = (int)RadialMenuUnit.RadialMenuItem.FontStyle;
                contents["RadialMenuFontSize"] = RadialMenuUnit.RadialMenuItem.FontSize;
                contents["RadialMenuItemGap"] = RadialMenuUnit.RadialMenuItem.ItemGap;

                // Radial-menu and smart-tips scales; SmartTipsScale takes SmartTipsScaleSet2.
                contents["RadialMenuScale"] = RadialMenuUnit.RadialMenuScaleSet;
                contents["SmartTipsScale"] = SmartTipsSystem.SmartTipsScaleSet2;

                // The tooltip auto-pop delay, copied as an integer.
                contents["TooltipElapseTime"] = AnimationDesignForm.toolTipController.AutoPopDelay;

                // The location of ExtrusionPreviewForm, split into X and Y.
                contents["ExtrusionPreviewFormX"] = ExtrusionPreviewForm.location.X;
                contents["ExtrusionPreviewFormY"] = ExtrusionPreviewForm.location.Y;

                // This window's spin-circle flag.
                contents["viewSpinCircleVisible"] = viewSpinCircleVisible;


                // Menu items reached through modelDesigner.mainForm.
                contents["HideManipulatorOnViewportNavigating"] = modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating.Checked;
                contents["mnuHideSplineOnPreview"] = modelDesigner.mainForm.mnuHideSplineOnPreview.Checked;

                // Flags from several classes and from this window's own fields.
                contents["zoomAtCursor"] = LanlaNor.AbstractGraphicWindow.zoomAtCursor;
                contents["MoveGizmoToScreenCenterIsOffSight"] = BaseGismo.MoveGizmoToScreenCenterIsOffSight;
                contents["ToolTipEnabled"] = LanlaNor.AbstractGraphicWindow.ToolTipEnabled;
                contents["LoadDefaultSettingsOnStart"] = LoadDefaultSettingsOnStart;
                contents["UserToolWindowCustomizeEnabled"] = UserToolWindowControl.UserToolWindowCustomizeEnabled;
                contents["WindowDockingDisabled"] = WindowDockingDisabled;
                contents["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
                contents["ViewportVewTypeLablesVisible"] = ViewportVewTypeLablesVisible;

                // Active-tool-name display flags and the StreamLine drop flag, from this window.
                contents["ActiveToolNameViewportDisplayEnabled"] = ActiveToolNameViewportDisplayEnabled;
                contents["ActiveToolNameViewportDisplayNearPivot"] = ActiveToolNameViewportDisplayNearPivot;
                contents["DropStreamLineToolByKeyWillActivateLastStreamLineTool"] = DropStreamLineToolByKeyWillActivateLastStreamLineTool;

                // Viewport behaviour flags.
                contents["ShowHUDInbiggestViewport"] = LanlaNor.AbstractGraphicWindow.ShowHUDInbiggestViewport;
                contents["OrthographicViewportGradientBackColorEnabled"] = OrthographicViewportGradientBackColorEnabled;
                contents["TemporarySnappingHotKeyStickyEnabled"] = TemporarySnappingHotKeyStickyEnabled;
                contents["UseKeylessContextualSelectionOperator"] = UseKeylessContextualSelectionOperator;
                contents["ActivateViewportOnMouseEnter"] = LanlaNor.AbstractGraphicWindow.ActivateViewportOnMouseEnter;
                contents["LMBRMBPanView"] = LanlaNor.AbstractGraphicWindow.LMBRMBPanView;
                contents["KeyNMBPanView"] = LanlaNor.AbstractGraphicWindow.KeyNMBPanView;

                // Read from PolygonDetachOptions.
                contents["PolygonDetachOptionUseSimpleOption"] = PolygonDetachOptions.PolygonDetachOptionUseSimpleOption;

                // Render flags from this window; UnselectedObjectAlpha comes from ModelUtil.
                contents["RenderBGImageInFront"] = RenderBGImageInFront;
                contents["RenderGridBehindObjects"] = RenderGridBehindObjects;
                contents["RenderUnselectedObjectInTransparent"] = RenderUnselectedObjectInTransparent;

                contents["UnselectedObjectInTransparentDisabledOnViewNavigating"] = UnselectedObjectInTransparentDisabledOnViewNavigating;
                contents["UnselectedObjectAlpha"] = LanlaNor.ModelUtil.UnselectedObjectAlpha;
                // When there is no viewport radial-menu unit, the value written is null rather
                // than an idName.
                contents["viewportRadialMenuUnitID"] = RadialMenuUnit.ViewportRadialMenuUnit != null ? RadialMenuUnit.ViewportRadialMenuUnit.idName : null;
                // The StreamLine tool ID chosen for saving.
                contents["ViewPortStreamLineToolID"] = ModelDesigner.StreamLineTool.ViewPortStreamLineToolIDToSave;
                // Top-menu visibility and the bottom bar's symmetry checkbox.
                contents["TopMenuVisible"] = ((AnimationDesignForm)this.mainForm).IsTopMenuVisible;
                contents["SymmetryEnabled"] = ((AnimationDesignForm)this.mainForm).modellingControlBottomBar.cbxSymmetry.Checked;

                // Background-image transparency, image-plane values and retopo values.
                contents["BGImgTransparency"] = ViewPortBackgroundImage.BGImgTransparency;
                contents["RenderImagelPlaneInFront"] = RenderImagelPlaneInFront;
                contents["ImagePlaneFrontRenderOpacity"] = Character.ImagePlaneFrontRenderOpacity;
                contents["RetopoOffset"] = LanlaNor.Character.RetopoOffset;
                contents["RetopoOffsetEnabled"] = LanlaNor.Character.RetopoOffsetEnabled;
                contents["UseCameraDirectionForRetopoOffset"] = LanlaNor.Character.UseCameraDirectionForRetopoOffset;
                contents["HierarchyTransformEnabled"] = LanlaNor.Character.HierarchyTransformEnabled;
                // StreamLineBasicTool flags for mouse-up behaviour.
                contents["OnNoActionMouseUpReversed"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed;
                contents["OnNoActionMouseUpReversedHotKey"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey;

                // Viewport, hierarchy and preview menu flags.
                contents["ViewportStreamLineToolEnabled"] = ((AnimationDesignForm)mainForm).mnuViewportStreamLineToolEnabled.Checked;
                contents["ViewportRadialMenuEnabled"] = ((AnimationDesignForm)mainForm).mnuViewportRadialMenuEnabled.Checked;
                contents["mnuShowHierarchyLine"] = ((AnimationDesignForm)mainForm).mnuShowHierarchyLine.Checked;
                contents["mnuHideHierarchyLineOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideHierarchyLineOnViewportNavigating.Checked;

                // The column says Compoite while the menu item says Composite.
                contents["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"] = ((AnimationDesignForm)mainForm).mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked;
                contents["mnuHardEdgeStylePolygon"] = ((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked;
                contents["mnuSharpEdgeStyleRenderingDisabledOnPreview"] = ((AnimationDesignForm)mainForm).mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked;
                contents["mnuShowMeshOnPreview"] = ((AnimationDesignForm)mainForm).mnuShowMeshOnPreview.Checked;
                contents["mnuHideHUDOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideHUDOnViewportNavigating.Checked;
                contents["mnuHideViewTypeLabelsOnViewportNavigating"] = ((AnimationDesignForm)mainForm).mnuHideViewTypeLabelsOnViewportNavigating.Checked;

                contents["mnuModelingBackFaceInGray"] = ((AnimationDesignForm)mainForm).mnuModelingBackFaceInGray.Checked;
                // Taken from LanlaNor.Character.drawInstanceInInstanceMaterial, despite the mnu
                // prefix in the column name.
                contents["mnuRenderInstancesInInstanceMaterial"] = LanlaNor.Character.drawInstanceInInstanceMaterial;

                // The key-stroke display flag comes from the instance; the float settings come
                // from ModelDesigner.
                contents["KeyStrokeDisplayEnabled"] = modelDesigner.KeyStrokeDisplayEnabled;
                contents["KeyStrokeColorAlpha"] = ModelDesigner.KeyStrokeColorAlpha;
                contents["KeyStrokeIconScale"] = ModelDesigner.KeyStrokeIconScale;
                contents["KeyStrokeColorAlpha_UI"] = ModelDesigner.KeyStrokeColorAlpha_UI;
                contents["KeyStrokeIconScale_UI"] = ModelDesigner.KeyStrokeIconScale_UI;

                // An instance flag.
                contents["Show2DPanZoomFrameEnabled"] = modelDesigner.Show2DPanZoomFrameEnabled;

                // Material window settings read through modelDesigner.mainForm.
                contents["MaterialLibraryWindowHorizontalStyle"] = modelDesigner.mainForm.materialLibraryControl2.horizontalStyle;
                contents["SimpleMaterialWindowHorizontalStyle"] = modelDesigner.mainForm.simpleMaterialControl.horizontalStyle;
                contents["MaterialLibrarySelectedGroup"] = modelDesigner.mainForm.materialLibraryControl2.SelectedGroupIndex;
                // Material edit form positions from formRecord and formRecord2.
                contents["MaterialEditFormLocationX"] = SkinMaterialEditForm.formRecord.location.X;
                contents["MaterialEditFormLocationY"] = SkinMaterialEditForm.formRecord.location.Y;

                contents["MaterialEditFormLocationX2"] = SkinMaterialEditForm.formRecord2.location.X;
                contents["MaterialEditFormLocationY2"] = SkinMaterialEditForm.formRecord2.location.Y;

                // MatCap window layout and scroll-bar visibility.
                contents["MatCapWindowHorizontalStyle"] = modelDesigner.mainForm.matCapControl.horizontalStyle;

                contents["MatCapWindowSrollBarVisible"] = modelDesigner.mainForm.matCapControl.ScrollBarVisible;


                // The environment map flag and the manipulation input layout flag.
                contents["EnvMapFrozen"] = EnvMapFrozen;
                contents["IsManipulationInputSimpleLayout"] = modelDesigner.transformManager.manipulationInputControl.isSimpleLayout;


                #region Snapshot

                // customSettings is created when absent so that the position, size and file-name
                // reads below do not throw on null. The new instance stays assigned to
                // SnapShotForm.customSettings after the save.
                if (SnapShotForm.customSettings == null)
                {
                    SnapShotForm.customSettings = new SnapShotForm.CustomSettings();
                }

                // Snapshot_isFullOptionUI is filled from isFullEdgeOptionUI.
                contents["Snapshot_isFullOptionUI"] = SnapShotForm.isFullEdgeOptionUI;
                contents["Snapshot_keepSceneObjectsOnly"] = SnapShotForm.keepSceneObjectsOnly;
                contents["Snapshot_transparentBackground"] = SnapShotForm.transparentBackground;
                contents["Snapshot_showBackgroundImg"] = SnapShotForm.showBackgroundImg;
                contents["Snapshot_showEdges"] = SnapShotForm.showEdges;
                // The edge width and wire-frame flags are read from
                // LanlaNor.AbstractGraphicWindow, not from SnapShotForm.
                contents["Snapshot_edgeWidth"] = LanlaNor.AbstractGraphicWindow.renderingScrSnapShot_edgeWidth;
                contents["Snapshot_openFolderAfterSaveToFile"] = SnapShotForm.openFolderAfterSaveToFile;
                contents["Snapshot_renderingScrSnapShot_wireFrameOnly"] = LanlaNor.AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly;
                contents["Snapshot_renderingScrSnapShot_showHiddenWireFrame"] = LanlaNor.AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame;

                // The image size from SnapShotForm.
                contents["Snapshot_ImageSize"] = SnapShotForm.ImageSize;

                // The snapshot form's position and size, taken from customSettings.
                contents["Snapshot_PosX"] = SnapShotForm.customSettings.location.X;
                contents["Snapshot_PosY"] = SnapShotForm.customSettings.location.Y;
                contents["Snapshot_SizeW"] = SnapShotForm.customSettings.size.Width;
                contents["Snapshot_SizeH"] = SnapShotForm.customSettings.size.Height;
                // File names fall back to empty strings when they are null.
                contents["Snapshot_FileNameUsedPrev"] = SnapShotForm.customSettings.FileNameUsedPrev != null ? SnapShotForm.customSettings.FileNameUsedPrev : string.Empty;
                contents["Snapshot_FileNameUsedPrevFull"] = SnapShotForm.customSettings.FileNameUsedPrevFull != null ? SnapShotForm.customSettings.FileNameUsedPrevFull : string.Empty; ;

                // Option-panel flags.
                contents["Snapshot_isFullAOOptionUI"] = SnapShotForm.isFullAOOptionUI;
                contents["Snapshot_isFullNormalMapOptionUI"] = SnapShotForm.isFullNormalMapOptionUI;



                // The help visibility flag.
                contents["Snapshot_isHelpInfoVisible"] = SnapShotForm.isHelpInfoVisible;

                // Ambient-occlusion and normal-map flags.
                contents["Snapshot_AOEnabled"] = SnapShotForm.AOEnabled;
                contents["Snapshot_ShowRawAO"] = SnapShotForm.ShowRawAO;

                contents["Snapshot_ShowNormalMap"] = SnapShotForm.ShowNormalMap;
                contents["Snapshot_ShowNormalMapWorld"] = SnapShotForm.ShowNormalMapWorld;

                // Integer fields copied as they are.
                contents["Snapshot_xi"] = SnapShotForm.xi;
                contents["Snapshot_yi"] = SnapShotForm.yi;
                contents["Snapshot_zi"] = SnapShotForm.zi;

                // Float parameters copied as they are.
                contents["Snapshot_g_sample_rad"] = SnapShotForm.g_sample_rad;
                contents["Snapshot_g_intensity"] = SnapShotForm.g_intensity;
                contents["Snapshot_g_scale"] = SnapShotForm.g_scale;
                contents["Snapshot_g_bias"] = SnapShotForm.g_bias;

                // The save size and the bit-depth flag.
                contents["Snapshot_saveToSize"] = SnapShotForm.saveToSize;
                contents["Snapshot_eightBit"] = SnapShotForm.eightBit;

                contents["Snapshot_normalEdges"] = SnapShotForm.normalEdges;
                contents["Snapshot_showHardEdges"] = SnapShotForm.showHardEdges;

                // The shadow panel flag, followed by the shadow settings.
                contents["Snapshot_isFullShadowOptionUI"] = SnapShotForm.isFullShadowOptionUI;

                contents["Snapshot_ShadowEnabled"] = SnapShotForm.ShadowEnabled;
                contents["Snapshot_ShowShadowMap"] = SnapShotForm.ShowShadowMap;

                // Shadow settings: the acceptor flag and three strengths.
                contents["Snapshot_ShadowAcceptorOnly"] = SnapShotForm.ShadowAcceptorOnly;
                contents["Snapshot_ShadowStrength1"] = SnapShotForm.ShadowStrength1;
                contents["Snapshot_ShadowStrength2"] = SnapShotForm.ShadowStrength2;
                contents["Snapshot_ShadowStrength3"] = SnapShotForm.ShadowStrength3;




                #endregion


                // The fog flag from this window and the fog values from LanlaNor.Character.
                contents["FogEnabled"] = FogEnabled;
                // The fog colour flattened with ToArgb.
                contents["FogColor"] = LanlaNor.Character.FogColor.ToArgb();
                contents["FogPow"] = LanlaNor.Character.FogPow;
                contents["FogStart"] = LanlaNor.Character.FogStart;
                contents["FogEnd"] = LanlaNor.Character.FogEnd;
                contents["FogIntensity"] = LanlaNor.Character.FogIntensity;

                // The last value written into the preference row.
                contents["AntiAliasEnabled"] = AntiAliasEnabled;



                // These calls run after the row is complete and before the write, so whatever they
                // add to bigCrate goes into the same file. If one of them throws, the catch block
                // runs and this method writes no file.
                SaveHotBoxSettings(bigCrate);

                // Receives the same DataSet, after the hotbox settings.
                SaveLayoutCamSettings(bigCrate);



                // Also receives bigCrate and adds to it before the write.
                modelDesigner.RetrieveModelingSettings(bigCrate);

                // MyColorDialog's custom colours are added to the same DataSet.
                MyColorDialog.SaveCustomColors(bigCrate);

                // Writes the whole DataSet with an inline XML schema ahead of the data, so the
                // column types travel with the file and ReadXml on a DataSet gets typed columns
                // back. An existing file at fileName is overwritten. Nothing before this line
                // touches the file, so an earlier exception leaves any existing file as it was.
                bigCrate.WriteXml(fileName, XmlWriteMode.WriteSchema);

            }
            catch (System.Exception err1)
            {

                // Any exception from any step ends up here: the error callback runs, and no
                // exception reaches the caller.
                OnSettingSavingError();

                // The full exception text, including the stack trace, is shown only when the debug
                // flag is set. Otherwise the failure is reported only through
                // OnSettingSavingError.
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(err1.ToString());
                }
            }
        }



    }
}
