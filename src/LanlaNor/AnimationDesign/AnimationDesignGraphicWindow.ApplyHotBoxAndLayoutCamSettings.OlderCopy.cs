/*
 * Saves and restores UI state for the animation design window. Recent files and three tool search
 * histories are written to one XML file that carries its schema. Hotbox dock panel sizes and
 * per-layout viewport camera settings are rebuilt from an already loaded DataSet. Each loader
 * returns quietly when its table is absent, but a bad row shows the exception in debug mode and
 * rethrows it, and the camera loader first resets the form's layout array. SavePreferenceSettings
 * runs the normal save in a fixed order, while SavePreferenceSettings_Default writes the default
 * files only after three confirmations.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using LanlaNor;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        /// <summary>
        /// Builds a DataSet of four tables, each with one string column, and fills each with one
        /// row per list entry in list order, then writes it in a single call. Any exception, such
        /// as a non-string element failing its (string) cast, skips the write entirely, so the file
        /// on disk keeps its previous content rather than being half-written.
        /// </summary>
        private void SaveRecentFilesAndSearchings()
        {
            try {
            string recentFilesName = GetRecentFilesAndSearchingsFileName();
            DataSet dataSetRecentFiles = new DataSet();
            DataTable dataTableRecentFiles = new DataTable("RecentFiles");
            dataSetRecentFiles.Tables.Add(dataTableRecentFiles);
            DataTable dataTableRecentToolSearchStrings = new DataTable("RecentToolSearchStrings");
            dataSetRecentFiles.Tables.Add(dataTableRecentToolSearchStrings);
            // The order of tables in the DataSet comes from these Add calls, not from the order in
            // which the tables are filled below, so the hotkey editor table stays third even
            // though it is filled last.
            DataTable dataTableRecentToolSearchStringsHotkeyEditor = new DataTable("RecentToolSearchStringsHotkeyEditor");
            dataSetRecentFiles.Tables.Add(dataTableRecentToolSearchStringsHotkeyEditor);
            DataTable dataTableRecentToolSearchStringsRadialMenu = new DataTable("RecentToolSearchStringsRadialMenu");
            dataSetRecentFiles.Tables.Add(dataTableRecentToolSearchStringsRadialMenu);

            dataTableRecentFiles.Columns.Add(new DataColumn("FileName", typeof(string)));
            // The cast requires mainForm to be an AnimationDesignForm; if it is not, the
            // InvalidCastException is handled by the catch below like any other save failure.
            ArrayList al = ((AnimationDesignForm)mainForm).recentFiles;
            for (int i = 0; i < al.Count; i++) {
                // The row is added to the table before its value is set; this works because the
                // row object stays the same after being added, and the column allows null until it
                // is filled.
                DataRow dataRow = dataTableRecentFiles.NewRow();
                dataTableRecentFiles.Rows.Add(dataRow);
                dataRow["FileName"] = (string)al[i];
            }
            dataTableRecentToolSearchStrings.Columns.Add(new DataColumn("String", typeof(string)));
            // The list is read through the type rather than an instance, so this search history is
            // shared by every window that uses the same class.
            ArrayList al1 = ToolSearchControl.RecentToolSearchStrings;
            for (int i = 0; i < al1.Count; i++) {
                DataRow dataRow = dataTableRecentToolSearchStrings.NewRow();
                dataTableRecentToolSearchStrings.Rows.Add(dataRow);
                dataRow["String"] = (string)al1[i];
            }
            dataTableRecentToolSearchStringsRadialMenu.Columns.Add(new DataColumn("String", typeof(string)));
            // The radial menu history comes from RadialMenuCustomizeFormDerived and goes into the
            // table named for the radial menu, with the same single "String" column layout as the
            // other history tables.
            ArrayList alRadialMenu = AnimationDesign.RadialMenuCustomizeFormDerived.RecentToolSearchStrings;
            for (int i = 0; i < alRadialMenu.Count; i++) {
                DataRow dataRow = dataTableRecentToolSearchStringsRadialMenu.NewRow();
                dataTableRecentToolSearchStringsRadialMenu.Rows.Add(dataRow);
                dataRow["String"] = (string)alRadialMenu[i];
            }
            dataTableRecentToolSearchStringsHotkeyEditor.Columns.Add(new DataColumn("String", typeof(string)));
            // The table named for the hotkey editor is filled from OperationCustomizeFormDerived,
            // so any reader of this file must map "RecentToolSearchStringsHotkeyEditor" back to
            // that class's list.
            ArrayList alOpCustom = AnimationDesign.OperationCustomizeFormDerived.RecentToolSearchStrings;
            for (int i = 0; i < alOpCustom.Count; i++) {
                DataRow dataRow = dataTableRecentToolSearchStringsHotkeyEditor.NewRow();
                dataTableRecentToolSearchStringsHotkeyEditor.Rows.Add(dataRow);
                dataRow["String"] = (string)alOpCustom[i];
            }
            // WriteSchema stores the column types with the data, so a later ReadXml gets string
            // columns back instead of guessing them; the target file is replaced.
            dataSetRecentFiles.WriteXml(recentFilesName, XmlWriteMode.WriteSchema);                
            }
            catch (Exception e) {
                // Errors are reported through OnSettingSavingError and not rethrown, so
                // SavePreferenceSettings goes on to SaveSpecialPreferenceSettings even when this
                // save fails; the full exception text is shown only when DebugingStatic is set.
                OnSettingSavingError();
               if (AbstractGraphicWindow.DebugingStatic) {
                  MessageBox.Show(e.ToString());
               }
            }
        }

        /// <summary>
        /// Reads hotbox panel sizes into two parallel lists in which the same index pairs an ID
        /// with its size, then hands both lists to the form in one call. For example, a row with ID
        /// "Tools", Width 200 and Height 150 becomes alIDs[0] = "Tools" and alSizes[0] = Size(200,
        /// 150).
        /// </summary>
        private void ApplyHotBoxSettings(DataSet ds)
        {
            DataTable hotBoxSettingsTable = ds.Tables["HotBoxSettingsTable"];

            // A DataSet without this table, such as one from a file that never stored it, leaves
            // the form's current hotbox sizes unchanged.
            if (hotBoxSettingsTable == null)
                return;

            try
            {
                ArrayList alIDs = new ArrayList();
                ArrayList alSizes = new ArrayList();
                foreach (DataRow dataRow in hotBoxSettingsTable.Rows) {
                    string id = (string)dataRow["ID"];
                    // The (int) unboxing only works if the column holds Int32 values; a DBNull, a
                    // missing column or any other numeric type throws before the form is called,
                    // so no partial size list is ever applied.
                    Size size = new Size((int)dataRow["Width"], (int)dataRow["Height"]); 
                    alIDs.Add(id);
                    alSizes.Add(size);
                }
                ((AnimationDesignForm)mainForm).SetHotBoxDockPanelSizeSettings(alIDs, alSizes);
            }
            catch (Exception e)
            {
               if (AbstractGraphicWindow.DebugingStatic) {
                  MessageBox.Show(e.ToString());
               }
               // Rethrowing hands the failure to the caller after the optional debug message; the
               // form's hotbox settings are still untouched at this point.
               throw e;
            }
        }

        /// <summary>
        /// Builds one ViewPortSettings per table row and replaces the form's arCamSettings with the
        /// whole list only after every row has been parsed. A row whose IsNull flag is true adds a
        /// null entry, so list positions stay aligned with row positions.
        /// </summary>
        private void ApplyLayoutCamSettings(DataSet ds)
        {
            DataTable layoutCamSettingsTable = ds.Tables["LayoutCamSettingsTable"];

            if (layoutCamSettingsTable == null)
                return;

            try
            {
                ArrayList alLayoutCamSettings = new ArrayList();
                foreach (DataRow dataRow in layoutCamSettingsTable.Rows) {
                    AbstractGraphicWindow.ViewPortSettings arCamSetting = null;
                    // The IsNull column is read as a bool, so every row must have it; only rows
                    // with a false flag have their remaining columns read.
                    if (!((bool)dataRow["IsNull"])) {
                        int presentTarget = (int)dataRow["presentTarget"];
                        arCamSetting = new AbstractGraphicWindow.ViewPortSettings(null);
                        // cameraObject is set to -1 for every loaded setting; no column is read
                        // for it.
                        arCamSetting.cameraObject = -1;
                        arCamSetting.showGrid = (bool)dataRow["showGrid"];
                        arCamSetting.showMeshSelected = (bool)dataRow["showMeshSelected"];
                        arCamSetting.showMeshUnselected = (bool)dataRow["showMeshUnselected"];
                        arCamSetting.showEdges = (bool)dataRow["showEdges"];
                        arCamSetting.showPolygons = (bool)dataRow["showPolygons"];
                        arCamSetting.showVertices = (bool)dataRow["showVertices"];
                        arCamSetting.showBoundingBox = (bool)dataRow["showBoundingBox"];
                        arCamSetting.orthographicView = (bool)dataRow["orthographicView"];
                        // orthoScale, orthoScaleSaved and showGridSaved are the only optional
                        // columns; when one is missing, that field keeps the value it received
                        // from the constructor. Reading any other column that is absent throws
                        // ArgumentException from the row indexer.
                        if (layoutCamSettingsTable.Columns["orthoScale"] != null) {
                            arCamSetting.orthoScale = (float)dataRow["orthoScale"];
                        }
                        // The stored integer is cast to the enum without a range check, so any int
                        // read from the file becomes a ViewType value.
                        arCamSetting.viewType = (AbstractGraphicWindow.ViewType)(int)dataRow["viewType"];
                        arCamSetting.isUVView = (bool)dataRow["isUVView"];
                        // The (float) unboxing requires the columns to hold Single values, which
                        // the saved schema keeps; a column read back as Double or string would
                        // throw InvalidCastException here.
                        arCamSetting.nearPlanePos = (float)dataRow["nearPlanePos"];
                        arCamSetting.farPlanePos = (float)dataRow["farPlanePos"];
                        arCamSetting.eyeViewAngle = (float)dataRow["eyeViewAngle"];
                        arCamSetting.fAspect = (float)dataRow["fAspect"];
                        // Each of the 16 view matrix elements has its own column, named after the
                        // field, such as "matView.M11" through "matView.M44"; the projection
                        // matrix below follows the same pattern.
                        arCamSetting.matView.M11 = (float)dataRow["matView.M11"];
                        arCamSetting.matView.M12 = (float)dataRow["matView.M12"];
                        arCamSetting.matView.M13 = (float)dataRow["matView.M13"];
                        arCamSetting.matView.M14 = (float)dataRow["matView.M14"];
                        arCamSetting.matView.M21 = (float)dataRow["matView.M21"];
                        arCamSetting.matView.M22 = (float)dataRow["matView.M22"];
                        arCamSetting.matView.M23 = (float)dataRow["matView.M23"];
                        arCamSetting.matView.M24 = (float)dataRow["matView.M24"];
                        arCamSetting.matView.M31 = (float)dataRow["matView.M31"];
                        arCamSetting.matView.M32 = (float)dataRow["matView.M32"];
                        arCamSetting.matView.M33 = (float)dataRow["matView.M33"];
                        arCamSetting.matView.M34 = (float)dataRow["matView.M34"];
                        arCamSetting.matView.M41 = (float)dataRow["matView.M41"];
                        arCamSetting.matView.M42 = (float)dataRow["matView.M42"];
                        arCamSetting.matView.M43 = (float)dataRow["matView.M43"];
                        arCamSetting.matView.M44 = (float)dataRow["matView.M44"];
                        arCamSetting.matProj.M11 = (float)dataRow["matProj.M11"];
                        arCamSetting.matProj.M12 = (float)dataRow["matProj.M12"];
                        arCamSetting.matProj.M13 = (float)dataRow["matProj.M13"];
                        arCamSetting.matProj.M14 = (float)dataRow["matProj.M14"];
                        arCamSetting.matProj.M21 = (float)dataRow["matProj.M21"];
                        arCamSetting.matProj.M22 = (float)dataRow["matProj.M22"];
                        arCamSetting.matProj.M23 = (float)dataRow["matProj.M23"];
                        arCamSetting.matProj.M24 = (float)dataRow["matProj.M24"];
                        arCamSetting.matProj.M31 = (float)dataRow["matProj.M31"];
                        arCamSetting.matProj.M32 = (float)dataRow["matProj.M32"];
                        arCamSetting.matProj.M33 = (float)dataRow["matProj.M33"];
                        arCamSetting.matProj.M34 = (float)dataRow["matProj.M34"];
                        arCamSetting.matProj.M41 = (float)dataRow["matProj.M41"];
                        arCamSetting.matProj.M42 = (float)dataRow["matProj.M42"];
                        arCamSetting.matProj.M43 = (float)dataRow["matProj.M43"];
                        arCamSetting.matProj.M44 = (float)dataRow["matProj.M44"];
                        // The eye point, look-at point, up vector and fixed up vector are each
                        // stored as three columns ending in .X, .Y and .Z.
                        arCamSetting.vEyePt.X = (float)dataRow["vEyePt.X"];
                        arCamSetting.vEyePt.Y = (float)dataRow["vEyePt.Y"];
                        arCamSetting.vEyePt.Z = (float)dataRow["vEyePt.Z"];
                        arCamSetting.vLookAtPt.X = (float)dataRow["vLookAtPt.X"];
                        arCamSetting.vLookAtPt.Y = (float)dataRow["vLookAtPt.Y"];
                        arCamSetting.vLookAtPt.Z = (float)dataRow["vLookAtPt.Z"];
                        arCamSetting.vEyeUp.X = (float)dataRow["vEyeUp.X"];
                        arCamSetting.vEyeUp.Y = (float)dataRow["vEyeUp.Y"];
                        arCamSetting.vEyeUp.Z = (float)dataRow["vEyeUp.Z"];
                        arCamSetting.vFixedEyeUp.X = (float)dataRow["vFixedEyeUp.X"];
                        arCamSetting.vFixedEyeUp.Y = (float)dataRow["vFixedEyeUp.Y"];
                        arCamSetting.vFixedEyeUp.Z = (float)dataRow["vFixedEyeUp.Z"];
                        // The saved copy uses the same column names with "Saved" appended, for
                        // example "matView.M11Saved" or "vEyePt.XSaved". The exceptions are
                        // "applied", which has no suffix, and "orthographicViewSaved", which feeds
                        // the saved orthographicView field.
                        arCamSetting.viewPortSettingContentsSaved.applied = (bool)dataRow["applied"];
                        arCamSetting.viewPortSettingContentsSaved.orthographicView = (bool)dataRow["orthographicViewSaved"];
                        if (layoutCamSettingsTable.Columns["orthoScaleSaved"] != null) {
                            arCamSetting.viewPortSettingContentsSaved.orthoScale = (float)dataRow["orthoScaleSaved"];
                        }
                        if (layoutCamSettingsTable.Columns["showGridSaved"] != null) {
                            arCamSetting.viewPortSettingContentsSaved.showGrid = (bool)dataRow["showGridSaved"];
                        }
                        arCamSetting.viewPortSettingContentsSaved.viewType = (AbstractGraphicWindow.ViewType)(int)dataRow["viewTypeSaved"];
                        arCamSetting.viewPortSettingContentsSaved.isUVView = (bool)dataRow["isUVViewSaved"];
                        arCamSetting.viewPortSettingContentsSaved.nearPlanePos = (float)dataRow["nearPlanePosSaved"];
                        arCamSetting.viewPortSettingContentsSaved.farPlanePos = (float)dataRow["farPlanePosSaved"];
                        arCamSetting.viewPortSettingContentsSaved.eyeViewAngle = (float)dataRow["eyeViewAngleSaved"];
                        arCamSetting.viewPortSettingContentsSaved.fAspect = (float)dataRow["fAspectSaved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M11 = (float)dataRow["matView.M11Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M12 = (float)dataRow["matView.M12Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M13 = (float)dataRow["matView.M13Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M14 = (float)dataRow["matView.M14Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M21 = (float)dataRow["matView.M21Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M22 = (float)dataRow["matView.M22Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M23 = (float)dataRow["matView.M23Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M24 = (float)dataRow["matView.M24Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M31 = (float)dataRow["matView.M31Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M32 = (float)dataRow["matView.M32Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M33 = (float)dataRow["matView.M33Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M34 = (float)dataRow["matView.M34Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M41 = (float)dataRow["matView.M41Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M42 = (float)dataRow["matView.M42Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M43 = (float)dataRow["matView.M43Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matView.M44 = (float)dataRow["matView.M44Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M11 = (float)dataRow["matProj.M11Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M12 = (float)dataRow["matProj.M12Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M13 = (float)dataRow["matProj.M13Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M14 = (float)dataRow["matProj.M14Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M21 = (float)dataRow["matProj.M21Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M22 = (float)dataRow["matProj.M22Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M23 = (float)dataRow["matProj.M23Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M24 = (float)dataRow["matProj.M24Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M31 = (float)dataRow["matProj.M31Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M32 = (float)dataRow["matProj.M32Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M33 = (float)dataRow["matProj.M33Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M34 = (float)dataRow["matProj.M34Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M41 = (float)dataRow["matProj.M41Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M42 = (float)dataRow["matProj.M42Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M43 = (float)dataRow["matProj.M43Saved"];
                        arCamSetting.viewPortSettingContentsSaved.matProj.M44 = (float)dataRow["matProj.M44Saved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyePt.X = (float)dataRow["vEyePt.XSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyePt.Y = (float)dataRow["vEyePt.YSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyePt.Z = (float)dataRow["vEyePt.ZSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vLookAtPt.X = (float)dataRow["vLookAtPt.XSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vLookAtPt.Y = (float)dataRow["vLookAtPt.YSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vLookAtPt.Z = (float)dataRow["vLookAtPt.ZSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyeUp.X = (float)dataRow["vEyeUp.XSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyeUp.Y = (float)dataRow["vEyeUp.YSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vEyeUp.Z = (float)dataRow["vEyeUp.ZSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vFixedEyeUp.X = (float)dataRow["vFixedEyeUp.XSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vFixedEyeUp.Y = (float)dataRow["vFixedEyeUp.YSaved"];
                        arCamSetting.viewPortSettingContentsSaved.vFixedEyeUp.Z = (float)dataRow["vFixedEyeUp.ZSaved"];
                    }
                    // The null placeholder is added as well, so the count of the list always
                    // equals the number of rows.
                    alLayoutCamSettings.Add(arCamSetting);
                }
               ((AnimationDesignForm)mainForm).arCamSettings = alLayoutCamSettings;
            }
            catch (Exception e)
            {
               // On any failure the layout array is reset and arCamSettings is left unassigned,
               // because the assignment after the loop is never reached; the exception is then
               // rethrown to the caller.
               if (AbstractGraphicWindow.DebugingStatic) {
                  MessageBox.Show(e.ToString());
               }
               ((AnimationDesignForm)mainForm).ResetLayoutArray();
               throw e;
            }
        }


        /// <summary>
        /// Saves the general preferences, then colors, then recent files and searches, and then the
        /// special settings. Only the recent-files step is shown catching its own errors, so its
        /// failure does not stop the last step.
        /// </summary>
        private void SavePreferenceSettings()
        {
            SavePreferenceSettings(GetPreferenceFileName());
            SavePreferenceSettings_Colors(GetPreferenceFileName_Colors());
            SaveRecentFilesAndSearchings();
            SaveSpecialPreferenceSettings();
        }

        /// <summary>
        /// Overwrites the default preference files, but only after three separate Yes answers; a No
        /// or a closed dialog on any round returns before anything is written.
        /// </summary>
        public void SavePreferenceSettings_Default()
        {
            // Make clear that default UI settings will be lost by continuously asking three times.
            for (int i = 0; i < 3; i++) {
                DialogResult dlgResult = myMessageBox.Show("The current saved user default UI settings(Dockings of windows and bars, options and colors) will be lost. Are you sure you want to go ahead?\r\n\r\n(This Message Appears 3 Times To Prevent Accidental Action)",
                    "This Message Appears 3 Times To Prevent Accidental Action",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
                if (dlgResult != DialogResult.Yes)
                    return;
            }
            (((AnimationDesignForm)mainForm)).SaveDockingSettingsGeneral(true); // Save default docking settings, too.                                                       
            // Only the docking, preference and color settings are written, each to its default
            // file name; recent files and special settings are not saved on this path.
            SavePreferenceSettings(GetPreferenceFileName_Default());
            SavePreferenceSettings_Colors(GetPreferenceFileName_Colors_Default());
        }
    }
}
