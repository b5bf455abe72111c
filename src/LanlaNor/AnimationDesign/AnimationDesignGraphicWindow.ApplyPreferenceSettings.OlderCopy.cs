/*
 * Restores the editor's saved preferences from an XML settings file into this graphic window, its
 * main form and static settings on many other classes. The file is read into a DataSet using its
 * inline schema. The theme list, the recent-file and recent-search lists and one preference row
 * are then copied out table by table, and three flags decide which of these groups a given call
 * applies. Nearly every setting sits behind a test for a single column, so files with fewer
 * columns still load, but the sibling columns read under that guard must all be present. Any
 * exception stops the copy where it happened, resets lighting and reports the file through
 * OnLoadingError. OnUnitSettingChanged and the lasso-style assignment run afterwards on every
 * path.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using LanlaNor.AnimationDesign;
using LanlaNor;
using System.Management;
using Microsoft.Win32;
using SlimDX;
using DevExpress.Skins;
using System.Web.Services.Protocols;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Loads one preference file and spreads its values over this window, the main form and
        /// static members of many types. The flags pick the groups. The recent lists are read
        /// unless isAfterLoadingNormalSetting is set, and for a default-setting file only when
        /// isBeforeLoadingDefaultSetting is also set. The preference row and the hot box, camera,
        /// modeling and custom-color settings are read only when isBeforeLoadingDefaultSetting is
        /// false. For a default-setting file the selected viewport and last accessed directory are
        /// not restored. A missing file only sets a 600 by 400 start size.
        /// </summary>
        private void ApplyPreferenceSettings(string fileName, bool isDefaultSetting, bool isBeforeLoadingDefaultSetting, bool isAfterLoadingNormalSetting)
        {
            // Sets a core count derived from the machine before any file is read: half the local
            // cores, capped at 2 and never below 1. With 8 cores this gives min(2, 4) = 2. With 3
            // cores, integer division gives 3 / 2 = 1. With 1 core, the 0 is raised to 1. A
            // NumCores column in the preference row replaces this value later.
            AbstractGraphicWindow.numCores = Math.Max(1, Math.Min(2, AbstractGraphicWindow.numCoresInLocalMachine / 2));

            #region isSteppingAngleSnappingEnabled

            // Holds the IsLassoDefaultSelectionStyle column value read inside the try block. It is
            // declared outside the try so the assignment after the catch still runs. It gives
            // false when the file is missing, when the column is absent, or when loading fails
            // before that column is reached.
            bool isSteppingAngleSnappingEnabled = false; // start with default false

            #endregion isSteppingAngleSnappingEnabled

            // Everything that reads the file sits in one try block. Any of these throws and ends
            // loading at that point: a missing column read through the row indexer, a DBNull or
            // wrongly typed cell in a direct cast, an empty preference table, or malformed XML.
            // Settings assigned before the failing line stay applied, and the rest keep their
            // current values.
            try
            {
                // Scene auto scaling is switched off before anything is read. It comes back on
                // only when the file carries an AutoSetSceneScaleEnabled column holding true, so a
                // file without that column leaves it off.
                modelDesigner.AutoSetSceneScaleEnabled = false;

                // A null or malformed path makes the FileInfo constructor throw. Control then
                // lands in the catch block, which passes the name to OnLoadingError.
                FileInfo preferenceFileInfo = new FileInfo(fileName);

                // When the file is absent nothing is read and no error is reported. The else
                // branch only sets the main form's start size.
                if (preferenceFileInfo.Exists)
                {
                    modelDesigner.AutoSetSceneScaleEnabled = false;

                    DataSet customDataSet = new DataSet();
                    // The schema stored inline with the data gives each column its type. That is
                    // what lets the direct (int), (float), (bool) and (string) casts below work. A
                    // column stored with a different type throws InvalidCastException at its cast
                    // and stops loading.
                    customDataSet.ReadXml(fileName, XmlReadMode.ReadSchema);

                    // The theme list is replaced only when the file has a Themes table; with no
                    // such table, themes loaded earlier are kept. This step runs for every flag
                    // combination, before any flag is checked.
                    if (customDataSet.Tables["Themes"] != null)
                    {
                        // The list is cleared before refilling, so it mirrors the file's rows in
                        // their stored order instead of growing on each load.
                        AnimationDesignGraphicWindow.themeNames.Clear();
                        DataTable themeTable = customDataSet.Tables["Themes"];

                        for (int i = 0; i < themeTable.Rows.Count; i++)
                        {
                            DataRow themeRow = themeTable.Rows[i];
                            // Each row's Name cell must hold a string. A DBNull cell throws on the
                            // cast and aborts the whole load.
                            AnimationDesignGraphicWindow.themeNames.Add((string)themeRow["Name"]);
                        }
                    }

                    // Traced through the two conditions: isAfterLoadingNormalSetting true skips
                    // the recent lists entirely. Otherwise a normal file (isDefaultSetting false)
                    // always reads them. A default-setting file reads them only in the call where
                    // isBeforeLoadingDefaultSetting is true.
                    if (!isAfterLoadingNormalSetting)
                    {
                        if (!isDefaultSetting || isBeforeLoadingDefaultSetting)
                        {
                            #region RecentFiles

                            // The table collection returns null for a missing name. So each recent
                            // list below is left untouched, not cleared, when its table is absent.
                            DataTable recentFilesTable = customDataSet.Tables["RecentFiles"];

                            if (recentFilesTable != null)
                            {
                                // Only paths that still exist on disk go into the list, kept in
                                // row order. A file storing three entries, one of them since
                                // deleted, restores two.
                                ArrayList recentFileList = new ArrayList();

                                for (int i = 0; i < recentFilesTable.Rows.Count; i++)
                                {
                                    DataRow row = recentFilesTable.Rows[i];

                                    string fileFullPath = (string)row["FileName"];
                                    bool fileExists = false;

                                    // An unusable path string makes the FileInfo constructor
                                    // throw. The empty catch treats that entry as a missing file
                                    // instead of aborting the whole load.
                                    try
                                    {
                                        fileExists = new FileInfo(fileFullPath).Exists;
                                    }
                                    catch { }

                                    // check whether file still exists
                                    if (fileExists)
                                    {
                                        recentFileList.Add(fileFullPath);
                                    }
                                }


                                // mainForm is held as a more general type and cast here. The cast
                                // throws if the window is hosted by another form type, which sends
                                // control to the outer catch. The same cast is repeated at each
                                // use of the form below.
                                AnimationDesignForm mainFormH = (AnimationDesignForm)mainForm;
                                // The filtered list is handed to the main form, which decides how
                                // to show it; this method keeps no reference to it.
                                mainFormH.RestoreRecentFiles(recentFileList);

                            }

                            #endregion RecentFiles

                            #region RecentToolSearchStrings

                            DataTable recentToolSearchStringTable = customDataSet.Tables["RecentToolSearchStrings"];

                            if (recentToolSearchStringTable != null)
                            {
                                // Cells are added as stored objects without a cast. A DBNull cell
                                // is therefore passed on to the receiver rather than throwing
                                // here.
                                ArrayList recentToolSearchStringArray = new ArrayList();

                                for (int i = 0; i < recentToolSearchStringTable.Rows.Count; i++)
                                {
                                    DataRow recentToolSearchStringTableRow = recentToolSearchStringTable.Rows[i];
                                    recentToolSearchStringArray.Add(recentToolSearchStringTableRow["String"]);
                                }

                                // The tool search history is set through a static method, so it is
                                // shared by every tool search control rather than tied to this
                                // window.
                                ToolSearchControl.SetRecentToolSearchStrings(recentToolSearchStringArray);
                            }

                            #endregion RecentToolSearchStrings

                            #region RecentToolSearchStringsRadialMenu

                            // The radial menu customizer and the hotkey editor keep their own
                            // search histories in separate tables. They are read the same way as
                            // the tool search list above.
                            DataTable recentToolSearchStringTableRadialMenu = customDataSet.Tables["RecentToolSearchStringsRadialMenu"];

                            if (recentToolSearchStringTableRadialMenu != null)
                            {
                                ArrayList recentToolSearchStringArray = new ArrayList();

                                for (int i = 0; i < recentToolSearchStringTableRadialMenu.Rows.Count; i++)
                                {
                                    DataRow recentToolSearchStringTableRow = recentToolSearchStringTableRadialMenu.Rows[i];
                                    recentToolSearchStringArray.Add(recentToolSearchStringTableRow["String"]);
                                }

                                // Handed to a static setter on the radial menu customize form,
                                // kept apart from the tool search history.
                                RadialMenuCustomizeFormDerived.SetRecentToolSearchStrings(recentToolSearchStringArray);

                            }

                            #endregion RecentToolSearchStringsRadialMenu

                            #region RecentToolSearchStringsHotkeyEditor

                            DataTable recentToolSearchStringTableHotkeyEditor = customDataSet.Tables["RecentToolSearchStringsHotkeyEditor"];


                            if (recentToolSearchStringTableHotkeyEditor != null)
                            {
                                ArrayList recentToolSearchStringArray = new ArrayList();

                                for (int i = 0; i < recentToolSearchStringTableHotkeyEditor.Rows.Count; i++)
                                {
                                    DataRow recentToolSearchStringTableRow = recentToolSearchStringTableHotkeyEditor.Rows[i];
                                    recentToolSearchStringArray.Add(recentToolSearchStringTableRow["String"]);
                                }

                                // Handed to a static setter on the operation customize form, the
                                // third independent search history.
                                OperationCustomizeFormDerived.SetRecentToolSearchStrings(recentToolSearchStringArray);
                            }

                            #endregion RecentToolSearchStringsHotkeyEditor
                        }

                    }




                    // The preference row and the other subsystems' settings are applied only when
                    // this is not the pre-default call. A call with isBeforeLoadingDefaultSetting
                    // true therefore restores only themes and recent lists.
                    if (!isBeforeLoadingDefaultSetting)
                    {
                        #region Open Perference File

                        // The ordinary preference table is taken first. The Rocket table replaces
                        // it when IsRocket3DLoad is set or the ordinary table is absent, so with
                        // IsRocket3DLoad set the ordinary table is never used. If the Rocket table
                        // is also missing the variable becomes null and the row block is skipped,
                        // but the subsystem appliers after it still run.
                        DataTable preferenceTable = customDataSet.Tables["PreferenceTable"];

                        if (AbstractGraphicWindow.IsRocket3DLoad || preferenceTable == null)
                        {
                            preferenceTable = customDataSet.Tables["PreferenceTable_Rocket"];
                        }

                        if (preferenceTable != null)
                        {
                            // Only the first row is read; every preference is a column of that
                            // single row. An empty table throws here and ends loading.
                            DataRow preferenceRow = preferenceTable.Rows[0];

                            if(AbstractGraphicWindow.IsRocket3DLoad)
                            {
                                // With IsRocket3DLoad set, the Rocket3FVersion column must exist
                                // and hold a string, since it is read without a column check.
                                AbstractGraphicWindow.Rocket3FVersion = (string)preferenceRow["Rocket3FVersion"];
                            }

                            // Only the presence of this column matters, not its value. When the
                            // column exists, the whole color block below is skipped and all colors
                            // keep their current values.
                            bool colorSettingsMovedToDifferentFile = preferenceTable.Columns["ColorSettingsMovedToDifferentFile"] != null;

                            // The color block runs from here to the AutoHideButtonColor check.
                            // Several guard columns tested inside it are tested again further down
                            // for non-color settings, and those later tests run even when this
                            // block is skipped.
                            if (!colorSettingsMovedToDifferentFile)
                            {
                                #region ColorSchemes

                                // Each guard below tests one column and then reads that column and
                                // any siblings without further checks. A file that has a guard
                                // column must also have every sibling read under it; otherwise the
                                // row indexer throws and loading stops.
                                if (preferenceTable.Columns["FormBackColor"] != null)
                                {
                                    // Colors are stored as packed ARGB integers and unpacked with
                                    // Color.FromArgb, so the alpha comes from the stored value. A
                                    // stored -16777216 (0xFF000000) gives opaque black.
                                    GraphicForm.formColorScheme.controlBackColor = Color.FromArgb((int)preferenceRow["FormBackColor"]);
                                }

                                if (preferenceTable.Columns["FormForeColor"] != null)
                                {
                                    GraphicForm.formColorScheme.controlForeColor = Color.FromArgb((int)preferenceRow["FormForeColor"]);
                                }
                                if (preferenceTable.Columns["PrimitiveObjectColor"] != null)
                                {
                                    primitiveObjectColor = Color.FromArgb((int)preferenceRow["PrimitiveObjectColor"]);
                                }
                                // The modelHighlightColor column also guards the six grid and
                                // floor values and the four radial menu colors. All eleven values
                                // must be present together in a file that has it.
                                if (preferenceTable.Columns["modelHighlightColor"] != null)
                                {
                                    modelHighlightColor = Color.FromArgb((int)preferenceRow["modelHighlightColor"]);
                                    // Grid and floor colors are kept as raw integers, not Color
                                    // values, so they are copied without unpacking.
                                    GridColor1 = (int)preferenceRow["GridColor1"];
                                    GridColor2 = (int)preferenceRow["GridColor2"];
                                    GridColor3 = (int)preferenceRow["GridColor3"];
                                    FloorColor1 = (int)preferenceRow["FloorColor1"];
                                    FloorColor2 = (int)preferenceRow["FloorColor2"];
                                    FloorColor3 = (int)preferenceRow["FloorColor3"];

                                    // Radial menu item colors are static on the item type, so they
                                    // apply to every radial menu item at once.
                                    RadialMenuUnit.RadialMenuItem.fixedBackColor = Color.FromArgb((int)preferenceRow["RadialMenuBackColor1"]);
                                    RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor = Color.FromArgb((int)preferenceRow["RadialMenuBackColor2"]);
                                    RadialMenuUnit.RadialMenuItem.fixedForeColor = Color.FromArgb((int)preferenceRow["RadialMenuForeColor1"]);
                                    RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor = Color.FromArgb((int)preferenceRow["RadialMenuForeColor2"]);
                                }


                                #region SmartTipsSystem

                                // The five smart tips colors are read as a group under the first
                                // one's column.
                                if (preferenceTable.Columns["SmartTipsBackColor1"] != null)
                                {
                                    SmartTipsSystem.SmartTipsBackColor1 = Color.FromArgb((int)preferenceRow["SmartTipsBackColor1"]);
                                    SmartTipsSystem.SmartTipsBackColor2 = Color.FromArgb((int)preferenceRow["SmartTipsBackColor2"]);
                                    SmartTipsSystem.SmartTipsTextColor = Color.FromArgb((int)preferenceRow["SmartTipsTextColor"]);
                                    SmartTipsSystem.SmartTipsBackColorHighlight = Color.FromArgb((int)preferenceRow["SmartTipsBackColorHighlight"]);
                                    SmartTipsSystem.SmartTipsTextColorHighlight = Color.FromArgb((int)preferenceRow["SmartTipsTextColorHighlight"]);
                                }

                                #endregion SmartTipsSystem

                                #region Gizmos

                                // Gizmo colors are static members of the base gizmo type and
                                // shared by every gizmo. Three alpha settings are stored as
                                // separate integers next to the colors.
                                if (preferenceTable.Columns["XColor"] != null)
                                {
                                    BaseGismo.XColor = Color.FromArgb((int)preferenceRow["XColor"]);
                                    BaseGismo.YColor = Color.FromArgb((int)preferenceRow["YColor"]);
                                    BaseGismo.ZColor = Color.FromArgb((int)preferenceRow["ZColor"]);
                                    BaseGismo.PivotColor = Color.FromArgb((int)preferenceRow["PivotColor"]);
                                    BaseGismo.HighlightColor = Color.FromArgb((int)preferenceRow["HighlightColor"]);

                                    BaseGismo.RotationOuterCircleColor = Color.FromArgb((int)preferenceRow["RotationOuterCircleColor"]);
                                    BaseGismo.RotationSphereColor = Color.FromArgb((int)preferenceRow["RotationSphereColor"]);
                                    BaseGismo.RotationAreaColor = Color.FromArgb((int)preferenceRow["RotationAreaColor"]);

                                    // These alpha values are stored as read; no range check is
                                    // applied here.
                                    BaseGismo.HighlightColorAlpha = (int)preferenceRow["HighlightColorAlpha"];
                                    BaseGismo.RotationSphereColorAlpha = (int)preferenceRow["RotationSphereColorAlpha"];
                                    BaseGismo.RotationAreaColorAlpha = (int)preferenceRow["RotationAreaColorAlpha"];
                                }

                                #endregion Gizmos

                                #region RadialMenuUnit.RadialMenuItem.buttonOpacity

                                if (preferenceTable.Columns["RadialMenuItemOpacity"] != null)
                                {
                                    // Opacity is passed through SetOpacity rather than assigned,
                                    // so the radial menu item type decides how it is applied. The
                                    // column must be typed float for the cast.
                                    RadialMenuUnit.RadialMenuItem.SetOpacity((float)preferenceRow["RadialMenuItemOpacity"]);
                                }
                                #endregion RadialMenuUnit.RadialMenuItem.buttonOpacity

                                if (preferenceTable.Columns["modelHighlightColor2"] != null)
                                {
                                    modelHighlightColor2 = Color.FromArgb((int)preferenceRow["modelHighlightColor2"]);
                                }

                                #region ViewGridAlpha

                                // One guard covers the view grid alpha and the two floor alpha
                                // values, all plain integers.
                                if (preferenceTable.Columns["ViewGridAlpha"] != null)
                                {
                                    ViewGridAlpha = (int)preferenceRow["ViewGridAlpha"];
                                    Floor.FloorGridAlpha = (int)preferenceRow["FloorGridAlpha"];
                                    Floor.WorkplaneGridAlpha = (int)preferenceRow["WorkplaneGridAlpha"];
                                }

                                #endregion ViewGridAlpha

                                // Both scene background colors are read under the first one's
                                // column.
                                if (preferenceTable.Columns["sceneWindowBackColor1"] != null)
                                {
                                    sceneWindowBackColor1 = Color.FromArgb((int)preferenceRow["sceneWindowBackColor1"]);
                                    sceneWindowBackColor2 = Color.FromArgb((int)preferenceRow["sceneWindowBackColor2"]);
                                }
                                #endregion ColorScheme


                                #region Lights and Colors

                                // The VolumeScale column guards these lighting colors. Further
                                // down, the same column guards the volume scale, light directions,
                                // per-target light attachments and floor settings, so a file with
                                // it must carry all of those columns.
                                if (preferenceTable.Columns["VolumeScale"] != null)
                                {
                                    // Color.FromArgb(255, color) keeps the stored RGB and forces
                                    // full opacity, so any alpha saved with the ambient or light
                                    // colors is dropped.
                                    base.GlobalAmbientColor = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["GlobalAmbientColor"]));


                                    // Loading lighting colors from the file switches all three
                                    // lights on, whatever their enabled state was before.
                                    firstLightEnabled = true;
                                    firstLightColor = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["FirstLightColor"]));
                                    firstLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["FirstLightColorAmbient"]));
                                    firstLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["FirstLightColorSpecular"]));

                                    secondLightEnabled = true;
                                    secondLightColor = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["SecondLightColor"]));
                                    secondLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["SecondLightColorAmbient"]));
                                    secondLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["SecondLightColorSpecular"]));

                                    thirdLightEnabled = true;
                                    thirdLightColor = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["ThirdLightColor"]));
                                    thirdLightColorAmbient = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["ThirdLightColorAmbient"]));
                                    thirdLightColorSpecular = Color.FromArgb(255, Color.FromArgb((int)preferenceRow["ThirdLightColorSpecular"]));

                                    // Floor alpha belongs to the lighting group, so it is read
                                    // only when VolumeScale is present and only when the color
                                    // block runs.
                                    floor.alphaValue = (int)preferenceRow["FloorAlpha"];
                                }

                                #endregion Lights and Colors


                                #region vertexSize

                                // The vertexSize column guards two separate groups: these model
                                // and UV-wrapping colors inside the color block, and the vertex
                                // size itself later outside it. The size therefore loads even when
                                // the color block is skipped.
                                if (preferenceTable.Columns["vertexSize"] != null)
                                {
                                    modelVertexColor = Color.FromArgb((int)preferenceRow["modelVertexColor"]);
                                    modelSelectionColor = Color.FromArgb((int)preferenceRow["modelSelectionColor"]);
                                    modelSoftColor = Color.FromArgb((int)preferenceRow["modelSoftColor"]);
                                    modelSoftColor2 = Color.FromArgb((int)preferenceRow["modelSoftColor2"]);

                                    modelBackFaceColor = Color.FromArgb((int)preferenceRow["modelBackFaceColor"]);

                                    // UV-wrapping colors are static members of the character
                                    // holder base type and shared by all holders.
                                    BaseCharacterHolder.UVWrapingLineColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingLineColorStatic"]);
                                    BaseCharacterHolder.UVWrapingSeamColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingSeamColorStatic"]);
                                    BaseCharacterHolder.UVWrapingBgColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingBgColorStatic"]);
                                    BaseCharacterHolder.UVWrapingSelectionColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingSelectionColorStatic"]);
                                    BaseCharacterHolder.UVWrapingSoftSelectionColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingSoftSelectionColorStatic"]);
                                    BaseCharacterHolder.UVWrapingUnselectionColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingUnselectionColorStatic"]);
                                    BaseCharacterHolder.UVWrapingGridColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingGridColorStatic"]);
                                    BaseCharacterHolder.UVWrapingPeltControlColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingPeltControlColorStatic"]);
                                    BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingPeltEdgeTensionColorStatic"]);
                                    BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingPeltEdgeTensionShrunkColorStatic"]);

                                    // The polygon color and its opacity have their own guard
                                    // inside the vertexSize group. The opacity is a plain integer,
                                    // not a packed color.
                                    if (preferenceTable.Columns["UVWrapingPolyColorStatic"] != null)
                                    {
                                        BaseCharacterHolder.UVWrapingPolyColorStatic = Color.FromArgb((int)preferenceRow["UVWrapingPolyColorStatic"]);
                                        BaseCharacterHolder.UVWrapingPolyColorOpacityStatic = (int)preferenceRow["UVWrapingPolyColorOpacityStatic"];
                                    }
                                }

                                #endregion vertexSize


                                #region start - System Preferences

                                // Workplane colors are guarded by the grid interval count column.
                                // Outside the color block the same column also guards the grid
                                // counts and workplane stride settings.
                                if (preferenceTable.Columns["orthgraphicGridNumIntervals"] != null)
                                {
                                    #region WorkplaneColor1

                                    WorkplaneColor1 = (int)preferenceRow["WorkplaneColor1"];
                                    WorkplaneColor2 = (int)preferenceRow["WorkplaneColor2"];
                                    WorkplaneColor3 = (int)preferenceRow["WorkplaneColor3"];

                                    #endregion WorkplaneColor1
                                }


                                #region primitiveObjectAmbientColor

                                if (preferenceTable.Columns["PrimitiveObjectAmbientColor"] != null)
                                {
                                    primitiveObjectAmbientColor = Color.FromArgb((int)preferenceRow["PrimitiveObjectAmbientColor"]);
                                    primitiveObjectEmissiveColor = Color.FromArgb((int)preferenceRow["PrimitiveObjectEmissiveColor"]);
                                    primitiveObjectSpecularColor = Color.FromArgb((int)preferenceRow["PrimitiveObjectSpecularColor"]);
                                    // Specular power is the one float in this group, so its column
                                    // must be typed float for the cast.
                                    primitiveObjectSpecularPower = (float)preferenceRow["PrimitiveObjectSpecularPower"];
                                }

                                #endregion primitiveObjectAmbientColor

                                #region transformationValueDisplayColor

                                // The transformation display color is guarded by the
                                // display-enabled column. The enabled flag and the display
                                // position are read much later, outside the color block.
                                if (preferenceTable.Columns["transformationValueDisplayEnabled"] != null)
                                {
                                    clrTransformationValueDisplay = (int)preferenceRow["transformationValueDisplayColor"];
                                }

                                #endregion transformationValueDisplayColor


                                #region CreaseEdgeColor

                                // Crease edge colors are guarded by ShowCreaseEdgeColor. The flag
                                // itself is restored outside the color block, so it still loads
                                // when colors are skipped.
                                if (preferenceTable.Columns["ShowCreaseEdgeColor"] != null)
                                {
                                    ModelDesigner.CreaseEdgeThickColor = Color.FromArgb((int)preferenceRow["CreaseEdgeThickColor"]);
                                    ModelDesigner.CreaseEdgeThinColor = Color.FromArgb((int)preferenceRow["CreaseEdgeThinColor"]);
                                }
                                #endregion CreaseEdgeColor


                                #region OpenEdgeColor

                                // ShowOpenEdgeColor guards the normal, inactive and UV seam edge
                                // colors as well as the open-edge color. Four of them are raw
                                // integers; only OpenEdgeColor is unpacked to a Color.
                                if (preferenceTable.Columns["ShowOpenEdgeColor"] != null)
                                {
                                    ModelDesigner.EdgeNormalColor1 = (int)preferenceRow["EdgeNormalColor1"];
                                    ModelDesigner.EdgeNormalColor2 = (int)preferenceRow["EdgeNormalColor2"];
                                    ModelDesigner.EdgeNormalColorInactive = (int)preferenceRow["EdgeNormalColorInactive"];
                                    ModelDesigner.EdgeUVSeamColor = (int)preferenceRow["EdgeUVSeamColor"];

                                    ModelDesigner.OpenEdgeColor = Color.FromArgb((int)preferenceRow["OpenEdgeColor"]);
                                }

                                #endregion OpenEdgeColor

                                #region HardEdgeColor

                                if (preferenceTable.Columns["HardEdgeColor"] != null)
                                {
                                    ModelDesigner.HardEdgeColor = Color.FromArgb((int)preferenceRow["HardEdgeColor"]);
                                }

                                // The HardEdgeColor2 column feeds the harden/soften flagged edge
                                // color. The column name and the property name differ, so search
                                // by both when tracing this setting.
                                if (preferenceTable.Columns["HardEdgeColor2"] != null)
                                {
                                    ModelDesigner.HardenSoftenFlaggedEdgeColor = Color.FromArgb((int)preferenceRow["HardEdgeColor2"]);
                                }

                                #endregion HardEdgeColor

                                #region CreationEdgeColor

                                if (preferenceTable.Columns["CreationEdgeColor"] != null)
                                {
                                    ModelDesigner.CreationEdgeColor = Color.FromArgb((int)preferenceRow["CreationEdgeColor"]);
                                }

                                #endregion CreationEdgeColor


                                #region CurveLineColor

                                // Curve colors are static on Curve and shared by all curves.
                                if (preferenceTable.Columns["CurveLineColor"] != null)
                                {
                                    Curve.CurveLineColor = (int)preferenceRow["CurveLineColor"];
                                    // The selected line color has no column of its own; it is set
                                    // equal to the line color.
                                    Curve.CurveLineColorSelected = Curve.CurveLineColor;
                                    Curve.CurveLineHighLightColor = (int)preferenceRow["CurveLineHighLightColor"];
                                    Curve.CurvePointColorActive = (int)preferenceRow["CurvePointColorActive"];
                                    Curve.CurvePointColorInactive = (int)preferenceRow["CurvePointColorInactive"];
                                    Curve.CurvePointColorSelected = (int)preferenceRow["CurvePointColorSelected"];
                                    Curve.CurveTangentColorY = (int)preferenceRow["CurveTangentColorY"];
                                    Curve.CurveTangentColorXZ = (int)preferenceRow["CurveTangentColorXZ"];
                                }

                                #endregion CurveLineColor



                                #region OnScreenInformationColor.

                                // The ShowLastExecutedCommand column guards these two on-screen
                                // colors. The flag itself is restored later, outside the color
                                // block.
                                if (preferenceTable.Columns["ShowLastExecutedCommand"] != null)
                                {

                                    clrLastExecutedCommand = (int)preferenceRow["clrLastExecutedCommand"];
                                    clrKeyStates = (int)preferenceRow["clrKeysTates"];
                                }

                                #endregion OnScreenInformationColor.

                                #region OnScreenInformationColor.

                                // HUDColor guards the HUD color here. Outside the color block it
                                // also guards the ShowHUD menu item and the object-cycle button
                                // switch.
                                if (preferenceTable.Columns["HUDColor"] != null)
                                {
                                    HUDColor = Color.FromArgb((int)preferenceRow["HUDColor"]);
                                }

                                #endregion OnScreenInformationColor.

                                #region GuidLineColor

                                // The guide line color is a raw integer stored on ModelDesigner.
                                if (preferenceTable.Columns["GuidLineColor"] != null)
                                {
                                    ModelDesigner.GuidLineColor = (int)preferenceRow["GuidLineColor"];
                                }

                                #endregion GuidLineColor

                                #region MirrorInstanceColor

                                // Mirror-instance edge colors are three raw integers kept apart
                                // from the ordinary edge colors.
                                if (preferenceTable.Columns["EdgeNormalColor1Instance"] != null)
                                {
                                    ModelDesigner.EdgeNormalColor1Instance = (int)preferenceRow["EdgeNormalColor1Instance"];
                                    ModelDesigner.EdgeNormalColor2Instance = (int)preferenceRow["EdgeNormalColor2Instance"];
                                    ModelDesigner.EdgeNormalColorInactiveInstance = (int)preferenceRow["EdgeNormalColorInactiveInstance"];
                                }

                                #endregion MirrorInstanceColor

                                // Besides the column check, the cell must not be DBNull, so an
                                // empty stored value is skipped here instead of throwing.
                                if (preferenceTable.Columns["AutoHideButtonColor"] != null && preferenceRow["AutoHideButtonColor"] != DBNull.Value)
                                {
                                    AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);
                                    // The color is wrapped in a new ReferenceColor on each load,
                                    // replacing whatever object the form held.
                                    mainFormH.AutoHideButtonColor = new ReferenceColor(Color.FromArgb((int)preferenceRow["AutoHideButtonColor"]));
                                }
                            }


                            // Stays -1 when the file has no SettingFileVersion column. The value
                            // is passed to ResetScale at the end of the row block.
                            int settingFileVersion = -1;

                            if (preferenceTable.Columns["SettingFileVersion"] != null)
                            {
                                settingFileVersion = (int)preferenceRow["SettingFileVersion"];
                            }

                            #region WebSecurityProtocol

                            if (preferenceTable.Columns["WebSecurityProtocol"] != null)
                            {
                                // Stored as a raw integer and assigned to the static Rocket3DAuth
                                // setting without validation.
                                Rocket3DAuth.WebSecurityProtocol = (int)preferenceRow["WebSecurityProtocol"];
                            }
                            #endregion WebSecurityProtocol

                            #region preferenceColorScheme

                            if (preferenceTable.Columns["preferenceColorScheme"] != null)
                            {
                                AnimationDesignGraphicWindow.preferenceColorScheme = (int)preferenceRow["preferenceColorScheme"];
                                // The stored scheme index is capped at numPreferenceColorScheme -
                                // 1; with five schemes a saved 7 becomes 4. There is no lower
                                // bound, so a negative value is kept.
                                AnimationDesignGraphicWindow.preferenceColorScheme = Math.Min(numPreferenceColorScheme - 1, AnimationDesignGraphicWindow.preferenceColorScheme);
                            }

                            #endregion preferenceColorScheme

                            #region CurveGuideLineVisible

                            // The visibility, frozen state, width and transparency of guide lines
                            // load together under the visibility column.
                            if (preferenceTable.Columns["CurveGuideLineVisible"] != null)
                            {
                                Curve.CurveGuideLineVisible = (bool)preferenceRow["CurveGuideLineVisible"];
                                Curve.CurveGuideLineFrozen = (bool)preferenceRow["CurveGuideLineFrozen"];

                                // Width is clamped to 1..20 and transparency to 0..9. A saved
                                // width of 0 becomes 1, and a transparency of 12 becomes 9.
                                Curve.CurveGuideLineWidth = Math.Min(20, Math.Max(1, (int)preferenceRow["CurveGuideLineWidth"]));
                                Curve.CurveGuideLineTransparency = Math.Min(9, Math.Max(0, (int)preferenceRow["CurveGuideLineTransparency"]));
                            }

                            #endregion CurveGuideLineVisible

                            #region RetopoLineWidth

                            if (preferenceTable.Columns["RetopoLineWidth"] != null)
                            {
                                // Retopo line width is clamped to 1..4; a saved 6 becomes 4.
                                Curve.RetopoLineWidth = Math.Min(4, Math.Max(1, (int)preferenceRow["RetopoLineWidth"]));
                            }

                            #endregion RetopoLineWidth

                            #region DotObjectFrozen

                            if (preferenceTable.Columns["DotObjectFrozen"] != null)
                            {
                                Curve.DotObjectFrozen = (bool)preferenceRow["DotObjectFrozen"];
                                Curve.DotObjectVisibleInDrawMode = (bool)preferenceRow["DotObjectVisibleInDrawMode"];
                                Curve.DotObjectRenderNoCull = (bool)preferenceRow["DotObjectRenderNoCull"];
                                // Dot size is clamped to 4..36; a saved 2 becomes 4. The three dot
                                // flags are read with it and must be present.
                                Curve.DotObjectSize = Math.Min(36, Math.Max(4, (int)preferenceRow["DotObjectSize"]));
                            }

                            #endregion DotObjectFrozen

                            #region ShowLineSplinePoint

                            if (preferenceTable.Columns["ShowLineSplinePoint"] != null)
                            {
                                Curve.ShowLineSplinePoint = (bool)preferenceRow["ShowLineSplinePoint"];
                                Curve.ShowGuideLineSplinePoint = (bool)preferenceRow["ShowGuideLineSplinePoint"];
                            }

                            #endregion ShowLineSplinePoint



                            #region RandomeMeshShellMaterialAssign

                            if (preferenceTable.Columns["RandomeMeshShellMaterialAssign"] != null)
                            {
                                DrawMeshControl.RandomeMeshShellMaterialAssign = (bool)preferenceRow["RandomeMeshShellMaterialAssign"];
                            }

                            #endregion RandomeMeshShellMaterialAssign


                            #region mouseSelectionAllowance.Width

                            if (preferenceTable.Columns["SelectionRadius"] != null)
                            {
                                // The selection radius is clamped to 1..1000 before being stored
                                // on My3DUtil.
                                My3DUtil.mouseSelectionAllowanceSet = Math.Min(1000, Math.Max(1, (int)preferenceRow["SelectionRadius"]));
                            }

                            #endregion mouseSelectionAllowance.Width


                            #region snappingTolerance

                            if (preferenceTable.Columns["snappingTolerance"] != null)
                            {
                                // Snapping tolerance is clamped to 2..1000, so its lower bound is
                                // 2, not 1 as for the selection radius.
                                snappingToleranceSet = Math.Min(1000, Math.Max(2, (int)preferenceRow["snappingTolerance"]));
                            }

                            #endregion snappingTolerance

                            #region ManipulatorTolerance

                            if (preferenceTable.Columns["ManipulatorTolerance"] != null)
                            {
                                // Manipulator tolerance is stored as read, without clamping.
                                BaseGismo.ManipulatorToleranceSet = (int)preferenceRow["ManipulatorTolerance"];
                            }

                            #endregion ManipulatorTolerance

                            #region PreviewFeatures

                            // These preview options are main-form menu items. Their state is
                            // restored by setting Checked, and all five columns must come
                            // together.
                            if (preferenceTable.Columns["mnuPreviewInInactiveViewportEnabled"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                mainFormH.mnuPreviewInInactiveViewportEnabled.Checked = (bool)preferenceRow["mnuPreviewInInactiveViewportEnabled"];
                                mainFormH.mnuHideGridOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideGridOnViewportNavigating"];
                                mainFormH.mnuHideGridAxisOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideGridAxisOnViewportNavigating"];
                                mainFormH.mnuShowGridAxis.Checked = (bool)preferenceRow["mnuShowGridAxis"];
                                mainFormH.mnuHideWorkplaneOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideWorkplaneOnViewportNavigating"];

                            }

                            // Symmetry plane and silhouette hiding share one guard.
                            if (preferenceTable.Columns["mnuHideSymmetryPlaneOnPreview"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                mainFormH.mnuHideSymmetryPlaneOnPreview.Checked = (bool)preferenceRow["mnuHideSymmetryPlaneOnPreview"];
                                mainFormH.mnuHideSilhouetteOnPreview.Checked = (bool)preferenceRow["mnuHideSilhouetteOnPreview"];
                            }

                            if (preferenceTable.Columns["mnuAOEnabledOnPreview"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                mainFormH.mnuAOEnabledOnPreview.Checked = (bool)preferenceRow["mnuAOEnabledOnPreview"];
                            }
                            #endregion PreviewFeatures

                            #region Not Entirely Implemented Or Leftover

                            // Each menu option from here to the selection sync has its own column
                            // guard, so these options load one by one from whatever subset the
                            // file holds.
                            if (preferenceTable.Columns["mnuWindowZoomViewEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuWindowZoomViewEnabled.Checked = (bool)preferenceRow["mnuWindowZoomViewEnabled"];
                            }

                            if (preferenceTable.Columns["mnuDroppingSLToolByHotkeyButtonDisabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuDroppingSLToolByHotkeyButtonDisabled.Checked = (bool)preferenceRow["mnuDroppingSLToolByHotkeyButtonDisabled"];
                            }

                            if (preferenceTable.Columns["StreamLineEngineActivationCommandEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuStreamLineEngineActivationCommandEnabled.Checked = (bool)preferenceRow["StreamLineEngineActivationCommandEnabled"];
                            }

                            if (preferenceTable.Columns["mnuUseWorldUpAxisInViewportRotation"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuUseWorldUpAxisInViewportRotation.Checked = (bool)preferenceRow["mnuUseWorldUpAxisInViewportRotation"];
                            }

                            // These two spline point display options go to the model designer
                            // rather than to menu items.
                            if (preferenceTable.Columns["mnuShowUnselectedSplinePoints"] != null)
                            {
                                modelDesigner.ShowUnselectedSplinePoints = (bool)preferenceRow["mnuShowUnselectedSplinePoints"];
                            }

                            if (preferenceTable.Columns["mnuShowSplinePointsInVertexModeOnly"] != null)
                            {
                                modelDesigner.ShowSplinePointsInVertexModeOnly = (bool)preferenceRow["mnuShowSplinePointsInVertexModeOnly"];
                            }

                            if (preferenceTable.Columns["mnuRenderPreviewObjectInSilhouette"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuRenderPreviewObjectInSilhouette.Checked = (bool)preferenceRow["mnuRenderPreviewObjectInSilhouette"];
                            }

                            if (preferenceTable.Columns["AutoWeldEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuAutoWeldEnabled.Checked = (bool)preferenceRow["AutoWeldEnabled"];
                            }

                            if (preferenceTable.Columns["StreamLineEngineNMBActionEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuStreamLineEngineNMBActionEnabled.Checked = (bool)preferenceRow["StreamLineEngineNMBActionEnabled"];
                            }

                            #endregion  Not Entirely Implemented Or Leftover

                            #region SynchronizeSelection

                            // Object hierarchy selection sync is a model designer flag under its
                            // own guard.
                            if (preferenceTable.Columns["SynchronizeObjectHierarchyNodeSelection"] != null)
                            {
                                modelDesigner.SynchronizeObjectHierarchyNodeSelection = (bool)preferenceRow["SynchronizeObjectHierarchyNodeSelection"];
                            }

                            #endregion SynchronizeSelection

                            #region start - ViewportLayout Preferences

                            // Viewport layout is restored only when all five core columns exist.
                            // If any one is missing, the current layout object is kept unchanged.
                            if (preferenceTable.Columns["SelectedViewport"] != null &&
                                preferenceTable.Columns["FullScreen"] != null &&
                                preferenceTable.Columns["MultyViewPort"] != null &&
                                preferenceTable.Columns["ViewPortWRatio"] != null &&
                                preferenceTable.Columns["ViewPortHRatio"] != null)
                            {
                                // A fresh layout object is built rather than editing the current
                                // one. Any field not read from the file keeps the constructor's
                                // default.
                                ViewportLayout viewportLayout = new ViewportLayout();

                                // For a default-setting file the selected viewport stays at the
                                // constructor default instead of being taken from the file.
                                if (!isDefaultSetting)
                                {
                                    viewportLayout.selectedViewport = (int)preferenceRow["SelectedViewport"];
                                }

                                viewportLayout.fullScreen = (bool)preferenceRow["FullScreen"];
                                viewportLayout.multyViewPort = (bool)preferenceRow["MultyViewPort"];

                                // Split ratios are clamped to 0..1, so a saved 1.2 becomes 1.0 and
                                // -0.1 becomes 0.0. Both columns must be typed float.
                                viewportLayout.wRatio = Math.Min(1.0f, Math.Max(0.0f, (float)preferenceRow["ViewPortWRatio"]));
                                viewportLayout.hRatio = Math.Min(1.0f, Math.Max(0.0f, (float)preferenceRow["ViewPortHRatio"]));

                                // The new object is published before layoutIndex and the per-style
                                // arrays are filled. The WidthModifier step compares this field
                                // against null, so it holds a reference, and the later writes
                                // through the local reach the same object.
                                AnimationDesignGraphicWindow.viewportLayout = viewportLayout;

                                if (preferenceTable.Columns["ViewPortLayoutStyle"] != null)
                                {
                                    viewportLayout.layoutIndex = (int)preferenceRow["ViewPortLayoutStyle"];
                                }

                                // The array for each layout style is written by index, so each
                                // must already have enough slots. That is four for the four-view
                                // style, three for each three-view style, two for each two-view
                                // style and one for the single view.
                                if (preferenceTable.Columns["viewPortLayout_Four0"] != null)
                                {
                                    viewportLayout.viewPortLayout_Four[0] = (int)preferenceRow["viewPortLayout_Four0"];
                                    viewportLayout.viewPortLayout_Four[1] = (int)preferenceRow["viewPortLayout_Four1"];
                                    viewportLayout.viewPortLayout_Four[2] = (int)preferenceRow["viewPortLayout_Four2"];
                                    viewportLayout.viewPortLayout_Four[3] = (int)preferenceRow["viewPortLayout_Four3"];

                                    viewportLayout.viewPortLayout_ThreeTop[0] = (int)preferenceRow["viewPortLayout_ThreeTop0"];
                                    viewportLayout.viewPortLayout_ThreeTop[1] = (int)preferenceRow["viewPortLayout_ThreeTop1"];
                                    viewportLayout.viewPortLayout_ThreeTop[2] = (int)preferenceRow["viewPortLayout_ThreeTop2"];

                                    viewportLayout.viewPortLayout_ThreeBottom[0] = (int)preferenceRow["viewPortLayout_ThreeBottom0"];
                                    viewportLayout.viewPortLayout_ThreeBottom[1] = (int)preferenceRow["viewPortLayout_ThreeBottom1"];
                                    viewportLayout.viewPortLayout_ThreeBottom[2] = (int)preferenceRow["viewPortLayout_ThreeBottom2"];

                                    viewportLayout.viewPortLayout_ThreeLeft[0] = (int)preferenceRow["viewPortLayout_ThreeLeft0"];
                                    viewportLayout.viewPortLayout_ThreeLeft[1] = (int)preferenceRow["viewPortLayout_ThreeLeft1"];
                                    viewportLayout.viewPortLayout_ThreeLeft[2] = (int)preferenceRow["viewPortLayout_ThreeLeft2"];

                                    viewportLayout.viewPortLayout_ThreeRight[0] = (int)preferenceRow["viewPortLayout_ThreeRight0"];
                                    viewportLayout.viewPortLayout_ThreeRight[1] = (int)preferenceRow["viewPortLayout_ThreeRight1"];
                                    viewportLayout.viewPortLayout_ThreeRight[2] = (int)preferenceRow["viewPortLayout_ThreeRight2"];

                                    viewportLayout.viewPortLayout_TwoHorizontal[0] = (int)preferenceRow["viewPortLayout_TwoHorizontal0"];
                                    viewportLayout.viewPortLayout_TwoHorizontal[1] = (int)preferenceRow["viewPortLayout_TwoHorizontal1"];

                                    viewportLayout.viewPortLayout_TwoVertical[0] = (int)preferenceRow["viewPortLayout_TwoVertical0"];
                                    viewportLayout.viewPortLayout_TwoVertical[1] = (int)preferenceRow["viewPortLayout_TwoVertical1"];

                                    viewportLayout.viewPortLayout_One[0] = (int)preferenceRow["viewPortLayout_One0"];
                                }


                                // Per-style split ratios go into fields on the main form, not into
                                // the layout object, and are stored without clamping.
                                if (preferenceTable.Columns["viewPortWRatio_Four"] != null)
                                {
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_Four = (float)preferenceRow["viewPortWRatio_Four"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_Four = (float)preferenceRow["viewPortHRatio_Four"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeTop = (float)preferenceRow["viewPortWRatio_ThreeTop"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeTop = (float)preferenceRow["viewPortHRatio_ThreeTop"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeBottom = (float)preferenceRow["viewPortWRatio_ThreeBottom"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeBottom = (float)preferenceRow["viewPortHRatio_ThreeBottom"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeLeft = (float)preferenceRow["viewPortWRatio_ThreeLeft"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeLeft = (float)preferenceRow["viewPortHRatio_ThreeLeft"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_ThreeRight = (float)preferenceRow["viewPortWRatio_ThreeRight"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_ThreeRight = (float)preferenceRow["viewPortHRatio_ThreeRight"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_TwoHorizontal = (float)preferenceRow["viewPortWRatio_TwoHorizontal"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_TwoHorizontal = (float)preferenceRow["viewPortHRatio_TwoHorizontal"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_TwoVertical = (float)preferenceRow["viewPortWRatio_TwoVertical"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_TwoVertical = (float)preferenceRow["viewPortHRatio_TwoVertical"];
                                    ((AnimationDesignForm)mainForm).viewPortWRatio_One = (float)preferenceRow["viewPortWRatio_One"];
                                    ((AnimationDesignForm)mainForm).viewPortHRatio_One = (float)preferenceRow["viewPortHRatio_One"];
                                }
                            }

                            #endregion end - ViewportLayout Preferences

                            #region start - LastAccessedDirectory Preferences

                            // The last accessed directory is ignored for default-setting files. An
                            // empty string also leaves the current directory unchanged, while a
                            // DBNull cell throws on the string cast.
                            if (!isDefaultSetting)
                            {
                                if (preferenceTable.Columns["LastAccessedDirectory"] != null)
                                {
                                    if ((string)preferenceRow["LastAccessedDirectory"] != string.Empty)
                                    {
                                        AnimationDesignGraphicWindow.currentDirectory = (string)preferenceRow["LastAccessedDirectory"];
                                    }
                                }
                            }

                            #endregion end -  LastAccessedDirectory Preferences

                            #region start - WindowInfo Preferences

                            if (preferenceTable.Columns["WindowState"] != null)
                            {
                                // Width and height are read with the state and must be present
                                // whenever WindowState is.
                                int windowState = (int)preferenceRow["WindowState"];
                                int windowWidth = (int)preferenceRow["WindowWidth"];
                                int windowHeight = (int)preferenceRow["WindowHeight"];

                                // A stored state of 0 maps to Maximized and any other number to
                                // Normal. The file's numbering is therefore not FormWindowState's,
                                // where Normal is 0.
                                if (windowState == 0)
                                {
                                    ((AnimationDesignForm)mainForm).startWindowState = FormWindowState.Maximized;
                                }
                                else
                                {
                                    ((AnimationDesignForm)mainForm).startWindowState = FormWindowState.Normal;
                                }

                                ((AnimationDesignForm)mainForm).startWidth = windowWidth;
                                ((AnimationDesignForm)mainForm).startHeight = windowHeight;
                            }


                            #endregion end - WindowInfo Preferences

                            #region ToolInstantHelpSystem Menu Size

                            if (preferenceTable.Columns["ToolInstantHelpSystemHeight"] != null)
                            {
                                // The instant help menu height is capped at 700 and has no lower
                                // bound.
                                ToolInstantHelpSystem.menuHeightStatic = Math.Min(700, (int)preferenceRow["ToolInstantHelpSystemHeight"]);
                            }

                            #endregion ToolInstantHelpSystem Menu Size

                            #region start - ViewportLayout Preferences

                            // Width and height modifiers are read from the file but applied only
                            // when a layout exists: either the one built above in this call or one
                            // set earlier.
                            if (preferenceTable.Columns["WidthModifier"] != null)
                            {
                                int widthModifier = (int)preferenceRow["WidthModifier"];
                                int heightModifier = (int)preferenceRow["HeightModifier"];

                                // This is the static layout field, since the local declared in the
                                // layout block is out of scope here. It can be null when this file
                                // had no layout columns and none was set before.
                                if (viewportLayout != null)
                                {
                                    viewportLayout.widthModifier = widthModifier;
                                    viewportLayout.heightModifier = heightModifier;
                                }
                            }

                            #endregion end - ViewportLayout Preferences

                            #region viewType

                            // Per-viewport view settings are all or nothing. The five arrays are
                            // created fresh with four slots, and if any read in the inner try
                            // fails they are all set back to null rather than left partly filled.
                            // That failure does not reach the outer catch, so loading continues
                            // with the next setting.
                            if (preferenceTable.Columns["viewType0"] != null)
                            {
                                try
                                {
                                    viewportOrghagraphics = new bool[4];
                                    viewportViewTypes = new ViewType[4];
                                    isUVViews = new bool[4];
                                    UseWorldUpAxisInViewportRotations = new bool[4];
                                    UseWorldSpaceNavigations = new bool[4];


                                    // Stored integers are cast straight to ViewType without a
                                    // range check, so an undefined number becomes an enum value
                                    // with no named member.
                                    viewportViewTypes[0] = (ViewType)((int)preferenceRow["viewType0"]);
                                    viewportViewTypes[1] = (ViewType)((int)preferenceRow["viewType1"]);
                                    viewportViewTypes[2] = (ViewType)((int)preferenceRow["viewType2"]);
                                    viewportViewTypes[3] = (ViewType)((int)preferenceRow["viewType3"]);

                                    viewportOrghagraphics[0] = (bool)preferenceRow["orthographicView0"];
                                    viewportOrghagraphics[1] = (bool)preferenceRow["orthographicView1"];
                                    viewportOrghagraphics[2] = (bool)preferenceRow["orthographicView2"];
                                    viewportOrghagraphics[3] = (bool)preferenceRow["orthographicView3"];


                                    // The three optional groups keep false in every slot when
                                    // their columns are absent, since the arrays were just
                                    // created.
                                    if (preferenceTable.Columns["isUVView0"] != null)
                                    {
                                        isUVViews[0] = (bool)preferenceRow["isUVView0"];
                                        isUVViews[1] = (bool)preferenceRow["isUVView1"];
                                        isUVViews[2] = (bool)preferenceRow["isUVView2"];
                                        isUVViews[3] = (bool)preferenceRow["isUVView3"];
                                    }

                                    if (preferenceTable.Columns["UseWorldUpAxisInViewportRotation0"] != null)
                                    {
                                        UseWorldUpAxisInViewportRotations[0] = (bool)preferenceRow["UseWorldUpAxisInViewportRotation0"];
                                        UseWorldUpAxisInViewportRotations[1] = (bool)preferenceRow["UseWorldUpAxisInViewportRotation1"];
                                        UseWorldUpAxisInViewportRotations[2] = (bool)preferenceRow["UseWorldUpAxisInViewportRotation2"];
                                        UseWorldUpAxisInViewportRotations[3] = (bool)preferenceRow["UseWorldUpAxisInViewportRotation3"];
                                    }

                                    if (preferenceTable.Columns["UseWorldSpaceNavigation0"] != null)
                                    {
                                        UseWorldSpaceNavigations[0] = (bool)preferenceRow["UseWorldSpaceNavigation0"];
                                        UseWorldSpaceNavigations[1] = (bool)preferenceRow["UseWorldSpaceNavigation1"];
                                        UseWorldSpaceNavigations[2] = (bool)preferenceRow["UseWorldSpaceNavigation2"];
                                        UseWorldSpaceNavigations[3] = (bool)preferenceRow["UseWorldSpaceNavigation3"];
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The exception text is shown only when DebugingStatic is set;
                                    // otherwise the only trace of the failure is the nulled
                                    // arrays.
                                    if (AbstractGraphicWindow.DebugingStatic)
                                    {
                                        System.Windows.Forms.MessageBox.Show(exc.ToString());
                                    }

                                    // Null, not empty arrays, is what remains after a failure, so
                                    // code reading these fields has to allow for null.
                                    viewportOrghagraphics = null;
                                    viewportViewTypes = null;
                                    isUVViews = null;
                                    UseWorldUpAxisInViewportRotations = null;
                                    UseWorldSpaceNavigations = null;
                                }
                            }

                            #endregion viewType

                            #region cameraPositionMaintainedOnOrhto...........

                            // Both camera-position arrays are rebuilt with four slots under one
                            // guard. The two-point focus columns must therefore be present
                            // whenever the first column is.
                            if (preferenceTable.Columns["maintainCameraPositionOnOrhtoViewZooming0"] != null)
                            {
                                maintainCameraPositionOnOrhtoViewZoomings = new bool[4];
                                maintainCameraPositionOnOrhtoViewZoomings[0] = (bool)preferenceRow["maintainCameraPositionOnOrhtoViewZooming0"];
                                maintainCameraPositionOnOrhtoViewZoomings[1] = (bool)preferenceRow["maintainCameraPositionOnOrhtoViewZooming1"];
                                maintainCameraPositionOnOrhtoViewZoomings[2] = (bool)preferenceRow["maintainCameraPositionOnOrhtoViewZooming2"];
                                maintainCameraPositionOnOrhtoViewZoomings[3] = (bool)preferenceRow["maintainCameraPositionOnOrhtoViewZooming3"];

                                #region MaintainBothCameraFocusPositionOnOrhtoViewZooming

                                maintainBothCameraFocusPositionOnOrhtoViewZoomings = new bool[4];
                                maintainBothCameraFocusPositionOnOrhtoViewZoomings[0] = (bool)preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming0"];
                                maintainBothCameraFocusPositionOnOrhtoViewZoomings[1] = (bool)preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming1"];
                                maintainBothCameraFocusPositionOnOrhtoViewZoomings[2] = (bool)preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming2"];
                                maintainBothCameraFocusPositionOnOrhtoViewZoomings[3] = (bool)preferenceRow["maintainBothCameraFocusPositionOnOrhtoViewZooming3"];

                                #endregion  MaintainBothCameraFocusPositionOnOrhtoViewZooming
                            }


                            #endregion cameraPositionMaintainedOnOrhto...........


                            #region start - modeling Preferences

                            // Subdivision smoothing and even edge spacing are two instance flags,
                            // each under its own guard.
                            if (preferenceTable.Columns["SudivisionSmoothingSameAsBaseMesh"] != null)
                            {
                                sudivisionSmoothingSameAsBaseMesh = (bool)preferenceRow["SudivisionSmoothingSameAsBaseMesh"];
                            }

                            if (preferenceTable.Columns["evenEdgeSpacingOnCreaseSubdivision"] != null)
                            {
                                evenEdgeSpacingOnCreaseSubdivision = (bool)preferenceRow["evenEdgeSpacingOnCreaseSubdivision"];
                            }


                            #region CameraRenderingEnabled

                            if (preferenceTable.Columns["CameraRenderingEnabled"] != null)
                            {
                                CameraRenderingEnabled = (bool)preferenceRow["CameraRenderingEnabled"];
                            }

                            #endregion CameraRenderingEnabled

                            #region IndividualViewTypeViewSettingsEnabled

                            // The individual view settings flag is set through
                            // AbstractGraphicWindow.PresentTarget, not on this window.
                            if (preferenceTable.Columns["IndividualViewTypeViewSettingsEnabled"] != null)
                            {
                                AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled = (bool)preferenceRow["IndividualViewTypeViewSettingsEnabled"];
                            }

                            #endregion IndividualViewTypeViewSettingsEnabled

                            #region IsTrackBallStyleRotation

                            if (preferenceTable.Columns["IsTrackBallStyleRotation"] != null)
                            {
                                AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = (bool)preferenceRow["IsTrackBallStyleRotation"];
                            }

                            #endregion IsTrackBallStyleRotation

                            #region cursorControl

                            // cursorLeftRightTransforming has its own guard. The invert column
                            // guards its own flag and both up/down flags, which must come with it.
                            if (preferenceTable.Columns["cursorLeftRightTransforming"] != null)
                            {
                                cursorLeftRightTransforming = (bool)preferenceRow["cursorLeftRightTransforming"];
                            }

                            if (preferenceTable.Columns["cursorLeftRightTransformingInvert"] != null)
                            {
                                cursorLeftRightTransformingInvert = (bool)preferenceRow["cursorLeftRightTransformingInvert"];

                                cursorUpDownTransforming = (bool)preferenceRow["cursorUpDownTransforming"];
                                cursorUpDownTransformingInvert = (bool)preferenceRow["cursorUpDownTransformingInvert"];
                            }

                            #endregion cursorControl

                            #region LeftZoomOut

                            // The LeftZoomOut guard also carries UpZoomOut; both are static on
                            // AbstractGraphicWindow.
                            if (preferenceTable.Columns["LeftZoomOut"] != null)
                            {
                                AbstractGraphicWindow.LeftZoomOut = (bool)preferenceRow["LeftZoomOut"];
                                AbstractGraphicWindow.UpZoomOut = (bool)preferenceRow["UpZoomOut"];
                            }

                            #endregion LeftZoomOut

                            #region edgeSelection

                            if (preferenceTable.Columns["canChangeSelectionPattern"] != null)
                            {
                                canChangeSelectionPattern = (bool)preferenceRow["canChangeSelectionPattern"];
                            }

                            #endregion edgeSelection


                            #region HardEdgeThresholdAngle

                            // The hard edge threshold angle is stored as read, without clamping,
                            // and must be typed float.
                            if (preferenceTable.Columns["HardEdgeThresholdAngle"] != null)
                            {
                                hardEdgeThresholdAngle = (float)preferenceRow["HardEdgeThresholdAngle"];
                            }

                            #endregion HardEdgeThresholdAngle


                            #region PolygonExtrusionAutoWeldThreshAngle

                            if (preferenceTable.Columns["PolygonExtrusionAutoWeldThreshAngle"] != null)
                            {
                                // The auto-weld threshold angle is clamped to 0..90; a saved 120
                                // becomes 90.
                                ModelDesigner.PolygonExtrusionAutoWeldThreshAngle = Math.Max(0, Math.Min(90, (int)preferenceRow["PolygonExtrusionAutoWeldThreshAngle"]));
                            }

                            #endregion PolygonExtrusionAutoWeldThreshAngle



                            #region PolygonExtrusionUseMoveStepValueInPushPull

                            if (preferenceTable.Columns["PolygonExtrusionUseMoveStepValueInPushPull"] != null)
                            {
                                modelDesigner.PolygonExtrusionUseMoveStepValueInPushPull = (bool)preferenceRow["PolygonExtrusionUseMoveStepValueInPushPull"];
                            }

                            #endregion EdgeColorSwitched


                            #region EdgeColorSwitched

                            if (preferenceTable.Columns["EdgeColorSwitched"] != null)
                            {
                                ModelDesigner.EdgeColorSwitched = (bool)preferenceRow["EdgeColorSwitched"];
                            }

                            #endregion EdgeColorSwitched

                            #region ShowEdgesOnUnselected

                            // ShowEdgesOnUnselected drives both the unselected and the frozen edge
                            // menu items, and the frozen one is overwritten later if
                            // ShowEdgesOnFrozen exists. This guard also covers per-viewport
                            // display flags, instant help, stream line engine, smart tips,
                            // symmetry axis and realtime selection, so all those columns come as
                            // one set.
                            if (preferenceTable.Columns["ShowEdgesOnUnselected"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowEdgesOnUnselected.Checked = (bool)preferenceRow["ShowEdgesOnUnselected"];
                                ((AnimationDesignForm)mainForm).mnuShowEdgesOnFrozen.Checked = (bool)preferenceRow["ShowEdgesOnUnselected"];

                                // Each display flag has four numbered columns, one per viewport,
                                // read in order 0 to 3.
                                showMeshSelected0 = (bool)preferenceRow["ShowMesh0"];
                                showMeshSelected1 = (bool)preferenceRow["ShowMesh1"];
                                showMeshSelected2 = (bool)preferenceRow["ShowMesh2"];
                                showMeshSelected3 = (bool)preferenceRow["ShowMesh3"];

                                showMeshUnselected0 = (bool)preferenceRow["ShowMeshUnselected0"];
                                showMeshUnselected1 = (bool)preferenceRow["ShowMeshUnselected1"];
                                showMeshUnselected2 = (bool)preferenceRow["ShowMeshUnselected2"];
                                showMeshUnselected3 = (bool)preferenceRow["ShowMeshUnselected3"];

                                showEdges0 = (bool)preferenceRow["ShowEdges0"];
                                showEdges1 = (bool)preferenceRow["ShowEdges1"];
                                showEdges2 = (bool)preferenceRow["ShowEdges2"];
                                showEdges3 = (bool)preferenceRow["ShowEdges3"];

                                showVertices0 = (bool)preferenceRow["ShowVertices0"];
                                showVertices1 = (bool)preferenceRow["ShowVertices1"];
                                showVertices2 = (bool)preferenceRow["ShowVertices2"];
                                showVertices3 = (bool)preferenceRow["ShowVertices3"];

                                showPolygons0 = (bool)preferenceRow["ShowPolygons0"];
                                showPolygons1 = (bool)preferenceRow["ShowPolygons1"];
                                showPolygons2 = (bool)preferenceRow["ShowPolygons2"];
                                showPolygons3 = (bool)preferenceRow["ShowPolygons3"];

                                showBoundingBox0 = (bool)preferenceRow["ShowBoundingBox0"];
                                showBoundingBox1 = (bool)preferenceRow["ShowBoundingBox1"];
                                showBoundingBox2 = (bool)preferenceRow["ShowBoundingBox2"];
                                showBoundingBox3 = (bool)preferenceRow["ShowBoundingBox3"];

                                showGrid0 = (bool)preferenceRow["ShowGrid0"];
                                showGrid1 = (bool)preferenceRow["ShowGrid1"];
                                showGrid2 = (bool)preferenceRow["ShowGrid2"];
                                showGrid3 = (bool)preferenceRow["ShowGrid3"];

                                ((AnimationDesignForm)mainForm).mnuShowInstantHelp.Checked = (bool)preferenceRow["ShowInstantHelp"];

                                ((AnimationDesignForm)mainForm).mnuStreamEngineEnabled.Checked = (bool)preferenceRow["StreamLineEngineEnabled"];
                                // The engine mode, smart tips option and symmetry axis are stored
                                // as integer indexes. They are passed to setter methods on the
                                // main form, which decide what each index means.
                                int streamLineEngineModeIndex = (int)preferenceRow["StreamEngineModeIndex"];
                                ((AnimationDesignForm)mainForm).SetStreamLineEngineMode(streamLineEngineModeIndex);


                                int smartTipsOptionsIndex = (int)preferenceRow["SmartTipsOptionIndex"];
                                ((AnimationDesignForm)mainForm).SetSmartTipsOptionIndex(smartTipsOptionsIndex);

                                int symmetryAxisIndex = (int)preferenceRow["SymmetryAxisIndex"];
                                ((AnimationDesignForm)mainForm).SetShortcutSymmetryAxis(symmetryAxisIndex);


                                ((AnimationDesignForm)mainForm).mnuRealtimeSelectionEnabled.Checked = (bool)preferenceRow["RealtimeSelectionEnabled"];
                            }

                            #endregion ShowEdgesOnUnselected

                            #region aoEnabled....

                            // Ambient occlusion enabling is stored separately for each of the four
                            // viewports.
                            if (preferenceTable.Columns["aoEnabledBase0"] != null)
                            {
                                aoEnabledBase0 = (bool)preferenceRow["aoEnabledBase0"];
                                aoEnabledBase1 = (bool)preferenceRow["aoEnabledBase1"];
                                aoEnabledBase2 = (bool)preferenceRow["aoEnabledBase2"];
                                aoEnabledBase3 = (bool)preferenceRow["aoEnabledBase3"];
                            }

                            #endregion aoEnabled....

                            #region ShowEdgesOnFrozen

                            // Runs after the ShowEdgesOnUnselected group, so a separate
                            // frozen-edge value wins over the copy taken from the unselected
                            // setting.
                            if (preferenceTable.Columns["ShowEdgesOnFrozen"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowEdgesOnFrozen.Checked = (bool)preferenceRow["ShowEdgesOnFrozen"];
                            }

                            #endregion ShowEdgesOnFrozen


                            #region HideEdgeVertexOnViewportNavigating

                            // The navigation and sharp-edge menu options from here on each have
                            // their own guard, and each is copied directly to its Checked state.
                            if (preferenceTable.Columns["HideEdgeVertexOnViewportNavigating"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHideEdgeVertexOnViewportNavigating.Checked = (bool)preferenceRow["HideEdgeVertexOnViewportNavigating"];
                            }

                            #endregion HideEdgeVertexOnViewportNavigating

                            #region mnuExceptHardEdgeHidingOnViewportNavigating

                            if (preferenceTable.Columns["mnuExceptHardEdgeHidingOnViewportNavigating"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuExceptHardEdgeHidingOnViewportNavigating.Checked = (bool)preferenceRow["mnuExceptHardEdgeHidingOnViewportNavigating"];
                            }

                            #endregion mnuExceptHardEdgeHidingOnViewportNavigating

                            #region mnuSharplEdgesOffOnSubdMesh

                            if (preferenceTable.Columns["mnuSharplEdgesOffOnSubdMesh"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSharplEdgesOffOnSubdMesh.Checked = (bool)preferenceRow["mnuSharplEdgesOffOnSubdMesh"];
                            }

                            #endregion mnuSharplEdgesOffOnSubdMesh

                            #region mnuSharpEdgesOnOnNewObject

                            if (preferenceTable.Columns["mnuSharpEdgesOnOnNewObject"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewObject.Checked = (bool)preferenceRow["mnuSharpEdgesOnOnNewObject"];
                            }

                            #endregion mnuSharpEdgesOnOnNewObject

                            #region mnuSharpEdgesOnOnNewOrganicObject

                            if (preferenceTable.Columns["mnuSharpEdgesOnOnNewOrganicObject"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOnNewOrganicObject.Checked = (bool)preferenceRow["mnuSharpEdgesOnOnNewOrganicObject"];
                            }

                            #endregion mnuSharpEdgesOnOnNewOrganicObject

                            #region mnuSharpEdgesOnOpenMergeImport

                            if (preferenceTable.Columns["mnuSharpEdgesOnOpenMergeImport"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSharpEdgesOnOpenMergeImport.Checked = (bool)preferenceRow["mnuSharpEdgesOnOpenMergeImport"];
                            }

                            #endregion mnuSharpEdgesOnOpenMergeImport

                            #region mnuShowSplineTangents

                            if (preferenceTable.Columns["mnuShowSplineTangents"] != null)
                            {
                                modelDesigner.ShowTangentFlow = (bool)preferenceRow["mnuShowSplineTangents"];

                            }

                            #endregion mnuShowSplineTangents


                            #region startWithObjectModeSurfaceOrientation

                            if (preferenceTable.Columns["mnuUseObjectOrientationInSuobjectSnapping"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked = (bool)preferenceRow["mnuUseObjectOrientationInSuobjectSnapping"];
                                // The window's own flag is read back from the menu item just set,
                                // so the two always match after loading.
                                UseObjectOrientationInSuobjectSnapping = ((AnimationDesignForm)mainForm).mnuUseObjectOrientationInSuobjectSnapping.Checked;
                            }
                            #endregion startWithObjectModeSurfaceOrientation


                            #region HideImagePlaneUIInPlaneTool

                            // From here to the crease group sort settings, each flag has its own
                            // column and is assigned as read.
                            if (preferenceTable.Columns["HideImagePlaneUIInPlaneTool"] != null)
                            {
                                HideImagePlaneUIInPlaneTool = (bool)preferenceRow["HideImagePlaneUIInPlaneTool"];
                            }

                            #endregion HideImagePlaneUIInPlaneTool

                            #region AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible

                            if (preferenceTable.Columns["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"] != null)
                            {
                                AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = (bool)preferenceRow["AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible"];
                            }

                            #endregion AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible

                            #region LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled

                            if (preferenceTable.Columns["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"] != null)
                            {
                                LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = (bool)preferenceRow["LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled"];
                            }

                            #endregion LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled

                            #region ReplaceMainMenuWithMenuStrip

                            if (preferenceTable.Columns["ReplaceMainMenuWithMenuStrip"] != null)
                            {
                                GraphicForm.ReplaceMainMenuWithMenuStrip = (bool)preferenceRow["ReplaceMainMenuWithMenuStrip"];
                            }

                            #endregion ReplaceMainMenuWithMenuStrip

                            #region SaveFileSnapShotFileEnabled

                            if (preferenceTable.Columns["SaveFileSnapShotFileEnabled"] != null)
                            {
                                SaveFileSnapShotFileEnabled = (bool)preferenceRow["SaveFileSnapShotFileEnabled"];
                            }

                            #endregion SaveFileSnapShotFileEnabled

                            #region StaticCubeMap

                            if (preferenceTable.Columns["StaticCubeMap"] != null)
                            {
                                // The cube map group carries four values together; the UV scale
                                // comes from a column named with a Character_ prefix and must be
                                // typed float.
                                Character.StaticCubeMap = (bool)preferenceRow["StaticCubeMap"];

                                Character.FrontOnlyOnCubeMap = (bool)preferenceRow["FrontOnlyOnCubeMap"];
                                Character.FlipUVOnCubeMap = (bool)preferenceRow["FlipUVOnCubeMap"];
                                Character.CubeMapUVScale = (float)preferenceRow["Character_CubeMapUVScale"];
                            }

                            #endregion StaticCubeMap
                            #region SphericalCubeMap

                            if (preferenceTable.Columns["SphericalCubeMap"] != null)
                            {
                                Character.SphericalCubeMap = (bool)preferenceRow["SphericalCubeMap"];
                            }

                            #endregion SphericalCubeMap

                            #region SaveBGImageWithFile

                            if (preferenceTable.Columns["SaveBGImageWithFile"] != null)
                            {
                                SaveBGImageWithFile = (bool)preferenceRow["SaveBGImageWithFile"];
                            }

                            #endregion SaveBGImageWithFile

                            #region _DrawMeshToolHelpTextVisible

                            if (preferenceTable.Columns["DrawMeshToolHelpTextVisible"] != null)
                            {
                                DrawMeshToolHelpTextVisible = (bool)preferenceRow["DrawMeshToolHelpTextVisible"];
                            }

                            #endregion _DrawMeshToolHelpTextVisible

                            if (preferenceTable.Columns["SubdEdgeCreaseGroupSortAscend"] != null)
                            {
                                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend = (bool)preferenceRow["SubdEdgeCreaseGroupSortAscend"];
                            }

                            if (preferenceTable.Columns["SubdEdgeCreaseGroupType"] != null)
                            {
                                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType = (int)preferenceRow["SubdEdgeCreaseGroupType"];
                            }

                            if (preferenceTable.Columns["UseWorkplaneAsInputSpace"] != null)
                            {
                                // Reaches the transform list control through the model designer's
                                // main form rather than this window's form reference.
                                modelDesigner.mainForm.transformListControl.UseWorkplaneAsInputSpace = (bool)preferenceRow["UseWorkplaneAsInputSpace"];
                            }


                            if (preferenceTable.Columns["SnapToFrozenObjectEnabled"] != null)
                            {
                                CharacterHolder.SnapToFrozenObjectEnabled = (bool)preferenceRow["SnapToFrozenObjectEnabled"];
                            }

                            if (preferenceTable.Columns["mnuFPS"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuFPS.Checked = (bool)preferenceRow["mnuFPS"];
                            }

                            if (preferenceTable.Columns["mnuShowSubdLevel"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowSubdLevel.Checked = (bool)preferenceRow["mnuShowSubdLevel"];
                            }
                            if (preferenceTable.Columns["mnuShowIsolateOperationStatus"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowIsolateOperationStatus.Checked = (bool)preferenceRow["mnuShowIsolateOperationStatus"];
                            }

                            // Tweak multi-selection and point-pick items travel together under the
                            // first column.
                            if (preferenceTable.Columns["StreamEngineTweakMultiSelection"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuTweakMultiSelection.Checked = (bool)preferenceRow["StreamEngineTweakMultiSelection"];
                                ((AnimationDesignForm)mainForm).mnuTweakPointPick.Checked = (bool)preferenceRow["StreamEngineTweakPointPick"];
                            }

                            


                            // A stored style of 0 checks mnuRadialMenuSafeStyle and any other
                            // value checks mnuRadialMenuQuickStyle. The two items are always set
                            // opposite to each other.
                            if (preferenceTable.Columns["RadialMenuStyle"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuRadialMenuSafeStyle.Checked = ((int)preferenceRow["RadialMenuStyle"] == 0) ? true : false;
                                ((AnimationDesignForm)mainForm).mnuRadialMenuQuickStyle.Checked = !((AnimationDesignForm)mainForm).mnuRadialMenuSafeStyle.Checked;

                                ((AnimationDesignForm)mainForm).mnuRadialMenuShowHotKeys.Checked = (bool)preferenceRow["RadialMenuShowHotKeys"];

                                // Without the RadialMenuShowHotKeysFlag column, hotkey display is
                                // forced off, overriding the value just read.
                                if (preferenceTable.Columns["RadialMenuShowHotKeysFlag"] == null)
                                {
                                    ((AnimationDesignForm)mainForm).mnuRadialMenuShowHotKeys.Checked = false;
                                }
                            }

                            if (preferenceTable.Columns["RadialMenuEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuRadialMenuEnabled.Checked = (bool)preferenceRow["RadialMenuEnabled"];
                            }




                            // The rotation lock is guarded by modelHighlightColor, a column from
                            // the color group. It is read even when the color block was skipped,
                            // and any file with that column must also contain this one.
                            if (preferenceTable.Columns["modelHighlightColor"] != null)
                            {
                                AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked = (bool)preferenceRow["DirectionalOrthgraphicViewRotationLocked"];
                            }

                            if (preferenceTable.Columns["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"] != null)
                            {
                                AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = (bool)preferenceRow["IngoreDirectionalOrthgraphicViewRotationLockedInSnapView"];
                            }

                            // Multi-threading and stylus pressure are static switches on
                            // AbstractGraphicWindow, each under its own guard.
                            if (preferenceTable.Columns["MultiThreadingDisabled"] != null)
                            {
                                AbstractGraphicWindow.MultiThreadingDisabled = (bool)preferenceRow["MultiThreadingDisabled"];
                            }

                            if (preferenceTable.Columns["UseStylusPressure"] != null)
                            {
                                AbstractGraphicWindow.UseStylusPressure = (bool)preferenceRow["UseStylusPressure"];
                            }


                            // This second use of the VolumeScale guard applies the scale, light
                            // directions, optional per-target light attachments and floor
                            // settings.
                            if (preferenceTable.Columns["VolumeScale"] != null)
                            {
                                float volumeScale = (float)preferenceRow["VolumeScale"];

                                // The scale is accepted only strictly between 0.00099 and 1000.01.
                                // A saved 0.001 or 1000 is used, while 0 or 2000 is ignored and
                                // the current scale stays.
                                if (volumeScale > 0.00099f && volumeScale < 1000.01f)
                                {
                                    base.VolumeScale = volumeScale;
                                }

                                // Light directions are rebuilt from separate X, Y and Z float
                                // columns and assigned without normalization.
                                this.firstLightDir = new Vector3((float)preferenceRow["FirstLightDirX"], (float)preferenceRow["FirstLightDirY"], (float)preferenceRow["FirstLightDirZ"]);
                                this.secondLightDir = new Vector3((float)preferenceRow["SecondLightDirX"], (float)preferenceRow["SecondLightDirY"], (float)preferenceRow["SecondLightDirZ"]);
                                this.thirdLightDir = new Vector3((float)preferenceRow["ThirdLightDirX"], (float)preferenceRow["ThirdLightDirY"], (float)preferenceRow["ThirdLightDirZ"]);

                                if (preferenceTable.Columns["NumPresentTargets"] != null)
                                {
                                    int numPresentTargets = (int)preferenceRow["NumPresentTargets"];
                                    int numLights = (int)preferenceRow["NumLights"];

                                    // Attachment directions are read only for four present targets
                                    // and three lights; any other count leaves them unchanged. In
                                    // each column suffix the first digit is the present target and
                                    // the second is the light.
                                    if (numPresentTargets == 4 && numLights == 3)
                                    {
                                        // Each group of three is skipped when its first X cell is
                                        // DBNull, so a file may hold attachments for only some
                                        // targets. Within a group that is read, every other cell
                                        // must be filled.
                                        if (preferenceRow["LightViewportAttachDirX00"] != DBNull.Value)
                                        {
                                            this.LightViewportAttachDir00 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX00"], (float)preferenceRow["LightViewportAttachDirY00"], (float)preferenceRow["LightViewportAttachDirZ00"]));
                                            this.LightViewportAttachDir01 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX01"], (float)preferenceRow["LightViewportAttachDirY01"], (float)preferenceRow["LightViewportAttachDirZ01"]));
                                            this.LightViewportAttachDir02 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX02"], (float)preferenceRow["LightViewportAttachDirY02"], (float)preferenceRow["LightViewportAttachDirZ02"]));
                                        }

                                        if (preferenceRow["LightViewportAttachDirX10"] != DBNull.Value)
                                        {
                                            this.LightViewportAttachDir10 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX10"], (float)preferenceRow["LightViewportAttachDirY10"], (float)preferenceRow["LightViewportAttachDirZ10"]));
                                            this.LightViewportAttachDir11 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX11"], (float)preferenceRow["LightViewportAttachDirY11"], (float)preferenceRow["LightViewportAttachDirZ11"]));
                                            this.LightViewportAttachDir12 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX12"], (float)preferenceRow["LightViewportAttachDirY12"], (float)preferenceRow["LightViewportAttachDirZ12"]));
                                        }

                                        if (preferenceRow["LightViewportAttachDirX20"] != DBNull.Value)
                                        {
                                            this.LightViewportAttachDir20 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX20"], (float)preferenceRow["LightViewportAttachDirY20"], (float)preferenceRow["LightViewportAttachDirZ20"]));
                                            this.LightViewportAttachDir21 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX21"], (float)preferenceRow["LightViewportAttachDirY21"], (float)preferenceRow["LightViewportAttachDirZ21"]));
                                            this.LightViewportAttachDir22 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX22"], (float)preferenceRow["LightViewportAttachDirY22"], (float)preferenceRow["LightViewportAttachDirZ22"]));
                                        }

                                        if (preferenceRow["LightViewportAttachDirX30"] != DBNull.Value)
                                        {
                                            this.LightViewportAttachDir30 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX30"], (float)preferenceRow["LightViewportAttachDirY30"], (float)preferenceRow["LightViewportAttachDirZ30"]));
                                            this.LightViewportAttachDir31 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX31"], (float)preferenceRow["LightViewportAttachDirY31"], (float)preferenceRow["LightViewportAttachDirZ31"]));
                                            this.LightViewportAttachDir32 = new ReferenceVector3(new Vector3((float)preferenceRow["LightViewportAttachDirX32"], (float)preferenceRow["LightViewportAttachDirY32"], (float)preferenceRow["LightViewportAttachDirZ32"]));
                                        }
                                    }
                                }

                                // Floor visibility and texture settings are read under the
                                // VolumeScale guard and must all be present with it.
                                ShowFloor = (bool)preferenceRow["FloorVisible"];

                                floor.textureCharacterID = (int)preferenceRow["FloorTxCharacterID"];
                                floor.textureMeshID = (int)preferenceRow["FloorTxMeshID"];
                                floor.textureHasAlpha = (bool)preferenceRow["FloorTxHasAlpha"];
                                floor.isNormalMap = (bool)preferenceRow["FloorNormallMaping"];
                                floor.tile = (int)preferenceRow["FloorTile"];
                            }


                            #region vertexSize

                            if (preferenceTable.Columns["vertexSize"] != null)
                            {
                                // The vertex size is read here, outside the color block, so it
                                // loads even when that block was skipped.
                                vertexSizeSet = (int)preferenceRow["vertexSize"];

                                if (preferenceTable.Columns["InterestPointViewTumbling"] != null)
                                {
                                    // Only a true value changes anything, setting both pivot
                                    // options; false leaves them as they are. The
                                    // AlwaysUseCameraFocusPointForRotation and
                                    // ViewRotatePivotStyleWithSelection groups further down can
                                    // overwrite them, and the last one present wins.
                                    if ((bool)preferenceRow["InterestPointViewTumbling"])
                                    {
                                        viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.PointOfInterest;
                                        viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.ObjectPivot;
                                    }
                                }

                                // Shares the poly color guard used inside the color block, but
                                // sits outside it, so this flag loads even when colors are
                                // skipped.
                                if (preferenceTable.Columns["UVWrapingPolyColorStatic"] != null)
                                {
                                    BaseCharacterHolder.UVWrapingShowPolyColor = (bool)preferenceRow["UVWrapingShowPolyColor"];
                                }
                            }

                            #endregion end of vertexSize - Version 2.3.6.70 Included

                            #region edgeWidth

                            if (preferenceTable.Columns["edgeWidthSelectedMesh"] != null)
                            {
                                edgeWidthSelectedMesh = (int)preferenceRow["edgeWidthSelectedMesh"];
                                edgeWidthUnselectedMesh = (int)preferenceRow["edgeWidthUnselectedMesh"];
                                edgeWidthOneMinEdgeNumber = (int)preferenceRow["edgeWidthOneMinEdgeNumber"];
                            }

                            #endregion edgeWidth

                            #region highlightEdgeWidth

                            if (preferenceTable.Columns["highlightEdgeWidth"] != null)
                            {
                                // Both highlight widths start from highlightEdgeWidth. A separate
                                // highlightHardOpenEdgeWidth column, read next, replaces the
                                // second when present.
                                highlightEdgeWidth = (int)preferenceRow["highlightEdgeWidth"];
                                highlightHardOpenEdgeWidth = (int)preferenceRow["highlightEdgeWidth"];
                            }

                            #endregion highlightEdgeWidth


                            #region highlightHardEdgeWidth

                            if (preferenceTable.Columns["highlightHardOpenEdgeWidth"] != null)
                            {
                                highlightHardOpenEdgeWidth = (int)preferenceRow["highlightHardOpenEdgeWidth"];
                            }

                            #endregion highlightHardEdgeWidth

                            #region FileSnapShotSize

                            if (preferenceTable.Columns["FileSnapShotSize"] != null)
                            {
                                // Snapshot size has a floor of 64 and no upper bound; a saved 32
                                // becomes 64.
                                FileSnapShotSize = Math.Max(64, (int)preferenceRow["FileSnapShotSize"]);
                            }

                            #endregion FileSnapShotSize


                            #region CubeMapResolution

                            if (preferenceTable.Columns["CubeMapResolution"] != null)
                            {
                                // Cube map resolution is stored as read, without clamping.
                                Character.CubeMapResolution = (int)preferenceRow["CubeMapResolution"];
                            }

                            #endregion CubeMapResolution


                            #region DrawMeshMaskSize

                            if (preferenceTable.Columns["DrawMeshMaskSize"] != null) // Version 2.3.6.70
                            {
                                DrawMeshMaskSize = 16;
                            }

                            #endregion DrawMeshMaskSize

                            #region CurveSelectionWidth

                            // Curve widths and spline sizes from here to the core count are stored
                            // without clamping, each under its own guard.
                            if (preferenceTable.Columns["CurveSelectionWidth"] != null)
                            {
                                Curve.CurveSelectionWidth = (int)preferenceRow["CurveSelectionWidth"];
                            }

                            #endregion CurveSelectionWidth

                            #region CurveUnselectionWidth

                            if (preferenceTable.Columns["CurveUnselectionWidth"] != null)
                            {
                                Curve.CurveUnselectionWidth = (int)preferenceRow["CurveUnselectionWidth"];
                            }

                            #endregion CurveUnselectionWidth

                            #region SplineVertexSize

                            if (preferenceTable.Columns["SplineVertexSize"] != null)
                            {
                                Curve.SplineVertexSizeSet = (int)preferenceRow["SplineVertexSize"];
                            }

                            #endregion SplineVertexSize

                            #region SplineTangentSize

                            if (preferenceTable.Columns["SplineTangentSize"] != null)
                            {
                                Curve.SplineTangentSizeSet = (int)preferenceRow["SplineTangentSize"];
                            }

                            #endregion SplineTangentSize

                            #region NumCores

                            if (preferenceTable.Columns["NumCores"] != null)
                            {
                                // NumCores replaces the default computed at the start. It is
                                // raised to at least 1 but has no upper cap, unlike the default's
                                // limit of 2.
                                AbstractGraphicWindow.numCores = Math.Max(1, (int)preferenceRow["NumCores"]);
                                // The same guard carries the undo limit, stored as read, and the
                                // sound recording device name and format index, which must all be
                                // present.
                                undoLevels = (int)preferenceRow["MaxNumUndos"];
                                designModeIndex = 3;

                                WaveDeviceAndFormatSepupForm.currentDeviceName = (string)preferenceRow["SoundRecordingDeviceName"];
                                WaveDeviceAndFormatSepupForm.currentFormatIndex = (int)preferenceRow["SoundRecordingWaveFormat"];
                            }

                            #endregion NumCores

                            #region DxpScheme

                            // DxpScheme also carries the dock hide speed and the visual style
                            // flag. The back-color style and dark scheme flags have their own
                            // guards.
                            if (preferenceTable.Columns["DxpScheme"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                mainFormH.DxpScheme = (int)preferenceRow["DxpScheme"];
                                mainFormH.dockHideSpeed = (int)preferenceRow["dockHideSpeed"];
                                GraphicForm.UseVisualStyle = (bool)preferenceRow["useVisualStyle"];
                                
                            }

                            if (preferenceTable.Columns["useVisualStyleBackColor"] != null)
                            {
                                GraphicForm.UseVisualStyleBackColor = (bool)preferenceRow["useVisualStyleBackColor"];
                            }

                            if (preferenceTable.Columns["IsDarkScheme"] != null)
                            {
                                GraphicForm.IsDarkScheme = (bool)preferenceRow["IsDarkScheme"];

                            }


                            if (preferenceTable.Columns["MaterialIconScale"] != null)
                            {
                                // Material icon scale is stored as read, with no lower bound.
                                MaterialLibraryControl.MaterialIconScale = (float)preferenceRow["MaterialIconScale"];
                            }

                             

                            #endregion DxpScheme

                            #region MainWindowInitializationPos
                            // The saved window position is clamped in three steps. Each coordinate
                            // is raised to 0, then capped so at least 100 pixels remain inside the
                            // screen rectangle My3DUtil returns for that point, then raised to 0
                            // again. On a screen at X 0 with width 1920, a saved left of 5000
                            // becomes min(1820, 5000) = 1820.
                            if (preferenceTable.Columns["WindowLocationX"] != null)
                            {
                                int left = Math.Max(0, (int)preferenceRow["WindowLocationX"]);
                                int top = Math.Max(0, (int)preferenceRow["WindowLocationY"]);

                                Rectangle scrBounds = My3DUtil.GetContainingScreenRectangle(new Point(left, top));

                                left = Math.Min(scrBounds.X + scrBounds.Width - 100, left);
                                top = Math.Min(scrBounds.Y + scrBounds.Height - 100, top);

                                // The second floor at 0 matters when the containing screen sits at
                                // negative coordinates and the cap above produced a negative
                                // value.
                                left = Math.Max(0, left);
                                top = Math.Max(0, top);

                                // The position is passed on only when dynamic start positions are
                                // enabled; the clamping above runs either way.
                                if (My3DUtil.DynamicControlStartPosEnabled)
                                {
                                    ((AnimationDesignForm)mainForm).startLocation = new Point(left, top);
                                }
                            }

                            #endregion MainWindowInitializationPos
                            #region RadialShownInScrCenter

                            if (preferenceTable.Columns["RadialShownInScrCenter"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowRadialMenuCenterScr.Checked = (bool)preferenceRow["RadialShownInScrCenter"];
                                // The three square-marquee behaviour flags share this guard with
                                // the screen-center radial menu item.
                                SquareVertexSelection.DefaultBehaviour = (bool)preferenceRow["SquareMarqueeDefaultBehaviour"];
                                SquareVertexSelection.LeftToRightWindow = (bool)preferenceRow["SquareMarqueeLeftToRightWindow"];
                                SquareVertexSelection.RightToLeftWindow = (bool)preferenceRow["SquareMarqueeRightToLeftWindow"];
                            }

                            #endregion RadialShownInScrCenter

                            #region RadialMenuDefaultPos

                            // The hide-bars-on-full-screen item is read here too, so it needs the
                            // RadialMenuDefaultPos column present.
                            if (preferenceTable.Columns["RadialMenuDefaultPos"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuRadialMenuPositioningDefault.Checked = (bool)preferenceRow["RadialMenuDefaultPos"];
                                ((AnimationDesignForm)mainForm).mnuRadialMenuCenterOnCursorPosition.Checked = (bool)preferenceRow["RadialConstrainOnCursorPos"];
                                ((AnimationDesignForm)mainForm).mnuHideToolBarOnFullScreen.Checked = (bool)preferenceRow["HideBarsOnFullScreen"];

                            }

                            #endregion RadialMenuDefaultPos

                            #region HideTitleNMenuOnFullScreen

                            if (preferenceTable.Columns["HideTitleNMenuOnFullScreen"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHideTitleNMenuOnFullScreen.Checked = (bool)preferenceRow["HideTitleNMenuOnFullScreen"];
                            }

                            #endregion HideTitleNMenuOnFullScreen

                            #region OrthgraphicGridMinScrnInterval

                            if (preferenceTable.Columns["OrthgraphicGridMinScrnInterval"] != null)
                            {
                                // The minimum screen interval is raised to at least 2, and the
                                // auto-shrink flag is read with it.
                                OrthgraphicGridMinScrnInterval = Math.Max(2, (int)preferenceRow["OrthgraphicGridMinScrnInterval"]);
                                OrthgraphicGridIntervalAutoShrinkDisabled = (bool)preferenceRow["OrthgraphicGridIntervalAutoShrinkDisabled"];
                            }

                            if (preferenceTable.Columns["orthgraphicGridInterval"] != null)
                            {
                                orthgraphicGridInterval = (float)preferenceRow["orthgraphicGridInterval"];
                                // A zero or negative grid interval is replaced by 0.01.
                                if (orthgraphicGridInterval <= 0)
                                {
                                    orthgraphicGridInterval = 0.01f;
                                }


                                Floor.FloorGridInterval = (float)preferenceRow["floorGridInterval"];
                                // The workplane interval first copies the floor interval. If
                                // orthgraphicGridNumIntervals is present, the next group replaces
                                // it with its own GridIntervalWorkplane column, so the order of
                                // these two groups matters.
                                Floor.GridIntervalWorkplane = (float)preferenceRow["floorGridInterval"];
                            }

                            if (preferenceTable.Columns["orthgraphicGridNumIntervals"] != null)
                            {
                                // Grid counts and major strides for the floor and the workplane
                                // are stored as read.
                                orthgraphicGridNumIntervals = (int)preferenceRow["orthgraphicGridNumIntervals"];
                                Floor.NumIntervalsPerMajorStride = (int)preferenceRow["NumIntervalsPerMajorStride"];
                                Floor.NumMajorStride = (int)preferenceRow["NumMajorStride"];

                                Floor.GridIntervalWorkplane = (float)preferenceRow["GridIntervalWorkplane"];
                                Floor.NumIntervalsPerMajorStrideWorkplane = (int)preferenceRow["NumIntervalsPerMajorStrideWorkplane"];
                                Floor.NumMajorStrideWorkplane = (int)preferenceRow["NumMajorStrideWorkplane"];
                            }

                            #endregion OrthgraphicGridMinScrnInterval

                            #region RotationGizmoScale

                            if (preferenceTable.Columns["RotationGizmoScale"] != null)
                            {
                                // Rotation gizmo scale and the manipulator sizes that follow are
                                // static on the base gizmo type and stored without clamping.
                                BaseGismo.RotationGizmoScale = (float)preferenceRow["RotationGizmoScale"];
                            }


                            #endregion RotationGizmoScale

                            #region ManipulatorSize

                            if (preferenceTable.Columns["ManipulatorSize"] != null)
                            {
                                BaseGismo.ManipulatorSizeSet = (int)preferenceRow["ManipulatorSize"];
                            }

                            #endregion ManipulatorSize

                            #region ManipulatorSizeDefault

                            if (preferenceTable.Columns["ManipulatorSizeDefault"] != null)
                            {
                                BaseGismo.ManipulatorSizeDefaultSet = (int)preferenceRow["ManipulatorSizeDefault"];
                            }

                            #endregion ManipulatorSize

                            #region PivotManipulatorSize

                            if (preferenceTable.Columns["PivotManipulatorSize"] != null)
                            {
                                // Pivot manipulator size and the pivot-transform visibility menu
                                // item travel together.
                                BaseGismo.PivotManipulatorSize = (int)preferenceRow["PivotManipulatorSize"];
                                ((AnimationDesignForm)mainForm).mnuPivotTransformVisibleInSelectionMode.Checked = (bool)preferenceRow["mnuPivotTransformVisibleInSelectionMode"];
                            }

                            #endregion PivotManipulatorSize

                            #region mnuPivotTransformHiddenAllTime

                            if (preferenceTable.Columns["mnuPivotTransformHiddenAllTime"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuPivotTransformHiddenAllTime.Checked = (bool)preferenceRow["mnuPivotTransformHiddenAllTime"];
                            }

                            #endregion mnuPivotTransformHiddenAllTime

                            #region mnuObjectHighlightEnabled

                            if (preferenceTable.Columns["mnuObjectHighlightEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuObjectHighlightEnabled.Checked = (bool)preferenceRow["mnuObjectHighlightEnabled"];
                            }

                            #endregion mnuObjectHighlightEnabled
                            #region mnuSubobjectHighlightEnabled

                            if (preferenceTable.Columns["mnuSubobjectHighlightEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSubobjectHighlightEnabled.Checked = (bool)preferenceRow["mnuSubobjectHighlightEnabled"];
                            }

                            #endregion mnuSubobjectHighlightEnabled

                            #region HeadLightOn

                            if (preferenceTable.Columns["HeadLightOn"] != null)
                            {
                                // The head light flag goes to a field that the catch block resets
                                // to false if loading fails. The stepping-on-Ctrl option shares
                                // this guard.
                                headLightOnFromCustomSetting = (bool)preferenceRow["HeadLightOn"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.SteppingEnabledOnCtrlDown = (bool)preferenceRow["SteppingEnabledOnCtrlDown"];
                            }

                            #endregion HeadLightOn


                            #region WorkPlaneVisible

                            if (preferenceTable.Columns["WorkPlaneVisible"] != null)
                            {
                                // The workplane is changed through a toggle, so it is flipped only
                                // when its current state differs from the stored one. Calling the
                                // toggle whenever the column is present would invert a state that
                                // already matches.
                                if (workPlane.visible != (bool)preferenceRow["WorkPlaneVisible"])
                                {
                                    modelDesigner.ToggleWorkPlaneVisibility();
                                }
                            }

                            #endregion WorkPlaneVisible

                            #region ApplyDefaultTexture

                            if (preferenceTable.Columns["ApplyDefaultTexture"] != null)
                            {
                                modelDesigner.ApplyDefaultTexture = (bool)preferenceRow["ApplyDefaultTexture"];
                            }

                            #endregion ApplyDefaultTexture


                            #region RetopoModeEnabled

                            if (preferenceTable.Columns["RetopoModeEnabled"] != null)
                            {
                                modelDesigner.RetopoModeEnabled = (bool)preferenceRow["RetopoModeEnabled"];
                            }

                            #endregion RetopoModeEnabled


                            #region AutoNatrualizeWholeOnSplinePointTransforming

                            if (preferenceTable.Columns["AutoNatrualizeWholeOnSplinePointTransforming"] != null)
                            {
                                // The guard is the Whole column, but both are read, so files with
                                // it must also carry AutoNatrualizeOnSplinePointTransforming.
                                modelDesigner.AutoNaturalizeOnSplinePointTransforming = (bool)preferenceRow["AutoNatrualizeOnSplinePointTransforming"];
                                modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming = (bool)preferenceRow["AutoNatrualizeWholeOnSplinePointTransforming"];
                            }

                            #endregion AutoNatrualizeWholeOnSplinePointTransforming

                            #region AutoSubdCreaseEnabled

                            if (preferenceTable.Columns["AutoSubdCreaseEnabled"] != null)
                            {
                                modelDesigner.AutoSubdCreaseEnabled = (bool)preferenceRow["AutoSubdCreaseEnabled"];
                            }

                            #endregion AutoSubdCreaseEnabled


                            #region SetOrganicFlagOnNewPrimitive

                            // Modeling flags from here on go to the model designer instance, each
                            // under its own column.
                            if (preferenceTable.Columns["SetOrganicFlagOnNewPrimitive"] != null)
                            {
                                // Organic Flag.
                                modelDesigner.SetOrganicFlagOnNewPrimitive = (bool)preferenceRow["SetOrganicFlagOnNewPrimitive"];


                            }
                            #endregion SetOrganicFlagOnNewPrimitive

                            #region KeepTrianglesInHoleCapping

                            if (preferenceTable.Columns["KeepTrianglesInHoleCapping"] != null)
                            {
                                modelDesigner.KeepTrianglesInHoleCapping = (bool)preferenceRow["KeepTrianglesInHoleCapping"];


                            }
                            #endregion KeepTrianglesInHoleCapping

                            #region EdgeChamferOption2Enabled

                            if (preferenceTable.Columns["EdgeChamferOption2Enabled"] != null) // was AutoGenMatTypeOnMergeEnabled.
                            {
                                modelDesigner.EdgeChamferOption2Enabled = (bool)preferenceRow["EdgeChamferOption2Enabled"];
                            }
                            #endregion EdgeChamferOption2Enabled

                            #region BooleanFullConnectionLines

                            if (preferenceTable.Columns["BooleanFullConnectionLines"] != null)
                            {
                                modelDesigner.BooleanFullConnectionLines = (bool)preferenceRow["BooleanFullConnectionLines"];
                            }
                            #endregion BooleanFullConnectionLines

                            #region SortObjectRenderOrderEnabled

                            if (preferenceTable.Columns["SortObjectRenderOrderEnabled"] != null) // was HideObjectListControlInSHModeOnStart
                            {
                                modelDesigner.SortObjectRenderOrderEnabled = (bool)preferenceRow["SortObjectRenderOrderEnabled"];

                            }

                            #endregion SortObjectRenderOrderEnabled

                            #region ManipulatorVisibleToggleDisabled

                            if (preferenceTable.Columns["ManipulatorVisibleToggleDisabled"] != null) // was AutoSortOnSceneLoadingEnabled
                            {
                                modelDesigner.ManipulatorVisibleToggleDisabled = (bool)preferenceRow["ManipulatorVisibleToggleDisabled"];

                            }

                            #endregion ManipulatorVisibleToggleDisabled

                            #region UpdateMirrorInstancesInRealTime

                            if (preferenceTable.Columns["UpdateMirrorInstancesInRealTime"] != null)
                            {
                                modelDesigner.UpdateMirrorInstancesInRealTime = (bool)preferenceRow["UpdateMirrorInstancesInRealTime"];
                            }
                            #endregion UpdateMirrorInstancesInRealTime

                            #region SnappingEnabled

                            // The four snapping-type check boxes on the bottom bar are restored as
                            // a set.
                            if (preferenceTable.Columns["cbxMoveChecked"] != null)
                            {
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxMove.Checked = (bool)preferenceRow["cbxMoveChecked"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxRotate.Checked = (bool)preferenceRow["cbxRotateChecked"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxScale.Checked = (bool)preferenceRow["cbxScaleChecked"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.cbxUM.Checked = (bool)preferenceRow["cbxUMChecked"];
                            }

                            #endregion SnappingEnabled

                            #region TemporarySubdivisionEnabled

                            if (preferenceTable.Columns["TemporarySubdivisionEnabled"] != null)
                            {
                                modelDesigner.TemporarySubdivisionEnabled = (bool)preferenceRow["TemporarySubdivisionEnabled"];
                            }

                            #endregion TemporarySubdivisionEnabled

                            #region AutoNaturalizeOnSelectedAdjSplinePointTransforming

                            if (preferenceTable.Columns["AutoNaturalizeOnSelectedAdjSplinePointTransforming"] != null)
                            {
                                modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming = (bool)preferenceRow["AutoNaturalizeOnSelectedAdjSplinePointTransforming"];
                            }

                            #endregion AutoNaturalizeOnSelectedAdjSplinePointTransforming

                            #region AutoDepthInSplineCreation

                            if (preferenceTable.Columns["AutoDepthInSplineCreation"] != null)
                            {
                                modelDesigner.AutoDepthInSplineCreation = (bool)preferenceRow["AutoDepthInSplineCreation"];
                            }

                            #endregion AutoDepthInSplineCreation

                            #region AutoSetNewSplinePointSpaceInfo

                            if (preferenceTable.Columns["AutoSetNewSplinePointSpaceInfo"] != null)
                            {
                                modelDesigner.AutoSetNewSplinePointSpaceInfo = (bool)preferenceRow["AutoSetNewSplinePointSpaceInfo"];

                            }

                            #endregion AutoSetNewSplinePointSpaceInfo

                            #region SynchronizeUVSelectionAndPolygonSelection

                            if (preferenceTable.Columns["SynchronizeUVSelectionAndPolygonSelection"] != null)
                            {
                                modelDesigner.SynchronizeUVSelectionAndPolygonSelection = (bool)preferenceRow["SynchronizeUVSelectionAndPolygonSelection"];

                            }

                            #endregion SynchronizeUVSelectionAndPolygonSelection

                            #region AutoSetSceneScaleEnabled

                            if (preferenceTable.Columns["AutoSetSceneScaleEnabled"] != null)
                            {
                                // This is the only place where the scene auto scaling switched off
                                // at the start can be turned back on.
                                modelDesigner.AutoSetSceneScaleEnabled = (bool)preferenceRow["AutoSetSceneScaleEnabled"];

                            }

                            #endregion AutoSetSceneScaleEnabled

                            #region OccludedSelectionEnabled

                            if (preferenceTable.Columns["OccludedSelectionEnabled"] != null)
                            {
                                modelDesigner.OccludedSelectionEnabled = (bool)preferenceRow["OccludedSelectionEnabled"];
                            }
                            #endregion OccludedSelectionEnabled

                            #region OccludedSelectionEnabled_Object

                            if (preferenceTable.Columns["OccludedSelectionEnabled_Object"] != null)
                            {
                                modelDesigner.OccludedSelectionEnabled_Object = (bool)preferenceRow["OccludedSelectionEnabled_Object"];
                            }
                            #endregion OccludedSelectionEnabled_Object

                            #region ProportionalSubobjectSlide

                            if (preferenceTable.Columns["ProportionalSubobjectSlide"] != null)
                            {
                                modelDesigner.ProportionalSubobjectSlide = (bool)preferenceRow["ProportionalSubobjectSlide"];
                            }

                            #endregion ProportionalSubobjectSlide

                            #region MouseWheelSpeed

                            if (preferenceTable.Columns["MouseWheelSpeed"] != null)
                            {
                                // Mouse wheel speed is clamped to 0.1..10; a saved 25 becomes 10.
                                AbstractGraphicWindow.MouseWheelSpeed = Math.Min(10.0f, Math.Max(0.1f, (float)preferenceRow["MouseWheelSpeed"]));
                            }

                            #endregion MouseWheelSpeed

                            #region AutoSubDCreaseWeight

                            if (preferenceTable.Columns["AutoSubDCreaseWeight"] != null)
                            {
                                // Automatic crease weight is clamped to 0..1.
                                BaseCharacterHolder.AutoSubDCreaseWeight = Math.Min(1.0f, Math.Max(0.0f, (float)preferenceRow["AutoSubDCreaseWeight"]));
                            }

                            #endregion AutoSubDCreaseWeight

                            #region ExtrudeThreshold

                            if (preferenceTable.Columns["ExtrudeThreshold"] != null)
                            {
                                // The extrusion mouse threshold is at least 3 and has no upper
                                // cap.
                                ModelDesigner.MinMouseMoveExtrusionThresholdSet = Math.Max(3, (int)preferenceRow["ExtrudeThreshold"]);
                            }
                            #endregion ExtrudeThreshold

                            #region streamLineSelectionRotationSpeed

                            if (preferenceTable.Columns["streamLineSelectionRotationSpeed"] != null)
                            {
                                ModelDesigner.streamLineSelectionRotationSpeed = (int)preferenceRow["streamLineSelectionRotationSpeed"];
                            }

                            #endregion streamLineSelectionRotationSpeed

                            #region SwitchMarqueeSelectThroughFromMMBToLMB

                            // Marquee and paint selection button switches share one guard.
                            if (preferenceTable.Columns["SwitchMarqueeSelectThroughFromMMBToLMB"] != null)
                            {
                                ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB = (bool)preferenceRow["SwitchMarqueeSelectThroughFromMMBToLMB"];
                                ModelDesigner.SwitchPaintSelectFromMMBToLMB = (bool)preferenceRow["SwitchPaintSelectFromMMBToLMB"];
                            }

                            #endregion SwitchMarqueeSelectThroughFromMMBToLMB

                            #region SwitchSimilarFacingSelectFromMMBToLMB

                            if (preferenceTable.Columns["SwitchSimilarFacingSelectFromMMBToLMB"] != null)
                            {
                                ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB = (bool)preferenceRow["SwitchSimilarFacingSelectFromMMBToLMB"];
                            }

                            #endregion SwitchSimilarFacingSelectFromMMBToLMB

                            #region UsingGridIntervalForStepping

                            // Step values come with the grid-interval flag. The angle snap value
                            // is stored and set as a string, not a number.
                            if (preferenceTable.Columns["UsingGridIntervalForStepping"] != null)
                            {
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.UsingGridIntervalForStepping = ((bool)preferenceRow["UsingGridIntervalForStepping"]);
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.MoveStepValueSet = (float)preferenceRow["MoveStepValueSet"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.AngleSnapValueSet = (string)preferenceRow["AngleSnapValueSet"];
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSet = (float)preferenceRow["ScaleStepValueSet"];
                            }

                            #endregion UsingGridIntervalForStepping

                            #region ScaleStepValueSetMaya

                            if (preferenceTable.Columns["ScaleStepValueSetMaya"] != null)
                            {
                                ((AnimationDesignForm)mainForm).modellingControlBottomBar.ScaleStepValueSetMaya = (float)preferenceRow["ScaleStepValueSetMaya"];
                            }

                            #endregion ScaleStepValueSetMaya
                            // Snapping changes only through ToggleSnapping, so the toggle runs
                            // only when the stored value differs from the bar's current state.
                            if (preferenceTable.Columns["SnappingEnabled"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                if ((bool)preferenceRow["SnappingEnabled"] != mainFormH.modellingControlBottomBar.SnappingEnabled)
                                {
                                    mainFormH.modellingControlBottomBar.ToggleSnapping();

                                    #region UpdateSnappingMenu

                                    // After the toggle, the main form is given the new state, so
                                    // its snapping menu matches the bar.
                                    mainFormH.OnSnappingEnabledChanged(mainFormH.modellingControlBottomBar.SnappingEnabled);

                                    #endregion UpdateSnappingMenu
                                }
                            }

                            #region _transformationValueDisplayEnabled

                            // The fixed-position item is not read from the file; it is set to the
                            // opposite of the floating-position item.
                            if (preferenceTable.Columns["transformationValueDisplayEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuTransformValueDisplayEnabled.Checked = (bool)preferenceRow["transformationValueDisplayEnabled"];
                                ((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked = (bool)preferenceRow["transformationValueDisplayAtCursorPt"];
                                ((AnimationDesignForm)mainForm).mnuTransformValueDisplayFixedPos.Checked = !((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked;
                            }

                            #endregion _transformationValueDisplayEnabled

                            #region start - LastAccessedDirectory Preferences

                            // LastAccessedDirectory

                            if (preferenceTable.Columns["LastAccessedUserSettingDirectory"] != null)
                            {
                                // Unlike LastAccessedDirectory, this directory is restored for
                                // default-setting files as well. Empty strings are skipped, but a
                                // DBNull cell throws on the cast.
                                if ((string)preferenceRow["LastAccessedUserSettingDirectory"] != string.Empty)
                                {
                                    currentUserSettingDirectory = (string)preferenceRow["LastAccessedUserSettingDirectory"];
                                }
                            }

                            #endregion end -  LastAccessedDirectory Preferences

                            #region unit...
                            // Unit choices and the meter and inch scales load together under the
                            // generic-unit column.
                            if (preferenceTable.Columns["useGenericUnit"] != null)
                            {
                                AbstractGraphicWindow.useGenericUnit = (bool)preferenceRow["useGenericUnit"];
                                AbstractGraphicWindow.useMeterUnit = (bool)preferenceRow["useMeterUnit"];
                                AbstractGraphicWindow.useInchUnit = (bool)preferenceRow["useInchUnit"];
                                AbstractGraphicWindow.meterUnitScale = (float)preferenceRow["meterUnitScale"];
                                AbstractGraphicWindow.inchUnitScale = (float)preferenceRow["inchUnitScale"];

                                // A meter scale of zero or less falls back to 1.0, so a saved 0 or
                                // -1 becomes 1.0.
                                if (AbstractGraphicWindow.meterUnitScale <= 0)
                                {
                                    AbstractGraphicWindow.meterUnitScale = 1.0f;
                                }

                                // An inch scale of zero or less falls back to 0.0254, the length
                                // of an inch in meters.
                                if (AbstractGraphicWindow.inchUnitScale <= 0)
                                {
                                    AbstractGraphicWindow.inchUnitScale = 0.0254f;
                                }
                            }

                            if (preferenceTable.Columns["DefaultPresentDecimalPlaces"] != null)
                            {
                                // Decimal places are clamped to 0..12; a saved 15 becomes 12.
                                My3DUtil.DefaultPresentDecimalPlaces = Math.Max(0, Math.Min(12, (int)preferenceRow["DefaultPresentDecimalPlaces"]));
                            }

                            if (preferenceTable.Columns["useMMUnit"] != null)
                            {
                                AbstractGraphicWindow.useMillimeterUnit = (bool)preferenceRow["useMMUnit"];
                                AbstractGraphicWindow.millimeterUnitScale = (float)preferenceRow["mmUnitScale"];

                                // A millimeter scale of zero or less falls back to 0.001.
                                if (AbstractGraphicWindow.millimeterUnitScale <= 0)
                                {
                                    AbstractGraphicWindow.millimeterUnitScale = 0.001f;
                                }
                            }

                            if (preferenceTable.Columns["useCMUnit"] != null)
                            {
                                AbstractGraphicWindow.useCentimeterUnit = (bool)preferenceRow["useCMUnit"];
                                AbstractGraphicWindow.centimeterUnitScale = (float)preferenceRow["cmUnitScale"];

                                // A centimeter scale of zero or less falls back to 0.01.
                                if (AbstractGraphicWindow.centimeterUnitScale <= 0)
                                {
                                    AbstractGraphicWindow.centimeterUnitScale = 0.01f;
                                }
                            }

                            #endregion unit...

                            #region viewRotationPivot...

                            if (preferenceTable.Columns["AlwaysUseCameraFocusPointForRotation"] != null)
                            {
                                // Only a true value has an effect, setting both pivot options to
                                // the camera focus point. It overrides the interest-point choice
                                // made earlier and is itself overridden by
                                // ViewRotatePivotStyleWithSelection when that column exists.
                                if ((bool)preferenceRow["AlwaysUseCameraFocusPointForRotation"])
                                {
                                    viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.CameraFocusPoint;
                                    viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.CameraFocusPoint;
                                }
                            }
                            #endregion viewRotationPivot...

                            #region UVSelectionRadius

                            if (preferenceTable.Columns["UVSelectionRadius"] != null)
                            {
                                // The UV selection radius is stored as read, without the clamp
                                // applied to the viewport selection radius.
                                UVUnwrapForm.SelectionAllowanceSet = (int)preferenceRow["UVSelectionRadius"];
                            }
                            #endregion UVSelectionRadius

                            #region allowZeroExtrusion

                            if (preferenceTable.Columns["allowZeroExtrusion"] != null)
                            {
                                modelDesigner.allowZeroExtrusion = ((bool)preferenceRow["allowZeroExtrusion"]);
                            }

                            #endregion allowZeroExtrusion

                            #region EvenBrushWeight

                            if (preferenceTable.Columns["EvenBrushWeight"] != null)
                            {
                                modelDesigner.EvenBrushWeight = ((bool)preferenceRow["EvenBrushWeight"]);
                            }

                            #endregion EvenBrushWeight

                            #region EdgeLoopStopAtPoles

                            if (preferenceTable.Columns["EdgeLoopStopAtPoles"] != null)
                            {
                                modelDesigner.EdgeLoopStopAtPoles = (bool)preferenceRow["EdgeLoopStopAtPoles"];
                            }

                            #endregion EdgeLoopStopAtPoles

                            #region IsLassoDefaultSelectionStyle

                            if (preferenceTable.Columns["IsLassoDefaultSelectionStyle"] != null)
                            {
                                // The value is held in the local declared before the try and
                                // applied to the model designer after the catch, not here.
                                isSteppingAngleSnappingEnabled = (bool)preferenceRow["IsLassoDefaultSelectionStyle"];
                            }

                            #endregion IsLassoDefaultSelectionStyle


                            #region LoadViewportLayoutFromFile

                            if (preferenceTable.Columns["LoadViewportLayoutFromFile"] != null)
                            {
                                modelDesigner.LoadViewportLayoutFromFile = (bool)preferenceRow["LoadViewportLayoutFromFile"];
                            }


                            #endregion LoadViewportLayoutFromFile

                            #region LoadLightSettingsFromFile

                            if (preferenceTable.Columns["LoadLightSettingsFromFile"] != null)
                            {
                                modelDesigner.LoadLightSettingsFromFile = (bool)preferenceRow["LoadLightSettingsFromFile"];
                            }

                            #endregion LoadLightSettingsFromFile

                            #region UsingSavedManualTranform

                            if (preferenceTable.Columns["UsingSavedManualTranform"] != null)
                            {
                                modelDesigner.UsingSavedManualTransform = (bool)preferenceRow["UsingSavedManualTranform"];
                            }

                            #endregion UsingSavedManualTranform

                            #region ClearViewportLayoutOnNewScene

                            if (preferenceTable.Columns["ClearViewportLayoutOnNewScene"] != null)
                            {
                                modelDesigner.ClearViewportLayoutOnNewScene = (bool)preferenceRow["ClearViewportLayoutOnNewScene"];
                            }

                            #endregion ClearViewportLayoutOnNewScene

                            #region ClearClipboardOnShutDown

                            if (preferenceTable.Columns["ClearClipboardOnShutDown"] != null)
                            {
                                modelDesigner.ClearClipboardOnShutDown = (bool)preferenceRow["ClearClipboardOnShutDown"];
                            }

                            #endregion ClearClipboardOnShutDown

                            #region ClearClipboardOnShutDown

                            if (preferenceTable.Columns["KeepSceneHierarchyInSceneExplorer"] != null)
                            {
                                modelDesigner.KeepSceneHierarchyInSceneExplorer = (bool)preferenceRow["KeepSceneHierarchyInSceneExplorer"];
                            }

                            #endregion ClearClipboardOnShutDown

                            #region KeepSteppingsInfoInManipulationWindwo

                            if (preferenceTable.Columns["KeepSteppingsInfoInManipulationWindwo"] != null)
                            {
                                modelDesigner.KeepSteppingsInfoInManipulationWindwo = (bool)preferenceRow["KeepSteppingsInfoInManipulationWindwo"];

                            }

                            #endregion KeepSteppingsInfoInManipulationWindwo

                            #region KeepObjectListInSceneExplorer

                            if (preferenceTable.Columns["KeepObjectListInSceneExplorer"] != null)
                            {
                                modelDesigner.KeepObjectListInSceneExplorer = (bool)preferenceRow["KeepObjectListInSceneExplorer"];
                            }

                            #endregion KeepObjectListInSceneExplorer

                            #region KeepRetopoInSceneExplorer

                            if (preferenceTable.Columns["KeepRetopoInSceneExplorer"] != null)
                            {
                                modelDesigner.KeepRetopoInSceneExplorer = (bool)preferenceRow["KeepRetopoInSceneExplorer"];
                            }

                            #endregion KeepRetopoInSceneExplorer

                            #region allowNGonLoopCut

                            if (preferenceTable.Columns["allowNGonLoopCut"] != null)
                            {
                                AnimationDesignForm frm = ((AnimationDesignForm)mainForm);
                                // The allowNGonLoopCut column restores the
                                // loop-slide-in-mixed-polygons menu item; the column and the item
                                // have different names.
                                frm.mnuAllowLoopSlideInMixedNPolygons.Checked = ((bool)preferenceRow["allowNGonLoopCut"]);
                            }

                            #endregion allowNGonLoopCut

                            #region isRenderingBackFaceInBlack

                            if (preferenceTable.Columns["isRenderingBackFaceInBlack"] != null)
                            {
                                Character.isRenderingBackFaceInBlack = ((bool)preferenceRow["isRenderingBackFaceInBlack"]);
                            }

                            #endregion isRenderingBackFaceInBlack

                            #region ManipulatorGoesWithSelectionInManualMode

                            if (preferenceTable.Columns["ManipulatorGoesWithSelectionInManualMode"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuManipulatorGoesWithSelectionInManualMode.Checked = ((bool)preferenceRow["ManipulatorGoesWithSelectionInManualMode"]);
                            }

                            #endregion ManipulatorGoesWithSelectionInManualMode

                            #region EnsureSteppingHappeningInExtrusion

                            if (preferenceTable.Columns["EnsureSteppingHappeningInExtrusion"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuEnsureSteppingHappeningInExtrusionOperations.Checked = (bool)preferenceRow["EnsureSteppingHappeningInExtrusion"];
                            }

                            #endregion EnsureSteppingHappeningInExtrusion

                            #region SurfaceSoftSelectionStyle

                            if (preferenceTable.Columns["SurfaceSoftSelectionStyle"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                // True selects surface-style soft selection and false the
                                // spherical style. Each is applied by calling a method on the soft
                                // selection control.
                                if ((bool)preferenceRow["SurfaceSoftSelectionStyle"])
                                {
                                    mainFormH.modellingSoftSelectionControl.SetSurfaceStyleSoftSelection();
                                }
                                else
                                {
                                    mainFormH.modellingSoftSelectionControl.SetSphericalStyleSoftSelection();
                                }
                            }

                            #endregion SurfaceSoftSelectionStyle

                            #region UseSharpOnHighlightedEdge

                            if (preferenceTable.Columns["AutoRestoreLastSubobjectSelection"] != null)
                            {
                                modelDesigner.AutoRestoreLastSubobjectSelection = (bool)preferenceRow["AutoRestoreLastSubobjectSelection"];

                            }

                            #endregion UseSharpOnHighlightedEdge

                            #region ThreeDCoatAppLingkEnabled

                            if (preferenceTable.Columns["ThreeDCoatAppLingkEnabled"] != null)
                            {
                                modelDesigner.ThreeDCoatAppLingkEnabled = (bool)preferenceRow["ThreeDCoatAppLingkEnabled"];

                            }

                            #endregion ThreeDCoatAppLingkEnabled

                            #region ViewRotatePivotStyleWithSelection/ViewRotatePivotStyleNoSelection

                            if (preferenceTable.Columns["ViewRotatePivotStyleWithSelection"] != null)
                            {
                                // When present, these two integers are cast directly to the pivot
                                // option enums without a range check. They win over both boolean
                                // pivot settings read earlier.
                                viewRotationPivotOptionWithSelection = (ViewRotationPivotOptionWithSelection)((int)preferenceRow["ViewRotatePivotStyleWithSelection"]);
                                viewRotationPivotOptionNoSelection = (ViewRotationPivotOptionNoSelection)((int)preferenceRow["ViewRotatePivotStyleNoSelection"]);
                            }

                            #endregion ViewRotatePivotStyleWithSelection/ViewRotatePivotStyleNoSelection

                            #region startupSubdivisionLevel

                            if (preferenceTable.Columns["startupSubdivisionLevel"] != null)
                            {
                                // The startup subdivision level is clamped to 1..4 and copied to
                                // the preset level, so both start equal.
                                ModelDesigner.startupSubdivisionLevel = Math.Min(4, Math.Max(1, (int)preferenceRow["startupSubdivisionLevel"]));
                                ModelDesigner.PresetSubdivisionLevel = ModelDesigner.startupSubdivisionLevel;

                            }

                            #endregion startupSubdivisionLevel

                            #region MaxSubdPolyNumber

                            if (preferenceTable.Columns["MaxSubdPolyNumber"] != null)
                            {
                                // The maximum subdivision polygon count is stored as read.
                                ModelDesigner.MaxSubdPolyNumber = (int)preferenceRow["MaxSubdPolyNumber"];
                            }

                            #endregion MaxSubdPolyNumber

                            #region SubdivisionIncreaseCapLevel

                            if (preferenceTable.Columns["SubdivisionIncreaseCapLevel"] != null)
                            {
                                // The subdivision cap level is clamped to 1..8.
                                ModelDesigner.SubdivisionIncreaseCapLevel = Math.Min(8, Math.Max(1, (int)preferenceRow["SubdivisionIncreaseCapLevel"]));
                            }

                            #endregion SubdivisionIncreaseCapLevel

                            #region EdgeDoubleLoopSlideConstraintStyle

                            if (preferenceTable.Columns["EdgeDoubleLoopSlideConstraintStyle"] != null)
                            {
                                // The double-loop slide constraint style is clamped to 0..2; a
                                // saved 5 becomes 2.
                                ModelDesigner.EdgeDoubleLoopSlideConstraintStyle = Math.Max(0, Math.Min(2, (int)preferenceRow["EdgeDoubleLoopSlideConstraintStyle"]));
                            }

                            #endregion EdgeDoubleLoopSlideConstraintStyle

                            #region AutoSaveTimeInterval

                            if (preferenceTable.Columns["AutoSaveTimeInterval"] != null)
                            {
                                // The auto-save interval is clamped to 0..120 and the file count
                                // to 0..200; a saved 300 files becomes 200.
                                ModelDesigner.AutoSaveTimeInterval = Math.Max(0, Math.Min(120, (int)preferenceRow["AutoSaveTimeInterval"]));
                                ModelDesigner.MaxNumAutoSaveFiles = Math.Max(0, Math.Min(200, (int)preferenceRow["MaxNumAutoSaveFiles"]));
                            }
                            #endregion AutoSaveTimeInterval


                            #region AutoSaveEnabled

                            if (preferenceTable.Columns["AutoSaveEnabled"] != null)
                            {
                                ModelDesigner.AutoSaveEnabled = (bool)preferenceRow["AutoSaveEnabled"];
                            }

                            #endregion AutoSaveEnabled


                            #region SelectSimilarThreshold

                            if (preferenceTable.Columns["SelectSimilarThreshold"] != null)
                            {
                                // The similarity threshold is clamped to 0..1. The normal
                                // threshold read next is stored without clamping.
                                ModelDesigner.SelectSimilarThreshold = (float)Math.Min(1.0f, Math.Max(0.0f, (float)preferenceRow["SelectSimilarThreshold"]));
                            }

                            if (preferenceTable.Columns["SelectSimilarThresholdNormal"] != null)
                            {
                                ModelDesigner.SelectSimilarThresholdNormal = (float)preferenceRow["SelectSimilarThresholdNormal"];
                            }


                            #endregion SelectSimilarThreshold



                            #region fineTransformNavigateSpeed

                            if (preferenceTable.Columns["fineTransformNavigateSpeed"] != null)
                            {
                                // Fine transform navigation speed is static on
                                // AbstractGraphicWindow and stored as read.
                                AbstractGraphicWindow.fineTransformNavigateSpeed = (float)preferenceRow["fineTransformNavigateSpeed"];
                            }

                            #endregion fineTransformNavigateSpeed

                            #region tweakSpeed

                            if (preferenceTable.Columns["tweakSpeed"] != null)
                            {
                                AbstractGraphicWindow.tweakSpeed = (float)preferenceRow["tweakSpeed"];

                                // The miscellaneous modifier control is refreshed right after
                                // tweakSpeed changes so its display matches. It is reached through
                                // a static instance, and a null instance would throw here and stop
                                // loading.
                                MiscModControl.miscModControl.UpdateTweakSpeedPresentation();

                                // Fine navigate speed shares the tweakSpeed guard and is read
                                // after the refresh call.
                                AbstractGraphicWindow.fineNavigateSpeed = (float)preferenceRow["fineNavigateSpeed"];
                            }

                            #endregion tweakSpeed
                            #region RelaxDefaultWeight

                            // The relax weight and the three stream line timing values are static
                            // on ModelDesigner and stored as read.
                            if (preferenceTable.Columns["RelaxDefaultWeight"] != null)
                            {
                                ModelDesigner.RelaxDefaultWeight = (float)preferenceRow["RelaxDefaultWeight"];
                            }

                            #endregion RelaxDefaultWeight

                            #region StreamLineDelayEventTiming

                            if (preferenceTable.Columns["StreamLineDelayEventTiming"] != null)
                            {
                                ModelDesigner.StreamLineDelayEventTiming = (float)preferenceRow["StreamLineDelayEventTiming"];
                            }

                            #endregion StreamLineDelayEventTiming

                            #region StreamLineClickEventTiming

                            if (preferenceTable.Columns["StreamLineClickEventTiming"] != null)
                            {
                                ModelDesigner.StreamLineClickEventTiming = (float)preferenceRow["StreamLineClickEventTiming"];
                            }

                            #endregion StreamLineClickEventTiming

                            #region StreamLineMBEventTiming

                            if (preferenceTable.Columns["StreamLineMBEventTiming"] != null)
                            {
                                ModelDesigner.StreamLineMBEventTiming = (float)preferenceRow["StreamLineMBEventTiming"];
                            }

                            #endregion StreamLineMBEventTiming

                            #region RadialMenuRightClickToStay

                            if (preferenceTable.Columns["RadialMenuRightClickToStay"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuRadialMenuRightClickToStay.Checked = (bool)preferenceRow["RadialMenuRightClickToStay"];
                            }

                            #endregion RadialMenuRightClickToStay

                            #region ShowLastExecutedCommand

                            if (preferenceTable.Columns["ShowLastExecutedCommand"] != null)
                            {
                                ShowLastExecutedCommand = (bool)preferenceRow["ShowLastExecutedCommand"];
                            }

                            #endregion ShowLastExecutedCommand


                            #region EdgeShoulderStyleExtrusion

                            if (preferenceTable.Columns["EdgeShoulderStyleExtrusion"] != null)
                            {
                                // True checks the shoulder-style button. False checks the
                                // flat-style button rather than unchecking the shoulder one.
                                if ((bool)preferenceRow["EdgeShoulderStyleExtrusion"])
                                {
                                    ((AnimationDesignForm)mainForm).edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked = true;
                                }
                                else
                                {
                                    ((AnimationDesignForm)mainForm).edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Checked = true;
                                }

                            }

                            #endregion EdgeShoulderStyleExtrusion

                            #region MeshHierarchyModeUIHidden

                            if (preferenceTable.Columns["MeshHierarchyModeUIHidden"] != null)
                            {
                                modelDesigner.MeshHierarchyModeUIHidden = (bool)preferenceRow["MeshHierarchyModeUIHidden"];

                                // When DiscardObjectTransformingOptionsOnLoad is set, the object
                                // transforming options here and in the next three groups are not
                                // restored. Each group tests the flag in its own condition.
                                if (!DiscardObjectTransformingOptionsOnLoad)
                                {
                                    ((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnScaling.Checked = (bool)preferenceRow["MaintainObjectPositionOnScaling"];
                                }
                            }

                            if (preferenceTable.Columns["mnuMaintainObjectPositionOnRotation"] != null &&
                                !DiscardObjectTransformingOptionsOnLoad)
                            {
                                ((AnimationDesignForm)mainForm).mnuMaintainObjectPositionOnRotation.Checked = (bool)preferenceRow["mnuMaintainObjectPositionOnRotation"];
                                ((AnimationDesignForm)mainForm).mnuObjectSpaceRotation.Checked = (bool)preferenceRow["mnuObjectSpaceRotation"];
                            }

                            if (preferenceTable.Columns["MaintainObjectScaleOnScaling"] != null &&
                                !DiscardObjectTransformingOptionsOnLoad)
                            {
                                ((AnimationDesignForm)mainForm).mnuMaintainObjectScaleOnScaling.Checked = (bool)preferenceRow["MaintainObjectScaleOnScaling"];
                            }

                            if (preferenceTable.Columns["ManipulatorSpaceObjectScalingDisabled"] != null &&
                                !DiscardObjectTransformingOptionsOnLoad)
                            {
                                ((AnimationDesignForm)mainForm).mnuManipulatorSpaceObjectScalingDisabled.Checked = (bool)preferenceRow["ManipulatorSpaceObjectScalingDisabled"];
                            }

                            // The three object stepping scale items are each read from the file
                            // rather than derived from one another.
                            if (preferenceTable.Columns["mnuObjectSteppingScaleIterate"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIterate.Checked = (bool)preferenceRow["mnuObjectSteppingScaleIterate"];
                                ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleRelative.Checked = (bool)preferenceRow["mnuObjectSteppingScaleRelative"];
                                ((AnimationDesignForm)mainForm).mnuObjectSteppingScaleIncremental.Checked = (bool)preferenceRow["mnuObjectSteppingScaleIncremental"];
                            }

                            if (preferenceTable.Columns["GroupPivotGoesWithObjects"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuGroupPivotGoesWithObjects.Checked = (bool)preferenceRow["GroupPivotGoesWithObjects"];
                            }

                            if (preferenceTable.Columns["SubobjectSelectionCenterIsBoundingCenter"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSubobjectSelectionCenterIsBoundingCenter.Checked = (bool)preferenceRow["SubobjectSelectionCenterIsBoundingCenter"];
                            }

                            #endregion MeshHierarchyModeUIHidden


                            #region RetopoZOffset

                            if (preferenceTable.Columns["RetopoZOffset"] != null)
                            {
                                // The toggle-between-previous-type option is read under the
                                // RetopoZOffset guard, so both columns come together.
                                ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType = (bool)preferenceRow["AllowSuobjectTypeHotkeyToggleBetweenPreviousType"];
                                Character.RetopoZOffset = (float)preferenceRow["RetopoZOffset"];
                            }

                            #endregion RetopoZOffset

                            #region AllowSuobjectTypeHotkeyToggleBetweenObjectType

                            if (preferenceTable.Columns["AllowSuobjectTypeHotkeyToggleBetweenObjectType"] != null)
                            {
                                ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType = (bool)preferenceRow["AllowSuobjectTypeHotkeyToggleBetweenObjectType"];
                            }


                            #endregion AllowSuobjectTypeHotkeyToggleBetweenObjectType

                            #region MultisampleType

                            if (preferenceTable.Columns["MultisampleType"] != null)
                            {
                                // Multisample type and quality are stored as integers and must be
                                // present together.
                                AbstractGraphicWindow.MultisampleType = (int)preferenceRow["MultisampleType"];
                                AbstractGraphicWindow.MultisampleQuality = (int)preferenceRow["MultisampleQuality"];
                            }

                            #endregion MultisampleType



                            #region AdvanceLookAtPointOnZoomingInOrthographicView

                            if (preferenceTable.Columns["AdvanceLookAtPointOnZoomingInOrthographicView"] != null)
                            {
                                modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView = false;
                            }

                            #endregion AdvanceLookAtPointOnZoomingInOrthographicView


                            #region MaintainBothCameraFocusPositionOnOrhtoViewZooming

                            if (preferenceTable.Columns["MaintainBothCameraFocusPositionOnOrhtoViewZooming"] != null)
                            {
                                modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming = (bool)preferenceRow["MaintainBothCameraFocusPositionOnOrhtoViewZooming"];
                            }
                            #endregion  MaintainBothCameraFocusPositionOnOrhtoViewZooming

                            #region _UseVertexNormalForRetopSnappingOnTransform

                            if (preferenceTable.Columns["UseVertexNormalForRetopSnappingOnTransform"] != null)
                            {
                                modelDesigner.UseVertexNormalForRetopSnappingOnTransform = (bool)preferenceRow["UseVertexNormalForRetopSnappingOnTransform"];
                            }
                            #endregion _UseVertexNormalForRetopSnappingOnTransform

                            #region AllowEdgeLoopRingCollapseOnHighlightedEdge

                            if (preferenceTable.Columns["AllowEdgeLoopRingCollapseOnHighlightedEdge"] != null)
                            {
                                ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge = (bool)preferenceRow["AllowEdgeLoopRingCollapseOnHighlightedEdge"];
                            }

                            #endregion AllowEdgeLoopRingCollapseOnHighlightedEdge

                            #region RMBActionCancelEnabled

                            if (preferenceTable.Columns["RMBActionCancelEnabled"] != null)
                            {
                                ModelDesigner.RMBActionCancelEnabled = (bool)preferenceRow["RMBActionCancelEnabled"];
                            }

                            #endregion RMBActionCancelEnabled

                            #region DisableSnappingBySpace

                            if (preferenceTable.Columns["DisableSnappingBySpace"] != null)
                            {
                                ModelDesigner.DisableSnappingBySpace = (bool)preferenceRow["DisableSnappingBySpace"];
                            }

                            #endregion DisableSnappingBySpace

                            #region AutoSaveLoad

                            if (preferenceTable.Columns["AutoSaveLoad"] != null)
                            {
                                ModelDesigner.AutoSaveLoad = (bool)preferenceRow["AutoSaveLoad"];
                            }

                            #endregion AutoSaveLoad

                            #region LoadSceneWarningMsgDisabled

                            if (preferenceTable.Columns["LoadSceneWarningMsgDisabled"] != null)
                            {
                                ModelDesigner.LoadSceneWarningMsgDisabled = (bool)preferenceRow["LoadSceneWarningMsgDisabled"];
                            }

                            #endregion LoadSceneWarningMsgDisabled

                            #region OptimizePolygonsWithOverlapFacesOnExporting

                            if (preferenceTable.Columns["OptimizePolygonsWithOverlapFacesOnExporting"] != null)
                            {
                                ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting = (bool)preferenceRow["OptimizePolygonsWithOverlapFacesOnExporting"];
                            }

                            #endregion LoadSceneWarningMsgDisabled

                            #region ShowFormatOptionsOnImportExport

                            if (preferenceTable.Columns["ShowFormatOptionsOnImportExport"] != null)
                            {
                                ModelDesigner.ShowFormatOptionsOnImportExport = (bool)preferenceRow["ShowFormatOptionsOnImportExport"];
                            }

                            #endregion ShowFormatOptionsOnImportExport

                            #region AutoSelectUnhiddenObjects

                            if (preferenceTable.Columns["AutoSelectUnhiddenObjects"] != null)
                            {
                                ModelDesigner.AutoSelectUnhiddenObjects = (bool)preferenceRow["AutoSelectUnhiddenObjects"];
                            }

                            #endregion AutoSelectUnhiddenObjects


                            #region OcclusionSelectionSnappingIncludeRetopoReferenceObjects

                            if (preferenceTable.Columns["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"] != null)
                            {
                                ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects = (bool)preferenceRow["OcclusionSelectionSnappingIncludeRetopoReferenceObjects"];
                            }

                            #endregion OcclusionSelectionSnappingIncludeRetopoReferenceObjects

                            #region SurfaceAlignIsDefaultCircularize

                            if (preferenceTable.Columns["SurfaceAlignIsDefaultCircularize"] != null)
                            {
                                ModelDesigner.SurfaceAlignIsDefaultCircularize = (bool)preferenceRow["SurfaceAlignIsDefaultCircularize"];
                            }

                            #endregion SurfaceAlignIsDefaultCircularize

                            #region DoubleLMBClickEdgeForHoleSelection

                            if (preferenceTable.Columns["DoubleLMBClickEdgeForHoleSelection"] != null)
                            {
                                ModelDesigner.DoubleLMBClickEdgeForHoleSelection = (bool)preferenceRow["DoubleLMBClickEdgeForHoleSelection"];
                            }

                            #endregion DoubleLMBClickEdgeForHoleSelection

                            #region MultiSelectionDisabledOnModeChanged

                            if (preferenceTable.Columns["MultiSelectionDisabledOnModeChanged"] != null)
                            {
                                ModelDesigner.MultiSelectionDisabledOnModeChanged = (bool)preferenceRow["MultiSelectionDisabledOnModeChanged"];
                            }

                            #endregion MultiSelectionDisabledOnModeChanged

                            #region MultiSelectionTurnedOffOnModeChanged

                            if (preferenceTable.Columns["MultiSelectionTurnedOffOnModeChanged"] != null)
                            {
                                ModelDesigner.MultiSelectionTurnedOffOnModeChanged = (bool)preferenceRow["MultiSelectionTurnedOffOnModeChanged"];
                            }

                            #endregion MultiSelectionTurnedOffOnModeChanged

                            #region AllowBridgeHolesWithDifferentEdgeNumber

                            if (preferenceTable.Columns["AllowBridgeHolesWithDifferentEdgeNumber"] != null)
                            {
                                modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber = (bool)preferenceRow["AllowBridgeHolesWithDifferentEdgeNumber"];
                            }

                            #endregion AllowBridgeHolesWithDifferentEdgeNumber

                            #region AutoSelectLoopcutEdges

                            if (preferenceTable.Columns["AutoSelectLoopcutEdges"] != null)
                            {
                                ModelDesigner.AutoSelectLoopcutEdges = (bool)preferenceRow["AutoSelectLoopcutEdges"];
                            }

                            #endregion AutoSelectLoopcutEdges

                            #region KeepSuobjectSelectionsInSeperateStack

                            if (preferenceTable.Columns["KeepSuobjectSelectionsInSeperateStack"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuKeepSuobjectSelectionsInSeperateStack.Checked = (bool)preferenceRow["KeepSuobjectSelectionsInSeperateStack"];
                            }

                            #endregion KeepSuobjectSelectionsInSeperateStack

                            #region KeepObjectSelectionsInSeperateStack

                            if (preferenceTable.Columns["KeepObjectSelectionsInSeperateStack"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuKeepObjectSelectionsInSeperateStack.Checked = (bool)preferenceRow["KeepObjectSelectionsInSeperateStack"];
                            }

                            #endregion KeepObjectSelectionsInSeperateStack


                            #region ViewInfoEnabledOnUndoRedo

                            if (preferenceTable.Columns["ViewInfoEnabledOnUndoRedo"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuViewInfoEnabledOnUndoRedo.Checked = (bool)preferenceRow["ViewInfoEnabledOnUndoRedo"];
                            }

                            #endregion ViewInfoEnabledOnUndoRedo

                            #region ShowHUD

                            // HUDColor also guards these two settings. This check lies outside the
                            // color block, so they load even when colors are skipped.
                            if (preferenceTable.Columns["HUDColor"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowHUD.Checked = (bool)preferenceRow["ShowHUD"];

                                ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB = (bool)preferenceRow["SwitchObjectCycleSelectionFromMMBToLMB"];

                            }

                            #endregion ShowHUD

                            #region MatCapAssignmentUndoRedoEnabled

                            if (preferenceTable.Columns["MatCapAssignmentUndoRedoEnabled"] != null)
                            {
                                ModelDesigner.MatCapAssignmentUndoRedoEnabled = (bool)preferenceRow["MatCapAssignmentUndoRedoEnabled"];
                                ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = (bool)preferenceRow["MatCapDragDropAssignmentWorksOnlyOnSelectedObjects"];
                            }

                            #endregion MatCapAssignmentUndoRedoEnabled

                            #region SmartTipsSystemInfoFlag

                            if (preferenceTable.Columns["ShowViewSize"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowViewSize.Checked = (bool)preferenceRow["ShowViewSize"];
                            }

                            // Manipulator, stepping and snapping state items share one guard.
                            if (preferenceTable.Columns["ShowManipulatorState"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowManipulatorState.Checked = (bool)preferenceRow["ShowManipulatorState"];
                                ((AnimationDesignForm)mainForm).mnuShowSteppingState.Checked = (bool)preferenceRow["ShowSteppingState"];
                                ((AnimationDesignForm)mainForm).mnuShowSnappingState.Checked = (bool)preferenceRow["ShowSnappingState"];
                            }


                            if (preferenceTable.Columns["mnuShowStreamLineToolHotkeyPrompt"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowStreamLineToolHotkeyPrompt.Checked = (bool)preferenceRow["mnuShowStreamLineToolHotkeyPrompt"];
                            }

                            if (preferenceTable.Columns["ShowSceneInfo"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowSceneInfo.Checked = (bool)preferenceRow["ShowSceneInfo"];
                                ((AnimationDesignForm)mainForm).mnuShowManipulationData.Checked = (bool)preferenceRow["ShowManipulationData"];
                            }

                            if (preferenceTable.Columns["mnuShowActivatedToolCueInfo"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowActivatedToolCueInfo.Checked = (bool)preferenceRow["mnuShowActivatedToolCueInfo"];
                            }

                            if (preferenceTable.Columns["ShowObjectScale"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowObjectScale.Checked = (bool)preferenceRow["ShowObjectScale"];
                            }

                            if (preferenceTable.Columns["ShowGridSize"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuDisplayGridSize.Checked = (bool)preferenceRow["ShowGridSize"];
                            }

                            // Horizontal and vertical HUD style items are set as opposites from
                            // one column.
                            if (preferenceTable.Columns["HUDHorizontalStyle"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHUDHorizontalStyle.Checked = (bool)preferenceRow["HUDHorizontalStyle"];
                                ((AnimationDesignForm)mainForm).mnuHUDVerticalStyle.Checked = !(bool)preferenceRow["HUDHorizontalStyle"];
                            }

                            #endregion SmartTipsSystemInfoFlag

                            #region RevertToDefaultRadialMenuInEmptySpace

                            if (preferenceTable.Columns["RevertToDefaultRadialMenuInEmptySpace"] != null)
                            {
                                modelDesigner.RevertToDefaultRadialMenuInEmptySpace = (bool)preferenceRow["RevertToDefaultRadialMenuInEmptySpace"];
                            }

                            #endregion

                            #region ManipulatorStyleFlags, objectModeShadingFlags, objectModeFilterFlags

                            // The filter flags are written into the model designer's existing
                            // arrays rather than new ones. Those arrays must already hold at least
                            // six, six, four and three slots.
                            if (preferenceTable.Columns["CycleManipulatorOrientationStyleFilterFlags0"] != null)
                            {
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags0"];
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags1"];
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags2"];
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags3"];
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags4"];
                                modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5] = (bool)preferenceRow["CycleManipulatorOrientationStyleFilterFlags5"];


                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[0] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags0"];
                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[1] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags1"];
                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[2] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags2"];
                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[3] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags3"];
                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[4] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags4"];
                                modelDesigner.CycleManipulatorPositionStyleFilterFlags[5] = (bool)preferenceRow["CycleManipulatorPositionStyleFilterFlags5"];

                                modelDesigner.CycleObjectIndividualShadingFilterFlags[0] = (bool)preferenceRow["CycleObjectIndividualShadingFilterFlags0"];
                                modelDesigner.CycleObjectIndividualShadingFilterFlags[1] = (bool)preferenceRow["CycleObjectIndividualShadingFilterFlags1"];
                                modelDesigner.CycleObjectIndividualShadingFilterFlags[2] = (bool)preferenceRow["CycleObjectIndividualShadingFilterFlags2"];
                                modelDesigner.CycleObjectIndividualShadingFilterFlags[3] = (bool)preferenceRow["CycleObjectIndividualShadingFilterFlags3"];

                                modelDesigner.CycleShadingFilterFlags[0] = (bool)preferenceRow["CycleShadingFilterFlags0"];
                                modelDesigner.CycleShadingFilterFlags[1] = (bool)preferenceRow["CycleShadingFilterFlags1"];
                                modelDesigner.CycleShadingFilterFlags[2] = (bool)preferenceRow["CycleShadingFilterFlags2"];
                            }
                            #endregion



                            #region ShowCreaseEdgeColor

                            // ShowCreaseEdgeColor guarded the crease colors inside the color
                            // block; here it restores the display flag itself.
                            if (preferenceTable.Columns["ShowCreaseEdgeColor"] != null)
                            {
                                modelDesigner.ShowCreaseEdgeColor = (bool)preferenceRow["ShowCreaseEdgeColor"];
                            }

                            #endregion ShowSubdEdges

                            #region ShowSubdEdges

                            if (preferenceTable.Columns["ShowSubdEdges"] != null)
                            {
                                modelDesigner.ShowSubdEdges = (bool)preferenceRow["ShowSubdEdges"];
                            }

                            #endregion ShowSubdEdges


                            #region ShowUVSeamEdgeColor

                            if (preferenceTable.Columns["ShowUVSeamEdgeColor"] != null)
                            {
                                modelDesigner.ShowUVSeamEdgeColor = (bool)preferenceRow["ShowUVSeamEdgeColor"];
                            }

                            #endregion ShowUVSeamEdgeColor

                            #region ShowCreaseEdgeColorOnUnsubdOrganicMesh

                            if (preferenceTable.Columns["ShowCreaseEdgeColorOnUnsubdOrganicMesh"] != null)
                            {
                                modelDesigner.ShowCreaseEdgeColorOnUnsubdOrganicMesh = (bool)preferenceRow["ShowCreaseEdgeColorOnUnsubdOrganicMesh"];
                            }

                            #endregion ShowCreaseEdgeColorOnUnsubdOrganicMesh


                            #region ShowOpenEdgeColor

                            if (preferenceTable.Columns["ShowOpenEdgeColor"] != null)
                            {
                                modelDesigner.ShowOpenEdgeColor = (bool)preferenceRow["ShowOpenEdgeColor"];
                            }

                            #endregion ShowOpenEdgeColor

                            #region ShowHardEdgeColor

                            // ShowHardEdgeColor is read under the HardEdgeColor guard, so the
                            // color column must be present for the flag to load.
                            if (preferenceTable.Columns["HardEdgeColor"] != null)
                            {
                                modelDesigner.ShowHardEdgeColor = (bool)preferenceRow["ShowHardEdgeColor"];
                            }

                            #endregion ShowHardEdgeColor

                            #region ShowHardEdgeColorOnUnSelected

                            if (preferenceTable.Columns["ShowHardEdgeColorOnUnSelected"] != null)
                            {
                                modelDesigner.ShowHardEdgeColorOnUnSelected = (bool)preferenceRow["ShowHardEdgeColorOnUnSelected"];

                            }
                            #endregion ShowHardEdgeColorOnUnSelected

                            #region HideEdgesInObjectMode

                            if (preferenceTable.Columns["HideEdgesInObjectMode"] != null)
                            {
                                modelDesigner.HideEdgesInObjectMode = (bool)preferenceRow["HideEdgesInObjectMode"];
                            }

                            #endregion HideEdgesInObjectMode

                            #region RenderEdgesWithSpecifiedColorInObjectMode

                            if (preferenceTable.Columns["RenderEdgesWithSpecifiedColorInObjectMode"] != null)
                            {
                                modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode = (bool)preferenceRow["RenderEdgesWithSpecifiedColorInObjectMode"];

                            }

                            #endregion RenderEdgesWithSpecifiedColorInObjectMode

                            #region ShowGuidLines

                            if (preferenceTable.Columns["ShowGuidLines"] != null)
                            {
                                modelDesigner.ShowGuidLines = (bool)preferenceRow["ShowGuidLines"];
                            }

                            #endregion ShowGuidLines

                            #region RenderImagePlaneWithSpecialOptions

                            if (preferenceTable.Columns["RenderImagePlaneWithSpecialOptions"] != null)
                            {
                                modelDesigner.RenderImagePlaneWithSpecialOptions = (bool)preferenceRow["RenderImagePlaneWithSpecialOptions"];
                            }

                            #endregion RenderImagePlaneWithSpecialOptions


                            #region ShowObjectPivotInObjectMeshMode

                            if (preferenceTable.Columns["ShowObjectPivotInObjectMeshMode"] != null)
                            {
                                modelDesigner.ShowObjectPivotInObjectMeshMode = (bool)preferenceRow["ShowObjectPivotInObjectMeshMode"];
                            }

                            #endregion ShowObjectPivotInObjectMeshMode

                            #region ShowObjectPivotInSubobjectMode

                            if (preferenceTable.Columns["ShowObjectPivotInSubobjectMode"] != null)
                            {
                                modelDesigner.ShowObjectPivotInSubobjectMode = (bool)preferenceRow["ShowObjectPivotInSubobjectMode"];
                            }

                            #endregion ShowObjectPivotInSubobjectMode

                            #region ManualTransformRestore

                            // The smartTipsSystemX column guards both tool window positions and
                            // all snapping menu items. The positions are applied only with dynamic
                            // start positions enabled, but the snapping items are always read, and
                            // the form is notified once after the last one is set.
                            if (preferenceTable.Columns["smartTipsSystemX"] != null)
                            {
                                #region DynamicControlPositioning

                                if (My3DUtil.DynamicControlStartPosEnabled)
                                {
                                    int smartTipsSystemX = (int)preferenceRow["smartTipsSystemX"];
                                    int smartTipsSystemY = (int)preferenceRow["smartTipsSystemY"];

                                    ((AnimationDesignForm)mainForm).SmartTipsSystemLocation = new System.Drawing.Point(smartTipsSystemX, smartTipsSystemY);

                                    // The help window position is read as another X and Y pair
                                    // under the same condition.
                                    int toolInstantHelpSystemX = (int)preferenceRow["toolInstantHelpSystemX"];
                                    int toolInstantHelpSystemY = (int)preferenceRow["toolInstantHelpSystemY"];

                                    ((AnimationDesignForm)mainForm).ToolInstantHelpSystemLocation = new System.Drawing.Point(toolInstantHelpSystemX, toolInstantHelpSystemY);
                                }
                                #endregion DynamicControlPositioning

                                #region ManualTransformsSubCommandIndexChar

                                ((AnimationDesignForm)mainForm).mnuSnappingVertex.Checked = (bool)preferenceRow["SnapToVertex"];
                                ((AnimationDesignForm)mainForm).mnuSnappingEdgeMidPoint.Checked = (bool)preferenceRow["SnapToEdgeMidPoint"];
                                ((AnimationDesignForm)mainForm).mnuSnappingEdge.Checked = (bool)preferenceRow["SnapToEdge"];
                                ((AnimationDesignForm)mainForm).mnuSnappingFace.Checked = (bool)preferenceRow["SnapToFace"];
                                ((AnimationDesignForm)mainForm).mnuSnappingPolygonCenter.Checked = (bool)preferenceRow["SnapToPolyCenter"];
                                ((AnimationDesignForm)mainForm).mnuSnappingSpline.Checked = (bool)preferenceRow["SnapToSpline"];
                                ((AnimationDesignForm)mainForm).mnuSnappingPlane.Checked = (bool)preferenceRow["SnapToPlane"];
                                ((AnimationDesignForm)mainForm).mnuSnappingGridPoint.Checked = (bool)preferenceRow["SnapToGridPoint"];
                                ((AnimationDesignForm)mainForm).mnuSnappingGridLine.Checked = (bool)preferenceRow["SnapToGridLine"];
                                ((AnimationDesignForm)mainForm).mnuSnappingObject.Checked = (bool)preferenceRow["SnapToObject"];
                                ((AnimationDesignForm)mainForm).mnuSnappingMesh.Checked = (bool)preferenceRow["SnapToMesh"];

                                #endregion ManualTransformsSubCommandIndexChar

                                ((AnimationDesignForm)mainForm).OnSnappingOptionChangedFromMenu();


                            }

                            #endregion ManualTransformRestore

                            #region start of BooleanFullConnectionLinesUI Restore

                            if (preferenceTable.Columns["VisualToolFloatControlLoactionX"] != null)
                            {
                                #region DynamicControlPositioning

                                if (My3DUtil.DynamicControlStartPosEnabled)
                                {

                                    // Both float control positions need dynamic start positions
                                    // enabled and are read as X and Y pairs.
                                    modelDesigner.VisualToolFloatControlLoaction = new System.Drawing.Point((int)preferenceRow["VisualToolFloatControlLoactionX"], (int)preferenceRow["VisualToolFloatControlLoactionY"]);
                                    modelDesigner.StreamLineToolOptionControlPt = new System.Drawing.Point((int)preferenceRow["StreamLineToolOptionControlX"], (int)preferenceRow["StreamLineToolOptionControlY"]);
                                }
                                #endregion DynamicControlPositioning
                            }

                            #endregion start of BooleanFullConnectionLinesUI Restore

                            #region ToolSearchWindowHeight

                            if (preferenceTable.Columns["ToolSearchWindowHeight"] != null)
                            {
                                #region DynamicControlPositioning

                                // The tool search window height is restored only with dynamic
                                // start positions enabled.
                                if (My3DUtil.DynamicControlStartPosEnabled)
                                {
                                    ((AnimationDesignForm)mainForm).toolSearchControl.ToolSearchWindowHeight2 = (int)preferenceRow["ToolSearchWindowHeight"];

                                }
                                #endregion
                            }

                            #endregion ToolSearchWindowHeight

                            #region usingUserClippingPlanes

                            // Each of the four viewports has its own user clipping flag and near
                            // and far positions. All twelve columns come together.
                            if (preferenceTable.Columns["usingUserClippingPlanes0"] != null)
                            {
                                usingUserClippingPlanes0 = (bool)preferenceRow["usingUserClippingPlanes0"];
                                userNearViewPlanePos0 = (float)preferenceRow["userNearViewPlanePos0"];
                                userFarViewPlanePos0 = (float)preferenceRow["userFarViewPlanePos0"];

                                usingUserClippingPlanes1 = (bool)preferenceRow["usingUserClippingPlanes1"];
                                userNearViewPlanePos1 = (float)preferenceRow["userNearViewPlanePos1"];
                                userFarViewPlanePos1 = (float)preferenceRow["userFarViewPlanePos1"];

                                usingUserClippingPlanes2 = (bool)preferenceRow["usingUserClippingPlanes2"];
                                userNearViewPlanePos2 = (float)preferenceRow["userNearViewPlanePos2"];
                                userFarViewPlanePos2 = (float)preferenceRow["userFarViewPlanePos2"];

                                usingUserClippingPlanes3 = (bool)preferenceRow["usingUserClippingPlanes3"];
                                userNearViewPlanePos3 = (float)preferenceRow["userNearViewPlanePos3"];
                                userFarViewPlanePos3 = (float)preferenceRow["userFarViewPlanePos3"];
                            }
                            #endregion usingUserClippingPlanes

                            #region computeAutoFarClipPlaneBaseOnSceneObjects

                            if (preferenceTable.Columns["computeAutoFarClipPlaneBaseOnSceneObjects0"] != null)
                            {
                                // Far clip auto-computation is stored separately for each
                                // viewport.
                                computeAutoFarClipPlaneBaseOnSceneObjects0 = (bool)preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects0"];
                                computeAutoFarClipPlaneBaseOnSceneObjects1 = (bool)preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects1"];
                                computeAutoFarClipPlaneBaseOnSceneObjects2 = (bool)preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects2"];
                                computeAutoFarClipPlaneBaseOnSceneObjects3 = (bool)preferenceRow["computeAutoFarClipPlaneBaseOnSceneObjects3"];
                            }
                            #endregion computeAutoFarClipPlaneBaseOnSceneObjects

                            #region NearPlaneScale

                            if (preferenceTable.Columns["NearPlaneScale"] != null)
                            {
                                // Near and far plane scales are set through
                                // AbstractGraphicWindow.PresentTarget and read together.
                                AbstractGraphicWindow.PresentTarget.NearPlaneScale = (float)preferenceRow["NearPlaneScale"];
                                AbstractGraphicWindow.PresentTarget.FarPlaneScale = (float)preferenceRow["FarPlaneScale"];
                            }

                            #endregion NearPlaneScale

                            #region HiddenDockPanelIDs

                            if (preferenceTable.Columns["HiddenDockPanelIDs"] != null)
                            {



                                // The hidden dock panel ids are kept as the raw stored string; no
                                // parsing happens here.
                                AnimationDesignForm.strCaptionHiddenDockPanelIDs = (string)preferenceRow["HiddenDockPanelIDs"];
                            }
                            if (preferenceTable.Columns["HiddenDockPanelCaptionScale"] != null)
                            {
                                // The caption scale is at least 0.1.
                                My3DUtil.HiddenDockPanelCaptionScale = Math.Max(0.1f, (float)preferenceRow["HiddenDockPanelCaptionScale"]);
                            }

                            if (preferenceTable.Columns["DockPanelCaptionFontUsingGUIScale"] != null)
                            {
                                ((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale = (bool)preferenceRow["DockPanelCaptionFontUsingGUIScale"];
                            }

                            if (preferenceTable.Columns["DockPanelCaptionFontFamilyName"] != null)
                            {
                                // When the caption font does not follow the GUI scale, a font is
                                // built from the stored family, size and style and passed to the
                                // form. If the family cell is DBNull, null is passed instead, and
                                // the size and style cells are then not read.
                                if (!((AnimationDesignForm)mainForm).DockPanelCaptionFontUsingGUIScale)
                                {
                                    Font fontH = null;

                                    if (preferenceRow["DockPanelCaptionFontFamilyName"] != DBNull.Value)
                                    {
                                        fontH = new System.Drawing.Font((string)preferenceRow["DockPanelCaptionFontFamilyName"], (float)preferenceRow["DockPanelCaptionFontSize"], (System.Drawing.FontStyle)((int)preferenceRow["DockPanelCaptionFontStyle"]));
                                    }

                                    ((AnimationDesignForm)mainForm).SetDockPanelCaptionFontUserSetting(fontH, true);
                                }
                                else
                                {
                                    // When the caption font follows the GUI scale, the form is
                                    // called only if the caption scale differs from 1 by more than
                                    // 0.001. A scale of 1.0005 makes no call, while 1.2 passes
                                    // null to the form.
                                    if (Math.Abs(1.0f - My3DUtil.HiddenDockPanelCaptionScale) > 0.001f)
                                    {
                                        ((AnimationDesignForm)mainForm).SetDockPanelCaptionFontUserSetting(null, true);
                                    }

                                }
                            }
                            #endregion HiddenDockPanelIDs

                            #region ViewportCornerGadgets

                            if (preferenceTable.Columns["mnuShowViewportCornerGadgets"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowViewportCornerGadgets.Checked = (bool)preferenceRow["mnuShowViewportCornerGadgets"];

                                // Gadget positions are plain integers. The three mouse-button
                                // navigation types are cast to ViewNavigateType without a range
                                // check.
                                viewCornerGadgetManager.ViewCornerGadget1Position = (int)preferenceRow["ViewCornerGadget1Position"];
                                viewCornerGadgetManager.ViewCornerGadget2Position = (int)preferenceRow["ViewCornerGadget2Position"];
                                viewCornerGadgetManager.ViewCornerGadget3Position = (int)preferenceRow["ViewCornerGadget3Position"];
                                viewCornerGadgetManager.ViewCornerGadget4Position = (int)preferenceRow["ViewCornerGadget4Position"];
                                viewCornerGadgetManager.LMBViewNavigateType = (AbstractGraphicWindow.ViewNavigateType)((int)preferenceRow["LMBViewNavigateType"]);
                                viewCornerGadgetManager.MMBViewNavigateType = (AbstractGraphicWindow.ViewNavigateType)((int)preferenceRow["MMBViewNavigateType"]);
                                viewCornerGadgetManager.RMBViewNavigateType = (AbstractGraphicWindow.ViewNavigateType)((int)preferenceRow["RMBViewNavigateType"]);


                            }
                            #endregion ViewportCornerGadgets

                            #region _mnuShowViewportButtons


                            if (preferenceTable.Columns["mnuShowViewportButtons"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowViewportButtons.Checked = (bool)preferenceRow["mnuShowViewportButtons"];
                            }

                            #endregion mnuShowViewportButtons

                            #region mnuShowViewportHotToolButtons

                            if (preferenceTable.Columns["mnuShowViewportHotToolButtons"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowViewportHotToolButtons.Checked = (bool)preferenceRow["mnuShowViewportHotToolButtons"];
                            }

                            #endregion mnuShowViewportHotToolButtons

                            #region mnuShowViewportCameraInfo

                            if (preferenceTable.Columns["mnuShowViewportCameraInfo"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowViewportCameraInfo.Checked = (bool)preferenceRow["mnuShowViewportCameraInfo"];
                            }

                            #endregion mnuShowViewportCameraInfo

                            #region viewSpinCircleVisible

                            // Viewport display flags from here on are instance or static booleans,
                            // each under its own column.
                            if (preferenceTable.Columns["viewSpinCircleVisible"] != null)
                            {
                                viewSpinCircleVisible = (bool)preferenceRow["viewSpinCircleVisible"];
                            }
                            #endregion viewSpinCircleVisible

                            #region HideManipulatorOnViewportNavigating

                            if (preferenceTable.Columns["HideManipulatorOnViewportNavigating"] != null)
                            {
                                modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating.Checked = (bool)preferenceRow["HideManipulatorOnViewportNavigating"];
                            }
                            #endregion HideManipulatorOnViewportNavigating

                            #region _mnuHideSplineOnPreview

                            if (preferenceTable.Columns["mnuHideSplineOnPreview"] != null)
                            {
                                modelDesigner.mainForm.mnuHideSplineOnPreview.Checked = (bool)preferenceRow["mnuHideSplineOnPreview"];
                            }
                            #endregion mnuHideSplineOnPreview

                            #region _UseKeylessContextualSelectionOperator

                            if (preferenceTable.Columns["UseKeylessContextualSelectionOperator"] != null)
                            {
                                UseKeylessContextualSelectionOperator = (bool)preferenceRow["UseKeylessContextualSelectionOperator"];

                            }

                            #endregion _UseKeylessContextualSelectionOperator

                            #region _ViewportVewTypeLablesVisible

                            if (preferenceTable.Columns["ViewportVewTypeLablesVisible"] != null)
                            {
                                ViewportVewTypeLablesVisible = (bool)preferenceRow["ViewportVewTypeLablesVisible"];
                                // Activating a viewport on mouse enter shares the view-type label
                                // guard.
                                AbstractGraphicWindow.ActivateViewportOnMouseEnter = (bool)preferenceRow["ActivateViewportOnMouseEnter"];
                            }

                            #endregion _ViewportVewTypeLablesVisible

                            #region _ActiveToolNameViewportDisplayEnabled

                            if (preferenceTable.Columns["ActiveToolNameViewportDisplayEnabled"] != null)
                            {
                                ActiveToolNameViewportDisplayEnabled = (bool)preferenceRow["ActiveToolNameViewportDisplayEnabled"];
                                // The near-pivot placement option shares the active tool name
                                // guard.
                                ActiveToolNameViewportDisplayNearPivot = (bool)preferenceRow["ActiveToolNameViewportDisplayNearPivot"];
                            }

                            #endregion _ActiveToolNameViewportDisplayEnabled

                            #region _DropStreamLineToolByKeyWillActivateLastStreamLineTool

                            if (preferenceTable.Columns["DropStreamLineToolByKeyWillActivateLastStreamLineTool"] != null)
                            {
                                DropStreamLineToolByKeyWillActivateLastStreamLineTool = (bool)preferenceRow["DropStreamLineToolByKeyWillActivateLastStreamLineTool"];
                            }

                            #endregion _DropStreamLineToolByKeyWillActivateLastStreamLineTool

                            #region ShowHUDInbiggestViewport

                            if (preferenceTable.Columns["ShowHUDInbiggestViewport"] != null)
                            {
                                AbstractGraphicWindow.ShowHUDInbiggestViewport = (bool)preferenceRow["ShowHUDInbiggestViewport"];
                            }

                            #endregion ShowHUDInbiggestViewport

                            #region _OrthographicViewportGradientBackColorEnabled

                            if (preferenceTable.Columns["OrthographicViewportGradientBackColorEnabled"] != null)
                            {
                                OrthographicViewportGradientBackColorEnabled = (bool)preferenceRow["OrthographicViewportGradientBackColorEnabled"];

                            }


                            #endregion OrthographicViewportGradientBackColorEnabled

                            #region UserToolWindowCustomizeEnabled

                            if (preferenceTable.Columns["UserToolWindowCustomizeEnabled"] != null)
                            {
                                UserToolWindowControl.UserToolWindowCustomizeEnabled = (bool)preferenceRow["UserToolWindowCustomizeEnabled"];

                            }

                            #endregion UserToolWindowCustomizeEnabled

                            #region WindowDockingDisabled

                            if (preferenceTable.Columns["WindowDockingDisabled"] != null)
                            {
                                WindowDockingDisabled = (bool)preferenceRow["WindowDockingDisabled"];
                            }

                            #endregion WindowDockingDisabled

                            #region MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime

                            if (preferenceTable.Columns["MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime"] != null)
                            {
                                MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;
                            }

                            #endregion MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime

                            #region TemporarySnappingHotKeyStickyEnabled

                            if (preferenceTable.Columns["TemporarySnappingHotKeyStickyEnabled"] != null)
                            {
                                TemporarySnappingHotKeyStickyEnabled = (bool)preferenceRow["TemporarySnappingHotKeyStickyEnabled"];
                            }

                            #endregion TemporarySnappingHotKeyStickyEnabled

                            #region PolygonDetachOptionUseSimpleOption

                            if (preferenceTable.Columns["PolygonDetachOptionUseSimpleOption"] != null)
                            {
                                PolygonDetachOptions.PolygonDetachOptionUseSimpleOption = (bool)preferenceRow["PolygonDetachOptionUseSimpleOption"];
                            }

                            #endregion PolygonDetachOptionUseSimpleOption

                            #region LMBRMBPanView

                            if (preferenceTable.Columns["LMBRMBPanView"] != null)
                            {
                                AbstractGraphicWindow.LMBRMBPanView = (bool)preferenceRow["LMBRMBPanView"];
                            }

                            #endregion LMBRMBPanView

                            #region KeyNMBPanView

                            if (preferenceTable.Columns["KeyNMBPanView"] != null)
                            {
                                AbstractGraphicWindow.KeyNMBPanView = (bool)preferenceRow["KeyNMBPanView"];
                            }

                            #endregion KeyNMBPanView

                            #region KeyNMBPanView

                            if (preferenceTable.Columns["zoomAtCursor"] != null)
                            {
                                AbstractGraphicWindow.zoomAtCursor = (bool)preferenceRow["zoomAtCursor"];
                            }

                            #endregion KeyNMBPanView

                            #region ToolTipEnabled

                            if (preferenceTable.Columns["ToolTipEnabled"] != null)
                            {
                                // After the flag is stored, the window's and the shortcut tool
                                // manager's tooltip controls are both switched to match it.
                                AbstractGraphicWindow.ToolTipEnabled = (bool)preferenceRow["ToolTipEnabled"];

                                AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
                                ModelDesigner.ShortCutToolManager.SetToolTipControlActive(modelDesigner, AbstractGraphicWindow.ToolTipEnabled);
                            }

                            #endregion ToolTipEnabled

                            #region MoveGizmoToScreenCenterIsOffSight

                            if (preferenceTable.Columns["MoveGizmoToScreenCenterIsOffSight"] != null)
                            {
                                BaseGismo.MoveGizmoToScreenCenterIsOffSight = (bool)preferenceRow["MoveGizmoToScreenCenterIsOffSight"];
                            }

                            #endregion MoveGizmoToScreenCenterIsOffSight

                            #region RadialMenuFontScale

                            if (preferenceTable.Columns["RadialMenuFontScale"] != null)
                            {
                                // Each of the three font scales is raised to at least 0.1.
                                RadialMenuUnit.RadialMenuItem.FontScaleSet = Math.Max(0.1f, (float)preferenceRow["RadialMenuFontScale"]);
                                SmartTipsSystem.ScaleFontSet2 = Math.Max(0.1f, (float)preferenceRow["SmartTipsSystemFontScale"]);
                                viewPortFontScaleSet = Math.Max(0.1f, (float)preferenceRow["ViewPortFontScale"]);
                            }

                            #endregion RadialMenuFontScale

                            #region viewPortBtnScale

                            if (preferenceTable.Columns["viewPortBtnScale"] != null)
                            {
                                // The viewport button scale is at least 1 and is copied to the
                                // menu, tree view and tooltip scales.
                                My3DUtil.viewPortBtnScaleSet = Math.Max(1.0f, (float)preferenceRow["viewPortBtnScale"]);

                                // If menuItemScaleSet is present, the next group replaces these
                                // three copies with their own values, so the order of the two
                                // groups matters.
                                My3DUtil.menuItemScaleSet = My3DUtil.viewPortBtnScaleSet;
                                My3DUtil.treeViewItemScaleSet = My3DUtil.viewPortBtnScaleSet;
                                My3DUtil.tooltipScaleSet = My3DUtil.viewPortBtnScaleSet;
                            }

                            #endregion viewPortBtnScale

                            #region ToolbarScale

                            if (preferenceTable.Columns["ToolbarScale"] != null)
                            {
                                // Toolbar scale is at least 1.
                                My3DUtil.ToolbarScale = Math.Max(1.0f, (float)preferenceRow["ToolbarScale"]);

                            }

                            #endregion ToolbarScale

                            #region MenuItemScale

                            // 'menuItemScaleSet'
                            if (preferenceTable.Columns["menuItemScaleSet"] != null)
                            {
                                // Each of these three scales is at least 1.
                                My3DUtil.menuItemScaleSet = Math.Max(1.0f, (float)preferenceRow["menuItemScaleSet"]);
                                My3DUtil.treeViewItemScaleSet = Math.Max(1.0f, (float)preferenceRow["treeViewItemScaleSet"]);
                                My3DUtil.tooltipScaleSet = Math.Max(1.0f, (float)preferenceRow["tooltipScaleSet"]);


                            }

                            #endregion MenuItemScale

                            #region RadialMenuItemGap

                            if (preferenceTable.Columns["RadialMenuItemGap"] != null)
                            {
                                // The radial menu item gap is stored as read.
                                RadialMenuUnit.RadialMenuItem.ItemGap = (int)preferenceRow["RadialMenuItemGap"];
                            }

                            #endregion RadialMenuItemGap

                            #region _RadialMenuFont_FamilyName_Style_Size

                            // Radial menu font settings need a non-DBNull family name; the style
                            // and size cells are read with it.
                            if (preferenceTable.Columns["RadialMenuFontFamilyName"] != null && preferenceRow["RadialMenuFontFamilyName"] != DBNull.Value)
                            {
                                RadialMenuUnit.RadialMenuItem.FontFamilyName = (string)preferenceRow["RadialMenuFontFamilyName"];
                                RadialMenuUnit.RadialMenuItem.FontStyle = (System.Drawing.FontStyle)(int)preferenceRow["RadialMenuFontStyle"];
                                RadialMenuUnit.RadialMenuItem.FontSize = (float)preferenceRow["RadialMenuFontSize"];
                            }

                            #endregion _RadialMenuFont_FamilyName_Style_Size

                            #region RadialMenuScale

                            if (preferenceTable.Columns["RadialMenuScale"] != null)
                            {
                                // Radial menu and smart tips scales are each at least 0.5.
                                RadialMenuUnit.RadialMenuScaleSet = Math.Max(0.5f, (float)preferenceRow["RadialMenuScale"]);
                                SmartTipsSystem.SmartTipsScaleSet2 = Math.Max(0.5f, (float)preferenceRow["SmartTipsScale"]);
                            }

                            #endregion RadialMenuScale

                            #region TooltipElapseTime

                            if (preferenceTable.Columns["TooltipElapseTime"] != null)
                            {
                                // The stored tooltip delay is applied to the main form type's
                                // static tooltip controller, so it affects every tooltip it shows.
                                AnimationDesignForm.toolTipController.AutoPopDelay = (int)preferenceRow["TooltipElapseTime"];
                            }
                            #endregion TooltipElapseTime

                            #region ExtrusionPreviewFormLocation

                            // The extrusion preview position needs both the column and dynamic
                            // start positions, tested in one condition.
                            if (preferenceTable.Columns["ExtrusionPreviewFormX"] != null && My3DUtil.DynamicControlStartPosEnabled)
                            {
                                ExtrusionPreviewForm.location.X = (int)preferenceRow["ExtrusionPreviewFormX"];
                                ExtrusionPreviewForm.location.Y = (int)preferenceRow["ExtrusionPreviewFormY"];
                            }
                            #endregion ExtrusionPreviewFormLocation

                            #region RenderBGImageInFront

                            if (preferenceTable.Columns["RenderBGImageInFront"] != null)
                            {
                                RenderBGImageInFront = (bool)preferenceRow["RenderBGImageInFront"];
                            }

                            #endregion RenderBGImageInFront


                            #region RenderGridBehindObjects

                            if (preferenceTable.Columns["RenderGridBehindObjects"] != null)
                            {
                                RenderGridBehindObjects = (bool)preferenceRow["RenderGridBehindObjects"];
                            }

                            #endregion RenderGridBehindObjects

                            #region RenderUnselectedObjectInTransparent

                            if (preferenceTable.Columns["RenderUnselectedObjectInTransparent"] != null)
                            {
                                RenderUnselectedObjectInTransparent = (bool)preferenceRow["RenderUnselectedObjectInTransparent"];
                            }

                            #endregion RenderUnselectedObjectInTransparent

                            #region UnselectedObjectInTransparentDisabledOnViewNavigating

                            if (preferenceTable.Columns["UnselectedObjectInTransparentDisabledOnViewNavigating"] != null)
                            {
                                UnselectedObjectInTransparentDisabledOnViewNavigating = (bool)preferenceRow["UnselectedObjectInTransparentDisabledOnViewNavigating"];
                            }

                            #endregion UnselectedObjectInTransparentDisabledOnViewNavigating

                            #region UnselectedObjectAlpha

                            if (preferenceTable.Columns["UnselectedObjectAlpha"] != null)
                            {
                                // Unselected object alpha is stored as read on ModelUtil.
                                ModelUtil.UnselectedObjectAlpha = (int)preferenceRow["UnselectedObjectAlpha"];
                            }

                            #endregion UnselectedObjectAlpha


                            #region RadialMenuUnit.viewportRadialMenuUnitID

                            if (preferenceTable.Columns["viewportRadialMenuUnitID"] != null && preferenceRow["viewportRadialMenuUnitID"] != DBNull.Value)
                            {
                                RadialMenuUnit.viewportRadialMenuUnitID = (string)preferenceRow["viewportRadialMenuUnitID"];
                            }

                            #endregion RadialMenuUnit.viewportRadialMenuUnitID
                            #region RadialMenuUnit.viewportRadialMenuUnitID

                            if (preferenceTable.Columns["viewportRadialMenuUnitID"] != null && preferenceRow["viewportRadialMenuUnitID"] != DBNull.Value)
                            {
                                RadialMenuUnit.viewportRadialMenuUnitID = (string)preferenceRow["viewportRadialMenuUnitID"];
                            }

                            #endregion RadialMenuUnit.viewportRadialMenuUnitID
                            #region ViewPortStreamLineToolID

                            if (preferenceTable.Columns["ViewPortStreamLineToolID"] != null && preferenceRow["ViewPortStreamLineToolID"] != DBNull.Value)
                            {
                                ModelDesigner.StreamLineTool.ViewPortStreamLineToolID = (string)preferenceRow["ViewPortStreamLineToolID"];
                            }

                            #endregion ViewPortStreamLineToolID


                            #region startTopMenuVisible

                            if (preferenceTable.Columns["TopMenuVisible"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);
                                // Top menu visibility is applied through a setter method on the
                                // form rather than a field.
                                mainFormH.SetTopMenuVisible((bool)preferenceRow["TopMenuVisible"]);
                            }

                            #endregion startTopMenuVisible

                            #region startSymmetryEnabled

                            if (preferenceTable.Columns["SymmetryEnabled"] != null)
                            {
                                AnimationDesignForm mainFormH = ((AnimationDesignForm)mainForm);

                                // The symmetry check box on the bottom bar is set directly from
                                // the file.
                                mainFormH.modellingControlBottomBar.cbxSymmetry.Checked = (bool)preferenceRow["SymmetryEnabled"];
                            }

                            #endregion startSymmetryEnabled


                            #region _BGImgTransparency

                            if (preferenceTable.Columns["BGImgTransparency"] != null)
                            {
                                // Background image transparency is stored as read.
                                ViewPortBackgroundImage.BGImgTransparency = (float)preferenceRow["BGImgTransparency"];


                            }

                            #endregion BGImgTransparency


                            #region RetopoOffset

                            if (preferenceTable.Columns["RetopoOffset"] != null)
                            {
                                // The retopo offset settings from here are static on Character,
                                // each under its own guard.
                                Character.RetopoOffset = (float)preferenceRow["RetopoOffset"];
                            }

                            #endregion RetopoOffset
                            #region RetopoOffsetEnabled

                            if (preferenceTable.Columns["RetopoOffsetEnabled"] != null)
                            {
                                Character.RetopoOffsetEnabled = (bool)preferenceRow["RetopoOffsetEnabled"];
                            }

                            #endregion RetopoOffsetEnabled

                            #region UseCameraDirectionForRetopoOffset

                            if (preferenceTable.Columns["UseCameraDirectionForRetopoOffset"] != null)
                            {
                                Character.UseCameraDirectionForRetopoOffset = (bool)preferenceRow["UseCameraDirectionForRetopoOffset"];
                            }

                            #endregion UseCameraDirectionForRetopoOffset
                            #region HierarchyTransformEnabled

                            if (preferenceTable.Columns["HierarchyTransformEnabled"] != null)
                            {
                                Character.HierarchyTransformEnabled = (bool)preferenceRow["HierarchyTransformEnabled"];
                            }

                            #endregion HierarchyTransformEnabled


                            #region OnNoActionMouseUpReversed

                            if (preferenceTable.Columns["OnNoActionMouseUpReversed"] != null)
                            {
                                // The two no-action mouse-up reversal options are static on the
                                // stream line basic tool.
                                ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed = (bool)preferenceRow["OnNoActionMouseUpReversed"];
                            }

                            #endregion OnNoActionMouseUpReversed
                            #region OnNoActionMouseUpReversedHotKey

                            if (preferenceTable.Columns["OnNoActionMouseUpReversedHotKey"] != null)
                            {
                                ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey = (bool)preferenceRow["OnNoActionMouseUpReversedHotKey"];
                            }

                            #endregion OnNoActionMouseUpReversedHotKey

                            #region startViewportStreamLineToolEnabled


                            if (preferenceTable.Columns["ViewportStreamLineToolEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuViewportStreamLineToolEnabled.Checked = (bool)preferenceRow["ViewportStreamLineToolEnabled"];
                            }

                            #endregion startViewportStreamLineToolEnabled

                            #region startViewportRadialMenuEnabled


                            if (preferenceTable.Columns["ViewportRadialMenuEnabled"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuViewportRadialMenuEnabled.Checked = (bool)preferenceRow["ViewportRadialMenuEnabled"];
                            }

                            #endregion  startViewportRadialMenuEnabled


                            #region mnuShowHierarchyLine


                            if (preferenceTable.Columns["mnuShowHierarchyLine"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowHierarchyLine.Checked = (bool)preferenceRow["mnuShowHierarchyLine"];
                            }

                            #endregion mnuShowHierarchyLine


                            #region mnuHideHierarchyLineOnViewportNavigating


                            if (preferenceTable.Columns["mnuHideHierarchyLineOnViewportNavigating"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHideHierarchyLineOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideHierarchyLineOnViewportNavigating"];
                            }

                            #endregion mnuHideHierarchyLineOnViewportNavigating

                            #region mnuUndoRecordAddingDisabledOnCompositeToolExecuting


                            if (preferenceTable.Columns["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked = (bool)preferenceRow["mnuUndoRecordAddingDisabledOnCompoiteToolExecuting"];
                            }

                            #endregion mnuUndoRecordAddingDisabledOnCompositeToolExecuting

                            #region mnuHardEdgeStylePolygon


                            if (preferenceTable.Columns["mnuHardEdgeStylePolygon"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked = (bool)preferenceRow["mnuHardEdgeStylePolygon"];
                                ((AnimationDesignForm)mainForm).mnuHardEdgeStyleTriangle.Checked = !(bool)preferenceRow["mnuHardEdgeStylePolygon"];

                                // The render style flag is read back from the menu item, so true
                                // means the polygon style; the triangle item is always set to the
                                // opposite.
                                BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle = ((AnimationDesignForm)mainForm).mnuHardEdgeStylePolygon.Checked;
                            }

                            #endregion mnuHardEdgeStylePolygon


                            #region mnuSharpEdgeStyleRenderingDisabledOnPreview


                            if (preferenceTable.Columns["mnuSharpEdgeStyleRenderingDisabledOnPreview"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked = (bool)preferenceRow["mnuSharpEdgeStyleRenderingDisabledOnPreview"];

                            }

                            #endregion mnuSharpEdgeStyleRenderingDisabledOnPreview

                            #region mnuShowMeshOnPreview


                            if (preferenceTable.Columns["mnuShowMeshOnPreview"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuShowMeshOnPreview.Checked = (bool)preferenceRow["mnuShowMeshOnPreview"];
                            }

                            #endregion mnuShowMeshOnPreview
                            #region mnuHideHUDOnViewportNavigating


                            if (preferenceTable.Columns["mnuHideHUDOnViewportNavigating"] != null)
                            {
                                ((AnimationDesignForm)mainForm).mnuHideHUDOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideHUDOnViewportNavigating"];
                                ((AnimationDesignForm)mainForm).mnuHideViewTypeLabelsOnViewportNavigating.Checked = (bool)preferenceRow["mnuHideViewTypeLabelsOnViewportNavigating"];
                            }

                            #endregion mnuHideHUDOnViewportNavigating


                            #region mnuModelingBackFaceInGray

                            if (preferenceTable.Columns["mnuModelingBackFaceInGray"] != null)
                            {

                                Character.isRenderingBackFaceInBlack = ((AnimationDesignForm)mainForm).mnuModelingBackFaceInGray.Checked = ((AnimationDesignForm)mainForm).barCbxBackFaceInGray.Checked = false;

                            }

                            #endregion mnuModelingBackFaceInGray

                            #region RenderInstancesInInstanceMaterial
                            if (preferenceTable.Columns["mnuRenderInstancesInInstanceMaterial"] != null)
                            {
                                // The static character flag is set first, and the menu item copies
                                // it.
                                Character.drawInstanceInInstanceMaterial = (bool)preferenceRow["mnuRenderInstancesInInstanceMaterial"];
                                ((AnimationDesignForm)mainForm).mnuRenderInstancesInInstanceMaterial.Checked = Character.drawInstanceInInstanceMaterial;
                            }

                            #endregion RenderInstancesInInstanceMaterial
                            #region KeyStrokeDisplayEnabled

                            if (preferenceTable.Columns["KeyStrokeDisplayEnabled"] != null)
                            {
                                modelDesigner.KeyStrokeDisplayEnabled = (bool)preferenceRow["KeyStrokeDisplayEnabled"];
                                // Alpha is clamped to 0..1 and icon scale to 0.25..2; a saved
                                // scale of 3 becomes 2.
                                ModelDesigner.KeyStrokeColorAlpha = Math.Max(0.0f, Math.Min(1.0f, (float)preferenceRow["KeyStrokeColorAlpha"]));
                                ModelDesigner.KeyStrokeIconScale = Math.Max(0.25f, Math.Min(2.0f, (float)preferenceRow["KeyStrokeIconScale"]));
                            }
                            if (preferenceTable.Columns["KeyStrokeColorAlpha_UI"] != null)
                            {
                                // The UI copies of alpha and icon scale use the same ranges under
                                // their own guard.
                                ModelDesigner.KeyStrokeColorAlpha_UI = Math.Max(0.0f, Math.Min(1.0f, (float)preferenceRow["KeyStrokeColorAlpha_UI"]));
                                ModelDesigner.KeyStrokeIconScale_UI = Math.Max(0.25f, Math.Min(2.0f, (float)preferenceRow["KeyStrokeIconScale_UI"]));
                            }

                            #endregion KeyStrokeDisplayEnabled

                            #region Show2DPanZoomFrameEnabled

                            if (preferenceTable.Columns["Show2DPanZoomFrameEnabled"] != null)
                            {
                                modelDesigner.Show2DPanZoomFrameEnabled = (bool)preferenceRow["Show2DPanZoomFrameEnabled"];
                            }

                            #endregion Show2DPanZoomFrameEnabled

                            #region MaterialLibraryWindowStyle - MaterialLibrarySelectedGroup - SimpleMaterialWindowHorizontalStyle

                            if (preferenceTable.Columns["MaterialLibraryWindowHorizontalStyle"] != null)
                            {
                                modelDesigner.mainForm.materialLibraryControl2.horizontalStyle = (bool)preferenceRow["MaterialLibraryWindowHorizontalStyle"];
                                // The selected group index is stored without a range check, and
                                // the simple material window style shares this guard.
                                modelDesigner.mainForm.materialLibraryControl2.SelectedGroupIndex = (int)preferenceRow["MaterialLibrarySelectedGroup"];

                                modelDesigner.mainForm.simpleMaterialControl.horizontalStyle = (bool)preferenceRow["SimpleMaterialWindowHorizontalStyle"];
                            }

                            #endregion MaterialLibraryWindowStyle - MaterialLibrarySelectedGroup - SimpleMaterialWindowHorizontalStyle

                            #region materialEditFormLocation.X/Y

                            // Both material edit form positions are restored only with dynamic
                            // start positions enabled, each under its own column check.
                            if (My3DUtil.DynamicControlStartPosEnabled)
                            {

                                if (preferenceTable.Columns["MaterialEditFormLocationX"] != null)
                                {
                                    // A new FormRecord replaces the previous one on each load.
                                    SkinMaterialEditForm.formRecord = new SkinMaterialEditForm.FormRecord(new System.Drawing.Point((int)preferenceRow["MaterialEditFormLocationX"], (int)preferenceRow["MaterialEditFormLocationY"]));
                                }

                                if (preferenceTable.Columns["MaterialEditFormLocationX2"] != null)
                                {
                                    SkinMaterialEditForm.formRecord2 = new SkinMaterialEditForm.FormRecord(new System.Drawing.Point((int)preferenceRow["MaterialEditFormLocationX2"], (int)preferenceRow["MaterialEditFormLocationY2"]));
                                }
                            }
                            #endregion materialEditFormLocation.X/Y

                            #region MatCapWindowHorizontalStyle / MatCapWindowSrollBarVisible

                            if (preferenceTable.Columns["MatCapWindowHorizontalStyle"] != null)
                            {
                                // MatCap window style and scroll bar visibility each have their
                                // own guard.
                                modelDesigner.mainForm.matCapControl.horizontalStyle = (bool)preferenceRow["MatCapWindowHorizontalStyle"];
                            }

                            if (preferenceTable.Columns["MatCapWindowSrollBarVisible"] != null)
                            {
                                modelDesigner.mainForm.matCapControl.ScrollBarVisible = (bool)preferenceRow["MatCapWindowSrollBarVisible"];
                            }

                            #endregion MatCapWindowHorizontalStyle / MatCapWindowSrollBarVisible

                            #region _EnvMapFrozen / IsManipulationInputSimpleLayout

                            if (preferenceTable.Columns["EnvMapFrozen"] != null)
                            {
                                EnvMapFrozen = (bool)preferenceRow["EnvMapFrozen"];
                                // The manipulation input layout is applied through SetLayout under
                                // the EnvMapFrozen guard.
                                modelDesigner.transformManager.manipulationInputControl.SetLayout((bool)preferenceRow["IsManipulationInputSimpleLayout"]);
                            }

                            #endregion _EnvMapFrozen / IsManipulationInputSimpleLayout

                            #region start of SnapShotForm resore

                            // Snapshot settings have one required group under this column. Later
                            // groups inside it each have their own optional guard.
                            if (preferenceTable.Columns["Snapshot_keepSceneObjectsOnly"] != null)
                            {
                                SnapShotForm.isFullEdgeOptionUI = ((bool)preferenceRow["Snapshot_isFullOptionUI"]);
                                SnapShotForm.keepSceneObjectsOnly = ((bool)preferenceRow["Snapshot_keepSceneObjectsOnly"]);
                                SnapShotForm.transparentBackground = ((bool)preferenceRow["Snapshot_transparentBackground"]);
                                SnapShotForm.showEdges = ((bool)preferenceRow["Snapshot_showEdges"]);

                                // Edge width and the two wire-frame flags go to
                                // AbstractGraphicWindow statics rather than to the snapshot form.
                                AbstractGraphicWindow.renderingScrSnapShot_edgeWidth = ((int)preferenceRow["Snapshot_edgeWidth"]);
                                SnapShotForm.openFolderAfterSaveToFile = ((bool)preferenceRow["Snapshot_openFolderAfterSaveToFile"]);
                                AbstractGraphicWindow.renderingScrSnapShot_wireFrameOnly = ((bool)preferenceRow["Snapshot_renderingScrSnapShot_wireFrameOnly"]);
                                AbstractGraphicWindow.renderingScrSnapShot_showHiddenWireFrame = ((bool)preferenceRow["Snapshot_renderingScrSnapShot_showHiddenWireFrame"]);
                                SnapShotForm.ImageSize = (int)preferenceRow["Snapshot_ImageSize"];



                                #region Version - 2.3.6.86
                                // A new CustomSettings object replaces the old one, so its
                                // position and size come only from this row.
                                SnapShotForm.customSettings = new SnapShotForm.CustomSettings();
                                SnapShotForm.customSettings.location.X = (int)preferenceRow["Snapshot_PosX"];
                                SnapShotForm.customSettings.location.Y = (int)preferenceRow["Snapshot_PosY"];
                                // Width and height are each at least 100; a saved 40 becomes 100.
                                SnapShotForm.customSettings.size.Width = Math.Max(100, (int)preferenceRow["Snapshot_SizeW"]);
                                SnapShotForm.customSettings.size.Height = Math.Max(100, (int)preferenceRow["Snapshot_SizeH"]);

                                // Empty previous file names are skipped, so the new settings
                                // object keeps its defaults. A DBNull cell throws on the string
                                // cast.
                                if ((string)preferenceRow["Snapshot_FileNameUsedPrev"] != string.Empty)
                                {
                                    SnapShotForm.customSettings.FileNameUsedPrev = (string)preferenceRow["Snapshot_FileNameUsedPrev"];
                                }

                                if ((string)preferenceRow["Snapshot_FileNameUsedPrevFull"] != string.Empty)
                                {
                                    SnapShotForm.customSettings.FileNameUsedPrevFull = (string)preferenceRow["Snapshot_FileNameUsedPrevFull"];
                                }

                                // Ambient occlusion and normal map options, with their sampling
                                // values, come in one optional group.
                                if (preferenceTable.Columns["Snapshot_isFullAOOptionUI"] != null)
                                {
                                    SnapShotForm.isFullAOOptionUI = (bool)preferenceRow["Snapshot_isFullAOOptionUI"];
                                    SnapShotForm.isFullNormalMapOptionUI = (bool)preferenceRow["Snapshot_isFullNormalMapOptionUI"];
                                    SnapShotForm.isHelpInfoVisible = (bool)preferenceRow["Snapshot_isHelpInfoVisible"];

                                    SnapShotForm.AOEnabled = (bool)preferenceRow["Snapshot_AOEnabled"];
                                    SnapShotForm.ShowRawAO = (bool)preferenceRow["Snapshot_ShowRawAO"];
                                    SnapShotForm.ShowNormalMap = (bool)preferenceRow["Snapshot_ShowNormalMap"];
                                    SnapShotForm.ShowNormalMapWorld = (bool)preferenceRow["Snapshot_ShowNormalMapWorld"];
                                    SnapShotForm.xi = (int)preferenceRow["Snapshot_xi"];
                                    SnapShotForm.yi = (int)preferenceRow["Snapshot_yi"];
                                    SnapShotForm.zi = (int)preferenceRow["Snapshot_zi"];
                                    SnapShotForm.g_sample_rad = (float)preferenceRow["Snapshot_g_sample_rad"];
                                    SnapShotForm.g_intensity = (float)preferenceRow["Snapshot_g_intensity"];
                                    SnapShotForm.g_scale = (float)preferenceRow["Snapshot_g_scale"];
                                    SnapShotForm.g_bias = (float)preferenceRow["Snapshot_g_bias"];
                                }

                                #region Version 2.3.6.93
                                // Save size and eight-bit output form another optional pair.
                                if (preferenceTable.Columns["Snapshot_saveToSize"] != null)
                                {
                                    SnapShotForm.saveToSize = (int)preferenceRow["Snapshot_saveToSize"];
                                    SnapShotForm.eightBit = (bool)preferenceRow["Snapshot_eightBit"];
                                }
                                #endregion Version 2.3.6.93
                                #region normalEdges

                                if (preferenceTable.Columns["Snapshot_normalEdges"] != null)
                                {
                                    SnapShotForm.normalEdges = (bool)preferenceRow["Snapshot_normalEdges"];
                                    SnapShotForm.showHardEdges = (bool)preferenceRow["Snapshot_showHardEdges"];
                                }

                                #endregion

                                #region Shadow Restore.
                                // Shadow options load together; shadow-acceptor-only and
                                // background image each have their own guard after it.
                                if (preferenceTable.Columns["Snapshot_isFullShadowOptionUI"] != null)
                                {
                                    SnapShotForm.isFullShadowOptionUI = (bool)preferenceRow["Snapshot_isFullShadowOptionUI"];
                                    SnapShotForm.ShadowEnabled = (bool)preferenceRow["Snapshot_ShadowEnabled"];
                                    SnapShotForm.ShowShadowMap = (bool)preferenceRow["Snapshot_ShowShadowMap"];
                                    SnapShotForm.ShadowStrength1 = (float)preferenceRow["Snapshot_ShadowStrength1"];
                                    SnapShotForm.ShadowStrength2 = (float)preferenceRow["Snapshot_ShadowStrength2"];
                                    SnapShotForm.ShadowStrength3 = (float)preferenceRow["Snapshot_ShadowStrength3"];
                                }

                                if (preferenceTable.Columns["Snapshot_ShadowAcceptorOnly"] != null)
                                {
                                    SnapShotForm.ShadowAcceptorOnly = (bool)preferenceRow["Snapshot_ShadowAcceptorOnly"];

                                }


                                if (preferenceTable.Columns["Snapshot_showBackgroundImg"] != null)
                                {
                                    SnapShotForm.showBackgroundImg = (bool)preferenceRow["Snapshot_showBackgroundImg"];

                                }

                                #endregion Shadow Restore.
                                #endregion Version - 2.3.6.86
                            }


                            #endregion end of SnapShotForm resore

                            #region FogEnabled

                            if (preferenceTable.Columns["FogEnabled"] != null)
                            {
                                FogEnabled = (bool)preferenceRow["FogEnabled"];
                                // Fog color is unpacked with its stored alpha; power, range and
                                // intensity are stored as read.
                                Character.FogColor = Color.FromArgb((int)preferenceRow["FogColor"]);
                                Character.FogPow = (float)preferenceRow["FogPow"];
                                Character.FogStart = (float)preferenceRow["FogStart"];
                                Character.FogEnd = (float)preferenceRow["FogEnd"];
                                Character.FogIntensity = (float)preferenceRow["FogIntensity"];
                            }

                            #endregion FogEnabled

                            #region AntiAliasEnabled

                            if (preferenceTable.Columns["AntiAliasEnabled"] != null)
                            {
                                AntiAliasEnabled = (bool)preferenceRow["AntiAliasEnabled"];

                            }

                            #endregion AntiAliasEnabled

                            // Scale is reset last in the row block, passing the file's
                            // SettingFileVersion or -1 when it had none.
                            ResetScale(settingFileVersion);

                            #endregion start - modeling Preferences

                            #endregion end - System Preferences
                        }

                        // These appliers take the whole data set and read their own tables from
                        // it. They run even when no preference table was found, but only outside
                        // the pre-default call.
                        ApplyHotBoxSettings(customDataSet);
                        ApplyLayoutCamSettings(customDataSet);
                        modelDesigner.ApplyModelingSettings(customDataSet);

                        // Custom colors for the color dialog are restored from the same data set.
                        MyColorDialog.ApplyCustomColors(customDataSet);


                        // Please note that all the preferences settings should be included before this line!!

                        #endregion Open Perference File
                    }






                }
                else
                {
                    ((AnimationDesignForm)mainForm).startWidth = 600;
                    ((AnimationDesignForm)mainForm).startHeight = 400;
                }


            }
            catch (Exception ex)
            {
                // On any failure, lighting returns to its reset state and the file's head light
                // choice is dropped. Other settings already applied stay as they are.
                base.ResetLightingData();
                AnimationDesignGraphicWindow.headLightOnFromCustomSetting = false;


                // Exception details are shown only when DebugingStatic is set.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }

                // The file name is reported for every failure caught here, including a bad path or
                // malformed XML.
                this.OnLoadingError(fileName);
            }

            // Runs on every path, including a missing file and a failed load, so views reflect
            // whatever unit settings are current.
            this.OnUnitSettingChanged();
            // Applied after the try so the lasso style is set on every path: the file's value when
            // it was read, otherwise false.
            modelDesigner.IsLassoDefaultSelectionStyle = isSteppingAngleSnappingEnabled;

        }
    }
}
