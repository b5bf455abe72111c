/*
 * Copies the format-specific import and export options, along with the last-used formats and file
 * names, into a one-row DataTable named FileFormatTable_Specific inside a DataSet the caller
 * passes in. The options come from the static customSettings_Specific object on
 * FileFormatOptionSettingFormDerived. The last-used format and file values come from unqualified
 * members in scope of the nested SceneIO class. The method first declares every column with its
 * type, then creates and attaches a single row, then copies each value into that row by column
 * name. When the settings object is null, nothing is added and the DataSet gets no such table.
 */
using System.Windows.Forms;


using SlimDX;

using System.Data;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        partial class SceneIO
        {
            /// <summary>
            /// Returns nothing; its only effect is the table it adds to ds. The ds.Tables reference
            /// is reached only inside the null check, so a null ds fails only when the settings
            /// object exists. DataTableCollection.Add rejects a second table with the same name, so
            /// calling this twice on one DataSet throws DuplicateNameException on the second call.
            /// </summary>
            public void RetrieveFileFormatSettings_Specific(DataSet ds)
            {
                // Guards the whole method. With no settings object, the last-used format and file
                // values are skipped as well, even though they do not come from the settings
                // object.
                if (FileFormatOptionSettingFormDerived.customSettings_Specific != null)
                {
                    // The table name is the key under which this snapshot sits in the DataSet; if
                    // ds already holds a table with this name, the Add on the next line throws.
                    DataTable dt = new DataTable("FileFormatTable_Specific");
                    // The table is attached while it still has no columns or rows. Later changes
                    // to dt still show through ds because the collection holds this same DataTable
                    // object.
                    ds.Tables.Add(dt);

                    // First group: last-used format numbers and file names. The format columns are
                    // int, which is why the assignments further down cast those values to int.
                    dt.Columns.Add(new DataColumn("LastUsedFormat", typeof(int)));
                    dt.Columns.Add(new DataColumn("LastUsedExportFormat", typeof(int)));
                    dt.Columns.Add(new DataColumn("LastUsedExportFile", typeof(string)));
                    dt.Columns.Add(new DataColumn("LastUsedImportFormat", typeof(int)));
                    dt.Columns.Add(new DataColumn("LastUsedImportFile", typeof(string)));


                    // Receives lastViewedFormat from the settings object and stores it as an int.
                    dt.Columns.Add(new DataColumn("LastViewedFormat", typeof(int)));

                    // Three import options with no format prefix in their names: two booleans and
                    // a surface type stored as an int.
                    dt.Columns.Add(new DataColumn("importToOwnFileGroup", typeof(bool)));
                    dt.Columns.Add(new DataColumn("importAsHardEdgeObject", typeof(bool)));
                    dt.Columns.Add(new DataColumn("importObjectSurfaceType", typeof(int)));

                    // Loading flag plus four SaveTo...Too booleans, one per format name. They are
                    // independent columns, so any combination of them can be stored.
                    dt.Columns.Add(new DataColumn("IgnoreSubdOnloading", typeof(bool)));
                    dt.Columns.Add(new DataColumn("SaveToObjToo", typeof(bool)));
                    dt.Columns.Add(new DataColumn("SaveToDaeToo", typeof(bool)));
                    dt.Columns.Add(new DataColumn("SaveToFbxToo", typeof(bool)));
                    dt.Columns.Add(new DataColumn("SaveToDxfToo", typeof(bool)));
                    // String column. Each format gets its own importToNodeName column (nvil, obj,
                    // dae, fbx, dxf), declared at the end of that format's group.
                    dt.Columns.Add(new DataColumn("importToNodeName_nvil", typeof(string)));

                    // OBJ group. Some column names differ in case or plurality from the fields
                    // they receive: ExportVertexNormalsObj takes exportVertexNormalObj, and
                    // ExportSubDivision takes exportSubdivision. The column name and the
                    // assignment key must stay identical; the field name need not match either.
                    dt.Columns.Add(new DataColumn("ExportVertexNormalsObj", typeof(bool)));
                    dt.Columns.Add(new DataColumn("ExportVertexColorsObj", typeof(bool)));
                    dt.Columns.Add(new DataColumn("ExportTexturesObj", typeof(bool)));
                    dt.Columns.Add(new DataColumn("KeepCurrentTexturesPathObj", typeof(bool)));
                    dt.Columns.Add(new DataColumn("ExportSubDivision", typeof(bool)));
                    dt.Columns.Add(new DataColumn("regroupPolygonsByMeshes", typeof(bool)));
                    dt.Columns.Add(new DataColumn("regroupPolygonsByObjects", typeof(bool)));
                    // The OBJ scale columns are typed decimal, while the DAE, FBX and DXF scale
                    // columns are float. A value assigned to a DataRow must convert to its column
                    // type, or the assignment throws ArgumentException.
                    dt.Columns.Add(new DataColumn("exportScaleObj", typeof(decimal)));
                    dt.Columns.Add(new DataColumn("objExport_upAxisType", typeof(int)));
                    dt.Columns.Add(new DataColumn("importScaleObj", typeof(decimal)));
                    dt.Columns.Add(new DataColumn("objImport_upAxisType", typeof(int)));
                    dt.Columns.Add(new DataColumn("objImport_ignoreMaterialsInFile", typeof(bool)));
                    dt.Columns.Add(new DataColumn("objImport_ReplaceByName", typeof(bool)));
                    dt.Columns.Add(new DataColumn("divideIntoObjectsByPolygonGroups", typeof(bool)));
                    dt.Columns.Add(new DataColumn("divideIntoMeshesByPolygonGroups", typeof(bool)));
                    dt.Columns.Add(new DataColumn("exportVisibleObjectOnlyObj", typeof(bool)));
                    dt.Columns.Add(new DataColumn("importToNodeName_obj", typeof(string)));



                    // DAE import group: a float scale and three boolean flags.
                    dt.Columns.Add(new DataColumn("daeImport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("daeImport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeImport_ignoreMaterialsInFile", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeImport_ReplaceByName", typeof(bool)));

                    // DAE export group, the largest per-format group. Besides the scale and
                    // boolean flags, it holds int choices for up axis and rotation style and three
                    // string columns.
                    dt.Columns.Add(new DataColumn("daeExport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("daeExport_upAxisType", typeof(int)));

                    // Rotation style is stored as an int, like the up-axis types. Output unit,
                    // unit term and author further down are the only DAE string settings apart
                    // from the node name.
                    dt.Columns.Add(new DataColumn("daeExport_rotationStyle", typeof(int)));
                    dt.Columns.Add(new DataColumn("daeExport_output_unit", typeof(string)));
                    dt.Columns.Add(new DataColumn("daeExport_output_unit_term", typeof(string)));
                    dt.Columns.Add(new DataColumn("daeExport_exportTexture", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_KeepCurrentTexturesPath", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_exportVertexColor", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_exportGrouping", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_exportSubDivision", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_polylist", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_flattenHierarchy", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_freezeScale", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_author", typeof(string)));
                    dt.Columns.Add(new DataColumn("daeExport_exportTxTangents", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_exportNormals", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_alignTopNodeToWorldPosition", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_alignTopNodeToWorldOrientation", typeof(bool)));
                    dt.Columns.Add(new DataColumn("daeExport_deInstance", typeof(bool)));

                    dt.Columns.Add(new DataColumn("importToNodeName_dae", typeof(string)));

                    // FBX import group. Its hierarchy-mapping flag is declared after
                    // importToNodeName_fbx rather than inside this group.
                    dt.Columns.Add(new DataColumn("fbxImport_upAxisType", typeof(int)));
                    dt.Columns.Add(new DataColumn("fbxImport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("fbxImport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxImport_divideIntoObjectsByPolygonGroups", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxImport_ignoreMaterialsInFile", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxImport_ReplaceByName", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxImport_AutoSmooth", typeof(bool)));

                    // FBX export group. It adds an int fbxExport_Format column next to the int
                    // up-axis type, which the DAE and DXF export groups do not have.
                    dt.Columns.Add(new DataColumn("fbxExport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("fbxExport_upAxisType", typeof(int)));
                    dt.Columns.Add(new DataColumn("fbxExport_Format", typeof(int)));

                    dt.Columns.Add(new DataColumn("fbxExport_exportTexture", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_KeepCurrentTexturesPath", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_exportVertexColor", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_exportGrouping", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_exportSubDivision", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_flattenHierarchy", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_freezeScale", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_exportNormals", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_alignTopNodeToWorldPosition", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_alignTopNodeToWorldOrientation", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxExport_deInstance", typeof(bool)));
                    dt.Columns.Add(new DataColumn("importToNodeName_fbx", typeof(string)));
                    // These two hierarchy-mapping columns sit after the FBX node-name column.
                    // Their position has no effect on storage, because every assignment below
                    // finds its column by name.
                    dt.Columns.Add(new DataColumn("fbxExport_exportMapSceneHierarchy", typeof(bool)));
                    dt.Columns.Add(new DataColumn("fbxImport_importMapSceneHierarchy", typeof(bool)));


                    // DXF import group: two geometry flags first, then up axis, scale,
                    // texture-coordinate and material options.
                    dt.Columns.Add(new DataColumn("dxfImport_IsolatedVerts", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfImport_PutAllLinesInOneSpline", typeof(bool)));


                    dt.Columns.Add(new DataColumn("dxfImport_upAxisType", typeof(int)));
                    dt.Columns.Add(new DataColumn("dxfImport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("dxfImport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfImport_ignoreMaterialsInFile", typeof(bool)));

                    // DXF export group. It carries the same flags as the FBX export group except
                    // subdivision, format and hierarchy mapping.
                    dt.Columns.Add(new DataColumn("dxfExport_Scale", typeof(float)));
                    dt.Columns.Add(new DataColumn("dxfExport_upAxisType", typeof(int)));

                    dt.Columns.Add(new DataColumn("dxfExport_exportTexture", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_KeepCurrentTexturesPath", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_exportVertexColor", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_exportGrouping", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_flipTextureCoordV", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_flattenHierarchy", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_freezeScale", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_exportNormals", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_alignTopNodeToWorldPosition", typeof(bool)));
                    dt.Columns.Add(new DataColumn("dxfExport_alignTopNodeToWorldOrientation", typeof(bool)));

                    dt.Columns.Add(new DataColumn("dxfExport_deInstance", typeof(bool)));
                    // Last column. The schema must be complete before values are set, because
                    // assigning dr2 by a name with no matching column throws ArgumentException.
                    dt.Columns.Add(new DataColumn("importToNodeName_dxf", typeof(string)));


                    // One row is built from the finished schema; the table holds a single
                    // snapshot, not a list of records.
                    DataRow dr2 = dt.NewRow();
                    // The row is added before its fields are filled. This works because the
                    // assignments below act on this same row object, which the table now holds.
                    // Any column left unassigned keeps DBNull.
                    dt.Rows.Add(dr2);

                    // The three format values are cast to int so they fit the int columns declared
                    // above. The two file names go into string columns.
                    dr2["LastUsedFormat"] = (int)lastUsedFormat;
                    dr2["LastUsedExportFormat"] = (int)lastUsedExportFormat;
                    dr2["LastUsedExportFile"] = currentExportFileName;
                    dr2["LastUsedImportFormat"] = (int)lastUsedImportFormat;
                    dr2["LastUsedImportFile"] = currentImportFileName;

                    // From here on, every value is read from the static settings object, which the
                    // guard has confirmed is non-null. Each setting is read once and stored
                    // without transformation.
                    dr2["LastViewedFormat"] = FileFormatOptionSettingFormDerived.customSettings_Specific.lastViewedFormat;


                    // Assignments are matched to columns by name, so their order need not follow
                    // the column order. For example, objImport_upAxisType is declared before
                    // objImport_ignoreMaterialsInFile but assigned after it.
                    dr2["importToOwnFileGroup"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToOwnFileGroup;
                    dr2["importAsHardEdgeObject"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importAsHardEdgeObject;
                    dr2["importObjectSurfaceType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importObjectSurfaceType;

                    // The four SaveTo...Too values are copied one per column; none depends on
                    // another.
                    dr2["IgnoreSubdOnloading"] = FileFormatOptionSettingFormDerived.customSettings_Specific.IgnoreSubdOnloading;
                    dr2["SaveToObjToo"] = FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToObjToo;
                    dr2["SaveToDaeToo"] = FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToDaeToo;
                    dr2["SaveToFbxToo"] = FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToFbxToo;
                    dr2["SaveToDxfToo"] = FileFormatOptionSettingFormDerived.customSettings_Specific.SaveToDxfToo;

                    // The nvil node name goes into the first of the five per-format string
                    // node-name columns.
                    dr2["importToNodeName_nvil"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_nvil;


                    // OBJ values. The string key on the left decides where each value lands, as
                    // when ExportVertexNormalsObj receives exportVertexNormalObj.
                    dr2["ExportVertexNormalsObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportVertexNormalObj;
                    dr2["ExportVertexColorsObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportVertexColorObj;
                    dr2["ExportTexturesObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportTexturesObj;
                    dr2["KeepCurrentTexturesPathObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.keepCurrentTexturesPathObj;
                    // The ExportSubDivision column receives exportSubdivision; only the column
                    // string must match the declaration above.
                    dr2["ExportSubDivision"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportSubdivision;
                    dr2["regroupPolygonsByMeshes"] = FileFormatOptionSettingFormDerived.customSettings_Specific.regroupPolygonsByMeshes;
                    dr2["regroupPolygonsByObjects"] = FileFormatOptionSettingFormDerived.customSettings_Specific.regroupPolygonsByObjects;
                    // exportScaleObj and importScaleObj go into the decimal columns, so their
                    // values must convert to decimal.
                    dr2["exportScaleObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportScaleObj;
                    dr2["objExport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.objExport_upAxisType;
                    dr2["importScaleObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importScaleObj;
                    dr2["objImport_ignoreMaterialsInFile"] = FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_ignoreMaterialsInFile;
                    dr2["objImport_ReplaceByName"] = FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_ReplaceByName;
                    // Assigned after the two import flags even though its column was declared
                    // before them; by-name lookup makes the order irrelevant.
                    dr2["objImport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.objImport_upAxisType;

                    dr2["divideIntoObjectsByPolygonGroups"] = FileFormatOptionSettingFormDerived.customSettings_Specific.divideIntoObjectsByPolygonGroups;
                    dr2["divideIntoMeshesByPolygonGroups"] = FileFormatOptionSettingFormDerived.customSettings_Specific.divideIntoMeshesByPolygonGroups;
                    dr2["exportVisibleObjectOnlyObj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.exportVisibleObjectOnlyObj;


                    // OBJ node name, closing the OBJ section.
                    dr2["importToNodeName_obj"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_obj;


                    // DAE import values, followed by export values. Each goes into the float, int,
                    // bool or string column declared for it.
                    dr2["daeImport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_Scale;
                    dr2["daeImport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_flipTextureCoordV;
                    dr2["daeImport_ignoreMaterialsInFile"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_ignoreMaterialsInFile;
                    dr2["daeImport_ReplaceByName"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeImport_ReplaceByName;

                    dr2["daeExport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_Scale;
                    dr2["daeExport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_upAxisType;

                    dr2["daeExport_rotationStyle"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_rotationStyle;
                    dr2["daeExport_output_unit"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_output_unit;
                    dr2["daeExport_output_unit_term"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_output_unit_term;
                    dr2["daeExport_exportTexture"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportTexture;
                    dr2["daeExport_KeepCurrentTexturesPath"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_KeepCurrentTexturesPath;
                    dr2["daeExport_exportVertexColor"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportVertexColor;
                    dr2["daeExport_exportGrouping"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportGrouping;
                    // The daeExport_exportSubDivision column receives the field
                    // daeExport_exportSubdivision; the case difference lives only in the column
                    // key.
                    dr2["daeExport_exportSubDivision"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportSubdivision;
                    dr2["daeExport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_flipTextureCoordV;
                    dr2["daeExport_polylist"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_polylist;
                    dr2["daeExport_flattenHierarchy"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_flattenHierarchy;
                    dr2["daeExport_freezeScale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_freezeScale;
                    // Author is one of the DAE export string settings and is stored in a string
                    // column.
                    dr2["daeExport_author"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_author;
                    dr2["daeExport_exportTxTangents"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportTxTangents;
                    dr2["daeExport_exportNormals"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_exportNormals;
                    dr2["daeExport_alignTopNodeToWorldPosition"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_alignTopNodeToWorldPosition;
                    dr2["daeExport_alignTopNodeToWorldOrientation"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_alignTopNodeToWorldOrientation;
                    dr2["daeExport_deInstance"] = FileFormatOptionSettingFormDerived.customSettings_Specific.daeExport_deInstance;

                    // DAE node name, closing the DAE section.
                    dr2["importToNodeName_dae"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_dae;



                    // FBX import values, followed by FBX export values.
                    dr2["fbxImport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_upAxisType;
                    dr2["fbxImport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_Scale;
                    dr2["fbxImport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_flipTextureCoordV;
                    dr2["fbxImport_divideIntoObjectsByPolygonGroups"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_divideIntoObjectsByPolygonGroups;
                    dr2["fbxImport_ignoreMaterialsInFile"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_ignoreMaterialsInFile;
                    dr2["fbxImport_ReplaceByName"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_ReplaceByName;

                    dr2["fbxImport_AutoSmooth"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_AutoSmooth;

                    // The FBX export scale goes into a float column; the format and up-axis values
                    // go into int columns.
                    dr2["fbxExport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_Scale;
                    dr2["fbxExport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_upAxisType;
                    dr2["fbxExport_Format"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_Format;
                    dr2["fbxExport_exportTexture"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportTexture;
                    dr2["fbxExport_KeepCurrentTexturesPath"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_KeepCurrentTexturesPath;
                    dr2["fbxExport_exportVertexColor"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportVertexColor;
                    dr2["fbxExport_exportGrouping"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportGrouping;
                    dr2["fbxExport_exportSubDivision"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportSubdivision;
                    dr2["fbxExport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_flipTextureCoordV;
                    dr2["fbxExport_flattenHierarchy"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_flattenHierarchy;
                    dr2["fbxExport_freezeScale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_freezeScale;
                    dr2["fbxExport_exportNormals"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportNormals;
                    dr2["fbxExport_alignTopNodeToWorldPosition"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_alignTopNodeToWorldPosition;
                    dr2["fbxExport_alignTopNodeToWorldOrientation"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_alignTopNodeToWorldOrientation;
                    dr2["fbxExport_deInstance"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_deInstance;

                    // FBX node name. The two hierarchy-mapping values follow it, matching where
                    // their columns were declared.
                    dr2["importToNodeName_fbx"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_fbx;


                    // The export and import hierarchy-mapping flags close the FBX section.
                    dr2["fbxExport_exportMapSceneHierarchy"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxExport_exportMapSceneHierarchy;
                    dr2["fbxImport_importMapSceneHierarchy"] = FileFormatOptionSettingFormDerived.customSettings_Specific.fbxImport_importMapSceneHierarchy;


                    // DXF import values: geometry flags first, then axis, scale and material
                    // options.
                    dr2["dxfImport_IsolatedVerts"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_IsolatedVerts;


                    dr2["dxfImport_PutAllLinesInOneSpline"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_PutAllLinesInOneSpline;

                    dr2["dxfImport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_upAxisType;
                    dr2["dxfImport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_Scale;
                    dr2["dxfImport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_flipTextureCoordV;
                    dr2["dxfImport_ignoreMaterialsInFile"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfImport_ignoreMaterialsInFile;

                    // DXF export values, one per column of the DXF export group declared above.
                    dr2["dxfExport_Scale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_Scale;
                    dr2["dxfExport_upAxisType"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_upAxisType;
                    dr2["dxfExport_exportTexture"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportTexture;
                    dr2["dxfExport_KeepCurrentTexturesPath"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_KeepCurrentTexturesPath;
                    dr2["dxfExport_exportVertexColor"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportVertexColor;
                    dr2["dxfExport_exportGrouping"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportGrouping;
                    dr2["dxfExport_flipTextureCoordV"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_flipTextureCoordV;
                    dr2["dxfExport_flattenHierarchy"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_flattenHierarchy;
                    dr2["dxfExport_freezeScale"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_freezeScale;
                    dr2["dxfExport_exportNormals"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_exportNormals;
                    dr2["dxfExport_alignTopNodeToWorldPosition"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_alignTopNodeToWorldPosition;
                    dr2["dxfExport_alignTopNodeToWorldOrientation"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_alignTopNodeToWorldOrientation;

                    dr2["dxfExport_deInstance"] = FileFormatOptionSettingFormDerived.customSettings_Specific.dxfExport_deInstance;

                    // Final assignment. Any column added to the schema above needs a matching
                    // assignment here, or it stays DBNull in the stored row.
                    dr2["importToNodeName_dxf"] = FileFormatOptionSettingFormDerived.customSettings_Specific.importToNodeName_dxf;




                }
            }



        }
    }
}
