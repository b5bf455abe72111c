/*
 * Saves and restores editor UI preferences through ADO.NET DataSets. SaveRecentFilesAndSearchings
 * copies the main form's recent-file list and three static search-string lists into four
 * one-column tables and writes them, with schema, to an XML file. ApplyHotBoxSettings and
 * ApplyLayoutCamSettings take a DataSet supplied by the caller, turn the rows of one named table
 * into lists and hand those lists to the main form. Each apply method returns quietly when its
 * table is absent and rethrows when a row cannot be read. SavePreferenceSettings runs the save
 * steps in a fixed order, and SavePreferenceSettings_Default asks three times before overwriting
 * the default preference files.
 */
#region "Using"
using LanlaNor;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

#endregion //"Using"

#region "public partial class AnimationDesignGraphicWindow : BaseGraphicWindow "

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Graphic window of the animation design editor.
    /// </summary>
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Builds a fresh DataSet from the current in-memory lists and writes it to the
        /// recent-files file. Any exception, including a bad cast or a failed write, is handled by
        /// the catch below and is not rethrown, so callers such as SavePreferenceSettings go on
        /// with their next step.
        /// </summary>
        private void SaveRecentFilesAndSearchings()
        {
            try
            {
                // The path is resolved inside the try, so a failure to get the file name is
                // reported as a settings-saving error like any other.
                string file = GetRecentFilesAndSearchingsFileName();

                // The DataTable names become the element names in the written XML, so renaming any
                // of the four tables changes the file format.
                DataSet myDataSet = new DataSet();

                // Create the tables for recent files and search strings.
                DataTable recentFilesTable = new DataTable("RecentFiles");

                myDataSet.Tables.Add(recentFilesTable);

                DataTable toolSearchesTable = new DataTable("RecentToolSearchStrings");

                myDataSet.Tables.Add(toolSearchesTable);

                DataTable hotkeyEditorSearchesTable = new DataTable("RecentToolSearchStringsHotkeyEditor");

                myDataSet.Tables.Add(hotkeyEditorSearchesTable);

                DataTable radialMenuSearchesTable = new DataTable("RecentToolSearchStringsRadialMenu");

                myDataSet.Tables.Add(radialMenuSearchesTable);

                //write the relational data
                // Declare DataColumn and DataRow variables.
                DataColumn column1l;
                // One row variable is reused by all four fill loops, and each loop sets it from
                // NewRow before use.
                DataRow row;

                // Create new DataColumn, set DataType, ColumnName like FileName in the first table.
                column1l = new DataColumn("FileName", typeof(System.String));

                // Add the Column to the DataColumnCollection.
                recentFilesTable.Columns.Add(column1l);

                // Throws InvalidCastException if mainForm is not an AnimationDesignForm; the catch
                // turns that into a saving error and no file is written.
                AnimationDesignForm animationDesignForm = (AnimationDesignForm)this.mainForm;

                // Every element is cast to String in the loop, so a non-string entry throws and
                // aborts the whole save before WriteXml, leaving any existing file unchanged.
                ArrayList myArrayFileLists = animationDesignForm.recentFiles;

                // Rows are added in list order, so the written file keeps the most-recent ordering
                // of the list. An empty list still produces the table and its column, with no
                // rows.
                for (int i = 0; i < myArrayFileLists.Count; i++)
                {
                    // Create new DataRow objects and add to DataTable.
                    row = recentFilesTable.NewRow();

                    // Add the row to the Rows collection.
                    recentFilesTable.Rows.Add(row);

                    // Give the name column a value.
                    row["FileName"] = (String)myArrayFileLists[i];
                }

                // Create new DataColumn, set DataType, ColumnName like FileName in the second table.
                column1l = new DataColumn("String", typeof(System.String));

                // Add the Column to the DataColumnCollection.
                toolSearchesTable.Columns.Add(column1l);

                // Search strings of the tool search control come from a static list, so they do
                // not depend on any form instance.
                ArrayList recentlyUsedSearchStringsArray = ToolSearchControl.RecentToolSearchStrings;

                for (int i = 0; i < recentlyUsedSearchStringsArray.Count; i++)
                {
                    // Create new DataRow objects and add to DataTable.
                    row = toolSearchesTable.NewRow();

                    // Add the row to the Rows collection.
                    toolSearchesTable.Rows.Add(row);

                    // Give the name column a value.
                    row["String"] = (String)recentlyUsedSearchStringsArray[i];
                }


                // Create new DataColumn, set DataType, ColumnName like FileName in the fourth table.
                column1l = new DataColumn("String", typeof(System.String));

                // Add the Column to the DataColumnCollection.
                radialMenuSearchesTable.Columns.Add(column1l);

                // The radial-menu table is filled from the static list on
                // RadialMenuCustomizeFormDerived, reusing the same local variable.
                recentlyUsedSearchStringsArray = RadialMenuCustomizeFormDerived.RecentToolSearchStrings;

                for (int i = 0; i < recentlyUsedSearchStringsArray.Count; i++)
                {
                    // Create new DataRow objects and add to DataTable.
                    row = radialMenuSearchesTable.NewRow();

                    // Add the row to the Rows collection.
                    radialMenuSearchesTable.Rows.Add(row);

                    // Give the name column a value.
                    row["String"] = (String)recentlyUsedSearchStringsArray[i];
                }


                // Create new DataColumn, set DataType, ColumnName like FileName in the third table.
                column1l = new DataColumn("String", typeof(System.String));

                // Add the Column to the DataColumnCollection.
                hotkeyEditorSearchesTable.Columns.Add(column1l);

                // The table named for the hotkey editor is filled from the static list on
                // OperationCustomizeFormDerived. It was added to the DataSet third but is filled
                // last, and the add order is what sets the table order in the file.
                recentlyUsedSearchStringsArray = OperationCustomizeFormDerived.RecentToolSearchStrings;

                for (int i = 0; i < recentlyUsedSearchStringsArray.Count; i++)
                {
                    // Create new DataRow objects and add to DataTable.
                    row = hotkeyEditorSearchesTable.NewRow();

                    // Add the row to the Rows collection.
                    hotkeyEditorSearchesTable.Rows.Add(row);

                    // Give the name column a value.
                    row["String"] = (String)recentlyUsedSearchStringsArray[i];
                }

                // WriteSchema embeds the column types with the data, so the string columns keep
                // their type when the file is read back. The target file is created or
                // overwritten.
                myDataSet.WriteXml(file, XmlWriteMode.WriteSchema);

            }
            catch (Exception eAll)
            {
                // Every failure in the method ends here; the error callback runs whether or not
                // debugging is on.
                OnSettingSavingError();

                // The full exception text is shown only when the static debugging flag is set;
                // otherwise the user sees only what OnSettingSavingError does.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(eAll.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the HotBoxSettingsTable rows into two parallel lists, ID strings and sizes, and
        /// passes both to the form in one call. If the table is missing, nothing is changed on the
        /// form.
        /// </summary>
        private void ApplyHotBoxSettings(DataSet ds)
        {
            DataTable hotBoxSettingsTable = ds.Tables["HotBoxSettingsTable"];

            if (hotBoxSettingsTable == null)
                return;

            try
            {
                // Index i of the ID list pairs with index i of the size list, so both lists are
                // always appended together.
                ArrayList dockedKeyRefIDList = new ArrayList();
                ArrayList hotBoxSizeSettingsList = new ArrayList();

                foreach (DataRow row in hotBoxSettingsTable.Rows)
                {
                    // Unboxing casts require exact column types: ID must be a string and Width and
                    // Height must be Int32. A DBNull or a value of another type throws. For
                    // example, a row with Width 300 and Height 200 yields Size(300, 200).
                    string dockedKeyRefID = (string)row["ID"];

                    Size settingSize = new Size((int)row["Width"], (int)row["Height"]);

                    // Adding to both lists in the same iteration keeps them the same length and
                    // aligned by row.
                    dockedKeyRefIDList.Add(dockedKeyRefID);
                    hotBoxSizeSettingsList.Add(settingSize);
                }

                ((AnimationDesignForm)this.mainForm).SetHotBoxDockPanelSizeSettings(dockedKeyRefIDList, hotBoxSizeSettingsList);

            }
            catch (Exception ex)
            {
                // The form call comes after the loop, so one unreadable row means no hot box sizes
                // are applied at all. The exception is shown in debug mode and then passed on.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }

                // The caller receives the exception and decides how a bad settings table is
                // handled.
                throw ex;
            }

        }


        /// <summary>
        /// Converts each LayoutCamSettingsTable row into a ViewPortSettings, or into null, and
        /// replaces the form's arCamSettings with the complete list only once every row has been
        /// read.
        /// </summary>
        private void ApplyLayoutCamSettings(DataSet ds)
        {
            DataTable layoutCamSettingsTable = ds.Tables["LayoutCamSettingsTable"];

            if (layoutCamSettingsTable == null)
                return;

            try
            {
                ArrayList arCamSettings = new ArrayList();

                // Row order becomes list index, so the Nth row describes the Nth camera layout
                // slot.
                foreach (DataRow row in layoutCamSettingsTable.Rows)
                {

                    // A row flagged IsNull adds a null entry instead of being skipped, which keeps
                    // the later rows at their original indexes.
                    bool isNull = (bool)row["IsNull"];

                    ViewPortSettings viewPortSetting = null;

                    if (!isNull)
                    {

                        int presentTarget = (int)row["presentTarget"];
                        // A new settings object is created with a null argument and then filled
                        // field by field from the row.
                        viewPortSetting = new ViewPortSettings(null);

                        // cameraObject is set to -1 for every restored viewport; the row has no
                        // column for it.
                        viewPortSetting.cameraObject = -1;

                        // Columns read without an existence check are required, and a missing one
                        // throws ArgumentException, which the catch reports. Boolean columns must
                        // hold Boolean values.
                        viewPortSetting.showGrid = (bool)row["showGrid"];
                        viewPortSetting.showMeshSelected = (bool)row["showMeshSelected"];
                        viewPortSetting.showMeshUnselected = (bool)row["showMeshUnselected"];
                        viewPortSetting.showEdges = (bool)row["showEdges"];
                        viewPortSetting.showPolygons = (bool)row["showPolygons"];
                        viewPortSetting.showVertices = (bool)row["showVertices"];
                        viewPortSetting.showBoundingBox = (bool)row["showBoundingBox"];
                        viewPortSetting.orthographicView = (bool)row["orthographicView"];

                        // orthoScale, orthoLength, orthoScaleSaved, showGridSaved and
                        // orthoLengthSaved are optional. When the column is absent, the field
                        // keeps the value the new object already had, so files without those
                        // columns still load.
                        if (layoutCamSettingsTable.Columns["orthoScale"] != null)
                        {
                            viewPortSetting.orthoScale = (float)row["orthoScale"];
                        }

                        // viewType is stored as an int and converted straight to the enum without
                        // a range check, so an undefined number becomes an undefined ViewType
                        // value.
                        viewPortSetting.viewType = (ViewType)(int)row["viewType"];
                        viewPortSetting.isUVView = (bool)row["isUVView"];

                        // The float columns must hold Single values, because unboxing a Double
                        // into a float throws InvalidCastException.
                        viewPortSetting.nearPlanePos = (float)row["nearPlanePos"];
                        viewPortSetting.farPlanePos = (float)row["farPlanePos"];
                        viewPortSetting.eyeViewAngle = (float)row["eyeViewAngle"];

                        if (layoutCamSettingsTable.Columns["orthoLength"] != null)
                        {
                            viewPortSetting.orthoLength = (float)row["orthoLength"];
                        }

                        viewPortSetting.fAspect = (float)row["fAspect"];

                        // Matrix columns are named "matView.Mrc" for row r and column c, sixteen
                        // in all, and are copied element by element into matView.
                        viewPortSetting.matView.M11 = (float)row["matView.M11"];
                        viewPortSetting.matView.M12 = (float)row["matView.M12"];
                        viewPortSetting.matView.M13 = (float)row["matView.M13"];
                        viewPortSetting.matView.M14 = (float)row["matView.M14"];
                        viewPortSetting.matView.M21 = (float)row["matView.M21"];
                        viewPortSetting.matView.M22 = (float)row["matView.M22"];
                        viewPortSetting.matView.M23 = (float)row["matView.M23"];
                        viewPortSetting.matView.M24 = (float)row["matView.M24"];
                        viewPortSetting.matView.M31 = (float)row["matView.M31"];
                        viewPortSetting.matView.M32 = (float)row["matView.M32"];
                        viewPortSetting.matView.M33 = (float)row["matView.M33"];
                        viewPortSetting.matView.M34 = (float)row["matView.M34"];
                        viewPortSetting.matView.M41 = (float)row["matView.M41"];
                        viewPortSetting.matView.M42 = (float)row["matView.M42"];
                        viewPortSetting.matView.M43 = (float)row["matView.M43"];
                        viewPortSetting.matView.M44 = (float)row["matView.M44"];

                        // The projection matrix uses the same sixteen-column naming with the
                        // "matProj." prefix.
                        viewPortSetting.matProj.M11 = (float)row["matProj.M11"];
                        viewPortSetting.matProj.M12 = (float)row["matProj.M12"];
                        viewPortSetting.matProj.M13 = (float)row["matProj.M13"];
                        viewPortSetting.matProj.M14 = (float)row["matProj.M14"];
                        viewPortSetting.matProj.M21 = (float)row["matProj.M21"];
                        viewPortSetting.matProj.M22 = (float)row["matProj.M22"];
                        viewPortSetting.matProj.M23 = (float)row["matProj.M23"];
                        viewPortSetting.matProj.M24 = (float)row["matProj.M24"];
                        viewPortSetting.matProj.M31 = (float)row["matProj.M31"];
                        viewPortSetting.matProj.M32 = (float)row["matProj.M32"];
                        viewPortSetting.matProj.M33 = (float)row["matProj.M33"];
                        viewPortSetting.matProj.M34 = (float)row["matProj.M34"];
                        viewPortSetting.matProj.M41 = (float)row["matProj.M41"];
                        viewPortSetting.matProj.M42 = (float)row["matProj.M42"];
                        viewPortSetting.matProj.M43 = (float)row["matProj.M43"];
                        viewPortSetting.matProj.M44 = (float)row["matProj.M44"];

                        // Each vector (eye point, look-at point, eye up and fixed eye up) is
                        // stored as three columns with .X, .Y and .Z suffixes.
                        viewPortSetting.vEyePt.X = (float)row["vEyePt.X"];
                        viewPortSetting.vEyePt.Y = (float)row["vEyePt.Y"];
                        viewPortSetting.vEyePt.Z = (float)row["vEyePt.Z"];

                        viewPortSetting.vLookAtPt.X = (float)row["vLookAtPt.X"];
                        viewPortSetting.vLookAtPt.Y = (float)row["vLookAtPt.Y"];
                        viewPortSetting.vLookAtPt.Z = (float)row["vLookAtPt.Z"];

                        viewPortSetting.vEyeUp.X = (float)row["vEyeUp.X"];
                        viewPortSetting.vEyeUp.Y = (float)row["vEyeUp.Y"];
                        viewPortSetting.vEyeUp.Z = (float)row["vEyeUp.Z"];

                        viewPortSetting.vFixedEyeUp.X = (float)row["vFixedEyeUp.X"];
                        viewPortSetting.vFixedEyeUp.Y = (float)row["vFixedEyeUp.Y"];
                        viewPortSetting.vFixedEyeUp.Z = (float)row["vFixedEyeUp.Z"];

                        // The second block fills viewPortSettingContentsSaved from columns that
                        // carry the same names plus a "Saved" suffix. It holds a second,
                        // separately stored copy of the viewport state, together with its applied
                        // flag.
                        viewPortSetting.viewPortSettingContentsSaved.applied = (bool)row["applied"];

                        viewPortSetting.viewPortSettingContentsSaved.orthographicView = (bool)row["orthographicViewSaved"];

                        if (layoutCamSettingsTable.Columns["orthoScaleSaved"] != null)
                        {
                            viewPortSetting.viewPortSettingContentsSaved.orthoScale = (float)row["orthoScaleSaved"];
                        }

                        if (layoutCamSettingsTable.Columns["showGridSaved"] != null)
                        {
                            viewPortSetting.viewPortSettingContentsSaved.showGrid = (bool)row["showGridSaved"];
                        }

                        // Same int-to-enum conversion as the live viewType, with the same absence
                        // of range checking.
                        viewPortSetting.viewPortSettingContentsSaved.viewType = (ViewType)(int)row["viewTypeSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.isUVView = (bool)row["isUVViewSaved"];

                        viewPortSetting.viewPortSettingContentsSaved.nearPlanePos = (float)row["nearPlanePosSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.farPlanePos = (float)row["farPlanePosSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.eyeViewAngle = (float)row["eyeViewAngleSaved"];

                        if (layoutCamSettingsTable.Columns["orthoLengthSaved"] != null)
                        {
                            viewPortSetting.viewPortSettingContentsSaved.orthoLength = (float)row["orthoLengthSaved"];
                        }

                        viewPortSetting.viewPortSettingContentsSaved.fAspect = (float)row["fAspectSaved"];

                        // Saved view matrix columns append "Saved" after the element name, as in
                        // "matView.M11Saved", not after the prefix.
                        viewPortSetting.viewPortSettingContentsSaved.matView.M11 = (float)row["matView.M11Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M12 = (float)row["matView.M12Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M13 = (float)row["matView.M13Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M14 = (float)row["matView.M14Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M21 = (float)row["matView.M21Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M22 = (float)row["matView.M22Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M23 = (float)row["matView.M23Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M24 = (float)row["matView.M24Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M31 = (float)row["matView.M31Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M32 = (float)row["matView.M32Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M33 = (float)row["matView.M33Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M34 = (float)row["matView.M34Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M41 = (float)row["matView.M41Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M42 = (float)row["matView.M42Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M43 = (float)row["matView.M43Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matView.M44 = (float)row["matView.M44Saved"];

                        viewPortSetting.viewPortSettingContentsSaved.matProj.M11 = (float)row["matProj.M11Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M12 = (float)row["matProj.M12Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M13 = (float)row["matProj.M13Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M14 = (float)row["matProj.M14Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M21 = (float)row["matProj.M21Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M22 = (float)row["matProj.M22Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M23 = (float)row["matProj.M23Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M24 = (float)row["matProj.M24Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M31 = (float)row["matProj.M31Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M32 = (float)row["matProj.M32Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M33 = (float)row["matProj.M33Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M34 = (float)row["matProj.M34Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M41 = (float)row["matProj.M41Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M42 = (float)row["matProj.M42Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M43 = (float)row["matProj.M43Saved"];
                        viewPortSetting.viewPortSettingContentsSaved.matProj.M44 = (float)row["matProj.M44Saved"];

                        // The saved vectors follow the same pattern, for example "vEyePt.XSaved".
                        viewPortSetting.viewPortSettingContentsSaved.vEyePt.X = (float)row["vEyePt.XSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vEyePt.Y = (float)row["vEyePt.YSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vEyePt.Z = (float)row["vEyePt.ZSaved"];

                        viewPortSetting.viewPortSettingContentsSaved.vLookAtPt.X = (float)row["vLookAtPt.XSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vLookAtPt.Y = (float)row["vLookAtPt.YSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vLookAtPt.Z = (float)row["vLookAtPt.ZSaved"];

                        viewPortSetting.viewPortSettingContentsSaved.vEyeUp.X = (float)row["vEyeUp.XSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vEyeUp.Y = (float)row["vEyeUp.YSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vEyeUp.Z = (float)row["vEyeUp.ZSaved"];

                        viewPortSetting.viewPortSettingContentsSaved.vFixedEyeUp.X = (float)row["vFixedEyeUp.XSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vFixedEyeUp.Y = (float)row["vFixedEyeUp.YSaved"];
                        viewPortSetting.viewPortSettingContentsSaved.vFixedEyeUp.Z = (float)row["vFixedEyeUp.ZSaved"];
                    }

                    // Both null placeholders and filled settings are appended, so the list length
                    // always equals the table's row count.
                    arCamSettings.Add(viewPortSetting);
                }

                ((AnimationDesignForm)this.mainForm).arCamSettings = arCamSettings;
            }
            catch (Exception ex)
            {
                // On failure the half-built list is discarded, the form's layout array is reset
                // through ResetLayoutArray, and the exception is shown in debug mode before being
                // rethrown.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }

                ((AnimationDesignForm)this.mainForm).ResetLayoutArray();
                // The exception is passed on after the reset, so the caller sees the failure while
                // the form holds a reset layout array.
                throw ex;
            }
        }

        /// <summary>
        /// Saves the user's current preferences in a fixed order: general settings, colors, recent
        /// files and searches, then special settings. SaveRecentFilesAndSearchings swallows its own
        /// errors, so a failure there does not stop SaveSpecialPreferenceSettings from running.
        /// </summary>
        private void SavePreferenceSettings()
        {
            // The general and color settings go to separate files, each named by its own helper.
            SavePreferenceSettings(GetPreferenceFileName());
            SavePreferenceSettings_Colors(GetPreferenceFileName_Colors());

            SaveRecentFilesAndSearchings();

            SaveSpecialPreferenceSettings();
        }

        /// <summary>
        /// Overwrites the default preference files with the current settings, but only after the
        /// user answers Yes to the same warning three times in a row. Unlike
        /// SavePreferenceSettings, it saves no recent files, search strings or special settings.
        /// </summary>
        public void SavePreferenceSettings_Default()
        {
            // Three passes match the count promised in the message text; changing one means
            // changing the other.
            for (int i = 0; i < 3; i++)
            {
                // Any answer other than Yes, including closing the box, counts as refusal.
                if (DialogResult.Yes != myMessageBox.Show("The current saved user default UI settings(Dockings of windows and bars, options and colors) will be lost. Are you sure you want to go ahead?\r\n\r\n" +
                  "(This Message Appears 3 Times To Prevent Accidental Action)",
                     "This Message Appears 3 Times To Prevent Accidental Action",
                     MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning))
                {
                    // A refusal at any of the three prompts returns before anything is written, so
                    // docking settings and preference files stay untouched.
                    return;
                }

            }


            ((AnimationDesignForm)this.mainForm).SaveDockingSettingsGeneral(true);

            // Writes to the default file names, not the current-user files, and in the same
            // general-then-colors order used by SavePreferenceSettings.
            SavePreferenceSettings(GetPreferenceFileName_Default());

            SavePreferenceSettings_Colors(GetPreferenceFileName_Colors_Default());

        }


    }

}

#endregion //"public partial class AnimationDesignGraphicWindow : BaseGraphicWindow "
