/*
 * Loads each file format's saved import and export options from a DataSet into a static settings
 * object on FileFormatOptionSettingFormDerived, and builds short-lived option sets that are held
 * next to it. ApplyFileFormatSettings_Specific reads one row of the table named
 * FileFormatTable_Specific into a fresh customSettings_Specific. It also reads that row into
 * SceneIO's last-used format and file fields, and it skips any group of columns the table lacks.
 * Each Create method replaces customSettings_Temporary with a new object that holds one format's
 * import or export options, and raises UseSpecificCustomSettings;
 * ClearTemporaryImportExportSettings drops that object and lowers the flag.
 * LaunchFileFormatOptionSetting opens the options dialog for one format and reports whether it
 * closed with OK. The settings objects and the flag are static, so every SceneIO instance shares
 * them.
 */
using System;
using System.Data;
using System.Windows.Forms;

using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class SceneIO
        {
            /// <summary>
            /// Returns quietly and changes nothing when the DataSet has no table of that name.
            /// Otherwise it rebuilds customSettings_Specific from the table's first row and updates
            /// lastUsedFormat, lastUsedExportFormat, lastUsedImportFormat and the current export
            /// and import file names. Columns are read in groups, and each group is guarded only by
            /// its first column, so the other columns of a group must exist whenever the first one
            /// does.
            /// </summary>
            public void ApplyFileFormatSettings_Specific(DataSet ds)
            {
                // Any exception below ends the method at the catch. It can come from an empty
                // table, a missing column inside a group, a DBNull cell read without a test, or a
                // value stored as another type. Assignments made before the throw stay in place
                // and the later ones are skipped, so a partly readable row leaves its settings
                // partly applied.
                try
                {
                    // The DataTableCollection indexer returns null for a table name it does not
                    // hold, and the null test below depends on that.
                    DataTable dt = ds.Tables["FileFormatTable_Specific"];
                    if (dt != null)
                    {
                        // The new CustomSettings is created before any value is read. An option
                        // whose column is absent therefore gets the CustomSettings default, not
                        // the value it held before this call. The object goes into the static
                        // field at once, so a throw further down leaves a partly filled object
                        // there.
                        FileFormatOptionSettingFormDerived.customSettings_Specific = new FileFormatOptionSettingFormDerived.CustomSettings();
                        // Only the first row is used. A table with no rows throws
                        // IndexOutOfRangeException here, after customSettings_Specific has already
                        // been replaced, which leaves it holding defaults.
                        DataRow dr = dt.Rows[0];
                        // The DataRow indexer throws ArgumentException for a column name the table
                        // lacks. This guard is what lets a table without LastUsedFormat load the
                        // rest.
                        if (dt.Columns["LastUsedFormat"] != null)
                        {
                            // The unbox to int requires the cell to hold an Int32; a long or short
                            // there throws InvalidCastException. A C# cast from int to an enum
                            // does not check that the number names a defined FileFormats member.
                            // lastUsedFormat belongs to SceneIO, not to CustomSettings, so the new
                            // object above does not reset it.
                            lastUsedFormat = (FileFormats)((int)dr["LastUsedFormat"]);
                        }
                        if (dt.Columns["LastViewedFormat"] != null)
                        {
                            // lastViewedFormat stays a plain int inside CustomSettings, while the
                            // last-used formats on SceneIO are held as FileFormats.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.lastViewedFormat = (int)dr["LastViewedFormat"];
                        }
                        if (dt.Columns["ExportVertexNormalsObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportVertexNormalObj = (bool)dr["ExportVertexNormalsObj"];
                        }
                        if (dt.Columns["ExportVertexColorsObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportVertexColorObj = (bool)dr["ExportVertexColorsObj"];
                        }
                        if (dt.Columns["ExportTexturesObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportTexturesObj = (bool)dr["ExportTexturesObj"];
                        }
                        if (dt.Columns["ExportSubDivision"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportSubdivision = (bool)dr["ExportSubDivision"];
                        }
                        // This group is entered on exportScaleObj alone but also reads
                        // importScaleObj, so the two columns must be present together, or the
                        // indexer throws and the catch ends the method. Both cells unbox as
                        // decimal, so they must have been stored as decimal, not as float or
                        // double.
                        if (dt.Columns["exportScaleObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportScaleObj = (decimal)dr["exportScaleObj"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importScaleObj = (decimal)dr["importScaleObj"];
                        }
                        // This guard covers three columns: the two divideInto columns are read
                        // whenever regroupPolygonsByMeshes exists.
                        if (dt.Columns["regroupPolygonsByMeshes"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.regroupPolygonsByMeshes = (bool)dr["regroupPolygonsByMeshes"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.divideIntoObjectsByPolygonGroups = (bool)dr["divideIntoObjectsByPolygonGroups"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.divideIntoMeshesByPolygonGroups = (bool)dr["divideIntoMeshesByPolygonGroups"];
                        }
                        if (dt.Columns["exportVisibleObjectOnlyObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.exportVisibleObjectOnlyObj = (bool)dr["exportVisibleObjectOnlyObj"];
                        }
                        if (dt.Columns["regroupPolygonsByObjects"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.regroupPolygonsByObjects = (bool)dr["regroupPolygonsByObjects"];
                        }
                        // The dae group is keyed on daeImport_Scale and reads eleven more columns
                        // with it. Scales here unbox as float, unlike the decimal obj scales
                        // above, so each cell's stored type has to match the cast used for it.
                        if (dt.Columns["daeImport_Scale"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_Scale = (float)dr["daeImport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_flipTextureCoordV = (bool)dr["daeImport_flipTextureCoordV"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_Scale = (float)dr["daeExport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_upAxisType = (int)dr["daeExport_upAxisType"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_rotationStyle = (int)dr["daeExport_rotationStyle"];
                            // The two unit strings are cast with no DBNull test, so a null cell
                            // throws InvalidCastException and stops loading. The file-name and
                            // node-name columns further down are tested first.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_output_unit = (string)dr["daeExport_output_unit"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_output_unit_term = (string)dr["daeExport_output_unit_term"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportTexture = (bool)dr["daeExport_exportTexture"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportVertexColor = (bool)dr["daeExport_exportVertexColor"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportGrouping = (bool)dr["daeExport_exportGrouping"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_flipTextureCoordV = (bool)dr["daeExport_flipTextureCoordV"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_polylist = (bool)dr["daeExport_polylist"];
                        }
                        // daeExport_author is read with no DBNull test either, so the column needs
                        // a string in the stored row for loading to go on.
                        if (dt.Columns["daeExport_flattenHierarchy"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_flattenHierarchy = (bool)dr["daeExport_flattenHierarchy"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_author = (string)dr["daeExport_author"];
                        }
                        if (dt.Columns["daeExport_freezeScale"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_freezeScale = (bool)dr["daeExport_freezeScale"];
                        }
                        // The tangent and normal flags share one guard; daeExport_exportNormals
                        // must exist whenever daeExport_exportTxTangents does.
                        if (dt.Columns["daeExport_exportTxTangents"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportTxTangents = (bool)dr["daeExport_exportTxTangents"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportNormals = (bool)dr["daeExport_exportNormals"];
                        }
                        if (dt.Columns["daeExport_alignTopNodeToWorldPosition"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_alignTopNodeToWorldPosition = (bool)dr["daeExport_alignTopNodeToWorldPosition"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_alignTopNodeToWorldOrientation = (bool)dr["daeExport_alignTopNodeToWorldOrientation"];
                        }
                        // The obj up-axis codes for export and import travel together under one
                        // guard, both unboxed as int.
                        if (dt.Columns["objExport_upAxisType"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.objExport_upAxisType = (int)dr["objExport_upAxisType"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_upAxisType = (int)dr["objImport_upAxisType"];
                        }
                        // lastUsedExportFormat is set whenever this column exists.
                        // currentExportFileName is overwritten only when a name was stored, so a
                        // DBNull cell keeps whatever export file name SceneIO already held.
                        if (dt.Columns["LastUsedExportFormat"] != null)
                        {
                            lastUsedExportFormat = (FileFormats)((int)dr["LastUsedExportFormat"]);
                            if (dr["LastUsedExportFile"] != DBNull.Value)
                            {
                                currentExportFileName = (string)dr["LastUsedExportFile"];
                            }
                        }
                        // Import follows the same pattern as export: the format always applies,
                        // and the file name only when its cell is not DBNull.
                        if (dt.Columns["LastUsedImportFormat"] != null)
                        {
                            lastUsedImportFormat = (FileFormats)((int)dr["LastUsedImportFormat"]);
                            if (dr["LastUsedImportFile"] != DBNull.Value)
                            {
                                currentImportFileName = (string)dr["LastUsedImportFile"];
                            }
                        }
                        // The guard tests importToNodeName_nvil alone, but three columns are read.
                        // Each cell is tested for DBNull, and a null cell leaves that node name at
                        // the default of the fresh CustomSettings, not at its value before this
                        // call.
                        if (dt.Columns["importToNodeName_nvil"] != null)
                        {
                            if (dr["importToNodeName_nvil"] != DBNull.Value)
                            {
                                FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_nvil = (string)dr["importToNodeName_nvil"];
                            }
                            if (dr["importToNodeName_obj"] != DBNull.Value)
                            {
                                FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_obj = (string)dr["importToNodeName_obj"];
                            }
                            if (dr["importToNodeName_dae"] != DBNull.Value)
                            {
                                FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_dae = (string)dr["importToNodeName_dae"];
                            }
                        }
                        // Each of the next three options has its own guard, so any of them can be
                        // absent without affecting the others.
                        if (dt.Columns["importToOwnFileGroup"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importToOwnFileGroup = (bool)dr["importToOwnFileGroup"];
                        }
                        if (dt.Columns["importAsHardEdgeObject"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importAsHardEdgeObject = (bool)dr["importAsHardEdgeObject"];
                        }
                        // importObjectSurfaceType is one int code shared by every import format.
                        // The obj, dae and fbx Create import methods below each take it too.
                        if (dt.Columns["importObjectSurfaceType"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importObjectSurfaceType = (int)dr["importObjectSurfaceType"];
                        }
                        // The four SaveTo flags form one group keyed on SaveToObjToo; the dae, fbx
                        // and dxf flags must exist with it.
                        if (dt.Columns["SaveToObjToo"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToObjToo = (bool)dr["SaveToObjToo"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToDaeToo = (bool)dr["SaveToDaeToo"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToFbxToo = (bool)dr["SaveToFbxToo"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToDxfToo = (bool)dr["SaveToDxfToo"];
                        }
                        if (dt.Columns["IgnoreSubdOnloading"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.IgnoreSubdOnloading = (bool)dr["IgnoreSubdOnloading"];
                        }
                        // This is the largest group. It is keyed only on daeExport_deInstance, yet
                        // it loads thirty more columns covering the fbx and dxf export and import
                        // options. A table that has daeExport_deInstance but lacks any one of
                        // those throws partway through, and every group after this one is skipped
                        // as well.
                        if (dt.Columns["daeExport_deInstance"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_deInstance = (bool)dr["daeExport_deInstance"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_Scale = (float)dr["fbxExport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_upAxisType = (int)dr["fbxExport_upAxisType"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportTexture = (bool)dr["fbxExport_exportTexture"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportVertexColor = (bool)dr["fbxExport_exportVertexColor"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportGrouping = (bool)dr["fbxExport_exportGrouping"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_flipTextureCoordV = (bool)dr["fbxExport_flipTextureCoordV"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportNormals = (bool)dr["fbxExport_exportNormals"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_alignTopNodeToWorldPosition = (bool)dr["fbxExport_alignTopNodeToWorldPosition"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_alignTopNodeToWorldOrientation = (bool)dr["fbxExport_alignTopNodeToWorldOrientation"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_freezeScale = (bool)dr["fbxExport_freezeScale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_flattenHierarchy = (bool)dr["fbxExport_flattenHierarchy"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_deInstance = (bool)dr["fbxExport_deInstance"];
                            // The fbx import scale unboxes as float, the same type
                            // CreateTemporaryFbxImportSettings takes for it.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_Scale = (float)dr["fbxImport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_flipTextureCoordV = (bool)dr["fbxImport_flipTextureCoordV"];
                            // importToNodeName_fbx is cast with no DBNull test, unlike the nvil,
                            // obj and dae node names above, so a null cell throws and loading
                            // stops here.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_fbx = (string)dr["importToNodeName_fbx"];
                            // The dxf options follow the fbx ones field for field: scales unbox as
                            // float, up-axis codes as int, and the rest as bool.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_Scale = (float)dr["dxfExport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_upAxisType = (int)dr["dxfExport_upAxisType"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportTexture = (bool)dr["dxfExport_exportTexture"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportVertexColor = (bool)dr["dxfExport_exportVertexColor"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportGrouping = (bool)dr["dxfExport_exportGrouping"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_flipTextureCoordV = (bool)dr["dxfExport_flipTextureCoordV"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportNormals = (bool)dr["dxfExport_exportNormals"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_alignTopNodeToWorldPosition = (bool)dr["dxfExport_alignTopNodeToWorldPosition"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_alignTopNodeToWorldOrientation = (bool)dr["dxfExport_alignTopNodeToWorldOrientation"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_freezeScale = (bool)dr["dxfExport_freezeScale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_flattenHierarchy = (bool)dr["dxfExport_flattenHierarchy"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_deInstance = (bool)dr["dxfExport_deInstance"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_Scale = (float)dr["dxfImport_Scale"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_flipTextureCoordV = (bool)dr["dxfImport_flipTextureCoordV"];
                            // The dxf node name is also cast with no DBNull test, so a null cell
                            // ends loading at this point, just as with the fbx one.
                            FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_dxf = (string)dr["importToNodeName_dxf"];
                        }
                        // fbxExport_Format has its own guard, apart from the big fbx group. It is
                        // also one of the values CreateTemporaryFbxExportSettings sets.
                        if (dt.Columns["fbxExport_Format"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_Format = (int)dr["fbxExport_Format"];
                        }
                        // The fbx and dxf import up-axis codes are paired under the fbx column
                        // name, so the dxf column must exist whenever the fbx one does.
                        if (dt.Columns["fbxImport_upAxisType"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_upAxisType = (int)dr["fbxImport_upAxisType"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_upAxisType = (int)dr["dxfImport_upAxisType"];
                        }
                        if (dt.Columns["dxfImport_IsolatedVerts"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_IsolatedVerts = (bool)dr["dxfImport_IsolatedVerts"];
                        }
                        if (dt.Columns["dxfImport_PutAllLinesInOneSpline"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_PutAllLinesInOneSpline = (bool)dr["dxfImport_PutAllLinesInOneSpline"];
                        }
                        // The fbx scene-hierarchy flags for import and export share a guard keyed
                        // on the import column.
                        if (dt.Columns["fbxImport_importMapSceneHierarchy"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_importMapSceneHierarchy = (bool)dr["fbxImport_importMapSceneHierarchy"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportMapSceneHierarchy = (bool)dr["fbxExport_exportMapSceneHierarchy"];
                        }
                        // This group is keyed on the obj column and loads the
                        // keep-current-textures-path flag for all four formats. The dae, fbx and
                        // dxf columns must be present with it.
                        if (dt.Columns["KeepCurrentTexturesPathObj"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.keepCurrentTexturesPathObj = (bool)dr["KeepCurrentTexturesPathObj"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_KeepCurrentTexturesPath = (bool)dr["daeExport_KeepCurrentTexturesPath"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_KeepCurrentTexturesPath = (bool)dr["fbxExport_KeepCurrentTexturesPath"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_KeepCurrentTexturesPath = (bool)dr["dxfExport_KeepCurrentTexturesPath"];
                        }
                        // One ignore-materials flag per import format. All four are needed once
                        // the obj column exists.
                        if (dt.Columns["objImport_ignoreMaterialsInFile"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_ignoreMaterialsInFile = (bool)dr["objImport_ignoreMaterialsInFile"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_ignoreMaterialsInFile = (bool)dr["daeImport_ignoreMaterialsInFile"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_ignoreMaterialsInFile = (bool)dr["fbxImport_ignoreMaterialsInFile"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_ignoreMaterialsInFile = (bool)dr["dxfImport_ignoreMaterialsInFile"];
                        }
                        if (dt.Columns["fbxImport_divideIntoObjectsByPolygonGroups"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_divideIntoObjectsByPolygonGroups = (bool)dr["fbxImport_divideIntoObjectsByPolygonGroups"];
                        }
                        // The column names spell SubDivision while the fields spell Subdivision.
                        // The strings here must match the stored column names, not the field
                        // names.
                        if (dt.Columns["daeExport_exportSubDivision"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportSubdivision = (bool)dr["daeExport_exportSubDivision"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportSubdivision = (bool)dr["fbxExport_exportSubDivision"];
                        }
                        // The replace-by-name flags for obj, dae and fbx import are read together.
                        // The Create import methods for those three formats each set their own
                        // one.
                        if (dt.Columns["objImport_ReplaceByName"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_ReplaceByName = (bool)dr["objImport_ReplaceByName"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_ReplaceByName = (bool)dr["daeImport_ReplaceByName"];
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_ReplaceByName = (bool)dr["fbxImport_ReplaceByName"];
                        }
                        // This is the last group read. A column added to the table is loaded only
                        // once it has a guarded block like these.
                        if (dt.Columns["fbxImport_AutoSmooth"] != null)
                        {
                            FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_AutoSmooth = (bool)dr["fbxImport_AutoSmooth"];
                        }                 
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is shown in a message box only while
                    // AbstractGraphicWindow.DebugingStatic is true. Otherwise it is swallowed, and
                    // the caller gets no sign that loading stopped early.
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(ex.ToString());
                }
            }
            /// <summary>
            /// Returns true only when the dialog closes with DialogResult.OK; any other result,
            /// Cancel included, gives false. Changing options here does not touch the temporary set
            /// built by the Create methods below.
            /// </summary>
            private bool LaunchFileFormatOptionSetting(int formatIndex)
            {
                // The dialog receives this SceneIO, the format index as given, the designer's
                // graphicWindow, and null as its last argument.
                FileFormatOptionSettingFormDerived pss = new FileFormatOptionSettingFormDerived(this, formatIndex, modelDesigner.graphicWindow, null);
                // The dialog is shown through graphicWindow.ShowDialog, not through the form's own
                // ShowDialog. Only the returned DialogResult is compared.
                return DialogResult.OK == modelDesigner.graphicWindow.ShowDialog(pss);
            }
            /// <summary>
            /// Undoes whichever Create method ran last. Both statics are reset together, so through
            /// the methods in this class the flag is never left true while customSettings_Temporary
            /// is null.
            /// </summary>
            public void ClearTemporaryImportExportSettings()
            {
                FileFormatOptionSettingFormDerived.customSettings_Temporary = null;
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = false;
            }
            /// <summary>
            /// Replaces customSettings_Temporary with a fresh CustomSettings that carries only fbx
            /// import options, so any earlier temporary set, import or export, is discarded.
            /// Options not passed, such as every export option, keep the CustomSettings defaults.
            /// customSettings_Specific is left as it is.
            /// </summary>
            public void CreateTemporaryFbxImportSettings(bool importToOwnFileGroup, bool importAsHardEdgeObject, int importObjectSurfaceType, bool fbxImport_ReplaceByName, bool fbxImport_AutoSmooth, float fbxImport_Scale, bool fbxImport_flipTextureCoordV, bool fbxImport_ignoreMaterialsInFile, bool fbxImport_divideIntoObjectsByPolygonGroups, int fbxImport_upAxisType, bool fbxImport_importMapSceneHierarchy, string importToNodeName_fbx)
            {
                // The new object is stored in the static field first and then filled in place. The
                // three shared import options set next appear in the same form in the dae and obj
                // import methods.
                FileFormatOptionSettingFormDerived.customSettings_Temporary = new FileFormatOptionSettingFormDerived.CustomSettings();
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToOwnFileGroup = importToOwnFileGroup;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importAsHardEdgeObject = importAsHardEdgeObject;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importObjectSurfaceType = importObjectSurfaceType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_ReplaceByName = fbxImport_ReplaceByName;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_AutoSmooth = fbxImport_AutoSmooth;
                // The scale is a float, the same type ApplyFileFormatSettings_Specific unboxes for
                // fbxImport_Scale.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_Scale = fbxImport_Scale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_flipTextureCoordV = fbxImport_flipTextureCoordV;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_ignoreMaterialsInFile = fbxImport_ignoreMaterialsInFile;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_divideIntoObjectsByPolygonGroups = fbxImport_divideIntoObjectsByPolygonGroups;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_upAxisType = fbxImport_upAxisType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxImport_importMapSceneHierarchy = fbxImport_importMapSceneHierarchy;
                // The target node name is stored exactly as passed, null included; nothing here
                // checks it.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToNodeName_fbx = importToNodeName_fbx;
                // The flag is raised only after every field is set, and it stays true until
                // ClearTemporaryImportExportSettings runs.
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = true;
            }
            /// <summary>
            /// Follows the same pattern for fbx export and replaces any earlier temporary set,
            /// including one from CreateTemporaryFbxImportSettings. Only one temporary set exists
            /// at a time, so import and export options cannot be staged together.
            /// </summary>
            public void CreateTemporaryFbxExportSettings(float fbxExport_Scale, int fbxExport_upAxisType, int fbxExport_Format, bool fbxExport_exportTexture, bool fbxExport_KeepCurrentTexturesPath, bool fbxExport_exportVertexColor, bool fbxExport_exportGrouping, bool fbxExport_exportMapSceneHierarchy, bool fbxExport_flipTextureCoordV, bool fbxExport_flattenHierarchy, bool fbxExport_freezeScale, bool fbxExport_exportNormals, bool fbxExport_alignTopNodeToWorldPosition, bool fbxExport_alignTopNodeToWorldOrientation, bool fbxExport_deInstance, bool fbxExport_exportSubdivision, bool saveSnapShot)
            {
                FileFormatOptionSettingFormDerived.customSettings_Temporary = new FileFormatOptionSettingFormDerived.CustomSettings();
                // saveSnapShot is set only by the two export methods.
                // ApplyFileFormatSettings_Specific does not read it from the table.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.saveSnapShot = saveSnapShot;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_Scale = fbxExport_Scale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_upAxisType = fbxExport_upAxisType;
                // fbxExport_Format is an int code. It is set here next to the float scale and the
                // int up-axis code, matching the types loaded from the table.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_Format = fbxExport_Format;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportTexture = fbxExport_exportTexture;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_KeepCurrentTexturesPath = fbxExport_KeepCurrentTexturesPath;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportVertexColor = fbxExport_exportVertexColor;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportGrouping = fbxExport_exportGrouping;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportMapSceneHierarchy = fbxExport_exportMapSceneHierarchy;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_flipTextureCoordV = fbxExport_flipTextureCoordV;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_flattenHierarchy = fbxExport_flattenHierarchy;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_freezeScale = fbxExport_freezeScale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportNormals = fbxExport_exportNormals;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_alignTopNodeToWorldPosition = fbxExport_alignTopNodeToWorldPosition;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_alignTopNodeToWorldOrientation = fbxExport_alignTopNodeToWorldOrientation;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_deInstance = fbxExport_deInstance;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.fbxExport_exportSubdivision = fbxExport_exportSubdivision;
                // This raises the same flag as the import methods, so it gives no sign of whether
                // the temporary set holds import or export options.
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = true;
            }

            /// <summary>
            /// This is the dae counterpart of the fbx import method and takes no up-axis value.
            /// Every dae field not listed keeps the CustomSettings default.
            /// </summary>
            public void CreateTemporaryDaeImportSettings(bool importToOwnFileGroup, bool importAsHardEdgeObject, int importObjectSurfaceType, bool daeImport_ReplaceByName, float daeImport_Scale, bool daeImport_flipTextureCoordV, bool daeImport_ignoreMaterialsInFile, string importToNodeName_dae)
            {
                // Creating a new object here also discards any fbx or obj temporary set made
                // before.
                FileFormatOptionSettingFormDerived.customSettings_Temporary = new FileFormatOptionSettingFormDerived.CustomSettings();
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToOwnFileGroup = importToOwnFileGroup;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importAsHardEdgeObject = importAsHardEdgeObject;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importObjectSurfaceType = importObjectSurfaceType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeImport_ReplaceByName = daeImport_ReplaceByName;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeImport_Scale = daeImport_Scale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeImport_flipTextureCoordV = daeImport_flipTextureCoordV;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeImport_ignoreMaterialsInFile = daeImport_ignoreMaterialsInFile;
                // The dae node name is stored as passed, null included.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToNodeName_dae = importToNodeName_dae;
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = true;
            }
            /// <summary>
            /// This is the dae export counterpart and takes twenty-one values. The units, the unit
            /// term and the author are strings, the scale is a float, and the up-axis and rotation
            /// style are int codes.
            /// </summary>
            public void CreateTemporaryDaeExportSettings(float daeExport_Scale, int daeExport_upAxisType, int daeExport_rotationStyle, string daeExport_output_unit, string daeExport_output_unit_term, bool daeExport_exportTexture, bool daeExport_KeepCurrentTexturesPath, bool daeExport_exportVertexColor, bool daeExport_exportGrouping, bool daeExport_flipTextureCoordV, bool daeExport_polylist, string daeExport_author, bool daeExport_exportTxTangents, bool daeExport_flattenHierarchy, bool daeExport_freezeScale, bool daeExport_exportNormals, bool daeExport_alignTopNodeToWorldPosition, bool daeExport_alignTopNodeToWorldOrientation, bool daeExport_deInstance, bool daeExport_exportSubdivision, bool saveSnapShot)
            {
                // Any earlier temporary set is replaced, so dae export options never sit alongside
                // options staged for another format.
                FileFormatOptionSettingFormDerived.customSettings_Temporary = new FileFormatOptionSettingFormDerived.CustomSettings();
                FileFormatOptionSettingFormDerived.customSettings_Temporary.saveSnapShot = saveSnapShot;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_Scale = daeExport_Scale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_upAxisType = daeExport_upAxisType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_rotationStyle = daeExport_rotationStyle;
                // The unit strings are stored as passed, null included.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_output_unit = daeExport_output_unit;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_output_unit_term = daeExport_output_unit_term;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportTexture = daeExport_exportTexture;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_KeepCurrentTexturesPath = daeExport_KeepCurrentTexturesPath;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportVertexColor = daeExport_exportVertexColor;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportGrouping = daeExport_exportGrouping;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_flipTextureCoordV = daeExport_flipTextureCoordV;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_polylist = daeExport_polylist;
                // The author string is copied unchanged.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_author = daeExport_author;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportTxTangents = daeExport_exportTxTangents;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_flattenHierarchy = daeExport_flattenHierarchy;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_freezeScale = daeExport_freezeScale;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportNormals = daeExport_exportNormals;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_alignTopNodeToWorldPosition = daeExport_alignTopNodeToWorldPosition;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_alignTopNodeToWorldOrientation = daeExport_alignTopNodeToWorldOrientation;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_deInstance = daeExport_deInstance;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.daeExport_exportSubdivision = daeExport_exportSubdivision;
                // The flag is set last, as in the other Create methods.
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = true;
            }
            /// <summary>
            /// In obj import, importScaleObj is decimal, matching the decimal unboxing of the obj
            /// scales when settings are loaded, while the other formats use float. Unlike the fbx
            /// and dae import methods, this one also sets the divide-into-objects and
            /// divide-into-meshes flags.
            /// </summary>
            public void CreateTemporaryObjImportSettings(bool importToOwnFileGroup, bool importAsHardEdgeObject, int importObjectSurfaceType, bool objImport_ReplaceByName, decimal importScaleObj, int objImport_upAxisType, bool objImport_ignoreMaterialsInFile, bool divideIntoObjectsByPolygonGroups, bool divideIntoMeshesByPolygonGroups, string importToNodeName_obj)
            {
                // A new object again replaces any earlier temporary set; the obj export fields
                // keep their defaults.
                FileFormatOptionSettingFormDerived.customSettings_Temporary = new FileFormatOptionSettingFormDerived.CustomSettings();
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToOwnFileGroup = importToOwnFileGroup;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importAsHardEdgeObject = importAsHardEdgeObject;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importObjectSurfaceType = importObjectSurfaceType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.objImport_ReplaceByName = objImport_ReplaceByName;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importScaleObj = importScaleObj;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.objImport_upAxisType = objImport_upAxisType;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.objImport_ignoreMaterialsInFile = objImport_ignoreMaterialsInFile;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.divideIntoObjectsByPolygonGroups = divideIntoObjectsByPolygonGroups;
                FileFormatOptionSettingFormDerived.customSettings_Temporary.divideIntoMeshesByPolygonGroups = divideIntoMeshesByPolygonGroups;
                // The obj node name is stored as passed, null included.
                FileFormatOptionSettingFormDerived.customSettings_Temporary.importToNodeName_obj = importToNodeName_obj;
                // The flag becomes true together with the new object and stays so until
                // ClearTemporaryImportExportSettings runs.
                FileFormatOptionSettingFormDerived.UseSpecificCustomSettings = true;
            }
        }
    }
}
