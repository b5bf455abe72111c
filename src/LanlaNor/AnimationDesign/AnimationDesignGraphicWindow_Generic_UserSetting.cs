/*
 * Collects the editor's user preferences into a one-row DataTable and writes it, with an inline
 * schema, to an XML file. SavePreferenceSettings first lets full-screen mode resume its auto-hide
 * docking panels. It then declares every column with its data type, creates the single row, and
 * copies in values from several sources: main-form menu check states, the first four viewport
 * targets, the three lights, the floor and static settings spread over many classes. Once the row
 * is filled, the same DataSet goes to the hot box, layout/camera, modeling and custom-color
 * savers, and only then is it written to disk. Any exception along the way is caught and reported
 * through OnSettingSavingError.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow:BaseGraphicWindow
    {
       //---------------------------------------------------------
	  //---------------Generic setting save/load-----------------

         private void SavePreferenceSettings( string fileName)
        {
            // One try block covers the whole save. A failure anywhere jumps to the catch at the
            // end. Examples are assigning to a column name the table lacks, a failed cast of
            // mainForm, a presentTargets or lights list with too few entries, or a null object.
            // WriteXml is the last statement, so a failure before it leaves any file already at
            // fileName untouched.
            try
            {
                // In full-screen mode ResumeAutoHideDocingPanelsOnFullScreenExit runs before any
                // value is read, so every setting below is taken after that call has done its
                // work. Outside full-screen the method goes straight to building the table.
                // isInFullScreenMode itself is read again later, when the FullScreen column is
                // filled.
                if (isInFullScreenMode)
                {
                    ResumeAutoHideDocingPanelsOnFullScreenExit();
                }

                // This one DataSet holds the preference table. It is later passed to
                // SaveHotBoxSettings, SaveLayoutCamSettings,
                // modelDesigner.RetrieveModelingSettings and MyColorDialog.SaveCustomColors, so
                // whatever those methods put into it ends up in the same XML file.
                DataSet dataSet = new DataSet();

                // The table is named PreferenceTable unless IsRocket3DSave is true, in which case
                // it is renamed PreferenceTable_Rocket before it joins the DataSet. A saved file
                // therefore carries exactly one of the two names. Code that finds the table by
                // name has to ask for the name that matches the mode the file was saved in.
                DataTable dataTable = new DataTable("PreferenceTable");
                if (IsRocket3DSave) //Rocket
                {
                    dataTable.TableName = "PreferenceTable_Rocket";
                }
                // The table joins the DataSet before it has any columns. That order does no harm,
                // because WriteXml takes the schema and data from the table's final state when it
                // runs at the end.
                dataSet.Tables.Add(dataTable);

                // The Rocket3FVersion string column exists only in this mode, and the assignment
                // to it after the row is created sits behind the same test. Indexing a DataRow by
                // a column name the table does not have throws ArgumentException, which here would
                // end the save in the catch block.
                if (IsRocket3DSave) //Rocket
                {
                    dataTable.Columns.Add(new DataColumn("Rocket3FVersion", typeof(string)));
                }
                // From here on, each DataColumn sets the type that assigned values are converted
                // to and that the inline schema records. The order of the Columns.Add calls is the
                // element order inside the row in the written XML. The assignments further down
                // may come in any order, but every name used there must match one of these
                // declarations exactly.
                dataTable.Columns.Add(new DataColumn("SettingFileVersion", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ColorSettingsMovedToDifferentFile", typeof(bool)));
                // WebSecurityProtocol holds Rocket3DAuth.WebSecurityProtocol as an int.
                // preferenceColorScheme holds the window's field of the same name as an int.
                dataTable.Columns.Add(new DataColumn("WebSecurityProtocol", typeof(int)));
                dataTable.Columns.Add(new DataColumn("preferenceColorScheme", typeof(int)));

                // Curve guide-line and retopo line settings. All five are filled from static
                // members of Curve: visible and frozen as booleans, the widths and the
                // transparency as integers.
                dataTable.Columns.Add(new DataColumn("CurveGuideLineVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CurveGuideLineFrozen", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CurveGuideLineWidth", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurveGuideLineTransparency", typeof(int)));
                dataTable.Columns.Add(new DataColumn("RetopoLineWidth", typeof(int)));

                // Dot-object and spline-point display options, also filled from Curve statics.
                // DotObjectSize is the only integer in this run; the others are booleans.
                dataTable.Columns.Add(new DataColumn("DotObjectFrozen", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DotObjectVisibleInDrawMode", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DotObjectRenderNoCull", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DotObjectSize", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ShowLineSplinePoint", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGuideLineSplinePoint", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("IsSplineNormalProjection", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("IsSplineSnapNormalProjection", typeof(bool)));

                // Filled from DrawMeshControl.RandomeMeshShellMaterialAssign. Column names are
                // plain strings, so this exact spelling is what the file contains, and the
                // declaration and the row indexer must keep it identical.
                dataTable.Columns.Add(new DataColumn("RandomeMeshShellMaterialAssign", typeof(bool)));
                
                // SelectionRadius is an int column. Its source,
                // My3DUtil.mouseSelectionAllowanceSet, is rounded to a whole number when the row
                // is filled. snappingTolerance is copied from snappingToleranceSet with no
                // rounding step here.
                dataTable.Columns.Add(new DataColumn("SelectionRadius", typeof(int)));
                dataTable.Columns.Add(new DataColumn("snappingTolerance", typeof(int)));

                // ManipulatorTolerance and UVSelectionRadius come from BaseGismo and UVUnwrapForm
                // statics. AutoWeldEnabled and the mnu-prefixed booleans that follow take the
                // Checked state of the matching menu item on the main form at the moment of
                // saving.
                dataTable.Columns.Add(new DataColumn("ManipulatorTolerance", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVSelectionRadius", typeof(int)));
                dataTable.Columns.Add(new DataColumn("AutoWeldEnabled", typeof(bool)));
                // These menu flags are read through the same cast of mainForm to
                // AnimationDesignForm as the rest of the menu-backed columns. Their row keys keep
                // the mnu prefix exactly as declared.
                dataTable.Columns.Add(new DataColumn("mnuDroppingSLToolByHotkeyButtonDisabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuPreviewInInactiveViewportEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideSymmetryPlaneOnPreview", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideSilhouetteOnPreview", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuAOEnabledOnPreview", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuWindowZoomViewEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideGridOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideGridAxisOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowGridAxis", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideWorkplaneOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuUseWorldUpAxisInViewportRotation", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowUnselectedSplinePoints", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowSplinePointsInVertexModeOnly", typeof(bool)));
                
                // One more preview-related menu check state comes first. Then come two StreamLine
                // engine columns whose row keys drop the mnu prefix that their menu items carry.
                // Then SynchronizeObjectHierarchyNodeSelection, which is read from the
                // modelDesigner instance rather than from a menu.
                dataTable.Columns.Add(new DataColumn("mnuRenderPreviewObjectInSilhouette", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("StreamLineEngineActivationCommandEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("StreamLineEngineNMBActionEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SynchronizeObjectHierarchyNodeSelection", typeof(bool)));
                
                // FormBackColor and FormForeColor are ints because the values written are
                // Color.ToArgb() results. Both come from GraphicForm.formColorScheme; the back
                // color is taken from its controlBackColorInternal member.
                dataTable.Columns.Add(new DataColumn("FormBackColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FormForeColor", typeof(int)));

                // DxpScheme and dockHideSpeed are integer fields read from the main form after it
                // is cast to AnimationDesignForm.
                dataTable.Columns.Add(new DataColumn("DxpScheme", typeof(int)));
                dataTable.Columns.Add(new DataColumn("dockHideSpeed", typeof(int)));
 
                // Three GraphicForm static flags, then the material icon scale as a float from
                // MaterialLibraryControl.MaterialIconScale.
                dataTable.Columns.Add(new DataColumn("useVisualStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("useVisualStyleBackColor", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("IsDarkScheme", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MaterialIconScale", typeof(float)));

                // Primitive object material colors: four ARGB ints, each produced by calling
                // ToArgb() on a window field, followed by the specular power as a float.
                dataTable.Columns.Add(new DataColumn("PrimitiveObjectColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("PrimitiveObjectAmbientColor", typeof(int)));
 
                dataTable.Columns.Add(new DataColumn("PrimitiveObjectEmissiveColor", typeof(int)));

                 dataTable.Columns.Add(new DataColumn("PrimitiveObjectSpecularColor", typeof(int)));
 
                 dataTable.Columns.Add(new DataColumn("PrimitiveObjectSpecularPower", typeof(float)));
  
                 // SelectedViewport stores SelectedPresentTargetIndex as an int.
                 dataTable.Columns.Add(new DataColumn("SelectedViewport", typeof(int)));
 
                 // FullScreen records isInFullScreenMode as read after the auto-hide panels were
                 // resumed at the start of the save.
                 dataTable.Columns.Add(new DataColumn("FullScreen", typeof(bool)));


                // ViewPortLayoutStyle stores the main form's viewPortLayoutIndex. The columns
                // after it hold one int per slot of each layout shape, copied from arrays with the
                // same names on the form. That is four slots for Four, three for each of ThreeTop,
                // ThreeBottom, ThreeLeft and ThreeRight, two each for TwoHorizontal and
                // TwoVertical, and one for One: 21 columns in all.
                dataTable.Columns.Add(new DataColumn("ViewPortLayoutStyle", typeof(int)));

                 // Slot columns are numbered from 0 and map straight to array indexes; for example
                 // viewPortLayout_ThreeLeft2 receives viewPortLayout_ThreeLeft[2]. Each array must
                 // hold at least as many entries as its shape has slot columns, or the indexer
                 // throws and the save is abandoned.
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

                   // Each of the seven layout shapes also gets a float width ratio and height
                   // ratio. They are copied from the fields with matching names on the main form,
                   // 14 columns in all.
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

              // Full-screen bar hiding and title/menu hiding come from menu check states.
              // MultyViewPort holds isInMultyWindowDisplay. The last two floats are the form's
              // general ViewPortWRatio and ViewPortHRatio.
              dataTable.Columns.Add(new DataColumn("HideBarsOnFullScreen", typeof(bool)));
 
                 dataTable.Columns.Add(new DataColumn("HideTitleNMenuOnFullScreen", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MultyViewPort", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ViewPortWRatio", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ViewPortHRatio", typeof(float)));

                // Both directory columns are strings. The assignments store an empty string
                // instead of null when no directory is recorded, so these two columns always carry
                // a value.
                dataTable.Columns.Add(new DataColumn("LastAccessedDirectory", typeof(string)));
                dataTable.Columns.Add(new DataColumn("LastAccessedUserSettingDirectory", typeof(string)));

                // Main window state and bounds. WindowState does not hold the FormWindowState enum
                // value; the assignment maps it to a 0/1 code. WidthModifier, HeightModifier and
                // ToolInstantHelpSystemHeight are ints from the form and from
                // ToolInstantHelpSystem.
                dataTable.Columns.Add(new DataColumn("WindowState", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowWidth", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowHeight", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowLocationX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WindowLocationY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WidthModifier", typeof(int)));
                dataTable.Columns.Add(new DataColumn("HeightModifier", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ToolInstantHelpSystemHeight", typeof(int)));


                // Per-viewport columns: the trailing digit is the index into presentTargets. Each
                // group of four, here and in the later groups, is filled from presentTargets[0]
                // through presentTargets[3]. viewType is stored as an int cast from its enum.
                dataTable.Columns.Add(new DataColumn("viewType0", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("viewType3", typeof(int)));

                // Projection flag per viewport, copied from each target's orthographicView field.
                dataTable.Columns.Add(new DataColumn("orthographicView0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("orthographicView3", typeof(bool)));




                // Grid visibility per viewport, copied from each target's showGrid field.
                dataTable.Columns.Add(new DataColumn("GridVisible0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GridVisible3", typeof(bool)));

                // UV-view flag per viewport, copied from each target's isUVView field.
                dataTable.Columns.Add(new DataColumn("isUVView0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isUVView3", typeof(bool)));

                // Per-viewport world-up rotation flags, taken from
                // UseWorldUpAxisInViewportRotation_IndividualViewport on each target. They are
                // kept separate from the single menu-backed mnuUseWorldUpAxisInViewportRotation
                // column declared earlier.
                dataTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldUpAxisInViewportRotation3", typeof(bool)));

                // The UseWorldSpaceNavigation columns are filled from each target's
                // useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime field, so the column name
                // does not match the field name.
                dataTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseWorldSpaceNavigation3", typeof(bool)));

                // Two groups of per-viewport orthographic zoom flags, read from the target fields
                // of the same names. The Orhto spelling is part of the column strings and must
                // stay identical in the declaration and the row indexer.
                dataTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainCameraPositionOnOrhtoViewZooming3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("maintainBothCameraFocusPositionOnOrhtoViewZooming3", typeof(bool)));


                // Screen positions of floating helpers, each split into separate X and Y int
                // columns. They come from the smart tips and instant help systems' LocationX and
                // LocationY, and from two points held by modelDesigner.
                dataTable.Columns.Add(new DataColumn("smartTipsSystemX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("smartTipsSystemY", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("toolInstantHelpSystemX", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("toolInstantHelpSystemY", typeof(int)));
                 // The VisualToolFloatControl columns keep the Loaction spelling of the
                 // modelDesigner member they come from.
                 dataTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionX", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("VisualToolFloatControlLoactionY", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("StreamLineToolOptionControlX", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("StreamLineToolOptionControlY", typeof(int)));
                 // ToolSearchWindowHeight is read from ToolSearchWindowHeight2 on the main form's
                 // toolSearchControl. The three booleans after it are window fields, and
                 // IndividualViewTypeViewSettingsEnabled is a PresentTarget static.
                 dataTable.Columns.Add(new DataColumn("ToolSearchWindowHeight", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("SudivisionSmoothingSameAsBaseMesh", typeof(bool)));
                 dataTable.Columns.Add(new DataColumn("evenEdgeSpacingOnCreaseSubdivision", typeof(bool)));
                 dataTable.Columns.Add(new DataColumn("CameraRenderingEnabled", typeof(bool)));
                 dataTable.Columns.Add(new DataColumn("IndividualViewTypeViewSettingsEnabled", typeof(bool)));

                // Cursor-driven transform and zoom direction flags. All are booleans from fields
                // on this window, except IsTrackBallStyleRotation, which is a CursorClerk static.
                dataTable.Columns.Add(new DataColumn("IsTrackBallStyleRotation", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cursorLeftRightTransforming", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cursorLeftRightTransformingInvert", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cursorUpDownTransforming", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cursorUpDownTransformingInvert", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LeftZoomOut", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UpZoomOut", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("canChangeSelectionPattern", typeof(bool)));
                // Two float thresholds. DrawMeshAutoWeldThreshold is the only value in this method
                // that is screened for NaN and infinity before it is stored.
                dataTable.Columns.Add(new DataColumn("HardEdgeThresholdAngle", typeof(float)));
                dataTable.Columns.Add(new DataColumn("DrawMeshAutoWeldThreshold", typeof(float)));


                // Polygon extrusion auto-weld settings. The angle is an int from a ModelDesigner
                // static; the three flags come from the modelDesigner instance.
                dataTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldThreshAngle", typeof(int)));
                dataTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("PolygonExtrusionAutoWeldSnapEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("PolygonExtrusionUseMoveStepValueInPushPull", typeof(bool)));
                // MouseWheelSpeed is an AbstractGraphicWindow static and AutoSubDCreaseWeight a
                // BaseCharacterHolder static, both stored as floats.
                dataTable.Columns.Add(new DataColumn("MouseWheelSpeed", typeof(float)));
                dataTable.Columns.Add(new DataColumn("AutoSubDCreaseWeight", typeof(float)));

                // Integer settings, all ModelDesigner statics. ExtrudeThreshold is filled from
                // MinMouseMoveExtrusionThresholdSet, so its column name differs from its source.
                dataTable.Columns.Add(new DataColumn("ExtrudeThreshold", typeof(int)));
                dataTable.Columns.Add(new DataColumn("streamLineSelectionRotationSpeed", typeof(int)));
                dataTable.Columns.Add(new DataColumn("startupSubdivisionLevel", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaxSubdPolyNumber", typeof(int)));
                dataTable.Columns.Add(new DataColumn("SubdivisionIncreaseCapLevel", typeof(int)));
                dataTable.Columns.Add(new DataColumn("EdgeDoubleLoopSlideConstraintStyle", typeof(int)));
                // The auto-save interval and file count are ints. AutoSaveEnabled, the one boolean
                // in this group, is also a ModelDesigner static.
                dataTable.Columns.Add(new DataColumn("AutoSaveTimeInterval", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaxNumAutoSaveFiles", typeof(int)));
                dataTable.Columns.Add(new DataColumn("AutoSaveEnabled", typeof(bool)));
              
                // Two similarity thresholds as floats from ModelDesigner statics, one general and
                // one for normals.
                dataTable.Columns.Add(new DataColumn("SelectSimilarThreshold", typeof(float)));
                dataTable.Columns.Add(new DataColumn("SelectSimilarThresholdNormal", typeof(float)));

                // Three speed floats from AbstractGraphicWindow statics and two relax weights from
                // ModelDesigner statics.
                dataTable.Columns.Add(new DataColumn("fineTransformNavigateSpeed", typeof(float)));
                dataTable.Columns.Add(new DataColumn("tweakSpeed", typeof(float)));
                dataTable.Columns.Add(new DataColumn("fineNavigateSpeed", typeof(float)));
                dataTable.Columns.Add(new DataColumn("RelaxDefaultWeight", typeof(float)));
                dataTable.Columns.Add(new DataColumn("RelaxLoopDefaultWeight", typeof(float)));

                // StreamLine timing values, stored as floats from ModelDesigner statics.
                dataTable.Columns.Add(new DataColumn("StreamLineDelayEventTiming", typeof(float)));
                dataTable.Columns.Add(new DataColumn("StreamLineClickEventTiming", typeof(float)));
                dataTable.Columns.Add(new DataColumn("StreamLineMBEventTiming", typeof(float)));


                // Button-swap flags and MatCap assignment flags, all ModelDesigner statics of the
                // same names.
                dataTable.Columns.Add(new DataColumn("SwitchMarqueeSelectThroughFromMMBToLMB", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SwitchPaintSelectFromMMBToLMB", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SwitchSimilarFacingSelectFromMMBToLMB", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SwitchObjectCycleSelectionFromMMBToLMB", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MatCapAssignmentUndoRedoEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MatCapDragDropAssignmentWorksOnlyOnSelectedObjects", typeof(bool)));




                // UseSplineDirectionStripStyle is a ModelDesigner static flag.
                dataTable.Columns.Add(new DataColumn("UseSplineDirectionStripStyle", typeof(bool)));

                // Mixed sources. RevertToDefaultRadialMenuInEmptySpace and RetopoModeEnabled come
                // from the modelDesigner instance, EdgeColorSwitched from a ModelDesigner static,
                // isRenderingBackFaceInBlack from Character, and WorkPlaneVisible from
                // workPlane.visible.
                dataTable.Columns.Add(new DataColumn("RevertToDefaultRadialMenuInEmptySpace", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeColorSwitched", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("isRenderingBackFaceInBlack", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("WorkPlaneVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RetopoModeEnabled", typeof(bool)));
                // These two columns are filled from modelDesigner properties spelled Naturalize.
                // The declared column strings and the row indexers both use the Natrualize
                // spelling and must stay identical.
                dataTable.Columns.Add(new DataColumn("AutoNatrualizeOnSplinePointTransforming", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoNatrualizeWholeOnSplinePointTransforming", typeof(bool)));

                // Subdivision crease, primitive, hole-capping, chamfer and boolean-connection
                // flags, each read from the modelDesigner property of the same name.
                dataTable.Columns.Add(new DataColumn("AutoSubdCreaseEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SetOrganicFlagOnNewPrimitive", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepTrianglesInHoleCapping", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeChamferOption1Enabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeChamferOption2Enabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("BooleanFullConnectionLines", typeof(bool)));

                

                // Render order, manipulator toggle and mirror instance flags from the
                // modelDesigner instance.
                dataTable.Columns.Add(new DataColumn("SortObjectRenderOrderEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ManipulatorVisibleToggleDisabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UpdateMirrorInstancesInRealTime", typeof(bool)));

                // Check states of the cbxMove, cbxRotate, cbxScale and cbxUM check boxes on the
                // main form's modellingControlBottomBar.
                dataTable.Columns.Add(new DataColumn("cbxMoveChecked", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cbxRotateChecked", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cbxScaleChecked", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("cbxUMChecked", typeof(bool)));

                // Subdivision, spline creation, UV/polygon selection sync, scene scale and
                // wired-polygon flags, all from the modelDesigner instance.
                dataTable.Columns.Add(new DataColumn("TemporarySubdivisionEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoNaturalizeOnSelectedAdjSplinePointTransforming", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoDepthInSplineCreation", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoSetNewSplinePointSpaceInfo", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SynchronizeUVSelectionAndPolygonSelection", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoSetSceneScaleEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("IgnoreWiredPolygonOnSelection", typeof(bool)));

                // Occluded selection for subobjects and for objects, plus the pose offset flag,
                // all modelDesigner properties.
                dataTable.Columns.Add(new DataColumn("OccludedSelectionEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ObjectPoseOffsetEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("OccludedSelectionEnabled_Object", typeof(bool)));

                // All flags here come from modelDesigner except allowNGonLoopCut.
                dataTable.Columns.Add(new DataColumn("ProportionalSubobjectSlide", typeof(bool)));
                // allowNGonLoopCut is filled from the main form's
                // mnuAllowLoopSlideInMixedNPolygons check state, not from a modelDesigner
                // property.
                dataTable.Columns.Add(new DataColumn("allowNGonLoopCut", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("allowZeroExtrusion", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EvenBrushWeight", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeLoopStopAtPoles", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EqualChamferAmount", typeof(bool)));

                // Selection style, what to load from scene files, and what to keep or clear in the
                // scene explorer, all from modelDesigner.
                dataTable.Columns.Add(new DataColumn("IsLassoDefaultSelectionStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LoadViewportLayoutFromFile", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LoadLightSettingsFromFile", typeof(bool)));
                // UsingSavedManualTranform is filled from the property spelled
                // UsingSavedManualTransform; the column string keeps its own spelling.
                dataTable.Columns.Add(new DataColumn("UsingSavedManualTranform", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ClearViewportLayoutOnNewScene", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ClearClipboardOnShutDown", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepSceneHierarchyInSceneExplorer", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepSteppingsInfoInManipulationWindwo", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepObjectListInSceneExplorer", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepRetopoInSceneExplorer", typeof(bool)));

                // PolygonCursorControlExtrusionOrientStyle is an int from modelDesigner. The two
                // extrusion flags after it come from a main-form menu item and from the
                // rdbShoulderStyle radio button inside edgeModControl.extrudeEdgeCtrl.
                dataTable.Columns.Add(new DataColumn("PolygonCursorControlExtrusionOrientStyle", typeof(int)));
                dataTable.Columns.Add(new DataColumn("EnsureSteppingHappeningInExtrusion", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("EdgeShoulderStyleExtrusion", typeof(bool)));


                // Selection stack and undo/redo view info flags, all main-form menu check states.
                dataTable.Columns.Add(new DataColumn("KeepSuobjectSelectionsInSeperateStack", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeepObjectSelectionsInSeperateStack", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ViewInfoEnabledOnUndoRedo", typeof(bool)));


                // MeshHierarchyModeUIHidden comes from modelDesigner. The rotation, scaling,
                // stepping and group pivot flags after it are main-form menu check states.
                dataTable.Columns.Add(new DataColumn("MeshHierarchyModeUIHidden", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuMaintainObjectPositionOnRotation", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuObjectSpaceRotation", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MaintainObjectPositionOnScaling", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MaintainObjectScaleOnScaling", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ManipulatorSpaceObjectScalingDisabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleIterate", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleRelative", typeof(bool)));  
                dataTable.Columns.Add(new DataColumn("mnuObjectSteppingScaleIncremental", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("GroupPivotGoesWithObjects", typeof(bool)));

                // The first column here is a menu check state. The rest, up to
                // AutoSelectLoopcutEdges, are ModelDesigner statics, except
                // AllowBridgeHolesWithDifferentEdgeNumber, which is read from the modelDesigner
                // instance.
                dataTable.Columns.Add(new DataColumn("SubobjectSelectionCenterIsBoundingCenter", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AllowSuobjectTypeHotkeyToggleBetweenPreviousType", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AllowEdgeLoopRingCollapseOnHighlightedEdge", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RMBActionCancelEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoSaveLoad", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LoadSceneWarningMsgDisabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("OptimizePolygonsWithOverlapFacesOnExporting", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowFormatOptionsOnImportExport", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoSelectUnhiddenObjects", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("OcclusionSelectionSnappingIncludeRetopoReferenceObjects", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SurfaceAlignIsDefaultCircularize", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DoubleLMBClickEdgeForHoleSelection", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MultiSelectionDisabledOnModeChanged", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MultiSelectionTurnedOffOnModeChanged", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AllowBridgeHolesWithDifferentEdgeNumber", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoSelectLoopcutEdges", typeof(bool)));

                // RetopoZOffset is a Character static float. The two orthographic zoom flags come
                // from modelDesigner.
                dataTable.Columns.Add(new DataColumn("RetopoZOffset", typeof(float)));
                dataTable.Columns.Add(new DataColumn("AdvanceLookAtPointOnZoomingInOrthographicView", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MaintainBothCameraFocusPositionOnOrhtoViewZooming", typeof(bool)));

                //Begin Rocket3
                dataTable.Columns.Add(new DataColumn("UseVertexNormalForRetopSnappingOnTransform", typeof(bool)));
                //End Rocket3
                dataTable.Columns.Add(new DataColumn("MultisampleType", typeof(int)));
                // MultisampleType is an enum cast to int when it is assigned; MultisampleQuality
                // is stored as it is.
                dataTable.Columns.Add(new DataColumn("MultisampleQuality", typeof(int)));

                // Unit selection flags. useCMUnit and useMMUnit are filled from useCentimeterUnit
                // and useMillimeterUnit.
                dataTable.Columns.Add(new DataColumn("useGenericUnit", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("useMeterUnit", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("useInchUnit", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("useCMUnit", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("useMMUnit", typeof(bool)));

                // Unit scale floats. mmUnitScale and cmUnitScale are filled from
                // millimeterUnitScale and centimeterUnitScale.
                dataTable.Columns.Add(new DataColumn("meterUnitScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("inchUnitScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("mmUnitScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("cmUnitScale", typeof(float)));
                // DefaultPresentDecimalPlaces is an int copied from My3DUtil.
                dataTable.Columns.Add(new DataColumn("DefaultPresentDecimalPlaces", typeof(int)));

                // Edge and vertex visibility options, all main-form menu check states.
                dataTable.Columns.Add(new DataColumn("ShowEdgesOnUnselected", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowEdgesOnFrozen", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("HideEdgeVertexOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuExceptHardEdgeHidingOnViewportNavigating", typeof(bool)));

                // Sharp edge, spline tangent and snapping orientation menu check states.
                dataTable.Columns.Add(new DataColumn("mnuSharplEdgesOffOnSubdMesh", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewObject", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOnNewOrganicObject", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuSharpEdgesOnOpenMergeImport", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowSplineTangents", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuUseObjectOrientationInSuobjectSnapping", typeof(bool)));

                // Three flags from this window's fields, then ReplaceMainMenuWithMenuStrip from a
                // GraphicForm static.
                dataTable.Columns.Add(new DataColumn("HideImagePlaneUIInPlaneTool", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ReplaceMainMenuWithMenuStrip", typeof(bool)));

                // SaveFileSnapShotFileEnabled is a window field.
                dataTable.Columns.Add(new DataColumn("SaveFileSnapShotFileEnabled", typeof(bool)));

                // SaveBGImageWithFile and DrawMeshToolHelpTextVisible are window fields. The
                // crease group sort flag and the crease group type int are
                // EdgeSubdCreaseGroupItemControl statics.
                dataTable.Columns.Add(new DataColumn("SaveBGImageWithFile", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DrawMeshToolHelpTextVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SubdEdgeCreaseGroupSortAscend", typeof(bool)));
                 dataTable.Columns.Add(new DataColumn("SubdEdgeCreaseGroupType", typeof(int)));

                 // UseWorkplaneAsInputSpace is read through
                 // modelDesigner.mainForm.transformListControl.
                 dataTable.Columns.Add(new DataColumn("UseWorkplaneAsInputSpace", typeof(bool)));

                // SnapToFrozenObjectEnabled is a CharacterHolder static.
                dataTable.Columns.Add(new DataColumn("SnapToFrozenObjectEnabled", typeof(bool)));


                // Status display menu check states on the main form.
                dataTable.Columns.Add(new DataColumn("mnuFPS", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowSubdLevel", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowIsolateOperationStatus", typeof(bool)));

                // More per-viewport groups indexed 0–3, like the earlier ones. ShowMesh is filled
                // from each target's showMeshSelected field.
                dataTable.Columns.Add(new DataColumn("ShowMesh0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMesh3", typeof(bool)));


                // ShowMeshUnselected is filled from showMeshUnselected on each target.
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowMeshUnselected3", typeof(bool)));

                // Edge, vertex, polygon and bounding-box visibility per viewport, each from the
                // target field of the matching name.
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

                // ShowGrid0–3 are filled from the same showGrid field of each target as
                // GridVisible0–3, so the two groups hold identical values in a saved file.
                dataTable.Columns.Add(new DataColumn("ShowGrid0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGrid3", typeof(bool)));

                // Per-viewport aoEnabledBase flags.
                dataTable.Columns.Add(new DataColumn("aoEnabledBase0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("aoEnabledBase3", typeof(bool)));

                


                // Instant help and streamline engine enabled flags, both main-form menu check
                // states.
                dataTable.Columns.Add(new DataColumn("ShowInstantHelp", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("StreamLineEngineEnabled", typeof(bool)));

                // StreamEngineModeIndex, SmartTipsOptionIndex and SymmetryAxisIndex are ints
                // returned by methods on the main form rather than read from fields.
                dataTable.Columns.Add(new DataColumn("StreamEngineModeIndex", typeof(int)));
                dataTable.Columns.Add(new DataColumn("StreamEngineTweakMultiSelection", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("StreamEngineTweakPointPick", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SmartTipsOptionIndex", typeof(int)));
                dataTable.Columns.Add(new DataColumn("SymmetryAxisIndex", typeof(int)));

                // RealtimeSelectionEnabled is a menu state. SurfaceSoftSelectionStyle is read from
                // modellingSoftSelectionControl, and AutoRestoreLastSubobjectSelection from
                // modelDesigner.
                dataTable.Columns.Add(new DataColumn("RealtimeSelectionEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SurfaceSoftSelectionStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("AutoRestoreLastSubobjectSelection", typeof(bool)));

                // Read from modelDesigner.ThreeDCoatAppLingkEnabled.
                dataTable.Columns.Add(new DataColumn("ThreeDCoatAppLingkEnabled", typeof(bool)));

                // Two highlight colors, stored as ARGB ints from AbstractGraphicWindow statics.
                dataTable.Columns.Add(new DataColumn("modelHighlightColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("modelHighlightColor2", typeof(int)));

                // Grid, floor and workplane colors come in threes, each three followed by an int
                // alpha. The colors are assigned from AbstractGraphicWindow statics without a
                // ToArgb call in this method. ViewGridAlpha is a window field, and the floor and
                // workplane alphas are Floor statics.
                dataTable.Columns.Add(new DataColumn("GridColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("GridColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("GridColor3", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ViewGridAlpha", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorColor1", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("FloorColor3", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorGridAlpha", typeof(int)));

                dataTable.Columns.Add(new DataColumn("WorkplaneColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("WorkplaneColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("WorkplaneColor3", typeof(int)));
                dataTable.Columns.Add(new DataColumn("WorkplaneGridAlpha", typeof(int)));
                // Radial menu back and fore colors, as ARGB ints from
                // RadialMenuUnit.RadialMenuItem statics.
                dataTable.Columns.Add(new DataColumn("RadialMenuBackColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RadialMenuBackColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RadialMenuForeColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RadialMenuForeColor2", typeof(int)));

                // The radial menu item opacity is the one float in this color run.
                dataTable.Columns.Add(new DataColumn("RadialMenuItemOpacity", typeof(float)));

                // Smart tips colors, as ARGB ints from SmartTipsSystem statics.
                dataTable.Columns.Add(new DataColumn("SmartTipsBackColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SmartTipsBackColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SmartTipsTextColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SmartTipsBackColorHighlight", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SmartTipsTextColorHighlight", typeof(int)));
                // Manipulator colors, as ARGB ints from BaseGismo statics.
                dataTable.Columns.Add(new DataColumn("XColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("YColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("ZColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("PivotColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("HighlightColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RotationOuterCircleColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RotationSphereColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RotationAreaColor", typeof(int)));
                // The three alpha ints are copied from BaseGismo without conversion.
                dataTable.Columns.Add(new DataColumn("HighlightColorAlpha", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RotationSphereColorAlpha", typeof(int)));

                dataTable.Columns.Add(new DataColumn("RotationAreaColorAlpha", typeof(int)));
                // Threading, orthographic rotation lock and stylus flags from
                // AbstractGraphicWindow statics.
                dataTable.Columns.Add(new DataColumn("MultiThreadingDisabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("DirectionalOrthgraphicViewRotationLocked", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("IngoreDirectionalOrthgraphicViewRotationLockedInSnapView", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("UseStylusPressure", typeof(bool)));

                // Model vertex, selection, soft selection and back face colors, each the ToArgb()
                // of a window field.
                dataTable.Columns.Add(new DataColumn("modelVertexColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("modelSelectionColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("modelSoftColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("modelSoftColor2", typeof(int)));

                dataTable.Columns.Add(new DataColumn("modelBackFaceColor", typeof(int)));

                // Edge colors. The EdgeNormal columns are assigned ModelDesigner values as they
                // are, without ToArgb in this method.
                dataTable.Columns.Add(new DataColumn("EdgeNormalColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("EdgeNormalColor2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("EdgeNormalColorInactive", typeof(int)));
                dataTable.Columns.Add(new DataColumn("EdgeNormalColor1Instance", typeof(int)));
                dataTable.Columns.Add(new DataColumn("EdgeNormalColor2Instance", typeof(int)));

                dataTable.Columns.Add(new DataColumn("EdgeNormalColorInactiveInstance", typeof(int)));

                // EdgeUVSeamColor is also copied as it is, while the crease, open, hard and
                // creation edge colors go through ToArgb.
                dataTable.Columns.Add(new DataColumn("EdgeUVSeamColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("CreaseEdgeThickColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("CreaseEdgeThinColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("OpenEdgeColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("HardEdgeColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("HardEdgeColor2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CreationEdgeColor", typeof(int)));

                // GuidLineColor is copied from ModelDesigner without conversion.
                dataTable.Columns.Add(new DataColumn("GuidLineColor", typeof(int)));

                // Curve line, point and tangent colors, copied from Curve statics without ToArgb.
                dataTable.Columns.Add(new DataColumn("CurveLineColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurveLineHighLightColor", typeof(int)));

                dataTable.Columns.Add(new DataColumn("CurvePointColorActive", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurvePointColorInactive", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurvePointColorSelected", typeof(int)));

                dataTable.Columns.Add(new DataColumn("CurveTangentColorY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurveTangentColorXZ", typeof(int)));

                // NearPlaneScale and FarPlaneScale are PresentTarget statics shared by all
                // viewports, unlike the per-viewport clipping columns that follow.
                dataTable.Columns.Add(new DataColumn("NearPlaneScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FarPlaneScale", typeof(float)));




                // User clipping per viewport: a flag plus near and far positions as floats, three
                // columns for each index 0–3.
                dataTable.Columns.Add(new DataColumn("usingUserClippingPlanes0", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("userNearViewPlanePos0", typeof(float)));
                dataTable.Columns.Add(new DataColumn("userFarViewPlanePos0", typeof(float)));

                dataTable.Columns.Add(new DataColumn("usingUserClippingPlanes1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("userNearViewPlanePos1", typeof(float)));
                dataTable.Columns.Add(new DataColumn("userFarViewPlanePos1", typeof(float)));

                dataTable.Columns.Add(new DataColumn("usingUserClippingPlanes2", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("userNearViewPlanePos2", typeof(float)));
                dataTable.Columns.Add(new DataColumn("userFarViewPlanePos2", typeof(float)));

                dataTable.Columns.Add(new DataColumn("usingUserClippingPlanes3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("userNearViewPlanePos3", typeof(float)));
                dataTable.Columns.Add(new DataColumn("userFarViewPlanePos3", typeof(float)));

                // Per-viewport automatic far-plane flags, from
                // computeAutoFarClipPlaneBaseOnSceneObjects on each target.
                dataTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects0", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects1", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects2", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("computeAutoFarClipPlaneBaseOnSceneObjects3", typeof(bool)));
                // vertexSize is filled from vertexSizeSet. The spline vertex and tangent sizes
                // come from Curve's SplineVertexSizeSet and SplineTangentSizeSet.
                dataTable.Columns.Add(new DataColumn("vertexSize", typeof(int)));
                dataTable.Columns.Add(new DataColumn("SplineVertexSize", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SplineTangentSize", typeof(int)));

                // Edge width ints from window fields.
                dataTable.Columns.Add(new DataColumn("edgeWidthSelectedMesh", typeof(int)));

                dataTable.Columns.Add(new DataColumn("edgeWidthUnselectedMesh", typeof(int)));
                dataTable.Columns.Add(new DataColumn("edgeWidthOneMinEdgeNumber", typeof(int)));
                dataTable.Columns.Add(new DataColumn("highlightEdgeWidth", typeof(int)));

                // Curve selection and unselection widths, from Curve statics.
                dataTable.Columns.Add(new DataColumn("CurveSelectionWidth", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CurveUnselectionWidth", typeof(int)));

                // Snapshot size and mask size come from this window, and the cube map resolution
                // from Character.
                dataTable.Columns.Add(new DataColumn("FileSnapShotSize", typeof(int)));
                dataTable.Columns.Add(new DataColumn("CubeMapResolution", typeof(int)));
                dataTable.Columns.Add(new DataColumn("DrawMeshMaskSize", typeof(int)));
                
                // Orthographic grid settings from window fields.
                dataTable.Columns.Add(new DataColumn("orthgraphicGridInterval", typeof(float)));
                dataTable.Columns.Add(new DataColumn("orthgraphicGridNumIntervals", typeof(int)));
                dataTable.Columns.Add(new DataColumn("OrthgraphicGridMinScrnInterval", typeof(int)));
                dataTable.Columns.Add(new DataColumn("OrthgraphicGridIntervalAutoShrinkDisabled", typeof(bool)));
                // The floor and workplane grid settings are Floor statics.
                dataTable.Columns.Add(new DataColumn("floorGridInterval", typeof(float)));
                dataTable.Columns.Add(new DataColumn("NumIntervalsPerMajorStride", typeof(int)));
                dataTable.Columns.Add(new DataColumn("NumMajorStride", typeof(int)));
                dataTable.Columns.Add(new DataColumn("GridIntervalWorkplane", typeof(float)));
                dataTable.Columns.Add(new DataColumn("NumIntervalsPerMajorStrideWorkplane", typeof(int)));
                dataTable.Columns.Add(new DataColumn("NumMajorStrideWorkplane", typeof(int)));

                // Manipulator scale and size settings from BaseGismo statics.
                dataTable.Columns.Add(new DataColumn("RotationGizmoScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ManipulatorSize", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ManipulatorSizeDefault", typeof(int)));
                dataTable.Columns.Add(new DataColumn("PivotManipulatorSize", typeof(int)));


                // Pivot visibility and highlight menu check states.
                dataTable.Columns.Add(new DataColumn("mnuPivotTransformVisibleInSelectionMode", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuPivotTransformHiddenAllTime", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuObjectHighlightEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuSubobjectHighlightEnabled", typeof(bool)));

                // HeadLightOn is filled from this window's HeadLightOn member. The first-light
                // direction choice further down tests the lowercase headLightOn instead.
                dataTable.Columns.Add(new DataColumn("HeadLightOn", typeof(bool)));

                // Stepping values from the main form's modellingControlBottomBar.
                dataTable.Columns.Add(new DataColumn("SteppingEnabledOnCtrlDown", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UsingGridIntervalForStepping", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MoveStepValueSet", typeof(float)));
                // AngleSnapValueSet is declared as a string column, unlike the float move and
                // scale step values, so whatever the bottom bar property returns is stored as
                // text.
                dataTable.Columns.Add(new DataColumn("AngleSnapValueSet", typeof(string)));
                dataTable.Columns.Add(new DataColumn("ScaleStepValueSet", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ScaleStepValueSetMaya", typeof(float)));

                // SnappingEnabled comes from the bottom bar; the target-specific snapping flags
                // are main-form menu check states.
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

               // Radial menu options. RadialMenuStyle is a 0/1 code computed from the safe-style
               // menu item; the other filled columns here are menu check states.
               dataTable.Columns.Add(new DataColumn("RadialMenuStyle", typeof(int)));
               dataTable.Columns.Add(new DataColumn("RadialMenuShowHotKeys", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialMenuShowHotKeysFlag", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialMenuEnabled", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialMenuRightClickToStay", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialShownInScrCenter", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialConstrainOnCursorPos", typeof(bool)));
               dataTable.Columns.Add(new DataColumn("RadialMenuDefaultPos", typeof(bool)));

                // The key state and last-command colors are copied from clrKeyStates and
                // clrLastExecutedCommand without conversion, while HUDColor goes through ToArgb.
                dataTable.Columns.Add(new DataColumn("clrKeysTates", typeof(int)));

                dataTable.Columns.Add(new DataColumn("clrLastExecutedCommand", typeof(int)));

                dataTable.Columns.Add(new DataColumn("HUDColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ShowLastExecutedCommand", typeof(bool)));

                // HUD layout and info display options, all main-form menu check states.
                dataTable.Columns.Add(new DataColumn("HUDHorizontalStyle", typeof(bool)));

                 dataTable.Columns.Add(new DataColumn("ShowHUD", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowSceneInfo", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowActivatedToolCueInfo", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowManipulationData", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowObjectScale", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowViewSize", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowManipulatorState", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowSteppingState", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowSnappingState", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowGridSize", typeof(bool)));

                // The two display flags are menu states; transformationValueDisplayColor is
                // clrTransformationValueDisplay copied as it is.
                dataTable.Columns.Add(new DataColumn("transformationValueDisplayEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("transformationValueDisplayAtCursorPt", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("transformationValueDisplayColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ManipulatorGoesWithSelectionInManualMode", typeof(bool)));

                // Edge coloring, guide line, image plane and pivot display flags, all
                // modelDesigner properties of the same names.
                dataTable.Columns.Add(new DataColumn("ShowCreaseEdgeColor", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowUVSeamEdgeColor", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowSubdEdges", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowCreaseEdgeColorOnUnsubdOrganicMesh", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowOpenEdgeColor", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowHardEdgeColor", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowHardEdgeColor2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ShowHardEdgeColorOnUnSelected", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("HideEdgesInObjectMode", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RenderEdgesWithSpecifiedColorInObjectMode", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowGuidLines", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("RenderImagePlaneWithSpecialOptions", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowObjectPivotInObjectMeshMode", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowObjectPivotInSubobjectMode", typeof(bool)));



                // Scene background colors as ARGB ints from window fields, then VolumeScale as a
                // float.
                dataTable.Columns.Add(new DataColumn("sceneWindowBackColor1", typeof(int)));

                dataTable.Columns.Add(new DataColumn("sceneWindowBackColor2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("VolumeScale", typeof(float)));

                // Global ambient color, then, for each of three lights, an enabled flag and
                // diffuse, ambient and specular colors as ARGB ints, taken from lights[0] to
                // lights[2].
                dataTable.Columns.Add(new DataColumn("GlobalAmbientColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FirstLightEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("FirstLightColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FirstLightColorAmbient", typeof(int)));

                dataTable.Columns.Add(new DataColumn("FirstLightColorSpecular", typeof(int)));
                dataTable.Columns.Add(new DataColumn("SecondLightEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("SecondLightColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("SecondLightColorAmbient", typeof(int)));

                dataTable.Columns.Add(new DataColumn("SecondLightColorSpecular", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ThirdLightEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ThirdLightColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ThirdLightColorAmbient", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ThirdLightColorSpecular", typeof(int)));

                // Light directions as X, Y, Z floats. The first light's values depend on a
                // condition in the assignment code.
                dataTable.Columns.Add(new DataColumn("FirstLightDirX", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FirstLightDirY", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FirstLightDirZ", typeof(float)));
                dataTable.Columns.Add(new DataColumn("SecondLightDirX", typeof(float)));
                dataTable.Columns.Add(new DataColumn("SecondLightDirY", typeof(float)));
                dataTable.Columns.Add(new DataColumn("SecondLightDirZ", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ThirdLightDirX", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ThirdLightDirY", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ThirdLightDirZ", typeof(float)));


                // NumPresentTargets records presentTargets.Count; NumLights is always written as
                // 3.
                dataTable.Columns.Add(new DataColumn("NumPresentTargets", typeof(int)));
                dataTable.Columns.Add(new DataColumn("NumLights", typeof(int)));

               

                // Light-to-viewport attachment vectors. Each name is LightViewportAttachDir, then
                // an axis letter (X, y or z as spelled), then the viewport index 0–3, then the
                // direction index 0–2. That gives 4 × 3 × 3 = 36 float columns; for example
                // LightViewportAttachDiry21 holds viewport 2, refDir1, Y component.
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX00", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry00", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz00", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX01", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry01", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz01", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX02", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry02", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz02", typeof(float)));
 
                
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX10", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry10", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz10", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX11", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry11", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz11", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX12", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry12", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz12", typeof(float)));

                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX20", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry20", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz20", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX21", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry21", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz21", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX22", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry22", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz22", typeof(float)));
                
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX30", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry30", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz30", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX31", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry31", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz31", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirX32", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDiry32", typeof(float)));
                dataTable.Columns.Add(new DataColumn("LightViewportAttachDirz32", typeof(float)));

                // Floor visibility, the texture's character and mesh ids, the alpha flag and
                // value, the normal-map flag and the tile count, all from the floor instance
                // field.
                dataTable.Columns.Add(new DataColumn("FloorVisible", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("FloorTxCharacterID", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorTxMeshID", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorTxHasAlpha", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("FloorAlpha", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FloorNormallMaping", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("FloorTile", typeof(int)));

                // UV wrapping colors, as ARGB ints from BaseCharacterHolder statics; the poly
                // opacity int and show-poly flag are copied without conversion.
                dataTable.Columns.Add(new DataColumn("UVWrapingLineColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingSeamColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingPolyColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingPolyColorOpacityStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingShowPolyColor", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UVWrapingBgColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingSelectionColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingSoftSelectionColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingUnselectionColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingGridColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingPeltControlColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionColorStatic", typeof(int)));
                dataTable.Columns.Add(new DataColumn("UVWrapingPeltEdgeTensionShrunkColorStatic", typeof(int)));

                //Rocket3 begin
                dataTable.Columns.Add(new DataColumn("InterestPointViewTumbling", typeof(bool)));
                // This column and InterestPointViewTumbling above it are filled with a constant
                // false, whatever the current state.
                dataTable.Columns.Add(new DataColumn("AlwaysUseCameraFocusPointForRotation", typeof(bool)));
                //Rocket3 end

                dataTable.Columns.Add(new DataColumn("ViewRotatePivotStyleWithSelection", typeof(int)));

                // Both view rotation pivot columns store enum fields cast to int. NumCores is
                // copied from AbstractGraphicWindow.numCores.
                dataTable.Columns.Add(new DataColumn("ViewRotatePivotStyleNoSelection", typeof(int)));
                dataTable.Columns.Add(new DataColumn("NumCores", typeof(int)));


                // MaxNumUndos holds undoLevels, and DesignModeIndex holds the designMode enum cast
                // to int.
                dataTable.Columns.Add(new DataColumn("MaxNumUndos", typeof(int)));

                dataTable.Columns.Add(new DataColumn("DesignModeIndex", typeof(int)));

                // Recording device name as a string and wave format index as an int, both
                // WaveDeviceAndFormatSepupForm statics.
                dataTable.Columns.Add(new DataColumn("SoundRecordingDeviceName", typeof(string)));
                dataTable.Columns.Add(new DataColumn("SoundRecordingWaveFormat", typeof(int)));

                // Marquee selection behavior flags from SquareVertexSelection statics.
                dataTable.Columns.Add(new DataColumn("SquareMarqueeDefaultBehaviour", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SquareMarqueeLeftToRightWindow", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SquareMarqueeRightToLeftWindow", typeof(bool)));

                // Delete cleanup flags from RemovePolygonOptions and RemoveEdgeOptions statics.
                dataTable.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnPolygonDelete", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RemoveIsolatedVerticesOnEdgeDelete", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RemoveClosedSingleLineVerticesOnEdgeDelete", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RemoveOpenSingleLineVerticesOnEdgeDelete", typeof(bool)));

                // Filter flag arrays on modelDesigner, one column per array index: six
                // orientation, six position, four individual shading, six object mode and three
                // shading columns. Each array needs at least that many entries or the indexer
                // throws.
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags3", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags4", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorOrientationStyleFilterFlags5", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags3", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags4", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleManipulatorPositionStyleFilterFlags5", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectIndividualShadingFilterFlags3", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags2", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags3", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags4", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleObjectModeFilterFlags5", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("CycleShadingFilterFlags0", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleShadingFilterFlags1", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("CycleShadingFilterFlags2", typeof(bool)));




                // HiddenDockPanelIDs is a string from
                // AnimationDesignForm.strCaptionHiddenDockPanelIDs.
                dataTable.Columns.Add(new DataColumn("HiddenDockPanelIDs", typeof(string)));
                // The three caption font columns after this flag are filled only when the GUI
                // scale is not used and a custom font exists. Otherwise they stay DBNull, and
                // WriteXml leaves them out of the row while the schema still lists them.
                dataTable.Columns.Add(new DataColumn("DockPanelCaptionFontUsingGUIScale", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DockPanelCaptionFontFamilyName", typeof(string)));
                dataTable.Columns.Add(new DataColumn("DockPanelCaptionFontStyle", typeof(int)));
                dataTable.Columns.Add(new DataColumn("DockPanelCaptionFontSize", typeof(float)));


                // AutoHideButtonColor is filled only when the form's AutoHideButtonColor object is
                // non-null; otherwise it stays DBNull.
                dataTable.Columns.Add(new DataColumn("AutoHideButtonColor", typeof(int)));
                // Viewport corner gadget, button, hot tool and camera info visibility menu states.
                dataTable.Columns.Add(new DataColumn("mnuShowViewportCornerGadgets", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowViewportButtons", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowViewportHotToolButtons", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowViewportCameraInfo", typeof(bool)));

                // Corner gadget positions as ints from viewCornerGadgetManager.
                dataTable.Columns.Add(new DataColumn("ViewCornerGadget1Position", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ViewCornerGadget2Position", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ViewCornerGadget3Position", typeof(int)));
                dataTable.Columns.Add(new DataColumn("ViewCornerGadget4Position", typeof(int)));

                // Mouse-button navigation types, stored as enum values cast to int from
                // viewCornerGadgetManager.
                dataTable.Columns.Add(new DataColumn("LMBViewNavigateType", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MMBViewNavigateType", typeof(int)));
                dataTable.Columns.Add(new DataColumn("RMBViewNavigateType", typeof(int)));

                // Radial menu font scale from RadialMenuItem.FontScaleSet. It is followed by the
                // smart tips font scale from ScaleFontSet2 and the viewport font and button scales
                // from viewPortFontScaleSet and My3DUtil.viewPortBtnScaleSet.
                dataTable.Columns.Add(new DataColumn("RadialMenuFontScale", typeof(float))); 



                dataTable.Columns.Add(new DataColumn("SmartTipsSystemFontScale", typeof(float)));


                dataTable.Columns.Add(new DataColumn("ViewPortFontScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("viewPortBtnScale", typeof(float)));


                
                // Global UI scale floats, all My3DUtil statics.
                dataTable.Columns.Add(new DataColumn("OverallScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("TextFontScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("ToolbarScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("menuItemScaleSet", typeof(float)));
                dataTable.Columns.Add(new DataColumn("treeViewItemScaleSet", typeof(float)));
                dataTable.Columns.Add(new DataColumn("tooltipScaleSet", typeof(float)));
                dataTable.Columns.Add(new DataColumn("HiddenDockPanelCaptionScale", typeof(float)));

                // Radial menu font family name, style cast to int, size and item gap, all
                // RadialMenuUnit.RadialMenuItem statics.
                dataTable.Columns.Add(new DataColumn("RadialMenuFontFamilyName", typeof(string)));
                dataTable.Columns.Add(new DataColumn("RadialMenuFontStyle", typeof(int)));
                dataTable.Columns.Add(new DataColumn("RadialMenuFontSize", typeof(float)));
                dataTable.Columns.Add(new DataColumn("RadialMenuItemGap", typeof(int)));
                

                // RadialMenuScale comes from RadialMenuScaleSet and SmartTipsScale from
                // SmartTipsScaleSet2.
                dataTable.Columns.Add(new DataColumn("RadialMenuScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("SmartTipsScale", typeof(float)));
                // TooltipElapseTime stores AutoPopDelay of the form's static toolTipController.
                dataTable.Columns.Add(new DataColumn("TooltipElapseTime", typeof(int)));

                // Extrusion preview location as two ints from ExtrusionPreviewForm.location, then
                // the spin circle and manipulator-hiding flags.
                dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormX", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormY", typeof(int)));
                 dataTable.Columns.Add(new DataColumn("viewSpinCircleVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("HideManipulatorOnViewportNavigating", typeof(bool)));

               
                // Read through modelDesigner.mainForm, not through the cast of this window's
                // mainForm.
                dataTable.Columns.Add(new DataColumn("mnuHideSplineOnPreview", typeof(bool)));

                // zoomAtCursor is an AbstractGraphicWindow static and
                // MoveGizmoToScreenCenterIsOffSight a BaseGismo static.
                dataTable.Columns.Add(new DataColumn("zoomAtCursor", typeof(bool)));

               dataTable.Columns.Add(new DataColumn("MoveGizmoToScreenCenterIsOffSight", typeof(bool)));

                // Tooltip, startup, customization, docking and MatCap/material window flags from
                // various statics and window fields.
                dataTable.Columns.Add(new DataColumn("ToolTipEnabled", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("LoadDefaultSettingsOnStart", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("UserToolWindowCustomizeEnabled", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("WindowDockingDisabled", typeof(bool)));

                // Viewport label, active tool name and StreamLine tool drop flags, all fields of
                // this window.
                dataTable.Columns.Add(new DataColumn("MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ViewportVewTypeLablesVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ActiveToolNameViewportDisplayNearPivot", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("DropStreamLineToolByKeyWillActivateLastStreamLineTool", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("ShowHUDInbiggestViewport", typeof(bool)));


                // Gradient back color and sticky snapping hot key flags from this window.
                dataTable.Columns.Add(new DataColumn("OrthographicViewportGradientBackColorEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("TemporarySnappingHotKeyStickyEnabled", typeof(bool)));
               

                // Selection and navigation flags. LMBRMBPanView and KeyNMBPanView are
                // AbstractGraphicWindow statics, PolygonDetachOptionUseSimpleOption is a
                // PolygonDetachOptions static, and UnselectedObjectAlpha is an int from ModelUtil.
                dataTable.Columns.Add(new DataColumn("UseKeylessContextualSelectionOperator", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ActivateViewportOnMouseEnter", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("LMBRMBPanView", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeyNMBPanView", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("PolygonDetachOptionUseSimpleOption", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RenderBGImageInFront", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RenderGridBehindObjects", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("RenderUnselectedObjectInTransparent", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UnselectedObjectInTransparentDisabledOnViewNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UnselectedObjectAlpha", typeof(int)));

                // Two string ids: the viewport radial menu unit's idName, or null when no unit is
                // set, and ModelDesigner.StreamLineTool.ViewPortStreamLineToolIDToSave.
                dataTable.Columns.Add(new DataColumn("viewportRadialMenuUnitID", typeof(string)));
                dataTable.Columns.Add(new DataColumn("ViewPortStreamLineToolID", typeof(string)));

                // TopMenuVisible comes from IsTopMenuVisible, and SymmetryEnabled from the bottom
                // bar's cbxSymmetry check box.
                dataTable.Columns.Add(new DataColumn("TopMenuVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SymmetryEnabled", typeof(bool)));

                // BGImgTransparency is a float from ViewPortBackgroundImage.
                dataTable.Columns.Add(new DataColumn("BGImgTransparency", typeof(float)));

                // Retopo offset settings and HierarchyTransformEnabled, all Character statics.
                dataTable.Columns.Add(new DataColumn("RetopoOffset", typeof(float)));
                dataTable.Columns.Add(new DataColumn("RetopoOffsetEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("UseCameraDirectionForRetopoOffset", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("HierarchyTransformEnabled", typeof(bool)));

                // Mouse-up reversal flags from ModelDesigner.StreamLineBasicTool statics.
                dataTable.Columns.Add(new DataColumn("OnNoActionMouseUpReversed", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("OnNoActionMouseUpReversedHotKey", typeof(bool)));

                // Viewport tool and radial menu flags, hierarchy line options and undo options,
                // all main-form menu states.
                dataTable.Columns.Add(new DataColumn("ViewportStreamLineToolEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("ViewportRadialMenuEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowHierarchyLine", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideHierarchyLineOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuUndoRecordAddingDisabledOnCompoiteToolExecuting", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHardEdgeStylePolygon", typeof(bool)));

                // Preview and navigation hiding flags are menu states.
                // mnuRenderInstancesInInstanceMaterial comes from
                // Character.drawInstanceInInstanceMaterial, not from a menu.
                dataTable.Columns.Add(new DataColumn("mnuSharpEdgeStyleRenderingDisabledOnPreview", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuShowMeshOnPreview", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideHUDOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuHideViewTypeLabelsOnViewportNavigating", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuModelingBackFaceInGray", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("mnuRenderInstancesInInstanceMaterial", typeof(bool)));

                // Key stroke display settings: the enabled flag comes from the modelDesigner
                // instance, and the alpha and scale floats from ModelDesigner statics, as a plain
                // pair and a _UI pair.
                dataTable.Columns.Add(new DataColumn("KeyStrokeDisplayEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("KeyStrokeColorAlpha", typeof(float)));
                dataTable.Columns.Add(new DataColumn("KeyStrokeIconScale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("KeyStrokeColorAlpha_UI", typeof(float)));
                dataTable.Columns.Add(new DataColumn("KeyStrokeIconScale_UI", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Show2DPanZoomFrameEnabled", typeof(bool)));


                // Material and MatCap window settings: two layout flags, the selected group index,
                // and two material edit form locations split into X and Y.
                dataTable.Columns.Add(new DataColumn("MaterialLibraryWindowHorizontalStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("SimpleMaterialWindowHorizontalStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MaterialLibrarySelectedGroup", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY2", typeof(int)));
                dataTable.Columns.Add(new DataColumn("MatCapWindowHorizontalStyle", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("MatCapWindowSrollBarVisible", typeof(bool)));

                // EnvMapFrozen is a window field.
                dataTable.Columns.Add(new DataColumn("EnvMapFrozen", typeof(bool)));
                

                // Read from
                // modelDesigner.transformManager.manipulationInputControl.isSimpleLayout.
                dataTable.Columns.Add(new DataColumn("IsManipulationInputSimpleLayout", typeof(bool)));


                // Snapshot settings, mostly SnapShotForm statics. Snapshot_isFullOptionUI is
                // filled from isFullEdgeOptionUI, and the edge width and two wireframe flags come
                // from AbstractGraphicWindow statics named renderingScrSnapShot_.
                dataTable.Columns.Add(new DataColumn("Snapshot_isFullOptionUI", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_keepSceneObjectsOnly", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_transparentBackground", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_showBackgroundImg", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_showEdges", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_edgeWidth", typeof(int)));
                
                dataTable.Columns.Add(new DataColumn("Snapshot_openFolderAfterSaveToFile", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_wireFrameOnly", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_renderingScrSnapShot_showHiddenWireFrame", typeof(bool)));

                // Snapshot image size, then window position and size from
                // SnapShotForm.customSettings, then two previous file names as strings.
                dataTable.Columns.Add(new DataColumn("Snapshot_ImageSize", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_PosX", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_PosY", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_SizeW", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_SizeH", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrev", typeof(string)));
                dataTable.Columns.Add(new DataColumn("Snapshot_FileNameUsedPrevFull", typeof(string)));
                
                // Snapshot option panel and render flags from SnapShotForm statics of the same
                // names.
                dataTable.Columns.Add(new DataColumn("Snapshot_isFullAOOptionUI", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_isFullNormalMapOptionUI", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_isHelpInfoVisible", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_AOEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShowRawAO", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShowNormalMap", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShowNormalMapWorld", typeof(bool)));

                // Three ints and four floats copied from the SnapShotForm statics with matching
                // names, then saveToSize as an int.
                dataTable.Columns.Add(new DataColumn("Snapshot_xi", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_yi", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_zi", typeof(int)));
                dataTable.Columns.Add(new DataColumn("Snapshot_g_sample_rad", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_g_intensity", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_g_scale", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_g_bias", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_saveToSize", typeof(int)));

                // Three more SnapShotForm boolean flags.
                dataTable.Columns.Add(new DataColumn("Snapshot_eightBit", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_normalEdges", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_showHardEdges", typeof(bool)));

                // Snapshot shadow flags and three shadow strength floats.
                dataTable.Columns.Add(new DataColumn("Snapshot_isFullShadowOptionUI", typeof(bool)));

                dataTable.Columns.Add(new DataColumn("Snapshot_ShadowEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShowShadowMap", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShadowAcceptorOnly", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength1", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength2", typeof(float)));
                dataTable.Columns.Add(new DataColumn("Snapshot_ShadowStrength3", typeof(float)));

                // FogEnabled and AntiAliasEnabled are window fields. The fog color is an ARGB int,
                // and the other fog values are floats from Character statics.
                dataTable.Columns.Add(new DataColumn("FogEnabled", typeof(bool)));
                dataTable.Columns.Add(new DataColumn("FogColor", typeof(int)));
                dataTable.Columns.Add(new DataColumn("FogPow", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FogStart", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FogEnd", typeof(float)));
                dataTable.Columns.Add(new DataColumn("FogIntensity", typeof(float)));
                dataTable.Columns.Add(new DataColumn("AntiAliasEnabled", typeof(bool)));

                // Cube map flags and UV scale from Character statics. Their values are assigned
                // earlier in the row code than their position here, which makes no difference to
                // the output.
                dataTable.Columns.Add(new DataColumn("StaticCubeMap", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("SphericalCubeMap", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("FrontOnlyOnCubeMap", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("FlipUVOnCubeMap", typeof(bool)));
                
                dataTable.Columns.Add(new DataColumn("Character_CubeMapUVScale", typeof(float)));


                // Exactly one row is created and added before any value is set; values assigned
                // after Rows.Add are written into that row in place. Columns never assigned below
                // keep DBNull, which WriteXml omits from the row's XML while the schema still
                // declares them.
                DataRow row = dataTable.NewRow();
                dataTable.Rows.Add(row);


                // Same guard as where the column was declared. Without it, the row indexer would
                // throw ArgumentException when the column does not exist.
                if (IsRocket3DSave) //Rocket
                {
                    row["Rocket3FVersion"] = Rocket3FVersion;
                }
                // Stores the window's SettingFileVersion as an int.
                row["SettingFileVersion"] = SettingFileVersion;
                // WebSecurityProtocol is read from Rocket3DAuth; preferenceColorScheme is a window
                // field.
                row["WebSecurityProtocol"] = Rocket3DAuth.WebSecurityProtocol;
                row["preferenceColorScheme"] = preferenceColorScheme;


                // Every Curve value here is a static read at save time and converted to the bool
                // or int column type.
                row["CurveGuideLineVisible"] = Curve.CurveGuideLineVisible;
                row["CurveGuideLineFrozen"] = Curve.CurveGuideLineFrozen;
                row["CurveGuideLineWidth"] = Curve.CurveGuideLineWidth;
                row["CurveGuideLineTransparency"] = Curve.CurveGuideLineTransparency;
                row["RetopoLineWidth"] = Curve.RetopoLineWidth;

                row["DotObjectFrozen"] = Curve.DotObjectFrozen;
                row["DotObjectVisibleInDrawMode"] = Curve.DotObjectVisibleInDrawMode;
                row["DotObjectRenderNoCull"] = Curve.DotObjectRenderNoCull;
                row["DotObjectSize"] = Curve.DotObjectSize;
                row["ShowLineSplinePoint"] = Curve.ShowLineSplinePoint;
                row["ShowGuideLineSplinePoint"] = Curve.ShowGuideLineSplinePoint;
                row["IsSplineNormalProjection"] = Curve.IsSplineNormalProjection;
                row["IsSplineSnapNormalProjection"] = Curve.IsSplineSnapNormalProjection;

                // Read from DrawMeshControl.RandomeMeshShellMaterialAssign.
                row["RandomeMeshShellMaterialAssign"] = DrawMeshControl.RandomeMeshShellMaterialAssign;

                // Rounds the selection allowance to the nearest whole number by adding 0.5 and
                // truncating: 4.6 becomes 5.1 and then 5, while 4.4 becomes 4.9 and then 4. For
                // negative values the cast truncates toward zero, so -2.7 becomes -2.2 and then
                // -2.
                row["SelectionRadius"] = (int)(My3DUtil.mouseSelectionAllowanceSet + 0.5f);
                row["snappingTolerance"] = snappingToleranceSet;
                
                // ManipulatorToleranceSet and SelectionAllowanceSet are stored without rounding.
                row["ManipulatorTolerance"] = BaseGismo.ManipulatorToleranceSet;
                row["UVSelectionRadius"] = UVUnwrapForm.SelectionAllowanceSet;
                // The ((AnimationDesignForm)(mainForm)) cast recurs through the rest of the
                // method. If mainForm were of another type, this first cast would throw
                // InvalidCastException and the catch would end the save before WriteXml.
                row["AutoWeldEnabled"] = ((AnimationDesignForm)(mainForm)).mnuAutoWeldEnabled.Checked;
                row["mnuDroppingSLToolByHotkeyButtonDisabled"] = ((AnimationDesignForm)(mainForm)).mnuDroppingSLToolByHotkeyButtonDisabled.Checked;
                row["mnuPreviewInInactiveViewportEnabled"] = ((AnimationDesignForm)(mainForm)).mnuPreviewInInactiveViewportEnabled.Checked;
                row["mnuHideSymmetryPlaneOnPreview"] = ((AnimationDesignForm)(mainForm)).mnuHideSymmetryPlaneOnPreview.Checked;
                row["mnuHideSilhouetteOnPreview"] = ((AnimationDesignForm)(mainForm)).mnuHideSilhouetteOnPreview.Checked;
                row["mnuAOEnabledOnPreview"] = ((AnimationDesignForm)(mainForm)).mnuAOEnabledOnPreview.Checked;
                row["mnuWindowZoomViewEnabled"] = ((AnimationDesignForm)(mainForm)).mnuWindowZoomViewEnabled.Checked;

                // Grid, workplane, rotation and spline point options, read as menu Checked states
                // at the moment of saving.
                row["mnuHideGridOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideGridOnViewportNavigating.Checked;
                row["mnuHideGridAxisOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideGridAxisOnViewportNavigating.Checked;
                row["mnuShowGridAxis"] = ((AnimationDesignForm)(mainForm)).mnuShowGridAxis.Checked;
                row["mnuHideWorkplaneOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideWorkplaneOnViewportNavigating.Checked;
                row["mnuUseWorldUpAxisInViewportRotation"] = ((AnimationDesignForm)(mainForm)).mnuUseWorldUpAxisInViewportRotation.Checked;
                row["mnuShowUnselectedSplinePoints"] = ((AnimationDesignForm)(mainForm)).mnuShowUnselectedSplinePoints.Checked;
                row["mnuShowSplinePointsInVertexModeOnly"] = ((AnimationDesignForm)(mainForm)).mnuShowSplinePointsInVertexModeOnly.Checked;

                // Silhouette preview state comes from its menu item.
                row["mnuRenderPreviewObjectInSilhouette"] = ((AnimationDesignForm)(mainForm)).mnuRenderPreviewObjectInSilhouette.Checked;
                // The StreamLineEngine row keys drop the mnu prefix that the source menu items
                // carry.
                row["StreamLineEngineActivationCommandEnabled"] = ((AnimationDesignForm)(mainForm)).mnuStreamLineEngineActivationCommandEnabled.Checked;
                row["StreamLineEngineNMBActionEnabled"] = ((AnimationDesignForm)(mainForm)).mnuStreamLineEngineNMBActionEnabled.Checked;
                
                // Read from the modelDesigner instance rather than a menu.
                row["SynchronizeObjectHierarchyNodeSelection"] = modelDesigner.SynchronizeObjectHierarchyNodeSelection;

                // ToArgb packs alpha, red, green and blue into one signed int. Opaque white
                // becomes -1 and opaque black -16777216, because an alpha of 255 sets the sign
                // bit.
                row["FormBackColor"] = GraphicForm.formColorScheme.controlBackColorInternal.ToArgb();
                row["FormForeColor"] = GraphicForm.formColorScheme.controlForeColor.ToArgb();



                // Both values are fields on the main form.
                row["DxpScheme"] = ((AnimationDesignForm)(mainForm)).DxpScheme;
                row["dockHideSpeed"] = ((AnimationDesignForm)(mainForm)).dockHideSpeed;
 
                // GraphicForm and MaterialLibraryControl statics.
                row["useVisualStyle"] = GraphicForm.UseVisualStyle;
                row["useVisualStyleBackColor"] = GraphicForm.UseVisualStyleBackColor;
                row["IsDarkScheme"] = GraphicForm.IsDarkScheme;
                row["MaterialIconScale"] = MaterialLibraryControl.MaterialIconScale;

                // Each primitive color is packed with ToArgb, as for the form colors.
                row["PrimitiveObjectColor"] = primitiveObjectColor.ToArgb();
  
                row["PrimitiveObjectAmbientColor"] = primitiveObjectAmbientColor.ToArgb();
  
                row["PrimitiveObjectEmissiveColor"] = primitiveObjectEmissiveColor.ToArgb();
  
                row["PrimitiveObjectSpecularColor"] = primitiveObjectSpecularColor.ToArgb();

                  // The specular power goes into a float column; SelectedViewport receives
                  // SelectedPresentTargetIndex.
                  row["PrimitiveObjectSpecularPower"] = primitiveObjectSpecularPower;
                  row["SelectedViewport"] = SelectedPresentTargetIndex;

                // The main form's layout index is stored as it is.
                row["ViewPortLayoutStyle"] = ((AnimationDesignForm)(mainForm)).viewPortLayoutIndex;

                   // Each slot is read with a fixed index, so viewPortLayout_Four must have at
                   // least four entries, the Three arrays three, the Two arrays two and
                   // viewPortLayout_One one.
                   row["viewPortLayout_Four0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_Four[0];

                   row["viewPortLayout_Four1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_Four[1];

                   row["viewPortLayout_Four2"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_Four[2];

                   row["viewPortLayout_Four3"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_Four[3];

                  row["viewPortLayout_ThreeTop0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeTop[0];

                   row["viewPortLayout_ThreeTop1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeTop[1];

                    row["viewPortLayout_ThreeTop2"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeTop[2];

                   row["viewPortLayout_ThreeBottom0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeBottom[0];

                  row["viewPortLayout_ThreeBottom1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeBottom[1];

                    row["viewPortLayout_ThreeBottom2"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeBottom[2];

                  row["viewPortLayout_ThreeLeft0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeLeft[0];

                 row["viewPortLayout_ThreeLeft1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeLeft[1];

                  row["viewPortLayout_ThreeLeft2"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeLeft[2];

                  row["viewPortLayout_ThreeRight0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeRight[0];

                   row["viewPortLayout_ThreeRight1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeRight[1];

                   row["viewPortLayout_ThreeRight2"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_ThreeRight[2];

                    row["viewPortLayout_TwoHorizontal0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_TwoHorizontal[0];

                  row["viewPortLayout_TwoHorizontal1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_TwoHorizontal[1];

                   row["viewPortLayout_TwoVertical0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_TwoVertical[0];

                   row["viewPortLayout_TwoVertical1"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_TwoVertical[1];

                    row["viewPortLayout_One0"] = ((AnimationDesignForm)(mainForm)).viewPortLayout_One[0];

                    // Width and height ratio pairs per layout shape, copied as floats.
                    row["viewPortWRatio_Four"] = ((AnimationDesignForm)(mainForm)).viewPortWRatio_Four;

                    row["viewPortHRatio_Four"] = ((AnimationDesignForm)(mainForm)).viewPortHRatio_Four;

                   row["viewPortWRatio_ThreeTop"] = ((AnimationDesignForm)(mainForm)).viewPortWRatio_ThreeTop;

                    row["viewPortHRatio_ThreeTop"] = ((AnimationDesignForm)(mainForm)).viewPortHRatio_ThreeTop;

                     row["viewPortWRatio_ThreeBottom"] = ((AnimationDesignForm)(mainForm)).viewPortWRatio_ThreeBottom;

                   row["viewPortHRatio_ThreeBottom"] = ((AnimationDesignForm)(mainForm)).viewPortHRatio_ThreeBottom;

                    row["viewPortWRatio_ThreeLeft"] = ((AnimationDesignForm)(mainForm)).viewPortWRatio_ThreeLeft;

                    row["viewPortHRatio_ThreeLeft"] = ((AnimationDesignForm)(mainForm)).viewPortHRatio_ThreeLeft;

                    row["viewPortWRatio_ThreeRight"] = ((AnimationDesignForm)(mainForm)).viewPortWRatio_ThreeRight;

                  row["viewPortHRatio_ThreeRight"] =  ((AnimationDesignForm)(mainForm)).viewPortHRatio_ThreeRight;

                  row["viewPortWRatio_TwoHorizontal"] =  ((AnimationDesignForm)(mainForm)).viewPortWRatio_TwoHorizontal;

                  row["viewPortHRatio_TwoHorizontal"] =  ((AnimationDesignForm)(mainForm)).viewPortHRatio_TwoHorizontal;

                  row["viewPortWRatio_TwoVertical"] =  ((AnimationDesignForm)(mainForm)).viewPortWRatio_TwoVertical;

                  row["viewPortHRatio_TwoVertical"] =  ((AnimationDesignForm)(mainForm)).viewPortHRatio_TwoVertical;

                  row["viewPortWRatio_One"] =  ((AnimationDesignForm)(mainForm)).viewPortWRatio_One;

                  row["viewPortHRatio_One"] =  ((AnimationDesignForm)(mainForm)).viewPortHRatio_One;


                // isInFullScreenMode is read here, after the resume call made at the top of the
                // method.
                row["FullScreen"] = isInFullScreenMode;


                // Both full-screen hiding options are menu check states.
                row["HideBarsOnFullScreen"] = ((AnimationDesignForm)(mainForm)).mnuHideToolBarOnFullScreen.Checked;
                row["HideTitleNMenuOnFullScreen"] = ((AnimationDesignForm)(mainForm)).mnuHideTitleNMenuOnFullScreen.Checked;
                // MultyViewPort stores isInMultyWindowDisplay; the two general ratios come from
                // the main form.
                row["MultyViewPort"] = isInMultyWindowDisplay;
                row["ViewPortWRatio"] = ((AnimationDesignForm)(mainForm)).ViewPortWRatio;
                row["ViewPortHRatio"] = ((AnimationDesignForm)(mainForm)).ViewPortHRatio;
                // When currentDirectory is null, an empty string is stored, so the column is never
                // DBNull.
                row["LastAccessedDirectory"] = currentDirectory != null ? currentDirectory : string.Empty;

                // Same null-to-empty rule for currentUserSettingDirectory.
                row["LastAccessedUserSettingDirectory"] = currentUserSettingDirectory != null ? currentUserSettingDirectory : string.Empty;


                // Maps the window state to a code: Maximized gives 0, and Normal or Minimized
                // gives 1. A minimized window is therefore saved with the same code as a normal
                // one.
                row["WindowState"] = mainForm.WindowState == FormWindowState.Maximized ? 0 : 1;
                // Width, height and location are the form's current bounds. When the window is
                // maximized, these are the maximized size and position, not the restored ones.
                row["WindowWidth"] = mainForm.Width;
                row["WindowHeight"] = mainForm.Height;
                row["WindowLocationX"] = mainForm.Location.X;
                row["WindowLocationY"] = mainForm.Location.Y;
                // The size modifiers come from the main form and the help system height from
                // ToolInstantHelpSystem.menuHeightStatic.
                row["WidthModifier"] = ((AnimationDesignForm)(mainForm)).widthModifier;
                row["HeightModifier"] = ((AnimationDesignForm)(mainForm)).heightModifier;
                row["ToolInstantHelpSystemHeight"] = ToolInstantHelpSystem.menuHeightStatic;


                // presentTargets is indexed 0 through 3 directly here and in the later groups, so
                // it must contain at least four targets. A shorter list makes the indexer throw
                // and the save ends in the catch block.
                row["viewType0"] = (int)presentTargets[0].viewType;
                row["viewType1"] = (int)presentTargets[1].viewType;
                row["viewType2"] = (int)presentTargets[2].viewType;
                row["viewType3"] = (int)presentTargets[3].viewType;

                // Each flag group copies the same field from targets 0 to 3 in order.
                row["orthographicView0"] = presentTargets[0].orthographicView;
                row["orthographicView1"] = presentTargets[1].orthographicView;
                row["orthographicView2"] = presentTargets[2].orthographicView;
                row["orthographicView3"] = presentTargets[3].orthographicView;




                // GridVisible reads each target's showGrid.
                row["GridVisible0"] = presentTargets[0].showGrid;
                row["GridVisible1"] = presentTargets[1].showGrid;
                row["GridVisible2"] = presentTargets[2].showGrid;
                row["GridVisible3"] = presentTargets[3].showGrid;

                // UV view flags per target.
                row["isUVView0"] = presentTargets[0].isUVView;
                row["isUVView1"] = presentTargets[1].isUVView;
                row["isUVView2"] = presentTargets[2].isUVView;
                row["isUVView3"] = presentTargets[3].isUVView;

                // Per-target world-up rotation setting.
                row["UseWorldUpAxisInViewportRotation0"] = presentTargets[0].UseWorldUpAxisInViewportRotation_IndividualViewport;
                row["UseWorldUpAxisInViewportRotation1"] = presentTargets[1].UseWorldUpAxisInViewportRotation_IndividualViewport;
                row["UseWorldUpAxisInViewportRotation2"] = presentTargets[2].UseWorldUpAxisInViewportRotation_IndividualViewport;
                row["UseWorldUpAxisInViewportRotation3"] = presentTargets[3].UseWorldUpAxisInViewportRotation_IndividualViewport;

                // Filled from useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime on each
                // target.
                row["UseWorldSpaceNavigation0"] = presentTargets[0].useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                row["UseWorldSpaceNavigation1"] = presentTargets[1].useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                row["UseWorldSpaceNavigation2"] = presentTargets[2].useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                row["UseWorldSpaceNavigation3"] = presentTargets[3].useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;

                // Orthographic zoom camera-position flags per target.
                row["maintainCameraPositionOnOrhtoViewZooming0"] = presentTargets[0].maintainCameraPositionOnOrhtoViewZooming;
                row["maintainCameraPositionOnOrhtoViewZooming1"] = presentTargets[1].maintainCameraPositionOnOrhtoViewZooming;
                row["maintainCameraPositionOnOrhtoViewZooming2"] = presentTargets[2].maintainCameraPositionOnOrhtoViewZooming;
                row["maintainCameraPositionOnOrhtoViewZooming3"] = presentTargets[3].maintainCameraPositionOnOrhtoViewZooming;

                // Orthographic zoom camera-and-focus flags per target.
                row["maintainBothCameraFocusPositionOnOrhtoViewZooming0"] = presentTargets[0].maintainBothCameraFocusPositionOnOrhtoViewZooming;
                row["maintainBothCameraFocusPositionOnOrhtoViewZooming1"] = presentTargets[1].maintainBothCameraFocusPositionOnOrhtoViewZooming;
                row["maintainBothCameraFocusPositionOnOrhtoViewZooming2"] = presentTargets[2].maintainBothCameraFocusPositionOnOrhtoViewZooming;
                row["maintainBothCameraFocusPositionOnOrhtoViewZooming3"] = presentTargets[3].maintainBothCameraFocusPositionOnOrhtoViewZooming;

                // Positions of the two help systems, read from their LocationX and LocationY.
                row["smartTipsSystemX"] = smartTipsSystem.LocationX;
                row["smartTipsSystemY"] = smartTipsSystem.LocationY;
                row["toolInstantHelpSystemX"] = toolInstantHelpSystem.LocationX;
                row["toolInstantHelpSystemY"] = toolInstantHelpSystem.LocationY;
                // Two points on modelDesigner, each split into X and Y columns.
                row["VisualToolFloatControlLoactionX"] = modelDesigner.VisualToolFloatControlLoaction.X;
                row["VisualToolFloatControlLoactionY"] = modelDesigner.VisualToolFloatControlLoaction.Y;
                row["StreamLineToolOptionControlX"] = modelDesigner.StreamLineToolOptionControlPt.X;
                row["StreamLineToolOptionControlY"] = modelDesigner.StreamLineToolOptionControlPt.Y;

                // Read from ToolSearchWindowHeight2 on the main form's toolSearchControl.
                row["ToolSearchWindowHeight"] = ((AnimationDesignForm)(mainForm)).toolSearchControl.ToolSearchWindowHeight2;
                
                // Window fields stored as booleans.
                row["SudivisionSmoothingSameAsBaseMesh"] = sudivisionSmoothingSameAsBaseMesh;
                
                row["evenEdgeSpacingOnCreaseSubdivision"] = evenEdgeSpacingOnCreaseSubdivision;
                row["CameraRenderingEnabled"] = CameraRenderingEnabled;
                
                // A PresentTarget static shared by all viewports.
                row["IndividualViewTypeViewSettingsEnabled"] = PresentTarget.IndividualViewTypeViewSettingsEnabled;
                
                // A CursorClerk static.
                row["IsTrackBallStyleRotation"] = CursorClerk.IsTrackBallStyleRotation;

               // Cursor transform and zoom direction fields of this window.
               row["cursorLeftRightTransforming"] = cursorLeftRightTransforming;
                row["cursorLeftRightTransformingInvert"] = cursorLeftRightTransformingInvert;
                row["cursorUpDownTransforming"] = cursorUpDownTransforming;
               row["cursorUpDownTransformingInvert"] = cursorUpDownTransformingInvert;
                row["LeftZoomOut"] = LeftZoomOut;
               row["UpZoomOut"] = UpZoomOut;
                row["canChangeSelectionPattern"] = canChangeSelectionPattern;

                // The column is named HardEdgeThresholdAngle but is filled from the field
                // hardEdgeThresholdAngle.
                row["HardEdgeThresholdAngle"] = hardEdgeThresholdAngle;

                // DrawMeshAutoWeldThreshold is replaced by 0.0 when it is NaN or positive or
                // negative infinity, so this column always holds a finite float. Any finite value,
                // including 0 or a negative one, is stored unchanged.
                if (float.IsNaN(DrawMeshAutoWeldThreshold) ||
                    float.IsInfinity(DrawMeshAutoWeldThreshold))
                {
                    row["DrawMeshAutoWeldThreshold"] = 0.0f;
                }
                else
                {
                    row["DrawMeshAutoWeldThreshold"] = DrawMeshAutoWeldThreshold;
                }

                // The angle is a ModelDesigner static; the three flags are read from the
                // modelDesigner instance.
                row["PolygonExtrusionAutoWeldThreshAngle"] = ModelDesigner.PolygonExtrusionAutoWeldThreshAngle;
                row["PolygonExtrusionAutoWeldEnabled"] = modelDesigner.PolygonExtrusionAutoWeldEnabled;
                row["PolygonExtrusionAutoWeldSnapEnabled"] = modelDesigner.PolygonExtrusionAutoWeldSnapEnabled;
                row["PolygonExtrusionUseMoveStepValueInPushPull"] = modelDesigner.PolygonExtrusionUseMoveStepValueInPushPull;
                // AbstractGraphicWindow and BaseCharacterHolder statics.
                row["MouseWheelSpeed"] = AbstractGraphicWindow.MouseWheelSpeed;
                row["AutoSubDCreaseWeight"] = BaseCharacterHolder.AutoSubDCreaseWeight;
                // Filled from MinMouseMoveExtrusionThresholdSet.
                row["ExtrudeThreshold"] = ModelDesigner.MinMouseMoveExtrusionThresholdSet;

                // Subdivision and loop-slide integers, all ModelDesigner statics.
                row["streamLineSelectionRotationSpeed"] = ModelDesigner.streamLineSelectionRotationSpeed;
                row["startupSubdivisionLevel"] = ModelDesigner.startupSubdivisionLevel;
                row["MaxSubdPolyNumber"] = ModelDesigner.MaxSubdPolyNumber;
                row["SubdivisionIncreaseCapLevel"] = ModelDesigner.SubdivisionIncreaseCapLevel;
                row["EdgeDoubleLoopSlideConstraintStyle"] = ModelDesigner.EdgeDoubleLoopSlideConstraintStyle;
                // Auto-save interval, file count and enabled flag, all ModelDesigner statics.
                row["AutoSaveTimeInterval"] = ModelDesigner.AutoSaveTimeInterval;
                row["MaxNumAutoSaveFiles"] = ModelDesigner.MaxNumAutoSaveFiles;
                row["AutoSaveEnabled"] = ModelDesigner.AutoSaveEnabled;
                // Selection similarity thresholds, stored as floats.
                row["SelectSimilarThreshold"] = ModelDesigner.SelectSimilarThreshold;
                row["SelectSimilarThresholdNormal"] = ModelDesigner.SelectSimilarThresholdNormal;

                // Speed floats from AbstractGraphicWindow and relax weights from ModelDesigner.
                row["fineTransformNavigateSpeed"] = AbstractGraphicWindow.fineTransformNavigateSpeed;
                row["tweakSpeed"] = AbstractGraphicWindow.tweakSpeed;
                row["fineNavigateSpeed"] = AbstractGraphicWindow.fineNavigateSpeed;
                row["RelaxDefaultWeight"] = ModelDesigner.RelaxDefaultWeight;
                row["RelaxLoopDefaultWeight"] = ModelDesigner.RelaxLoopDefaultWeight;

                // StreamLine timing floats.
                row["StreamLineDelayEventTiming"] = ModelDesigner.StreamLineDelayEventTiming;
                row["StreamLineClickEventTiming"] = ModelDesigner.StreamLineClickEventTiming;
                row["StreamLineMBEventTiming"] = ModelDesigner.StreamLineMBEventTiming;

                // Button-swap and MatCap assignment flags.
                row["SwitchMarqueeSelectThroughFromMMBToLMB"] = ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB;
                row["SwitchPaintSelectFromMMBToLMB"] = ModelDesigner.SwitchPaintSelectFromMMBToLMB;
                row["SwitchSimilarFacingSelectFromMMBToLMB"] = ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB;
                row["SwitchObjectCycleSelectionFromMMBToLMB"] = ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB;
                row["MatCapAssignmentUndoRedoEnabled"] = ModelDesigner.MatCapAssignmentUndoRedoEnabled;
                row["MatCapDragDropAssignmentWorksOnlyOnSelectedObjects"] = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;

                // UseSplineDirectionStripStyle is a ModelDesigner static.
                row["UseSplineDirectionStripStyle"] = ModelDesigner.UseSplineDirectionStripStyle;

                // Read from the modelDesigner instance.
                row["RevertToDefaultRadialMenuInEmptySpace"] = modelDesigner.RevertToDefaultRadialMenuInEmptySpace;

                // EdgeColorSwitched is a ModelDesigner static.
                row["EdgeColorSwitched"] = ModelDesigner.EdgeColorSwitched;

                // A Character static.
                row["isRenderingBackFaceInBlack"] = Character.isRenderingBackFaceInBlack;


                // Read from the workPlane field's visible member.
                row["WorkPlaneVisible"] = workPlane.visible;

                // The retopo mode flag comes from the modelDesigner instance.
                row["RetopoModeEnabled"] = modelDesigner.RetopoModeEnabled;

                // The Natrualize row keys are filled from properties spelled Naturalize; the keys
                // must match the declared columns, not the property names.
                row["AutoNatrualizeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSplinePointTransforming;
                row["AutoNatrualizeWholeOnSplinePointTransforming"] = modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming;
                row["AutoNaturalizeOnSelectedAdjSplinePointTransforming"] = modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming;
                row["AutoDepthInSplineCreation"] = modelDesigner.AutoDepthInSplineCreation;
                row["AutoSetNewSplinePointSpaceInfo"] = modelDesigner.AutoSetNewSplinePointSpaceInfo;

                // Each flag comes from the modelDesigner property of the same name.
                row["AutoSubdCreaseEnabled"] = modelDesigner.AutoSubdCreaseEnabled;
                row["SetOrganicFlagOnNewPrimitive"] = modelDesigner.SetOrganicFlagOnNewPrimitive;
                row["KeepTrianglesInHoleCapping"] = modelDesigner.KeepTrianglesInHoleCapping;
                row["EdgeChamferOption1Enabled"] = modelDesigner.EdgeChamferOption1Enabled;
                row["EdgeChamferOption2Enabled"] = modelDesigner.EdgeChamferOption2Enabled;
                row["BooleanFullConnectionLines"] = modelDesigner.BooleanFullConnectionLines;


                // Render order, manipulator and mirror instance flags.
                row["SortObjectRenderOrderEnabled"] = modelDesigner.SortObjectRenderOrderEnabled;
                row["ManipulatorVisibleToggleDisabled"] = modelDesigner.ManipulatorVisibleToggleDisabled;
                row["UpdateMirrorInstancesInRealTime"] = modelDesigner.UpdateMirrorInstancesInRealTime;

                // Check box states on the bottom bar of the main form.
                row["cbxMoveChecked"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.cbxMove.Checked;
                row["cbxRotateChecked"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.cbxRotate.Checked;
                row["cbxScaleChecked"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.cbxScale.Checked;
                row["cbxUMChecked"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.cbxUM.Checked;

                // TemporarySubdivisionEnabled from modelDesigner.
                row["TemporarySubdivisionEnabled"] = modelDesigner.TemporarySubdivisionEnabled;

                // UV/polygon selection sync, scene scale and wired-polygon flags, all from
                // modelDesigner.
                row["SynchronizeUVSelectionAndPolygonSelection"] = modelDesigner.SynchronizeUVSelectionAndPolygonSelection;

                row["AutoSetSceneScaleEnabled"] = modelDesigner.AutoSetSceneScaleEnabled;

                row["IgnoreWiredPolygonOnSelection"] = modelDesigner.IgnoreWiredPolygonOnSelection;
                
                // Occluded selection and pose offset flags.
                row["OccludedSelectionEnabled"] = modelDesigner.OccludedSelectionEnabled;
                row["ObjectPoseOffsetEnabled"] = modelDesigner.ObjectPoseOffsetEnabled;
                row["OccludedSelectionEnabled_Object"] = modelDesigner.OccludedSelectionEnabled_Object;

                // ProportionalSubobjectSlide comes from modelDesigner.
                row["ProportionalSubobjectSlide"] = modelDesigner.ProportionalSubobjectSlide;
                // Taken from mnuAllowLoopSlideInMixedNPolygons, so the row key and the menu name
                // differ.
                row["allowNGonLoopCut"] = ((AnimationDesignForm)(mainForm)).mnuAllowLoopSlideInMixedNPolygons.Checked;
                row["allowZeroExtrusion"] = modelDesigner.allowZeroExtrusion;
                row["EvenBrushWeight"] = modelDesigner.EvenBrushWeight;
                row["EdgeLoopStopAtPoles"] = modelDesigner.EdgeLoopStopAtPoles;
                row["EqualChamferAmount"] = modelDesigner.EqualChamferAmount;
                
                
                // IsLassoDefaultSelectionStyle comes from modelDesigner.
                row["IsLassoDefaultSelectionStyle"] = modelDesigner.IsLassoDefaultSelectionStyle;

                
                // Scene-file load options from modelDesigner.
                row["LoadViewportLayoutFromFile"] = modelDesigner.LoadViewportLayoutFromFile;
                
                row["LoadLightSettingsFromFile"] = modelDesigner.LoadLightSettingsFromFile;
                
                // The row key UsingSavedManualTranform is filled from UsingSavedManualTransform.
                row["UsingSavedManualTranform"] = modelDesigner.UsingSavedManualTransform;

                
                // Clear and keep options from modelDesigner.
                row["ClearViewportLayoutOnNewScene"] = modelDesigner.ClearViewportLayoutOnNewScene;
                row["ClearClipboardOnShutDown"] = modelDesigner.ClearClipboardOnShutDown;
                row["KeepSceneHierarchyInSceneExplorer"] = modelDesigner.KeepSceneHierarchyInSceneExplorer;
                row["KeepSteppingsInfoInManipulationWindwo"] = modelDesigner.KeepSteppingsInfoInManipulationWindwo;
                row["KeepObjectListInSceneExplorer"] = modelDesigner.KeepObjectListInSceneExplorer;
                row["KeepRetopoInSceneExplorer"] = modelDesigner.KeepRetopoInSceneExplorer;
               

                // An int from modelDesigner.
                row["PolygonCursorControlExtrusionOrientStyle"] = modelDesigner.PolygonCursorControlExtrusionOrientStyle;
                // Filled from mnuEnsureSteppingHappeningInExtrusionOperations, whose name is
                // longer than the row key.
                row["EnsureSteppingHappeningInExtrusion"] = ((AnimationDesignForm)(mainForm)).mnuEnsureSteppingHappeningInExtrusionOperations.Checked;
                // Read from the rdbShoulderStyle radio button nested in
                // edgeModControl.extrudeEdgeCtrl.
                row["EdgeShoulderStyleExtrusion"] = ((AnimationDesignForm)(mainForm)).edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked;


                // Selection stack and view info menu states.
                row["KeepSuobjectSelectionsInSeperateStack"] = ((AnimationDesignForm)(mainForm)).mnuKeepSuobjectSelectionsInSeperateStack.Checked;
                row["KeepObjectSelectionsInSeperateStack"] = ((AnimationDesignForm)(mainForm)).mnuKeepObjectSelectionsInSeperateStack.Checked;
                row["ViewInfoEnabledOnUndoRedo"] = ((AnimationDesignForm)(mainForm)).mnuViewInfoEnabledOnUndoRedo.Checked;
                // MeshHierarchyModeUIHidden comes from modelDesigner.
                row["MeshHierarchyModeUIHidden"] = modelDesigner.MeshHierarchyModeUIHidden;

                // Rotation, scaling, stepping and pivot menu states; several row keys drop the mnu
                // prefix.
                row["mnuMaintainObjectPositionOnRotation"] = ((AnimationDesignForm)(mainForm)).mnuMaintainObjectPositionOnRotation.Checked;
                row["mnuObjectSpaceRotation"] = ((AnimationDesignForm)(mainForm)).mnuObjectSpaceRotation.Checked;
                row["MaintainObjectPositionOnScaling"] = ((AnimationDesignForm)(mainForm)).mnuMaintainObjectPositionOnScaling.Checked;
                row["MaintainObjectScaleOnScaling"] = ((AnimationDesignForm)(mainForm)).mnuMaintainObjectScaleOnScaling.Checked;
                row["ManipulatorSpaceObjectScalingDisabled"] = ((AnimationDesignForm)(mainForm)).mnuManipulatorSpaceObjectScalingDisabled.Checked;
                row["mnuObjectSteppingScaleIterate"] = ((AnimationDesignForm)(mainForm)).mnuObjectSteppingScaleIterate.Checked;
                row["mnuObjectSteppingScaleRelative"] = ((AnimationDesignForm)(mainForm)).mnuObjectSteppingScaleRelative.Checked;
                row["mnuObjectSteppingScaleIncremental"] = ((AnimationDesignForm)(mainForm)).mnuObjectSteppingScaleIncremental.Checked;
                row["GroupPivotGoesWithObjects"] = ((AnimationDesignForm)(mainForm)).mnuGroupPivotGoesWithObjects.Checked;
                row["SubobjectSelectionCenterIsBoundingCenter"] = ((AnimationDesignForm)(mainForm)).mnuSubobjectSelectionCenterIsBoundingCenter.Checked;
                // Uppercase ModelDesigner reads static members of the type, while lowercase
                // modelDesigner reads the instance field. This run mixes both.
                row["AllowSuobjectTypeHotkeyToggleBetweenPreviousType"] = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
                row["AllowEdgeLoopRingCollapseOnHighlightedEdge"] = ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge;
                row["RMBActionCancelEnabled"] = ModelDesigner.RMBActionCancelEnabled;
                row["AutoSaveLoad"] = ModelDesigner.AutoSaveLoad;
                row["LoadSceneWarningMsgDisabled"] = ModelDesigner.LoadSceneWarningMsgDisabled;
                row["OptimizePolygonsWithOverlapFacesOnExporting"] = ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting;
                row["ShowFormatOptionsOnImportExport"] = ModelDesigner.ShowFormatOptionsOnImportExport;
                row["AutoSelectUnhiddenObjects"] = ModelDesigner.AutoSelectUnhiddenObjects;
                row["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"] = ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects;
                row["SurfaceAlignIsDefaultCircularize"] = ModelDesigner.SurfaceAlignIsDefaultCircularize;
                row["DoubleLMBClickEdgeForHoleSelection"] = ModelDesigner.DoubleLMBClickEdgeForHoleSelection;
                row["MultiSelectionDisabledOnModeChanged"] = ModelDesigner.MultiSelectionDisabledOnModeChanged;
                row["MultiSelectionTurnedOffOnModeChanged"] = ModelDesigner.MultiSelectionTurnedOffOnModeChanged;
                // The one instance read in this run of statics.
                row["AllowBridgeHolesWithDifferentEdgeNumber"] = modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber;
                row["AutoSelectLoopcutEdges"] = ModelDesigner.AutoSelectLoopcutEdges;

                // Character.RetopoZOffset is stored as a float.
                row["RetopoZOffset"] = Character.RetopoZOffset;
                row["AdvanceLookAtPointOnZoomingInOrthographicView"] = modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView;
                row["MaintainBothCameraFocusPositionOnOrhtoViewZooming"] = modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming;
                // Read from the modelDesigner instance.
                row["UseVertexNormalForRetopSnappingOnTransform"] = modelDesigner.UseVertexNormalForRetopSnappingOnTransform;

                // The enum is cast to int to match the column type.
                row["MultisampleType"] = (int)MultisampleType;
                row["MultisampleQuality"] = MultisampleQuality;
                // useCMUnit and useMMUnit come from useCentimeterUnit and useMillimeterUnit.
                row["useGenericUnit"] = useGenericUnit;
                
                row["useMeterUnit"] = useMeterUnit;
                row["useInchUnit"] = useInchUnit;
                row["useCMUnit"] = useCentimeterUnit;
                row["useMMUnit"] = useMillimeterUnit;
                
                // mmUnitScale and cmUnitScale come from millimeterUnitScale and
                // centimeterUnitScale.
                row["meterUnitScale"] = meterUnitScale;
                row["inchUnitScale"] = inchUnitScale;
                row["mmUnitScale"] = millimeterUnitScale;
                row["cmUnitScale"] = centimeterUnitScale;
                // A My3DUtil static int.
                row["DefaultPresentDecimalPlaces"] = My3DUtil.DefaultPresentDecimalPlaces;


                // Edge display menu states.
                row["ShowEdgesOnUnselected"] = ((AnimationDesignForm)(mainForm)).mnuShowEdgesOnUnselected.Checked;
                row["ShowEdgesOnFrozen"] = ((AnimationDesignForm)(mainForm)).mnuShowEdgesOnFrozen.Checked;
                row["HideEdgeVertexOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideEdgeVertexOnViewportNavigating.Checked;
                row["mnuExceptHardEdgeHidingOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuExceptHardEdgeHidingOnViewportNavigating.Checked;




                // Sharp edge, tangent and snapping orientation menu states.
                row["mnuSharplEdgesOffOnSubdMesh"] = ((AnimationDesignForm)(mainForm)).mnuSharplEdgesOffOnSubdMesh.Checked;
                row["mnuSharpEdgesOnOnNewObject"] = ((AnimationDesignForm)(mainForm)).mnuSharpEdgesOnOnNewObject.Checked;
                row["mnuSharpEdgesOnOnNewOrganicObject"] = ((AnimationDesignForm)(mainForm)).mnuSharpEdgesOnOnNewOrganicObject.Checked;
                row["mnuSharpEdgesOnOpenMergeImport"] = ((AnimationDesignForm)(mainForm)).mnuSharpEdgesOnOpenMergeImport.Checked;
                row["mnuShowSplineTangents"] = ((AnimationDesignForm)(mainForm)).mnuShowSplineTangents.Checked;
                row["mnuUseObjectOrientationInSuobjectSnapping"] = ((AnimationDesignForm)(mainForm)).mnuUseObjectOrientationInSuobjectSnapping.Checked;
                // Window fields.
                row["HideImagePlaneUIInPlaneTool"] = HideImagePlaneUIInPlaneTool;
                row["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"] = AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
                row["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"] = LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;
                // A GraphicForm static.
                row["ReplaceMainMenuWithMenuStrip"] = GraphicForm.ReplaceMainMenuWithMenuStrip;

                // A window field.
                row["SaveFileSnapShotFileEnabled"] = SaveFileSnapShotFileEnabled;
                // Cube map settings from Character statics, written here though declared at the
                // end of the column list.
                row["StaticCubeMap"] = Character.StaticCubeMap;
                row["SphericalCubeMap"] = Character.SphericalCubeMap;
                row["FrontOnlyOnCubeMap"] = Character.FrontOnlyOnCubeMap;
                row["FlipUVOnCubeMap"] = Character.FlipUVOnCubeMap;
                row["Character_CubeMapUVScale"] = Character.CubeMapUVScale;

                // Window fields.
                row["SaveBGImageWithFile"] = SaveBGImageWithFile;
                row["DrawMeshToolHelpTextVisible"] = DrawMeshToolHelpTextVisible;
                // EdgeSubdCreaseGroupItemControl statics.
                row["SubdEdgeCreaseGroupSortAscend"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                row["SubdEdgeCreaseGroupType"] = EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType;

                // Read through modelDesigner.mainForm.transformListControl.
                row["UseWorkplaneAsInputSpace"] = modelDesigner.mainForm.transformListControl.UseWorkplaneAsInputSpace;
                // A CharacterHolder static.
                row["SnapToFrozenObjectEnabled"] = CharacterHolder.SnapToFrozenObjectEnabled;

                // Status display menu states.
                row["mnuFPS"] = ((AnimationDesignForm)(mainForm)).mnuFPS.Checked;

                row["mnuShowSubdLevel"] = ((AnimationDesignForm)(mainForm)).mnuShowSubdLevel.Checked;
                row["mnuShowIsolateOperationStatus"] = ((AnimationDesignForm)(mainForm)).mnuShowIsolateOperationStatus.Checked;


                // Filled from showMeshSelected on each target.
                row["ShowMesh0"] = presentTargets[0].showMeshSelected;
                row["ShowMesh1"] = presentTargets[1].showMeshSelected;
                row["ShowMesh2"] = presentTargets[2].showMeshSelected;
                row["ShowMesh3"] = presentTargets[3].showMeshSelected;


                // Filled from showMeshUnselected on each target.
                row["ShowMeshUnselected0"] = presentTargets[0].showMeshUnselected;
                row["ShowMeshUnselected1"] = presentTargets[1].showMeshUnselected;
                row["ShowMeshUnselected2"] = presentTargets[2].showMeshUnselected;
                row["ShowMeshUnselected3"] = presentTargets[3].showMeshUnselected;

                // Per-target edge, vertex, polygon and bounding-box flags.
                row["ShowEdges0"] = presentTargets[0].showEdges;
                row["ShowEdges1"] = presentTargets[1].showEdges;
                row["ShowEdges2"] = presentTargets[2].showEdges;
                row["ShowEdges3"] = presentTargets[3].showEdges;

                row["ShowVertices0"] = presentTargets[0].showVertices;
                row["ShowVertices1"] = presentTargets[1].showVertices;
                row["ShowVertices2"] = presentTargets[2].showVertices;
                row["ShowVertices3"] = presentTargets[3].showVertices;

                row["ShowPolygons0"] = presentTargets[0].showPolygons;
                row["ShowPolygons1"] = presentTargets[1].showPolygons;
                row["ShowPolygons2"] = presentTargets[2].showPolygons;
                row["ShowPolygons3"] = presentTargets[3].showPolygons;


                row["ShowBoundingBox0"] = presentTargets[0].showBoundingBox;
                row["ShowBoundingBox1"] = presentTargets[1].showBoundingBox;
                row["ShowBoundingBox2"] = presentTargets[2].showBoundingBox;
                row["ShowBoundingBox3"] = presentTargets[3].showBoundingBox;


                // The same showGrid field that filled GridVisible0–3, so both groups receive
                // identical values.
                row["ShowGrid0"] = presentTargets[0].showGrid;
                row["ShowGrid1"] = presentTargets[1].showGrid;
                row["ShowGrid2"] = presentTargets[2].showGrid;
                row["ShowGrid3"] = presentTargets[3].showGrid;
                // Per-target aoEnabledBase.
                row["aoEnabledBase0"] = presentTargets[0].aoEnabledBase;
                row["aoEnabledBase1"] = presentTargets[1].aoEnabledBase;
                row["aoEnabledBase2"] = presentTargets[2].aoEnabledBase;
                row["aoEnabledBase3"] = presentTargets[3].aoEnabledBase;

                // Instant help menu state.
                row["ShowInstantHelp"] = ((AnimationDesignForm)(mainForm)).mnuShowInstantHelp.Checked;


                // Filled from mnuStreamEngineEnabled.
                row["StreamLineEngineEnabled"] = ((AnimationDesignForm)(mainForm)).mnuStreamEngineEnabled.Checked;

                // These three values come from method calls on the main form.
                row["StreamEngineModeIndex"] = ((AnimationDesignForm)(mainForm)).GetStreamLineEngineModeIndex();
                row["StreamEngineTweakMultiSelection"] = ((AnimationDesignForm)(mainForm)).mnuTweakMultiSelection.Checked;
                row["StreamEngineTweakPointPick"] = ((AnimationDesignForm)(mainForm)).mnuTweakPointPick.Checked;
                row["SmartTipsOptionIndex"] = ((AnimationDesignForm)(mainForm)).GetSmartTipsOptionIndex();
                row["SymmetryAxisIndex"] = ((AnimationDesignForm)(mainForm)).GetShortcutSymmetryAxis();

                // Realtime selection is a menu state.
                row["RealtimeSelectionEnabled"] = ((AnimationDesignForm)(mainForm)).mnuRealtimeSelectionEnabled.Checked;
                // Read from modellingSoftSelectionControl.
                row["SurfaceSoftSelectionStyle"] = ((AnimationDesignForm)(mainForm)).modellingSoftSelectionControl.SurfaceSoftSelectionStyle;
                row["AutoRestoreLastSubobjectSelection"] = modelDesigner.AutoRestoreLastSubobjectSelection;

                // Read from modelDesigner.
                row["ThreeDCoatAppLingkEnabled"] = modelDesigner.ThreeDCoatAppLingkEnabled;

                // RadialMenuStyle is 0 when the safe-style menu item is checked and 1 otherwise;
                // no other value is written.
                row["RadialMenuStyle"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuSafeStyle.Checked ? 0: 1;
                row["RadialMenuShowHotKeys"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuShowHotKeys.Checked;

                // Radial menu enable, stay and positioning menu states.
                row["RadialMenuEnabled"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuEnabled.Checked;
                row["RadialMenuRightClickToStay"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuRightClickToStay.Checked;
                row["RadialShownInScrCenter"] = ((AnimationDesignForm)(mainForm)).mnuShowRadialMenuCenterScr.Checked;
                row["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuCenterOnCursorPosition.Checked;
                row["RadialMenuDefaultPos"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuPositioningDefault.Checked;
                row["RadialConstrainOnCursorPos"] = ((AnimationDesignForm)(mainForm)).mnuRadialMenuCenterOnCursorPosition.Checked;
                
                // clrKeysTates is filled from clrKeyStates with no conversion.
                row["clrKeysTates"] = clrKeyStates;
                row["clrLastExecutedCommand"] = clrLastExecutedCommand;

                // HUDColor is packed with ToArgb.
                row["HUDColor"] = HUDColor.ToArgb();
                row["ShowLastExecutedCommand"] = ShowLastExecutedCommand;

                // HUD layout and display menu states.
                row["HUDHorizontalStyle"] = ((AnimationDesignForm)(mainForm)).mnuHUDHorizontalStyle.Checked;

                row["ShowHUD"] = ((AnimationDesignForm)(mainForm)).mnuShowHUD.Checked;
                row["ShowSceneInfo"] = ((AnimationDesignForm)(mainForm)).mnuShowSceneInfo.Checked;
                row["mnuShowActivatedToolCueInfo"] = ((AnimationDesignForm)(mainForm)).mnuShowActivatedToolCueInfo.Checked;
                row["ShowManipulationData"] = ((AnimationDesignForm)(mainForm)).mnuShowManipulationData.Checked;
                row["ShowObjectScale"] = ((AnimationDesignForm)(mainForm)).mnuShowObjectScale.Checked;
                row["ShowViewSize"] = ((AnimationDesignForm)(mainForm)).mnuShowViewSize.Checked;
                row["ShowManipulatorState"] = ((AnimationDesignForm)(mainForm)).mnuShowManipulatorState.Checked;
                row["ShowSteppingState"] = ((AnimationDesignForm)(mainForm)).mnuShowSteppingState.Checked;
                row["ShowSnappingState"] = ((AnimationDesignForm)(mainForm)).mnuShowSnappingState.Checked;
                row["ShowGridSize"] = ((AnimationDesignForm)(mainForm)).mnuDisplayGridSize.Checked;

                // Filled from mnuTransformValueDisplayEnabled and
                // mnuTransformValueDisplayFloatingPos.
                row["transformationValueDisplayEnabled"] = ((AnimationDesignForm)(mainForm)).mnuTransformValueDisplayEnabled.Checked;
                row["transformationValueDisplayAtCursorPt"] = ((AnimationDesignForm)(mainForm)).mnuTransformValueDisplayFloatingPos.Checked;
                // Copied from clrTransformationValueDisplay as it is.
                row["transformationValueDisplayColor"] = clrTransformationValueDisplay;
                row["ManipulatorGoesWithSelectionInManualMode"] = ((AnimationDesignForm)(mainForm)).mnuManipulatorGoesWithSelectionInManualMode.Checked;
                // Edge coloring flags from modelDesigner.
                row["ShowCreaseEdgeColor"] = modelDesigner.ShowCreaseEdgeColor;
                row["ShowUVSeamEdgeColor"] = modelDesigner.ShowUVSeamEdgeColor;
                row["ShowSubdEdges"] = modelDesigner.ShowSubdEdges;
                row["ShowCreaseEdgeColorOnUnsubdOrganicMesh"] = modelDesigner.ShowCreaseEdgeColorOnUnsubdOrganicMesh;
                row["ShowOpenEdgeColor"] = modelDesigner.ShowOpenEdgeColor;
                row["ShowHardEdgeColor"] = modelDesigner.ShowHardEdgeColor;
                row["ShowHardEdgeColor2"] = modelDesigner.ShowHardEdgeColor2;
                row["ShowHardEdgeColorOnUnSelected"] = modelDesigner.ShowHardEdgeColorOnUnSelected;
                
                // Object mode edge, guide line, image plane and pivot flags from modelDesigner.
                row["HideEdgesInObjectMode"] = modelDesigner.HideEdgesInObjectMode;
                
                row["RenderEdgesWithSpecifiedColorInObjectMode"] = modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode;
                
                row["ShowGuidLines"] = modelDesigner.ShowGuidLines;
                
                row["RenderImagePlaneWithSpecialOptions"] = modelDesigner.RenderImagePlaneWithSpecialOptions;
                
                row["ShowObjectPivotInObjectMeshMode"] = modelDesigner.ShowObjectPivotInObjectMeshMode;
                
                row["ShowObjectPivotInSubobjectMode"] = modelDesigner.ShowObjectPivotInSubobjectMode;
                

                // Highlight colors packed with ToArgb.
                row["modelHighlightColor"] = AbstractGraphicWindow.modelHighlightColor.ToArgb();

                row["modelHighlightColor2"] = AbstractGraphicWindow.modelHighlightColor2.ToArgb();

                // Grid colors copied without conversion.
                row["GridColor1"] = AbstractGraphicWindow.GridColor1;

                row["GridColor2"] = AbstractGraphicWindow.GridColor2;

                row["GridColor3"] = AbstractGraphicWindow.GridColor3;
                // A window field.
                row["ViewGridAlpha"] = ViewGridAlpha;

                row["FloorColor1"] = AbstractGraphicWindow.FloorColor1;

                row["FloorColor2"] = AbstractGraphicWindow.FloorColor2;

                row["FloorColor3"] = AbstractGraphicWindow.FloorColor3;
                // Floor statics hold the floor and workplane alphas.
                row["FloorGridAlpha"] = Floor.FloorGridAlpha;

                row["WorkplaneColor1"] = AbstractGraphicWindow.WorkplaneColor1;

                row["WorkplaneColor2"] = AbstractGraphicWindow.WorkplaneColor2;

                row["WorkplaneColor3"] = AbstractGraphicWindow.WorkplaneColor3;
                row["WorkplaneGridAlpha"] = Floor.WorkplaneGridAlpha;

                // Radial menu colors packed with ToArgb.
                row["RadialMenuBackColor1"] = RadialMenuUnit.RadialMenuItem.fixedBackColor.ToArgb();

                row["RadialMenuBackColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor.ToArgb();

                row["RadialMenuForeColor1"] = RadialMenuUnit.RadialMenuItem.fixedForeColor.ToArgb();

                row["RadialMenuForeColor2"] = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor.ToArgb();

                // A float opacity.
                row["RadialMenuItemOpacity"] = RadialMenuUnit.RadialMenuItem.Opacity;

                // Smart tips colors packed with ToArgb.
                row["SmartTipsBackColor1"] = SmartTipsSystem.SmartTipsBackColor1.ToArgb();

                row["SmartTipsBackColor2"] = SmartTipsSystem.SmartTipsBackColor2.ToArgb();

                row["SmartTipsTextColor"] = SmartTipsSystem.SmartTipsTextColor.ToArgb();

                row["SmartTipsBackColorHighlight"] = SmartTipsSystem.SmartTipsBackColorHighlight.ToArgb();

                row["SmartTipsTextColorHighlight"] = SmartTipsSystem.SmartTipsTextColorHighlight.ToArgb();

                // Gizmo colors packed with ToArgb.
                row["XColor"] = BaseGismo.XColor.ToArgb();

                row["YColor"] = BaseGismo.YColor.ToArgb();

                row["ZColor"] = BaseGismo.ZColor.ToArgb();

                row["PivotColor"] = BaseGismo.PivotColor.ToArgb();

                row["HighlightColor"] = BaseGismo.HighlightColor.ToArgb();

                row["RotationOuterCircleColor"] = BaseGismo.RotationOuterCircleColor.ToArgb();

                row["RotationSphereColor"] = BaseGismo.RotationSphereColor.ToArgb();

                row["RotationAreaColor"] = BaseGismo.RotationAreaColor.ToArgb();
                // Alpha values copied without conversion.
                row["HighlightColorAlpha"] = BaseGismo.HighlightColorAlpha;

                row["RotationSphereColorAlpha"] = BaseGismo.RotationSphereColorAlpha;

                row["RotationAreaColorAlpha"] = BaseGismo.RotationAreaColorAlpha;
                // AbstractGraphicWindow statics.
                row["MultiThreadingDisabled"] = AbstractGraphicWindow.MultiThreadingDisabled;


                // Orthographic rotation lock and stylus flags.
                row["DirectionalOrthgraphicViewRotationLocked"] = AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked;
                row["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"] = AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                row["UseStylusPressure"] = AbstractGraphicWindow.UseStylusPressure;

                // Window color fields packed with ToArgb.
                row["modelVertexColor"] = modelVertexColor.ToArgb();
                
                row["modelSelectionColor"] = modelSelectionColor.ToArgb();
                
                row["modelSoftColor"] = modelSoftColor.ToArgb();
                
                row["modelSoftColor2"] = modelSoftColor2.ToArgb();
                
                row["modelBackFaceColor"] = modelBackFaceColor.ToArgb();
                
                // The EdgeNormal and UV seam colors are copied without conversion.
                row["EdgeNormalColor1"] = ModelDesigner.EdgeNormalColor1;

                row["EdgeNormalColor2"] = ModelDesigner.EdgeNormalColor2;
                row["EdgeNormalColorInactive"] = ModelDesigner.EdgeNormalColorInactive;
                
                row["EdgeNormalColor1Instance"] = ModelDesigner.EdgeNormalColor1Instance;

                row["EdgeNormalColor2Instance"] = ModelDesigner.EdgeNormalColor2Instance;

                row["EdgeNormalColorInactiveInstance"] = ModelDesigner.EdgeNormalColorInactiveInstance;

                row["EdgeUVSeamColor"] = ModelDesigner.EdgeUVSeamColor;

                // These edge colors are packed with ToArgb.
                row["CreaseEdgeThickColor"] = ModelDesigner.CreaseEdgeThickColor.ToArgb();
                
                row["CreaseEdgeThinColor"] = ModelDesigner.CreaseEdgeThinColor.ToArgb();
                
                row["OpenEdgeColor"] = ModelDesigner.OpenEdgeColor.ToArgb();
                
                row["HardEdgeColor"] = ModelDesigner.HardEdgeColor.ToArgb();
                
                // HardEdgeColor2 is filled from HardenSoftenFlaggedEdgeColor.
                row["HardEdgeColor2"] = ModelDesigner.HardenSoftenFlaggedEdgeColor.ToArgb();
                row["CreationEdgeColor"] = ModelDesigner.CreationEdgeColor.ToArgb();
               
                // Copied without conversion.
                row["GuidLineColor"] = ModelDesigner.GuidLineColor;
                
                // Curve colors copied without conversion.
                row["CurveLineColor"] = Curve.CurveLineColor;
                row["CurveLineHighLightColor"] = Curve.CurveLineHighLightColor;
                
                row["CurvePointColorActive"] = Curve.CurvePointColorActive;
                row["CurvePointColorInactive"] = Curve.CurvePointColorInactive;
                row["CurvePointColorSelected"] = Curve.CurvePointColorSelected;
                
                row["CurveTangentColorY"] = Curve.CurveTangentColorY;
                row["CurveTangentColorXZ"] = Curve.CurveTangentColorXZ;

                 // PresentTarget statics.
                 row["NearPlaneScale"] = PresentTarget.NearPlaneScale;

                 row["FarPlaneScale"] = PresentTarget.FarPlaneScale;




                 // For each target, the clipping flag and its near and far positions.
                 row["usingUserClippingPlanes0"] = presentTargets[0].usingUserClippingPlanes;

                  row["userNearViewPlanePos0"] = presentTargets[0].userNearViewPlanePos;
                  row["userFarViewPlanePos0"] = presentTargets[0].userFarViewPlanePos;

                  row["usingUserClippingPlanes1"] = presentTargets[1].usingUserClippingPlanes;
                  row["userNearViewPlanePos1"] = presentTargets[1].userNearViewPlanePos;
                  row["userFarViewPlanePos1"] = presentTargets[1].userFarViewPlanePos;

                  row["usingUserClippingPlanes2"] = presentTargets[2].usingUserClippingPlanes;

                  row["userNearViewPlanePos2"] = presentTargets[2].userNearViewPlanePos;
                  row["userFarViewPlanePos2"] = presentTargets[2].userFarViewPlanePos;

                  row["usingUserClippingPlanes3"] = presentTargets[3].usingUserClippingPlanes;

                  row["userNearViewPlanePos3"] = presentTargets[3].userNearViewPlanePos;
                   row["userFarViewPlanePos3"] = presentTargets[3].userFarViewPlanePos;

                 // Automatic far-plane flags per target.
                 row["computeAutoFarClipPlaneBaseOnSceneObjects0"] = presentTargets[0].computeAutoFarClipPlaneBaseOnSceneObjects;

                  row["computeAutoFarClipPlaneBaseOnSceneObjects1"] = presentTargets[1].computeAutoFarClipPlaneBaseOnSceneObjects;

                  row["computeAutoFarClipPlaneBaseOnSceneObjects2"] = presentTargets[2].computeAutoFarClipPlaneBaseOnSceneObjects;

                  row["computeAutoFarClipPlaneBaseOnSceneObjects3"] = presentTargets[3].computeAutoFarClipPlaneBaseOnSceneObjects;
                // Filled from vertexSizeSet.
                row["vertexSize"] = vertexSizeSet;

                // Edge width fields.
                row["edgeWidthSelectedMesh"] = edgeWidthSelectedMesh;

                row["edgeWidthUnselectedMesh"] = edgeWidthUnselectedMesh;
                row["edgeWidthOneMinEdgeNumber"] = edgeWidthOneMinEdgeNumber;
                row["highlightEdgeWidth"] = highlightEdgeWidth;

                // Snapshot, cube map and mask sizes.
                row["FileSnapShotSize"] = FileSnapShotSize;
                row["CubeMapResolution"] = Character.CubeMapResolution;
                row["DrawMeshMaskSize"] = DrawMeshMaskSize;


                // Curve statics; the spline sizes come from the Set-suffixed members.
                row["CurveSelectionWidth"] = Curve.CurveSelectionWidth;
                row["CurveUnselectionWidth"] = Curve.CurveUnselectionWidth;
                row["SplineVertexSize"] = Curve.SplineVertexSizeSet;
                row["SplineTangentSize"] = Curve.SplineTangentSizeSet;

                // Orthographic grid window fields.
                row["orthgraphicGridInterval"] = orthgraphicGridInterval;
                row["orthgraphicGridNumIntervals"] = orthgraphicGridNumIntervals;
                row["OrthgraphicGridMinScrnInterval"] = OrthgraphicGridMinScrnInterval;
                row["OrthgraphicGridIntervalAutoShrinkDisabled"] = OrthgraphicGridIntervalAutoShrinkDisabled;
                // Floor statics.
                row["floorGridInterval"] = Floor.FloorGridInterval;
                row["NumIntervalsPerMajorStride"] = Floor.NumIntervalsPerMajorStride;
                row["NumMajorStride"] = Floor.NumMajorStride;
                row["GridIntervalWorkplane"] = Floor.GridIntervalWorkplane;
                row["NumIntervalsPerMajorStrideWorkplane"] = Floor.NumIntervalsPerMajorStrideWorkplane;
                row["NumMajorStrideWorkplane"] = Floor.NumMajorStrideWorkplane;
                // BaseGismo statics; the two size columns come from the Set-suffixed members.
                row["RotationGizmoScale"] = BaseGismo.RotationGizmoScale;
                row["ManipulatorSize"] = BaseGismo.ManipulatorSizeSet;
                row["ManipulatorSizeDefault"] = BaseGismo.ManipulatorSizeDefaultSet;
                row["PivotManipulatorSize"] = BaseGismo.PivotManipulatorSize;


                // Pivot and highlight menu states.
                row["mnuPivotTransformVisibleInSelectionMode"] = ((AnimationDesignForm)(mainForm)).mnuPivotTransformVisibleInSelectionMode.Checked;
                row["mnuPivotTransformHiddenAllTime"] = ((AnimationDesignForm)(mainForm)).mnuPivotTransformHiddenAllTime.Checked;
                row["mnuObjectHighlightEnabled"] = ((AnimationDesignForm)(mainForm)).mnuObjectHighlightEnabled.Checked;
                row["mnuSubobjectHighlightEnabled"] = ((AnimationDesignForm)(mainForm)).mnuSubobjectHighlightEnabled.Checked;

                // Uses HeadLightOn; the direction choice below tests headLightOn.
                row["HeadLightOn"] = HeadLightOn;

                // Bottom bar stepping properties.
                row["SteppingEnabledOnCtrlDown"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.SteppingEnabledOnCtrlDown;
                row["UsingGridIntervalForStepping"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.UsingGridIntervalForStepping;
                row["MoveStepValueSet"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.MoveStepValueSet;
                // Stored in the string column AngleSnapValueSet.
                row["AngleSnapValueSet"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.AngleSnapValueSet;
                row["ScaleStepValueSet"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.ScaleStepValueSet;
                row["ScaleStepValueSetMaya"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.ScaleStepValueSetMaya;

                // Snapping enable from the bottom bar; snap targets from menu items.
                row["SnappingEnabled"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.SnappingEnabled;
                row["SnapToVertex"] = ((AnimationDesignForm)(mainForm)).mnuSnappingVertex.Checked;
                row["SnapToEdgeMidPoint"] = ((AnimationDesignForm)(mainForm)).mnuSnappingEdgeMidPoint.Checked;
                row["SnapToEdge"] = ((AnimationDesignForm)(mainForm)).mnuSnappingEdge.Checked;
                row["SnapToFace"] = ((AnimationDesignForm)(mainForm)).mnuSnappingFace.Checked;
                row["SnapToPolyCenter"] = ((AnimationDesignForm)(mainForm)).mnuSnappingPolygonCenter.Checked;
                row["SnapToSpline"] = ((AnimationDesignForm)(mainForm)).mnuSnappingSpline.Checked;
                row["SnapToPlane"] = ((AnimationDesignForm)(mainForm)).mnuSnappingPlane.Checked;
                row["SnapToGridPoint"] = ((AnimationDesignForm)(mainForm)).mnuSnappingGridPoint.Checked;
                row["SnapToGridLine"] = ((AnimationDesignForm)(mainForm)).mnuSnappingGridLine.Checked;
                row["SnapToObject"] = ((AnimationDesignForm)(mainForm)).mnuSnappingObject.Checked;
                row["SnapToMesh"] = ((AnimationDesignForm)(mainForm)).mnuSnappingMesh.Checked;
                


                // Background colors packed with ToArgb.
                row["sceneWindowBackColor1"] = sceneWindowBackColor1.ToArgb();

                row["sceneWindowBackColor2"] = sceneWindowBackColor2.ToArgb();

                // VolumeScale as a float.
                row["VolumeScale"] = VolumeScale;

                // Ambient color packed with ToArgb.
                row["GlobalAmbientColor"] = (GlobalAmbientColor).ToArgb();

                // lights is indexed 0 to 2 directly, so it must hold at least three entries. The
                // enabled flags come from each light's Enabledk, and the colors are packed with
                // ToArgb.
                row["FirstLightEnabled"] = lights[0].Enabledk;
                row["FirstLightColor"] = (lights[0].Diffuse).ToArgb();
                row["FirstLightColorAmbient"] = (lights[0].Ambient).ToArgb();
                row["FirstLightColorSpecular"] = (lights[0].Specular).ToArgb();
                row["SecondLightEnabled"] = lights[1].Enabledk;
                row["SecondLightColor"] = (lights[1].Diffuse).ToArgb();
                row["SecondLightColorAmbient"] = (lights[1].Ambient).ToArgb();
                row["SecondLightColorSpecular"] = (lights[1].Specular).ToArgb();
                row["ThirdLightEnabled"] = lights[2].Enabledk;
                row["ThirdLightColor"] = (lights[2].Diffuse).ToArgb();
                row["ThirdLightColorAmbient"] = (lights[2].Ambient).ToArgb();
                row["ThirdLightColorSpecular"] = (lights[2].Specular).ToArgb();

                // The first light's direction is stored from firstLightDirSave instead of
                // lights[0].Direction whenever headLightOn is true or lightcamera is set. Only
                // when both are off does the live direction of light 0 go into the file.
                if (headLightOn || lightcamera != null)
                {
                    row["FirstLightDirX"] = firstLightDirSave.X;
                    row["FirstLightDirY"] = firstLightDirSave.Y;
                    row["FirstLightDirZ"] = firstLightDirSave.Z;
                }
                else
                {
                    // The live direction of light 0, used only without head light or light camera.
                    row["FirstLightDirX"] = lights[0].Direction.X;
                    row["FirstLightDirY"] = lights[0].Direction.Y;
                    row["FirstLightDirZ"] = lights[0].Direction.Z;
                }
                // The second and third lights always store their live direction.
                row["SecondLightDirX"] = lights[1].Direction.X;
                row["SecondLightDirY"] = lights[1].Direction.Y;
                row["SecondLightDirZ"] = lights[1].Direction.Z;
                row["ThirdLightDirX"] = lights[2].Direction.X;
                row["ThirdLightDirY"] = lights[2].Direction.Y;
                row["ThirdLightDirZ"] = lights[2].Direction.Z;


                // NumPresentTargets records the actual count, which can exceed four. Only indexes
                // 0–3 have per-viewport columns, so targets beyond the fourth add nothing else to
                // the row.
                row["NumPresentTargets"] = presentTargets.Count;

                // Written as the constant 3, matching the three lights stored above rather than a
                // count read from lights.
                row["NumLights"] = 3;


                 // Walks every target, but attachment data is stored only for the first four. The
                 // switch has cases 0 to 3 and no default, so any higher index writes nothing.
                 for (int i = 0; i < presentTargets.Count;i++ )
                 {
                     PresentTarget  pTarget = presentTargets[i];
                     // A target without lightsViewportAttachingInfo writes nothing, so its nine
                     // columns stay DBNull and are absent from that row's XML.
                     if (pTarget.lightsViewportAttachingInfo != null)
                     {
                         // Each case writes refDir0, refDir1 and refDir2 of the current target
                         // into the nine columns whose viewport digit is the case number. The
                         // names use lowercase y and z exactly as declared.
                         switch (i)
                         {
                             case 0:
                                 // For viewport 0, refDir0 goes to the 00 columns, refDir1 to 01
                                 // and refDir2 to 02.
                                 row["LightViewportAttachDirX00"] = pTarget.lightsViewportAttachingInfo.refDir0.X;
                                 row["LightViewportAttachDiry00"] = pTarget.lightsViewportAttachingInfo.refDir0.Y;
                                 row["LightViewportAttachDirz00"] = pTarget.lightsViewportAttachingInfo.refDir0.Z;
                                 row["LightViewportAttachDirX01"] = pTarget.lightsViewportAttachingInfo.refDir1.X;
                                 row["LightViewportAttachDiry01"] = pTarget.lightsViewportAttachingInfo.refDir1.Y;
                                 row["LightViewportAttachDirz01"] = pTarget.lightsViewportAttachingInfo.refDir1.Z;
                                 row["LightViewportAttachDirX02"] = pTarget.lightsViewportAttachingInfo.refDir2.X;
                                 row["LightViewportAttachDiry02"] = pTarget.lightsViewportAttachingInfo.refDir2.Y;
                                 row["LightViewportAttachDirz02"] = pTarget.lightsViewportAttachingInfo.refDir2.Z;

                                 break;
                             // Viewport digit 1; for example, refDir2.Z of presentTargets[1] goes
                             // to LightViewportAttachDirz12.
                             case 1:
                                 row["LightViewportAttachDirX10"] = pTarget.lightsViewportAttachingInfo.refDir0.X;
                                 row["LightViewportAttachDiry10"] = pTarget.lightsViewportAttachingInfo.refDir0.Y;
                                 row["LightViewportAttachDirz10"] = pTarget.lightsViewportAttachingInfo.refDir0.Z;
                                 row["LightViewportAttachDirX11"] = pTarget.lightsViewportAttachingInfo.refDir1.X;
                                 row["LightViewportAttachDiry11"] = pTarget.lightsViewportAttachingInfo.refDir1.Y;
                                 row["LightViewportAttachDirz11"] = pTarget.lightsViewportAttachingInfo.refDir1.Z;
                                 row["LightViewportAttachDirX12"] = pTarget.lightsViewportAttachingInfo.refDir2.X;
                                 row["LightViewportAttachDiry12"] = pTarget.lightsViewportAttachingInfo.refDir2.Y;
                                 row["LightViewportAttachDirz12"] = pTarget.lightsViewportAttachingInfo.refDir2.Z;
                                 break;
                             // Viewport digit 2.
                             case 2:
                                 row["LightViewportAttachDirX20"] = pTarget.lightsViewportAttachingInfo.refDir0.X;
                                 row["LightViewportAttachDiry20"] = pTarget.lightsViewportAttachingInfo.refDir0.Y;
                                 row["LightViewportAttachDirz20"] = pTarget.lightsViewportAttachingInfo.refDir0.Z;
                                 row["LightViewportAttachDirX21"] = pTarget.lightsViewportAttachingInfo.refDir1.X;
                                 row["LightViewportAttachDiry21"] = pTarget.lightsViewportAttachingInfo.refDir1.Y;
                                 row["LightViewportAttachDirz21"] = pTarget.lightsViewportAttachingInfo.refDir1.Z;
                                 row["LightViewportAttachDirX22"] = pTarget.lightsViewportAttachingInfo.refDir2.X;
                                 row["LightViewportAttachDiry22"] = pTarget.lightsViewportAttachingInfo.refDir2.Y;
                                 row["LightViewportAttachDirz22"] = pTarget.lightsViewportAttachingInfo.refDir2.Z;

                                 break;
                             // Viewport digit 3, the last index with columns.
                             case 3:
                                 row["LightViewportAttachDirX30"] = pTarget.lightsViewportAttachingInfo.refDir0.X;
                                 row["LightViewportAttachDiry30"] = pTarget.lightsViewportAttachingInfo.refDir0.Y;
                                 row["LightViewportAttachDirz30"] = pTarget.lightsViewportAttachingInfo.refDir0.Z;
                                 row["LightViewportAttachDirX31"] = pTarget.lightsViewportAttachingInfo.refDir1.X;
                                 row["LightViewportAttachDiry31"] = pTarget.lightsViewportAttachingInfo.refDir1.Y;
                                 row["LightViewportAttachDirz31"] = pTarget.lightsViewportAttachingInfo.refDir1.Z;
                                 row["LightViewportAttachDirX32"] = pTarget.lightsViewportAttachingInfo.refDir2.X;
                                 row["LightViewportAttachDiry32"] = pTarget.lightsViewportAttachingInfo.refDir2.Y;
                                 row["LightViewportAttachDirz32"] = pTarget.lightsViewportAttachingInfo.refDir2.Z;
                                 break;
                         }
                      }
                 }

                // Floor settings from the floor instance field.
                row["FloorVisible"] = floor.Visible;

                // Texture ids, alpha flag and value, normal-map flag and tile count.
                row["FloorTxCharacterID"] = floor.textureCharacterID;
                row["FloorTxMeshID"] = floor.textureMeshID;
                row["FloorTxHasAlpha"] = floor.textureHasAlpha;
                row["FloorAlpha"] = floor.alphaValue;
                row["FloorNormallMaping"] = floor.isNormalMap;
                row["FloorTile"] = floor.tile;

                // UV wrapping colors packed with ToArgb.
                row["UVWrapingLineColorStatic"] = BaseCharacterHolder.UVWrapingLineColorStatic.ToArgb();
                row["UVWrapingSeamColorStatic"] = BaseCharacterHolder.UVWrapingSeamColorStatic.ToArgb();
                row["UVWrapingPolyColorStatic"] = BaseCharacterHolder.UVWrapingPolyColorStatic.ToArgb();
                // Opacity and show-poly values copied without conversion.
                row["UVWrapingPolyColorOpacityStatic"] = BaseCharacterHolder.UVWrapingPolyColorOpacityStatic;
                row["UVWrapingShowPolyColor"] = BaseCharacterHolder.UVWrapingShowPolyColor;
                row["UVWrapingBgColorStatic"] = BaseCharacterHolder.UVWrapingBgColorStatic.ToArgb();
                row["UVWrapingSelectionColorStatic"] = BaseCharacterHolder.UVWrapingSelectionColorStatic.ToArgb();
                row["UVWrapingSoftSelectionColorStatic"] = BaseCharacterHolder.UVWrapingSoftSelectionColorStatic.ToArgb();
                row["UVWrapingUnselectionColorStatic"] = BaseCharacterHolder.UVWrapingUnselectionColorStatic.ToArgb();
                row["UVWrapingGridColorStatic"] = BaseCharacterHolder.UVWrapingGridColorStatic.ToArgb();
                row["UVWrapingPeltControlColorStatic"] = BaseCharacterHolder.UVWrapingPeltControlColorStatic.ToArgb();
                row["UVWrapingPeltEdgeTensionColorStatic"] = BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic.ToArgb();
                row["UVWrapingPeltEdgeTensionShrunkColorStatic"] = BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic.ToArgb();

                //Rocket3 Begin
                row["InterestPointViewTumbling"] = false;
                // This column and InterestPointViewTumbling just above always receive false.
                row["AlwaysUseCameraFocusPointForRotation"] = false;
                //Rocekt3 End

                row["ViewRotatePivotStyleWithSelection"] = (int)viewRotationPivotOptionWithSelection;
                // The pivot option enums are stored as ints.
                row["ViewRotatePivotStyleNoSelection"] = (int)viewRotationPivotOptionNoSelection;
                // Copied from AbstractGraphicWindow.numCores.
                row["NumCores"] = AbstractGraphicWindow.numCores;


                // Filled from undoLevels.
                row["MaxNumUndos"] = undoLevels;

                // The designMode enum cast to int.
                row["DesignModeIndex"] = (int)designMode;


                // A null current device name is stored as an empty string.
                row["SoundRecordingDeviceName"] = WaveDeviceAndFormatSepupForm.currentDeviceName != null ? WaveDeviceAndFormatSepupForm.currentDeviceName : string.Empty;
                // The format index is stored as an int.
                row["SoundRecordingWaveFormat"] = WaveDeviceAndFormatSepupForm.currentFormatIndex;

                // SquareVertexSelection statics.
                row["SquareMarqueeDefaultBehaviour"] = SquareVertexSelection.DefaultBehaviour;
                row["SquareMarqueeLeftToRightWindow"] = SquareVertexSelection.LeftToRightWindow;
                row["SquareMarqueeRightToLeftWindow"] = SquareVertexSelection.RightToLeftWindow;

                // Delete option statics.
                row["RemoveIsolatedVerticesOnPolygonDelete"] = RemovePolygonOptions.RemoveIsolatedVerticesStatic;
                row["RemoveIsolatedVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveIsolatedVerticesStatic;
                row["RemoveClosedSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveClosedSingleLineVerticesStatic;
                row["RemoveOpenSingleLineVerticesOnEdgeDelete"] = RemoveEdgeOptions.RemoveOpenSingleLineVerticesStatic;

                // Array index i goes to the column ending in i; this array needs at least six
                // entries.
                row["CycleManipulatorOrientationStyleFilterFlags0"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0];
                row["CycleManipulatorOrientationStyleFilterFlags1"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1];
                row["CycleManipulatorOrientationStyleFilterFlags2"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2];
                row["CycleManipulatorOrientationStyleFilterFlags3"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3];
                row["CycleManipulatorOrientationStyleFilterFlags4"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4];
                row["CycleManipulatorOrientationStyleFilterFlags5"] = modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5];

                // Needs at least six entries.
                row["CycleManipulatorPositionStyleFilterFlags0"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[0];
                row["CycleManipulatorPositionStyleFilterFlags1"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[1];
                row["CycleManipulatorPositionStyleFilterFlags2"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[2];
                row["CycleManipulatorPositionStyleFilterFlags3"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[3];
                row["CycleManipulatorPositionStyleFilterFlags4"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[4];
                row["CycleManipulatorPositionStyleFilterFlags5"] = modelDesigner.CycleManipulatorPositionStyleFilterFlags[5];

                // Needs at least four entries.
                row["CycleObjectIndividualShadingFilterFlags0"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[0];
                row["CycleObjectIndividualShadingFilterFlags1"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[1];
                row["CycleObjectIndividualShadingFilterFlags2"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[2];
                row["CycleObjectIndividualShadingFilterFlags3"] = modelDesigner.CycleObjectIndividualShadingFilterFlags[3];

                // Needs at least six entries.
                row["CycleObjectModeFilterFlags0"] = modelDesigner.CycleObjectModeFilterFlags[0];
                row["CycleObjectModeFilterFlags1"] = modelDesigner.CycleObjectModeFilterFlags[1];
                row["CycleObjectModeFilterFlags2"] = modelDesigner.CycleObjectModeFilterFlags[2];
                row["CycleObjectModeFilterFlags3"] = modelDesigner.CycleObjectModeFilterFlags[3];
                row["CycleObjectModeFilterFlags4"] = modelDesigner.CycleObjectModeFilterFlags[4];
                row["CycleObjectModeFilterFlags5"] = modelDesigner.CycleObjectModeFilterFlags[5];

                // Needs at least three entries.
                row["CycleShadingFilterFlags0"] = modelDesigner.CycleShadingFilterFlags[0];
                row["CycleShadingFilterFlags1"] = modelDesigner.CycleShadingFilterFlags[1];
                row["CycleShadingFilterFlags2"] = modelDesigner.CycleShadingFilterFlags[2];


                // A static string on AnimationDesignForm.
                row["HiddenDockPanelIDs"] = AnimationDesignForm.strCaptionHiddenDockPanelIDs;

                // This flag is always stored, and it also decides whether the font columns below
                // are filled.
                row["DockPanelCaptionFontUsingGUIScale"] = ((AnimationDesignForm)(mainForm)).DockPanelCaptionFontUsingGUIScale;
                // When the GUI scale is used for the caption font, no font name, style or size is
                // stored.
                if (!((AnimationDesignForm)(mainForm)).DockPanelCaptionFontUsingGUIScale)
                {
                    // DockPanelFont_Cust is read once into a local.
                    Font captionFont = ((AnimationDesignForm)(mainForm)).DockPanelFont_Cust;

                    // A null custom font leaves all three font columns DBNull.
                    if (captionFont != null)
                    {
                        // The family name of the custom font is taken first.
                        string strCaptionFontName = captionFont.FontFamily.Name;
                        // A blank or whitespace-only family name is replaced with
                        // My3DUtil.defaultFontFamilyName, so a stored name is never empty.
                        if (string.IsNullOrWhiteSpace(strCaptionFontName))
                        {
                            strCaptionFontName = My3DUtil.defaultFontFamilyName;
                        }
                        // The font name is written only on this path.
                        row["DockPanelCaptionFontFamilyName"] = strCaptionFontName;
                        // The FontStyle flags are stored as their combined int value; for example,
                        // Bold plus Italic becomes 3.
                        row["DockPanelCaptionFontStyle"] = (int)captionFont.Style;
                        // Never stores a size below My3DUtil.defaultFontSize. With a default of 9,
                        // a caption font of 8.25 is saved as 9, while one of 12 is saved as 12.
                        row["DockPanelCaptionFontSize"] = Math.Max(My3DUtil.defaultFontSize, captionFont.Size);
                    }
                }


                // The color is stored only when the AutoHideButtonColor object exists; its color
                // member is packed with ToArgb.
                if (((AnimationDesignForm)(mainForm)).AutoHideButtonColor != null)
                {
                    row["AutoHideButtonColor"] = ((AnimationDesignForm)(mainForm)).AutoHideButtonColor.color.ToArgb();
                }

                
                 // Viewport gadget and button menu states.
                 row["mnuShowViewportCornerGadgets"] = ((AnimationDesignForm)(mainForm)).mnuShowViewportCornerGadgets.Checked;
                 row["mnuShowViewportButtons"] = ((AnimationDesignForm)(mainForm)).mnuShowViewportButtons.Checked;
                 row["mnuShowViewportHotToolButtons"] = ((AnimationDesignForm)(mainForm)).mnuShowViewportHotToolButtons.Checked;
                 row["mnuShowViewportCameraInfo"] = ((AnimationDesignForm)(mainForm)).mnuShowViewportCameraInfo.Checked;
                 // Corner gadget positions from viewCornerGadgetManager.
                 row["ViewCornerGadget1Position"] = viewCornerGadgetManager.ViewCornerGadget1Position;
                 row["ViewCornerGadget2Position"] = viewCornerGadgetManager.ViewCornerGadget2Position;
                 row["ViewCornerGadget3Position"] = viewCornerGadgetManager.ViewCornerGadget3Position;
                 row["ViewCornerGadget4Position"] = viewCornerGadgetManager.ViewCornerGadget4Position;
                 // Navigation type enums cast to int.
                 row["LMBViewNavigateType"] = (int)viewCornerGadgetManager.LMBViewNavigateType;
                 row["MMBViewNavigateType"] = (int)viewCornerGadgetManager.MMBViewNavigateType;
                 row["RMBViewNavigateType"] = (int)viewCornerGadgetManager.RMBViewNavigateType;

                 // Filled from FontScaleSet.
                 row["RadialMenuFontScale"] = RadialMenuUnit.RadialMenuItem.FontScaleSet;


                  // Filled from ScaleFontSet2.
                  row["SmartTipsSystemFontScale"] = SmartTipsSystem.ScaleFontSet2;

                  // A window field and a My3DUtil static.
                  row["ViewPortFontScale"] = viewPortFontScaleSet;
                  row["viewPortBtnScale"] = My3DUtil.viewPortBtnScaleSet;

                // My3DUtil scale statics.
                row["OverallScale"] = My3DUtil.OverallScale;
                row["TextFontScale"] = My3DUtil.TextFontScale;
                row["ToolbarScale"] = My3DUtil.ToolbarScale;
                row["menuItemScaleSet"] = My3DUtil.menuItemScaleSet;
                row["treeViewItemScaleSet"] = My3DUtil.treeViewItemScaleSet;
                row["tooltipScaleSet"] = My3DUtil.tooltipScaleSet;
                row["HiddenDockPanelCaptionScale"] = My3DUtil.HiddenDockPanelCaptionScale;

                // Radial menu font settings.
                row["RadialMenuFontFamilyName"] = RadialMenuUnit.RadialMenuItem.FontFamilyName;
                // FontStyle is cast to int to match the column.
                row["RadialMenuFontStyle"] = (int)RadialMenuUnit.RadialMenuItem.FontStyle;
                row["RadialMenuFontSize"] = RadialMenuUnit.RadialMenuItem.FontSize;
                row["RadialMenuItemGap"] = RadialMenuUnit.RadialMenuItem.ItemGap;

                // Filled from RadialMenuScaleSet and SmartTipsScaleSet2.
                row["RadialMenuScale"] = RadialMenuUnit.RadialMenuScaleSet;
                row["SmartTipsScale"] = SmartTipsSystem.SmartTipsScaleSet2;
                // Filled from AutoPopDelay of the static toolTipController.
                row["TooltipElapseTime"] = AnimationDesignForm.toolTipController.AutoPopDelay;
                // The static location of ExtrusionPreviewForm, split into X and Y.
                row["ExtrusionPreviewFormX"] = ExtrusionPreviewForm.location.X;
                 row["ExtrusionPreviewFormY"] = ExtrusionPreviewForm.location.Y;
                 // A window field.
                 row["viewSpinCircleVisible"] = viewSpinCircleVisible;
                // This and mnuHideSplineOnPreview read the menu item through
                // modelDesigner.mainForm rather than through the cast of this window's mainForm.
                row["HideManipulatorOnViewportNavigating"] = modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating.Checked;
               

                
                row["mnuHideSplineOnPreview"] = modelDesigner.mainForm.mnuHideSplineOnPreview.Checked;


                // AbstractGraphicWindow and BaseGismo statics.
                row["zoomAtCursor"] = AbstractGraphicWindow.zoomAtCursor;
                row["MoveGizmoToScreenCenterIsOffSight"] = BaseGismo.MoveGizmoToScreenCenterIsOffSight;

                // An AbstractGraphicWindow static.
                row["ToolTipEnabled"] = AbstractGraphicWindow.ToolTipEnabled;

                // A window field.
                row["LoadDefaultSettingsOnStart"] = LoadDefaultSettingsOnStart;

                // A UserToolWindowControl static and a window field.
                row["UserToolWindowCustomizeEnabled"] = UserToolWindowControl.UserToolWindowCustomizeEnabled;
                row["WindowDockingDisabled"] = WindowDockingDisabled;

                // A window field.
                row["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;

                // Window fields.
                row["ViewportVewTypeLablesVisible"] = ViewportVewTypeLablesVisible;
                row["ActiveToolNameViewportDisplayEnabled"] = ActiveToolNameViewportDisplayEnabled;
                row["ActiveToolNameViewportDisplayNearPivot"] = ActiveToolNameViewportDisplayNearPivot;
                row["DropStreamLineToolByKeyWillActivateLastStreamLineTool"] = DropStreamLineToolByKeyWillActivateLastStreamLineTool;

                // An AbstractGraphicWindow static.
                row["ShowHUDInbiggestViewport"] = AbstractGraphicWindow.ShowHUDInbiggestViewport;

                // Window fields.
                row["OrthographicViewportGradientBackColorEnabled"] = OrthographicViewportGradientBackColorEnabled;
                row["TemporarySnappingHotKeyStickyEnabled"] = TemporarySnappingHotKeyStickyEnabled;
               
                // Mixed window fields and AbstractGraphicWindow statics.
                row["UseKeylessContextualSelectionOperator"] = UseKeylessContextualSelectionOperator;
                row["ActivateViewportOnMouseEnter"] = AbstractGraphicWindow.ActivateViewportOnMouseEnter;
                row["LMBRMBPanView"] = AbstractGraphicWindow.LMBRMBPanView;
                row["KeyNMBPanView"] = AbstractGraphicWindow.KeyNMBPanView;
                // A PolygonDetachOptions static.
                row["PolygonDetachOptionUseSimpleOption"] = PolygonDetachOptions.PolygonDetachOptionUseSimpleOption;
                // Window fields.
                row["RenderBGImageInFront"] = RenderBGImageInFront;
                row["RenderGridBehindObjects"] = RenderGridBehindObjects;
                row["RenderUnselectedObjectInTransparent"] = RenderUnselectedObjectInTransparent;
                row["UnselectedObjectInTransparentDisabledOnViewNavigating"] = UnselectedObjectInTransparentDisabledOnViewNavigating;
                // A ModelUtil int.
                row["UnselectedObjectAlpha"] = ModelUtil.UnselectedObjectAlpha;

                // When no viewport radial menu unit is set, null is assigned instead of an id.
                row["viewportRadialMenuUnitID"] = RadialMenuUnit.ViewportRadialMenuUnit != null ? RadialMenuUnit.ViewportRadialMenuUnit.idName : null;
                // Filled from ViewPortStreamLineToolIDToSave.
                row["ViewPortStreamLineToolID"] = ModelDesigner.StreamLineTool.ViewPortStreamLineToolIDToSave;

                // Filled from IsTopMenuVisible.
                row["TopMenuVisible"] = ((AnimationDesignForm)(mainForm)).IsTopMenuVisible;
                // The cbxSymmetry check box on the bottom bar.
                row["SymmetryEnabled"] = ((AnimationDesignForm)(mainForm)).modellingControlBottomBar.cbxSymmetry.Checked;

                // A ViewPortBackgroundImage static.
                row["BGImgTransparency"] = ViewPortBackgroundImage.BGImgTransparency;

                // Character statics.
                row["RetopoOffset"] = Character.RetopoOffset;
                row["RetopoOffsetEnabled"] = Character.RetopoOffsetEnabled;
                row["UseCameraDirectionForRetopoOffset"] = Character.UseCameraDirectionForRetopoOffset;
                row["HierarchyTransformEnabled"] = Character.HierarchyTransformEnabled;

                // StreamLineBasicTool statics.
                row["OnNoActionMouseUpReversed"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed;
                row["OnNoActionMouseUpReversedHotKey"] = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey;

                // Main-form menu states.
                row["ViewportStreamLineToolEnabled"] = ((AnimationDesignForm)(mainForm)).mnuViewportStreamLineToolEnabled.Checked;
                row["ViewportRadialMenuEnabled"] = ((AnimationDesignForm)(mainForm)).mnuViewportRadialMenuEnabled.Checked;
                row["mnuShowHierarchyLine"] = ((AnimationDesignForm)(mainForm)).mnuShowHierarchyLine.Checked;
                row["mnuHideHierarchyLineOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideHierarchyLineOnViewportNavigating.Checked;
                // Filled from mnuUndoRecordAddingDisabledOnCompositeToolExecuting; the row key
                // keeps Compoite.
                row["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"] = ((AnimationDesignForm)(mainForm)).mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked;
                row["mnuHardEdgeStylePolygon"] = ((AnimationDesignForm)(mainForm)).mnuHardEdgeStylePolygon.Checked;
                
                // Preview and navigation menu states.
                row["mnuSharpEdgeStyleRenderingDisabledOnPreview"] = ((AnimationDesignForm)(mainForm)).mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked;
                row["mnuShowMeshOnPreview"] = ((AnimationDesignForm)(mainForm)).mnuShowMeshOnPreview.Checked;
                row["mnuHideHUDOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideHUDOnViewportNavigating.Checked;
                row["mnuHideViewTypeLabelsOnViewportNavigating"] = ((AnimationDesignForm)(mainForm)).mnuHideViewTypeLabelsOnViewportNavigating.Checked;
                row["mnuModelingBackFaceInGray"] = ((AnimationDesignForm)(mainForm)).mnuModelingBackFaceInGray.Checked;
                // Filled from Character.drawInstanceInInstanceMaterial, not from a menu.
                row["mnuRenderInstancesInInstanceMaterial"] = Character.drawInstanceInInstanceMaterial;

                // The enabled flag comes from the modelDesigner instance.
                row["KeyStrokeDisplayEnabled"] = modelDesigner.KeyStrokeDisplayEnabled;
                // ModelDesigner statics.
                row["KeyStrokeColorAlpha"] = ModelDesigner.KeyStrokeColorAlpha;
                row["KeyStrokeIconScale"] = ModelDesigner.KeyStrokeIconScale;
                row["KeyStrokeColorAlpha_UI"] = ModelDesigner.KeyStrokeColorAlpha_UI;
                row["KeyStrokeIconScale_UI"] = ModelDesigner.KeyStrokeIconScale_UI;
                // Read from modelDesigner.
                row["Show2DPanZoomFrameEnabled"] = modelDesigner.Show2DPanZoomFrameEnabled;

                // Read through modelDesigner.mainForm.
                row["MaterialLibraryWindowHorizontalStyle"] = modelDesigner.mainForm.materialLibraryControl2.horizontalStyle;
                row["SimpleMaterialWindowHorizontalStyle"] = modelDesigner.mainForm.simpleMaterialControl.horizontalStyle;
                // The selected group index of materialLibraryControl2.
                row["MaterialLibrarySelectedGroup"] = modelDesigner.mainForm.materialLibraryControl2.SelectedGroupIndex;
                // Material edit form positions come from the two static form records on
                // SkinMaterialEditForm, each split into X and Y.
                row["MaterialEditFormLocationX"] = SkinMaterialEditForm.formRecord.location.X;
                row["MaterialEditFormLocationY"] = SkinMaterialEditForm.formRecord.location.Y;
                row["MaterialEditFormLocationX2"] = SkinMaterialEditForm.formRecord2.location.X;
                row["MaterialEditFormLocationY2"] = SkinMaterialEditForm.formRecord2.location.Y;

                // matCapControl layout and scroll bar flags.
                row["MatCapWindowHorizontalStyle"] = modelDesigner.mainForm.matCapControl.horizontalStyle;
                row["MatCapWindowSrollBarVisible"] = modelDesigner.mainForm.matCapControl.ScrollBarVisible;
                // A window field.
                row["EnvMapFrozen"] = EnvMapFrozen;
                // Read from the transform manager's manipulation input control.
                row["IsManipulationInputSimpleLayout"] = modelDesigner.transformManager.manipulationInputControl.isSimpleLayout;


                 // Creates SnapShotForm.customSettings when it is null, so the location, size and
                 // file-name reads below always have an object. As a side effect, a save leaves a
                 // default settings object on SnapShotForm.
                 if (SnapShotForm.customSettings == null)
                 {
                     SnapShotForm.customSettings = new SnapShotForm.CustomSettings();
                 }

                // Filled from isFullEdgeOptionUI.
                row["Snapshot_isFullOptionUI"] = SnapShotForm.isFullEdgeOptionUI;
                row["Snapshot_keepSceneObjectsOnly"] = SnapShotForm.keepSceneObjectsOnly;
                row["Snapshot_transparentBackground"] = SnapShotForm.transparentBackground;
                row["Snapshot_showBackgroundImg"] = SnapShotForm.showBackgroundImg;
                row["Snapshot_showEdges"] = SnapShotForm.showEdges;
                // AbstractGraphicWindow statics.
                row["Snapshot_edgeWidth"] = AbstractGraphicWindow.renderingScrSnapShot_edgeWidth;
                row["Snapshot_openFolderAfterSaveToFile"] = SnapShotForm.openFolderAfterSaveToFile;
                row["Snapshot_renderingScrSnapShot_wireFrameOnly"] = AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly;
                row["Snapshot_renderingScrSnapShot_showHiddenWireFrame"] = AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame;

                // SnapShotForm.ImageSize.
                row["Snapshot_ImageSize"] = SnapShotForm.ImageSize;
                // Safe to read because customSettings was created above if needed.
                row["Snapshot_PosX"] = SnapShotForm.customSettings.location.X;
                row["Snapshot_PosY"] = SnapShotForm.customSettings.location.Y;
                row["Snapshot_SizeW"] = SnapShotForm.customSettings.size.Width;
                row["Snapshot_SizeH"] = SnapShotForm.customSettings.size.Height;
                // Null previous file names are stored as empty strings.
                row["Snapshot_FileNameUsedPrev"] = SnapShotForm.customSettings.FileNameUsedPrev != null? SnapShotForm.customSettings.FileNameUsedPrev : string.Empty;
                row["Snapshot_FileNameUsedPrevFull"] = SnapShotForm.customSettings.FileNameUsedPrevFull != null ? SnapShotForm.customSettings.FileNameUsedPrevFull : string.Empty;

                // SnapShotForm statics.
                row["Snapshot_isFullAOOptionUI"] = SnapShotForm.isFullAOOptionUI;
                row["Snapshot_isFullNormalMapOptionUI"] = SnapShotForm.isFullNormalMapOptionUI;
                row["Snapshot_isHelpInfoVisible"] = SnapShotForm.isHelpInfoVisible;
                row["Snapshot_AOEnabled"] = SnapShotForm.AOEnabled;
                row["Snapshot_ShowRawAO"] = SnapShotForm.ShowRawAO;
                row["Snapshot_ShowNormalMap"] = SnapShotForm.ShowNormalMap;
                row["Snapshot_ShowNormalMapWorld"] = SnapShotForm.ShowNormalMapWorld;

                // SnapShotForm statics of the same names.
                row["Snapshot_xi"] = SnapShotForm.xi;
                row["Snapshot_yi"] = SnapShotForm.yi;
                row["Snapshot_zi"] = SnapShotForm.zi;
                row["Snapshot_g_sample_rad"] = SnapShotForm.g_sample_rad;
                row["Snapshot_g_intensity"] = SnapShotForm.g_intensity;
                row["Snapshot_g_scale"] = SnapShotForm.g_scale;
                row["Snapshot_g_bias"] = SnapShotForm.g_bias;
                // saveToSize is stored as an int.
                row["Snapshot_saveToSize"] = SnapShotForm.saveToSize;

                // SnapShotForm statics.
                row["Snapshot_eightBit"] = SnapShotForm.eightBit;
                row["Snapshot_normalEdges"] = SnapShotForm.normalEdges;
                row["Snapshot_showHardEdges"] = SnapShotForm.showHardEdges;

                // SnapShotForm statics.
                row["Snapshot_isFullShadowOptionUI"] = SnapShotForm.isFullShadowOptionUI;

                // Shadow flags and strengths.
                row["Snapshot_ShadowEnabled"] = SnapShotForm.ShadowEnabled;
                row["Snapshot_ShowShadowMap"] = SnapShotForm.ShowShadowMap;
                row["Snapshot_ShadowAcceptorOnly"] = SnapShotForm.ShadowAcceptorOnly;
                row["Snapshot_ShadowStrength1"] = SnapShotForm.ShadowStrength1;
                row["Snapshot_ShadowStrength2"] = SnapShotForm.ShadowStrength2;
                row["Snapshot_ShadowStrength3"] = SnapShotForm.ShadowStrength3;

                // A window field.
                row["FogEnabled"] = FogEnabled;
                // The fog color is packed with ToArgb; the other fog values are floats.
                row["FogColor"] = Character.FogColor.ToArgb();
                row["FogPow"] = Character.FogPow;
                row["FogStart"] = Character.FogStart;
                row["FogEnd"] = Character.FogEnd;
                row["FogIntensity"] = Character.FogIntensity;
                // A window field.
                row["AntiAliasEnabled"] = AntiAliasEnabled;

                // After the preference row is complete, the same DataSet goes to these helpers.
                // They run before WriteXml, so anything they add is written too, and an exception
                // from any of them skips the write.
                SaveHotBoxSettings(dataSet);
                SaveLayoutCamSettings(dataSet); //used for camera as well as a layout

                // modelDesigner receives the same DataSet.
                modelDesigner.RetrieveModelingSettings(dataSet);

                // Runs last before the write.
                MyColorDialog.SaveCustomColors(dataSet);
                // WriteSchema puts an inline XSD in front of the data, so the column types
                // declared above travel with the file. Writing to a path creates the file or
                // replaces an existing one.
                dataSet.WriteXml(fileName, System.Data.XmlWriteMode.WriteSchema);
            }
            catch (Exception err)
            {
                // Every failure calls OnSettingSavingError.
                OnSettingSavingError();
                // The exception text is shown in a message box only when DebugingStatic is true.
                if (DebugingStatic) //Rocket
                {
                    MessageBox.Show(err.ToString());
                }

            }
        }

        
    }
}
