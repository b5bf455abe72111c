/*
 * Builds a single-row table of window, viewport and modelling preferences and writes it, with its
 * schema, to an XML file. The values come from the main form, the four present targets, the model
 * designer and several class-level values. SaveSpecialPreferenceSettings is the entry point. It
 * returns at once unless IsRocket3D is set, then takes the file name, and inside one try block
 * defines every column, fills one row from live state and calls WriteXml as its last step. Any
 * exception on the way, such as a failed cast, a short array or an unknown column name, skips the
 * write and goes to OnSettingSavingError instead. The table name, column names and column types
 * defined here are what the saved XML carries, so renaming or retyping a column changes the file's
 * contents.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using LanlaNor;
using System.Drawing.Imaging;
using SlimDX;
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
    {
       
        #region SpecialPreferenceSettings

        /// <summary>
        /// Writes preferences only in the IsRocket3D case. Failures after the file name is obtained
        /// are handled inside, through OnSettingSavingError and an optional message box, and never
        /// reach the caller.
        /// </summary>
        private void SaveSpecialPreferenceSettings()
        {
            // When IsRocket3D is false nothing below runs, so no file is produced and
            // OnSettingSavingError is not called either.
            if ( !IsRocket3D )
            {
                return;
            }
            // The name is obtained before the try block, so an exception thrown by
            // GetSpecialPreferenceFileName is not caught here and reaches the caller, unlike every
            // failure after this point.
            string filename = GetSpecialPreferenceFileName();
        
            // Everything from here to WriteXml is one unit: the first exception abandons the
            // remaining steps, and the file is never written by this call.
            try
            {
                // This runs before any value is read, so whatever it changes is already in place
                // when the row below is filled. It is skipped when not in full screen.
                if ( isInFullScreenMode )
                {
                    ResumeAutoHideDocingPanelsOnFullScreenExit();
                }

                // WriteXml with schema is called on the data set, which holds just the one table
                // added below.
                DataSet dataSet = new DataSet();
                // In DataSet XML each row is written as an element named after its table, so this
                // name shapes the file's structure.
                DataTable dataTable = new DataTable( "SpecialPreferenceTable" );
             
                // IsRocket3DSave changes only the table name; columns and values are the same
                // either way. Example: with IsRocket3DSave true, the row is written under
                // SpecialPreferenceTable_Rocket instead of SpecialPreferenceTable.
                if ( IsRocket3DSave )
                {
                    dataTable.TableName = "SpecialPreferenceTable_Rocket";
                }

                // Each name used by the row indexer further down must match one of the columns
                // defined here. An unknown name makes the indexer throw, which lands in the catch
                // and skips the write.
                dataSet.Tables.Add( dataTable );
                // Column types decide how each assigned value is converted and, through the
                // written schema, how it is typed in the file. A value that cannot be converted to
                // its column type throws and likewise skips the write.
                dataTable.Columns.Add( new DataColumn( "SelectedViewport", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "FullScreen", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ViewPortLayoutStyle", typeof( Int32 ) ) );
                // Per-layout viewport slots: four for the four-way layout, three for each
                // three-way layout, two for each two-way layout and one for the single layout.
                // These match the array indices read from the form below.
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_Four0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_Four1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_Four2", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_Four3", typeof( Int32 ) ) );
                // The three-way layouts come in four variants (Top, Bottom, Left, Right), each
                // with slots 0 to 2.
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeTop0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeTop1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeTop2", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeBottom0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeBottom1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeBottom2", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeLeft0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeLeft1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeLeft2", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeRight0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeRight1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_ThreeRight2", typeof( Int32 ) ) );
                // Two-way layouts have two slots each, and the single layout below has one.
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_TwoHorizontal0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_TwoHorizontal1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_TwoVertical0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_TwoVertical1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortLayout_One0", typeof( Int32 ) ) );
                // Width and height split ratios, one pair per layout, stored as Single.
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_Four", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_Four", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_ThreeTop", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_ThreeTop", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_ThreeBottom", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_ThreeBottom", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_ThreeLeft", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_ThreeLeft", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_ThreeRight", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_ThreeRight", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_TwoHorizontal", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_TwoHorizontal", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_TwoVertical", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_TwoVertical", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortWRatio_One", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "viewPortHRatio_One", typeof( Single ) ) );
                // MultyViewPort, ViewPortWRatio and ViewPortHRatio are separate from the
                // per-layout ratio pairs above.
                dataTable.Columns.Add( new DataColumn( "MultyViewPort", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ViewPortWRatio", typeof( Single ) ) );
                dataTable.Columns.Add( new DataColumn( "ViewPortHRatio", typeof( Single ) ) );
                // Stored as text; when filling the row, a null source path is replaced with an
                // empty string.
                dataTable.Columns.Add( new DataColumn( "LastAccessedDirectory", typeof( String ) ) );
                dataTable.Columns.Add( new DataColumn( "LastAccessedUserSettingDirectory", typeof( String ) ) );
                // WindowState is stored as an integer flag, not as the FormWindowState value
                // itself; the mapping is done where the row is filled.
                dataTable.Columns.Add( new DataColumn( "WindowState", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "WindowWidth", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "WindowHeight", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "WindowLocationX", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "WindowLocationY", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "WidthModifier", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "HeightModifier", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "ToolInstantHelpSystemHeight", typeof( Int32 ) ) );
                // From here, several groups hold one column per present target, with suffixes 0 to
                // 3, so values for four targets are always written.
                dataTable.Columns.Add( new DataColumn( "viewType0", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewType1", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewType2", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "viewType3", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "orthographicView0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "orthographicView1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "orthographicView2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "orthographicView3", typeof( Boolean ) ) );
                // GridVisible columns are paired with the ShowGrid columns further down; both
                // groups are filled from the same source.
                dataTable.Columns.Add( new DataColumn( "GridVisible0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "GridVisible1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "GridVisible2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "GridVisible3", typeof( Boolean ) ) );
                // isUVView is saved per target like the other per-target flags.
                dataTable.Columns.Add( new DataColumn( "isUVView0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "isUVView1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "isUVView2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "isUVView3", typeof( Boolean ) ) );
                // Screen positions of floating helpers and tool panels, split into separate X and
                // Y integer columns.
                dataTable.Columns.Add( new DataColumn( "smartTipsSystemX", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "smartTipsSystemY", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "toolInstantHelpSystemX", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "toolInstantHelpSystemY", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "VisualToolFloatControlLoactionX", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "VisualToolFloatControlLoactionY", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "StreamLineToolOptionControlX", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "StreamLineToolOptionControlY", typeof( Int32 ) ) );
                dataTable.Columns.Add( new DataColumn( "ToolSearchWindowHeight", typeof( Int32 ) ) );
               
                // Per-target display toggles, again four columns each with suffixes 0 to 3.
                dataTable.Columns.Add( new DataColumn( "ShowMesh0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMesh1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMesh2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMesh3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMeshUnselected0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMeshUnselected1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMeshUnselected2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowMeshUnselected3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowEdges0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowEdges1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowEdges2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowEdges3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowVertices0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowVertices1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowVertices2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowVertices3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowPolygons0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowPolygons1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowPolygons2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowPolygons3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowBoundingBox0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowBoundingBox1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowBoundingBox2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowBoundingBox3", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowGrid0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowGrid1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowGrid2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ShowGrid3", typeof( Boolean ) ) );
                // aoEnabledBase is saved per target, four columns.
                dataTable.Columns.Add( new DataColumn( "aoEnabledBase0", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "aoEnabledBase1", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "aoEnabledBase2", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "aoEnabledBase3", typeof( Boolean ) ) );
                // Dock panel IDs are stored as strings, exactly as the form holds them, without
                // parsing.
                dataTable.Columns.Add( new DataColumn( "HiddenDockPanelIDs", typeof( String ) ) );
                dataTable.Columns.Add( new DataColumn( "VisibleDockPanelIDs", typeof( String ) ) );
                // Positions of two dialog forms. The material edit form has two location pairs,
                // X/Y and X2/Y2.
                dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormX", typeof( Int32 ) ) );
                dataTable.Columns.Add(new DataColumn("ExtrusionPreviewFormY", typeof( Int32 ) ) );
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationX2", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("MaterialEditFormLocationY2", typeof(Int32)));

                // Boolean modelling options, one column each. Their values come from menu check
                // states, bottom-bar controls, the model designer and this window's own members.
                dataTable.Columns.Add( new DataColumn( "SteppingEnabledOnCtrlDown", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnappingEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToVertex", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToEdgeMidPoint", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToEdge", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToFace", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToPolyCenter", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToSpline", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToPlane", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToGridPoint", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToGridLine", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToObject", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SnapToMesh", typeof( Boolean ) ) );
                // SurfaceSoftSelectionStyle is typed Boolean here, so whatever it is filled from
                // must convert to Boolean.
                dataTable.Columns.Add( new DataColumn( "SurfaceSoftSelectionStyle", typeof( Boolean ) ) );
                // Names such as ThreeDCoatAppLingkEnabled and
                // MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime are the literal column
                // names in the file and must match the indexer strings below character for
                // character.
                dataTable.Columns.Add( new DataColumn( "ThreeDCoatAppLingkEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SymmetryEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "AutoWeldEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "EdgeColorSwitched", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "WorkPlaneVisible", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ApplyDefaultTexture", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "RetopoModeEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "SetOrganicFlagOnNewPrimitive", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "KeepTrianglesInHoleCapping", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "EdgeChamferOption1Enabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "EdgeChamferOption2Enabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ManipulatorVisibleToggleDisabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "UpdateMirrorInstancesInRealTime", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "OccludedSelectionEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ObjectPoseOffsetEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "OccludedSelectionEnabled_Object", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "ProportionalSubobjectSlide", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "RealtimeSelectionEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "HierarchyTransformEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "HeadLightOn", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "UserToolWindowCustomizeEnabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "WindowDockingDisabled", typeof( Boolean ) ) );
                dataTable.Columns.Add( new DataColumn( "MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime", typeof( Boolean ) ) );

                // Exactly one row is created; all preferences live in this single row.
                DataRow dataRow = dataTable.NewRow();
                // The row is added before it is filled, so each assignment below writes into a row
                // that already belongs to the table. If an assignment throws, the partly filled
                // row is dropped along with the data set because WriteXml is never reached.
                dataTable.Rows.Add( dataRow );
                // SelectedPresentTargetIndex is stored as a plain integer.
                dataRow[ "SelectedViewport" ] = SelectedPresentTargetIndex;
                dataRow[ "FullScreen" ] = isInFullScreenMode;
                // Each read through mainForm casts it to AnimationDesignForm. If mainForm is of
                // another type, this first cast throws InvalidCastException, the catch runs and no
                // file is written.
                dataRow[ "ViewPortLayoutStyle" ] = ( (AnimationDesignForm)mainForm ).viewPortLayoutIndex;
                // These reads assume viewPortLayout_Four has at least four entries, each Three
                // array at least three, each Two array at least two and viewPortLayout_One at
                // least one. A shorter array throws IndexOutOfRangeException and the whole save
                // fails.
                dataRow[ "viewPortLayout_Four0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_Four[ 0 ];
                dataRow[ "viewPortLayout_Four1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_Four[ 1 ];
                dataRow[ "viewPortLayout_Four2" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_Four[ 2 ];
                dataRow[ "viewPortLayout_Four3" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_Four[ 3 ];
                dataRow[ "viewPortLayout_ThreeTop0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeTop[ 0 ];
                dataRow[ "viewPortLayout_ThreeTop1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeTop[ 1 ];
                dataRow[ "viewPortLayout_ThreeTop2" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeTop[ 2 ];
                dataRow[ "viewPortLayout_ThreeBottom0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeBottom[ 0 ];
                dataRow[ "viewPortLayout_ThreeBottom1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeBottom[ 1 ];
                dataRow[ "viewPortLayout_ThreeBottom2" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeBottom[ 2 ];
                dataRow[ "viewPortLayout_ThreeLeft0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeLeft[ 0 ];
                dataRow[ "viewPortLayout_ThreeLeft1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeLeft[ 1 ];
                dataRow[ "viewPortLayout_ThreeLeft2" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeLeft[ 2 ];
                dataRow[ "viewPortLayout_ThreeRight0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeRight[ 0 ];
                dataRow[ "viewPortLayout_ThreeRight1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeRight[ 1 ];
                dataRow[ "viewPortLayout_ThreeRight2" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_ThreeRight[ 2 ];
                dataRow[ "viewPortLayout_TwoHorizontal0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_TwoHorizontal[ 0 ];
                dataRow[ "viewPortLayout_TwoHorizontal1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_TwoHorizontal[ 1 ];
                dataRow[ "viewPortLayout_TwoVertical0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_TwoVertical[ 0 ];
                dataRow[ "viewPortLayout_TwoVertical1" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_TwoVertical[ 1 ];
                dataRow[ "viewPortLayout_One0" ] = ( (AnimationDesignForm)mainForm ).viewPortLayout_One[ 0 ];
                // Ratios are copied into Single columns; a value that cannot be converted to
                // Single throws on assignment.
                dataRow[ "viewPortWRatio_Four" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_Four;
                dataRow[ "viewPortHRatio_Four" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_Four;
                dataRow[ "viewPortWRatio_ThreeTop" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_ThreeTop;
                dataRow[ "viewPortHRatio_ThreeTop" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_ThreeTop;
                dataRow[ "viewPortWRatio_ThreeBottom" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_ThreeBottom;
                dataRow[ "viewPortHRatio_ThreeBottom" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_ThreeBottom;
                dataRow[ "viewPortWRatio_ThreeLeft" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_ThreeLeft;
                dataRow[ "viewPortHRatio_ThreeLeft" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_ThreeLeft;
                dataRow[ "viewPortWRatio_ThreeRight" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_ThreeRight;
                dataRow[ "viewPortHRatio_ThreeRight" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_ThreeRight;
                dataRow[ "viewPortWRatio_TwoHorizontal" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_TwoHorizontal;
                dataRow[ "viewPortHRatio_TwoHorizontal" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_TwoHorizontal;
                dataRow[ "viewPortWRatio_TwoVertical" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_TwoVertical;
                dataRow[ "viewPortHRatio_TwoVertical" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_TwoVertical;
                dataRow[ "viewPortWRatio_One" ] = ( (AnimationDesignForm)mainForm ).viewPortWRatio_One;
                dataRow[ "viewPortHRatio_One" ] = ( (AnimationDesignForm)mainForm ).viewPortHRatio_One;
                // MultyViewPort takes this window's isInMultyWindowDisplay, not a field of the
                // form.
                dataRow[ "MultyViewPort" ] = isInMultyWindowDisplay;
                dataRow[ "ViewPortWRatio" ] = ( (AnimationDesignForm)mainForm ).ViewPortWRatio;
                dataRow[ "ViewPortHRatio" ] = ( (AnimationDesignForm)mainForm ).ViewPortHRatio;
                // A null path is replaced by an empty string, so the column always receives a
                // string. The same substitution is applied to the user setting directory on the
                // next line.
                dataRow[ "LastAccessedDirectory" ] = currentDirectory != null ? currentDirectory : String.Empty;
                dataRow[ "LastAccessedUserSettingDirectory" ] = currentUserSettingDirectory != null ? currentUserSettingDirectory : string.Empty;
                // Only Maximized maps to 0; Normal and Minimized both map to 1. Example: a
                // minimized window is saved as 1, the same as a normal one, so this column alone
                // cannot tell the two apart.
                dataRow[ "WindowState" ] = mainForm.WindowState == FormWindowState.Maximized ? 0 : 1;
                // Size and location are read as they stand at save time, whatever the window
                // state. For a maximized or minimized window they describe that state, not the
                // normal bounds.
                dataRow[ "WindowWidth" ] = mainForm.Width;
                dataRow[ "WindowHeight" ] = mainForm.Height;
                dataRow[ "WindowLocationX" ] = mainForm.Location.X;
                dataRow[ "WindowLocationY" ] = mainForm.Location.Y;
                // widthModifier and heightModifier are copied unchanged from the form.
                dataRow[ "WidthModifier" ] = ( (AnimationDesignForm)mainForm ).widthModifier;
                dataRow[ "HeightModifier" ] = ( (AnimationDesignForm)mainForm ).heightModifier;
                // The height comes from menuHeightStatic on ToolInstantHelpSystem, while the X and
                // Y positions below come from the toolInstantHelpSystem field.
                dataRow[ "ToolInstantHelpSystemHeight" ] = ToolInstantHelpSystem.menuHeightStatic;
                // The cast stores viewType's numeric value, and presentTargets must have at least
                // four entries or index 3 throws. If the numbering behind viewType changes,
                // numbers saved earlier will stand for different view types.
                dataRow[ "viewType0" ] = (int)presentTargets[ 0 ].viewType;
                dataRow[ "viewType1" ] = (int)presentTargets[ 1 ].viewType;
                dataRow[ "viewType2" ] = (int)presentTargets[ 2 ].viewType;
                dataRow[ "viewType3" ] = (int)presentTargets[ 3 ].viewType;
                // orthographicView is saved per target as a Boolean.
                dataRow[ "orthographicView0" ] = presentTargets[ 0 ].orthographicView;
                dataRow[ "orthographicView1" ] = presentTargets[ 1 ].orthographicView;
                dataRow[ "orthographicView2" ] = presentTargets[ 2 ].orthographicView;
                dataRow[ "orthographicView3" ] = presentTargets[ 3 ].orthographicView;
                // GridVisible here and ShowGrid further down are both filled from showGrid, so for
                // every target the two columns hold the same value.
                dataRow[ "GridVisible0" ] = presentTargets[ 0 ].showGrid;
                dataRow[ "GridVisible1" ] = presentTargets[ 1 ].showGrid;
                dataRow[ "GridVisible2" ] = presentTargets[ 2 ].showGrid;
                dataRow[ "GridVisible3" ] = presentTargets[ 3 ].showGrid;
                // isUVView is copied per target in the same 0 to 3 order as the columns.
                dataRow[ "isUVView0" ] = presentTargets[ 0 ].isUVView;
                dataRow[ "isUVView1" ] = presentTargets[ 1 ].isUVView;
                dataRow[ "isUVView2" ] = presentTargets[ 2 ].isUVView;
                dataRow[ "isUVView3" ] = presentTargets[ 3 ].isUVView;
                // These reads dereference smartTipsSystem, toolInstantHelpSystem and
                // modelDesigner. A null in any of them throws NullReferenceException and the file
                // is not written.
                dataRow[ "smartTipsSystemX" ] = smartTipsSystem.LocationX;
                dataRow[ "smartTipsSystemY" ] = smartTipsSystem.LocationY;
                dataRow[ "toolInstantHelpSystemX" ] = toolInstantHelpSystem.LocationX;
                dataRow[ "toolInstantHelpSystemY" ] = toolInstantHelpSystem.LocationY;
                // Point values are split into X and Y so each fits an Int32 column.
                dataRow[ "VisualToolFloatControlLoactionX" ] = modelDesigner.VisualToolFloatControlLoaction.X;
                dataRow[ "VisualToolFloatControlLoactionY" ] = modelDesigner.VisualToolFloatControlLoaction.Y;
                dataRow[ "StreamLineToolOptionControlX" ] = modelDesigner.StreamLineToolOptionControlPt.X;
                dataRow[ "StreamLineToolOptionControlY" ] = modelDesigner.StreamLineToolOptionControlPt.Y;
                // The value from ToolSearchWindowHeight2 on the form's toolSearchControl is saved
                // under the column named ToolSearchWindowHeight.
                dataRow[ "ToolSearchWindowHeight" ] = ( (AnimationDesignForm)mainForm ).toolSearchControl.ToolSearchWindowHeight2;
               


                // ShowMesh columns take showMeshSelected, while the ShowMeshUnselected columns
                // take showMeshUnselected.
                dataRow[ "ShowMesh0" ] = presentTargets[ 0 ].showMeshSelected;
                dataRow[ "ShowMesh1" ] = presentTargets[ 1 ].showMeshSelected;
                dataRow[ "ShowMesh2" ] = presentTargets[ 2 ].showMeshSelected;
                dataRow[ "ShowMesh3" ] = presentTargets[ 3 ].showMeshSelected;
                dataRow[ "ShowMeshUnselected0" ] = presentTargets[ 0 ].showMeshUnselected;
                dataRow[ "ShowMeshUnselected1" ] = presentTargets[ 1 ].showMeshUnselected;
                dataRow[ "ShowMeshUnselected2" ] = presentTargets[ 2 ].showMeshUnselected;
                dataRow[ "ShowMeshUnselected3" ] = presentTargets[ 3 ].showMeshUnselected;
                // Edge and vertex visibility are copied per target, in the same index order as the
                // columns.
                dataRow[ "ShowEdges0" ] = presentTargets[ 0 ].showEdges;
                dataRow[ "ShowEdges1" ] = presentTargets[ 1 ].showEdges;
                dataRow[ "ShowEdges2" ] = presentTargets[ 2 ].showEdges;
                dataRow[ "ShowEdges3" ] = presentTargets[ 3 ].showEdges;
                dataRow[ "ShowVertices0" ] = presentTargets[ 0 ].showVertices;
                dataRow[ "ShowVertices1" ] = presentTargets[ 1 ].showVertices;
                dataRow[ "ShowVertices2" ] = presentTargets[ 2 ].showVertices;
                dataRow[ "ShowVertices3" ] = presentTargets[ 3 ].showVertices;

                // Polygon and bounding-box visibility follow the same per-target pattern.
                dataRow[ "ShowPolygons0" ] = presentTargets[ 0 ].showPolygons;
                dataRow[ "ShowPolygons1" ] = presentTargets[ 1 ].showPolygons;
                dataRow[ "ShowPolygons2" ] = presentTargets[ 2 ].showPolygons;
                dataRow[ "ShowPolygons3" ] = presentTargets[ 3 ].showPolygons;
                dataRow[ "ShowBoundingBox0" ] = presentTargets[ 0 ].showBoundingBox;
                dataRow[ "ShowBoundingBox1" ] = presentTargets[ 1 ].showBoundingBox;
                dataRow[ "ShowBoundingBox2" ] = presentTargets[ 2 ].showBoundingBox;
                dataRow[ "ShowBoundingBox3" ] = presentTargets[ 3 ].showBoundingBox;
                // Same source as the GridVisible columns above.
                dataRow[ "ShowGrid0" ] = presentTargets[ 0 ].showGrid;
                dataRow[ "ShowGrid1" ] = presentTargets[ 1 ].showGrid;
                dataRow[ "ShowGrid2" ] = presentTargets[ 2 ].showGrid;
                dataRow[ "ShowGrid3" ] = presentTargets[ 3 ].showGrid;

                // aoEnabledBase is copied per target into its own four columns.
                dataRow[ "aoEnabledBase0" ] = presentTargets[ 0 ].aoEnabledBase;
                dataRow[ "aoEnabledBase1" ] = presentTargets[ 1 ].aoEnabledBase;
                dataRow[ "aoEnabledBase2" ] = presentTargets[ 2 ].aoEnabledBase;
                dataRow[ "aoEnabledBase3" ] = presentTargets[ 3 ].aoEnabledBase;

                // The dock panel ID strings are copied from the form as they stand.
                dataRow[ "HiddenDockPanelIDs" ] = ( (AnimationDesignForm)mainForm ).strHiddenDockPanelIDs;
                dataRow[ "VisibleDockPanelIDs" ] = ( (AnimationDesignForm)mainForm ).strVisibleDockPanelIDs;
                // The extrusion preview position is read from its location record and split into X
                // and Y.
                dataRow["ExtrusionPreviewFormX"] = ExtrusionPreviewForm.location.X;
                dataRow["ExtrusionPreviewFormY"] = ExtrusionPreviewForm.location.Y;
                // The material edit form's two positions come from formRecord and formRecord2
                // respectively, each split into X and Y.
                dataRow["MaterialEditFormLocationX"] = SkinMaterialEditForm.formRecord.location.X;
                dataRow["MaterialEditFormLocationY"] = SkinMaterialEditForm.formRecord.location.Y;
                dataRow["MaterialEditFormLocationX2"] = SkinMaterialEditForm.formRecord2.location.X;
                dataRow["MaterialEditFormLocationY2"] = SkinMaterialEditForm.formRecord2.location.Y;

                // Stepping and snapping come from properties of the bottom bar, while
                // SymmetryEnabled below reads a checkbox on the same bar directly.
                dataRow[ "SteppingEnabledOnCtrlDown" ] = ( (AnimationDesignForm)mainForm ).modellingControlBottomBar.SteppingEnabledOnCtrlDown;
                dataRow[ "SnappingEnabled" ] = ( (AnimationDesignForm)mainForm ).modellingControlBottomBar.SnappingEnabled;
                // Snap targets are saved from the Checked state of their menu items, so the menus
                // decide what is written.
                dataRow[ "SnapToVertex" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingVertex.Checked;
                dataRow[ "SnapToEdgeMidPoint" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingEdgeMidPoint.Checked;
                dataRow[ "SnapToEdge" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingEdge.Checked;
                dataRow[ "SnapToFace" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingFace.Checked;
                dataRow[ "SnapToPolyCenter" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingPolygonCenter.Checked;
                dataRow[ "SnapToSpline" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingSpline.Checked;
                dataRow[ "SnapToPlane" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingPlane.Checked;
                dataRow[ "SnapToGridPoint" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingGridPoint.Checked;
                dataRow[ "SnapToGridLine" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingGridLine.Checked;
                dataRow[ "SnapToObject" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingObject.Checked;
                dataRow[ "SnapToMesh" ] = ( (AnimationDesignForm)mainForm ).mnuSnappingMesh.Checked;
                // The soft selection control's SurfaceSoftSelectionStyle goes into a Boolean
                // column, so it must yield a value that converts to Boolean or the assignment
                // throws.
                dataRow[ "SurfaceSoftSelectionStyle" ] = ( (AnimationDesignForm)mainForm ).modellingSoftSelectionControl.SurfaceSoftSelectionStyle;
                dataRow[ "ThreeDCoatAppLingkEnabled" ] = modelDesigner.ThreeDCoatAppLingkEnabled;
                // Symmetry is read from the checkbox's Checked state rather than from a property.
                dataRow[ "SymmetryEnabled" ] = ( (AnimationDesignForm)mainForm ).modellingControlBottomBar.cbxSymmetry.Checked;
                dataRow[ "AutoWeldEnabled" ] = ( (AnimationDesignForm)mainForm ).mnuAutoWeldEnabled.Checked;
                // EdgeColorSwitched is read from ModelDesigner, with a capital M, not from the
                // modelDesigner field used on the neighbouring lines.
                dataRow[ "EdgeColorSwitched" ] = ModelDesigner.EdgeColorSwitched;
                // workPlane is dereferenced here; if it is null this throws and nothing is saved.
                dataRow[ "WorkPlaneVisible" ] = workPlane.visible;
                dataRow[ "ApplyDefaultTexture" ] = modelDesigner.ApplyDefaultTexture;
                dataRow[ "RetopoModeEnabled" ] = modelDesigner.RetopoModeEnabled;
                dataRow[ "SetOrganicFlagOnNewPrimitive" ] = modelDesigner.SetOrganicFlagOnNewPrimitive;
                dataRow[ "KeepTrianglesInHoleCapping" ] = modelDesigner.KeepTrianglesInHoleCapping;
                dataRow[ "EdgeChamferOption1Enabled" ] = modelDesigner.EdgeChamferOption1Enabled;
                dataRow[ "EdgeChamferOption2Enabled" ] = modelDesigner.EdgeChamferOption2Enabled;
                dataRow[ "ManipulatorVisibleToggleDisabled" ] = modelDesigner.ManipulatorVisibleToggleDisabled;
                dataRow[ "UpdateMirrorInstancesInRealTime" ] = modelDesigner.UpdateMirrorInstancesInRealTime;
                dataRow[ "OccludedSelectionEnabled" ] = modelDesigner.OccludedSelectionEnabled;
                dataRow[ "ObjectPoseOffsetEnabled" ] = modelDesigner.ObjectPoseOffsetEnabled;
                dataRow[ "OccludedSelectionEnabled_Object" ] = modelDesigner.OccludedSelectionEnabled_Object;
                dataRow[ "ProportionalSubobjectSlide" ] = modelDesigner.ProportionalSubobjectSlide;
                // Realtime selection is taken from the menu item's Checked state.
                dataRow[ "RealtimeSelectionEnabled" ] = ( (AnimationDesignForm)mainForm ).mnuRealtimeSelectionEnabled.Checked;
                // HierarchyTransformEnabled is read from Character, not from an object of this
                // window.
                dataRow[ "HierarchyTransformEnabled" ] = Character.HierarchyTransformEnabled;
                // HeadLightOn, WindowDockingDisabled and
                // MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime are members of this
                // window itself.
                dataRow[ "HeadLightOn" ] = HeadLightOn;
                // UserToolWindowCustomizeEnabled is read from UserToolWindowControl.
                dataRow["UserToolWindowCustomizeEnabled"] = UserToolWindowControl.UserToolWindowCustomizeEnabled;
                dataRow["WindowDockingDisabled"] = WindowDockingDisabled;
                dataRow["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
                
                // XmlWriteMode.WriteSchema writes an inline XSD schema ahead of the data, so
                // column types such as Int32, Single and Boolean travel with the file and ReadXml
                // can restore typed columns. This is the only write, and it overwrites any
                // existing file with the same name.
                dataSet.WriteXml( filename, XmlWriteMode.WriteSchema );
            }
            catch ( Exception ex )
            {
                // Reached on any exception from the casts, member reads, column lookups or the
                // write itself. OnSettingSavingError is called whether or not DebugingStatic is
                // set.
                OnSettingSavingError();
                // The full exception text, including the stack trace, is shown only when
                // DebugingStatic is set; otherwise the exception goes no further than this block.
                if ( DebugingStatic )
                {
                    MessageBox.Show( ex.ToString() );
                }
            }
           
        }
        #endregion
    }
}
