/*
 * Keeps the import and export options of five file formats in one static CustomSettings object
 * that every dialog instance shares, and lets the user edit them in a form with one group box per
 * format. The constructor fills every control from the saved set and then picks which format panel
 * to show. The format combo box drives which panel is visible. Apply and the Save menu copy all
 * controls back into the saved set through SaveToSettings, while the Load menu discards edits by
 * refilling the controls from it. Readers of the options go through customSettingsUsed, which can
 * switch to a one-off set without touching the saved one.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        partial class SceneIO
        {
            /// <summary>
            /// The file format options dialog bound to the shared option sets. customSettings_Specific
            /// holds the saved options (shown on opening, written back by Apply); a one-off
            /// customSettings_Temporary set overrides it while UseSpecificCustomSettings is on.
            /// </summary>
            public class FileFormatOptionSettingFormDerived : FileFormatOptionSettingForm
            {
                /// <summary>
                /// Static, so every dialog instance and every reader of customSettingsUsed share
                /// this one object. SaveToSettings changes it in place rather than replacing it, so
                /// references taken earlier see the applied values.
                /// </summary>
                public static CustomSettings customSettings_Specific = new CustomSettings();
                /// <summary>
                /// Null until some caller assigns it. Inside this dialog only customSettingsUsed
                /// reads it, and nothing here writes it, so Apply and the Save menu never change
                /// it.
                /// </summary>
                public static CustomSettings customSettings_Temporary = null;
                /// <summary>
                /// Has effect only together with a non-null customSettings_Temporary. With this
                /// true and the temporary set null, reads fall back to customSettings_Specific.
                /// </summary>
                public static bool UseSpecificCustomSettings = false;

                /// <summary>
                /// The set importers and exporters read: the temporary set while the override is on,
                /// else the saved set.
                /// </summary>
                public static CustomSettings customSettingsUsed
                {
                    get
                    {
                        // With the flag true and the temporary set null, this branch is skipped
                        // and the saved set is returned. With the flag false and a temporary set
                        // still assigned, the branch is also skipped, so a leftover temporary set
                        // is ignored once the flag is cleared.
                        if (UseSpecificCustomSettings && customSettings_Temporary != null)
                        {
                            return customSettings_Temporary;
                        }
                        // If a caller has set the saved set to null, it is recreated with its
                        // field defaults and stored back in the static field, so the getter never
                        // returns null. The new object is then shared like the old one.
                        if (customSettings_Specific == null)
                        {
                            customSettings_Specific = new CustomSettings();
                        }
                        return customSettings_Specific;
                    }
                }

                /// <summary>
                /// Every import and export option of every format, with the dialog's defaults.
                /// </summary>
                public class CustomSettings
                {
                    public bool IgnoreSubdOnloading;
                    public bool SaveToDaeToo;
                    public bool SaveToDxfToo;
                    public bool SaveToFbxToo;
                    public bool SaveToObjToo;
                    public bool daeExport_KeepCurrentTexturesPath;
                    /// <summary>
                    /// The DAE, DXF and FBX scales are float and pass through a decimal cast to
                    /// reach their NumericUpDown. The OBJ scales further down are decimal and go in
                    /// unchanged.
                    /// </summary>
                    public float daeExport_Scale = 1f;
                    public bool daeExport_alignTopNodeToWorldOrientation;
                    public bool daeExport_alignTopNodeToWorldPosition;
                    /// <summary>
                    /// This empty default, like the empty import node names, loads as a blank text
                    /// box.
                    /// </summary>
                    public string daeExport_author = string.Empty;
                    public bool daeExport_deInstance;
                    public bool daeExport_exportGrouping = true;
                    public bool daeExport_exportNormals = true;
                    public bool daeExport_exportSubdivision;
                    public bool daeExport_exportTexture = true;
                    public bool daeExport_exportTxTangents;
                    public bool daeExport_exportVertexColor;
                    public bool daeExport_flattenHierarchy;
                    public bool daeExport_flipTextureCoordV;
                    public bool daeExport_freezeScale;
                    /// <summary>
                    /// Kept as text because it is copied to and from a text box unchanged, and
                    /// nothing here checks that it parses as a number. The unit term on the next
                    /// line must equal one of the unit combo box items to be selected again on
                    /// load.
                    /// </summary>
                    public string daeExport_output_unit = "100";
                    public string daeExport_output_unit_term = "centimeter";
                    /// <summary>
                    /// true selects the first item of the face output style combo, and false
                    /// selects the second.
                    /// </summary>
                    public bool daeExport_polylist = true;
                    /// <summary>
                    /// This field and the other int option fields are combo box indexes. The
                    /// default of 1 on the up-axis fields selects the second item. A value outside
                    /// the combo's item range is ignored on load, and the combo keeps whatever it
                    /// already shows.
                    /// </summary>
                    public int daeExport_rotationStyle;
                    public int daeExport_upAxisType = 1;
                    public bool daeImport_ReplaceByName;
                    public float daeImport_Scale = 1f;
                    public bool daeImport_flipTextureCoordV;
                    public bool daeImport_ignoreMaterialsInFile;
                    public bool divideIntoMeshesByPolygonGroups;
                    public bool divideIntoObjectsByPolygonGroups;
                    public bool dxfExport_KeepCurrentTexturesPath;
                    public float dxfExport_Scale = 1f;
                    public bool dxfExport_alignTopNodeToWorldOrientation;
                    public bool dxfExport_alignTopNodeToWorldPosition;
                    public bool dxfExport_deInstance;
                    public bool dxfExport_exportGrouping = true;
                    public bool dxfExport_exportNormals = true;
                    public bool dxfExport_exportTexture = true;
                    public bool dxfExport_exportVertexColor;
                    public bool dxfExport_flattenHierarchy;
                    public bool dxfExport_flipTextureCoordV;
                    public bool dxfExport_freezeScale;
                    public int dxfExport_upAxisType = 1;
                    public bool dxfImport_IsolatedVerts = true;
                    public bool dxfImport_PutAllLinesInOneSpline;
                    public float dxfImport_Scale = 1f;
                    public bool dxfImport_flipTextureCoordV;
                    public bool dxfImport_ignoreMaterialsInFile;
                    public int dxfImport_upAxisType = 1;
                    /// <summary>
                    /// decimal, the same type as NumericUpDown.Value, so no cast is needed in
                    /// either direction.
                    /// </summary>
                    public decimal exportScaleObj = 1m;
                    public bool exportSubdivision;
                    public bool exportTexturesObj = true;
                    public bool exportVertexColorObj;
                    public bool exportVertexNormalObj = true;
                    public bool exportVisibleObjectOnlyObj;
                    public int fbxExport_Format;
                    public bool fbxExport_KeepCurrentTexturesPath;
                    public float fbxExport_Scale = 1f;
                    public bool fbxExport_alignTopNodeToWorldOrientation;
                    public bool fbxExport_alignTopNodeToWorldPosition;
                    public bool fbxExport_deInstance;
                    public bool fbxExport_exportGrouping = true;
                    public bool fbxExport_exportMapSceneHierarchy = true;
                    public bool fbxExport_exportNormals = true;
                    public bool fbxExport_exportSubdivision;
                    public bool fbxExport_exportTexture = true;
                    public bool fbxExport_exportVertexColor;
                    public bool fbxExport_flattenHierarchy;
                    public bool fbxExport_flipTextureCoordV;
                    public bool fbxExport_freezeScale;
                    public int fbxExport_upAxisType = 1;
                    public bool fbxImport_AutoSmooth = true;
                    public bool fbxImport_ReplaceByName;
                    public float fbxImport_Scale = 1f;
                    public bool fbxImport_divideIntoObjectsByPolygonGroups;
                    public bool fbxImport_flipTextureCoordV;
                    public bool fbxImport_ignoreMaterialsInFile;
                    public bool fbxImport_importMapSceneHierarchy = true;
                    public int fbxImport_upAxisType = 1;
                    public bool importAsHardEdgeObject;
                    /// <summary>
                    /// 0 checks the auto-detect radio button, 1 checks organic and 2 checks hard
                    /// edge. Any other value checks none of them and is saved back as 0.
                    /// </summary>
                    public int importObjectSurfaceType;
                    public decimal importScaleObj = 1m;
                    public string importToNodeName_dae = string.Empty;
                    public string importToNodeName_dxf = string.Empty;
                    public string importToNodeName_fbx = string.Empty;
                    public string importToNodeName_nvil = string.Empty;
                    public string importToNodeName_obj = string.Empty;
                    public bool importToOwnFileGroup = true;
                    public bool keepCurrentTexturesPathObj;
                    /// <summary>
                    /// An index into the formats combo, from 0 for Native to 4 for FBX.
                    /// SaveToSettings writes it, and the constructor reads it when the caller
                    /// passes a negative format index.
                    /// </summary>
                    public int lastViewedFormat;
                    public int objExport_upAxisType = 1;
                    public bool objImport_ReplaceByName;
                    public bool objImport_ignoreMaterialsInFile;
                    public int objImport_upAxisType = 1;
                    public bool regroupPolygonsByMeshes;
                    public bool regroupPolygonsByObjects;
                    public bool saveSnapShot;
                }

                private SceneIO sceneIO;
                /// <summary>
                /// Indexed in parallel with the items of cmbxFormats, so panel i belongs to format
                /// item i.
                /// </summary>
                private GroupBox[] formatPanels;

                /// <summary>
                /// formatIndex picks the panel the dialog opens on. A negative value means reopen
                /// the format that was viewed last.
                /// </summary>
                public FileFormatOptionSettingFormDerived(SceneIO sceneIO, int formatIndex, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                    : base(graphicWindow, parentForm)
                {
                    this.sceneIO = sceneIO;
                    // This order must match the item order added on the next line. The selection
                    // handler shows the panel whose array index equals the combo's SelectedIndex,
                    // so reordering either list alone shows the wrong panel.
                    this.formatPanels = new GroupBox[] { this.gbxVWS, this.gbxOBJ, this.gbxCollada, this.gbxDXF, this.gbxFBX };
                    this.cmbxFormats.Items.AddRange(new object[] { "Native", "OBJ", "Collada (dae)", "DXF", "FBX" });
                    // The handler is attached before any selection is made, so the SetIndex call
                    // below raises SelectedIndexChanged and leaves only the chosen panel visible.
                    this.cmbxFormats.SelectedIndexChanged += new EventHandler(cmbxFormats_SelectedIndexChanged);
                    this.btnApply.Click += new EventHandler(btnApply_Click);
                    this.mnuSave.Click += new EventHandler(mnuSave_Click);
                    this.mnuLoad.Click += new EventHandler(mnuLoad_Click);

                    // The same null guard customSettingsUsed uses, so LoadFromSettings and the
                    // lastViewedFormat read below never see null.
                    if (customSettings_Specific == null)
                    {
                        customSettings_Specific = new CustomSettings();
                    }
                    // Loads the saved set, not customSettingsUsed. The dialog therefore always
                    // edits the saved set, even while a temporary override is active.
                    this.LoadFromSettings(customSettings_Specific);
                    // A format index from the caller wins over the panel viewed last time.
                    SetIndex(this.cmbxFormats, formatIndex >= 0 ? formatIndex : customSettings_Specific.lastViewedFormat);
                    // SetIndex ignores an out-of-range index, and SelectedIndex is still -1
                    // because the items were only just added. For example, formatIndex 7 with five
                    // items lands here and opens Native instead of falling back to
                    // lastViewedFormat. A negative formatIndex with an out-of-range stored value
                    // lands here too.
                    if (this.cmbxFormats.SelectedIndex < 0)
                    {
                        this.cmbxFormats.SelectedIndex = 0;
                    }
                }

                /// <summary>
                /// Shows the panel at the selected index and hides the rest. For example, index 3
                /// shows only gbxDXF, while -1 would hide all five.
                /// </summary>
                private void cmbxFormats_SelectedIndexChanged(object sender, EventArgs e)
                {
                    for (int i = 0; i < this.formatPanels.Length; i++)
                    {
                        this.formatPanels[i].Visible = i == this.cmbxFormats.SelectedIndex;
                    }
                }

                /// <summary>
                /// Writes every control into the shared saved set, including the format being
                /// viewed, then closes with OK. A temporary override set, if one is assigned, is
                /// left as it was.
                /// </summary>
                private void btnApply_Click(object sender, EventArgs e)
                {
                    this.SaveToSettings(customSettings_Specific);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }

                /// <summary>
                /// Commits the controls to the saved set without closing the dialog, so these
                /// values remain in the saved set however the dialog is closed afterwards.
                /// </summary>
                private void mnuSave_Click(object sender, EventArgs e)
                {
                    this.SaveToSettings(customSettings_Specific);
                }

                /// <summary>
                /// Refills every control from the saved set and discards edits made since the last
                /// Apply or Save. The format combo and the visible panel stay as they are, because
                /// LoadFromSettings does not touch cmbxFormats.
                /// </summary>
                private void mnuLoad_Click(object sender, EventArgs e)
                {
                    this.LoadFromSettings(customSettings_Specific);
                }

                /// <summary>
                /// Selects an index only if it lies inside the combo's item range. Anything else,
                /// including -1 from an unmatched IndexOf or from a combo saved with no selection,
                /// leaves the current selection as it is. For example, index 1 in a three-item
                /// combo selects the second item, while index 3 changes nothing.
                /// </summary>
                private static void SetIndex(ComboBox cmbx, int index)
                {
                    if (index >= 0 && index < cmbx.Items.Count)
                    {
                        cmbx.SelectedIndex = index;
                    }
                }

                /// <summary>
                /// Clamps into the control's range first, because setting Value outside Minimum to
                /// Maximum throws ArgumentOutOfRangeException. If Minimum were 0 and Maximum 10, a
                /// stored 25 would show as 10, and saving would then write 10 back.
                /// </summary>
                private static void SetNud(NumericUpDown nud, decimal val)
                {
                    nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, val));
                }

                /// <summary>
                /// Copies every field of s into its control. The float scales are cast to decimal
                /// before SetNud clamps them, and that cast throws OverflowException for NaN,
                /// infinity or values beyond the range of decimal.
                /// </summary>
                private void LoadFromSettings(CustomSettings s)
                {
                    this.cbxVWSIgnoreSubdOnLoading.Checked = s.IgnoreSubdOnloading;
                    this.cbxSaveToDaeToo.Checked = s.SaveToDaeToo;
                    this.cbxSaveToDxfToo.Checked = s.SaveToDxfToo;
                    this.cbxSaveToFbxToo.Checked = s.SaveToFbxToo;
                    this.cbxSaveToObjToo.Checked = s.SaveToObjToo;
                    this.cbxDaeExportKeepCurrentTexturePath.Checked = s.daeExport_KeepCurrentTexturesPath;
                    SetNud(this.nudDaeExportScale, (decimal)s.daeExport_Scale);
                    this.cbxDaeExportAlignTopNodeToWorldOrientation.Checked = s.daeExport_alignTopNodeToWorldOrientation;
                    this.cbxDaeExportAlignTopNodeToWorldOrigin.Checked = s.daeExport_alignTopNodeToWorldPosition;
                    // The string fields are null-guarded so that a settings object holding null
                    // strings loads as blank text.
                    this.txtDaeExportAuthor.Text = s.daeExport_author ?? string.Empty;
                    this.cbxDaeExportDeinstance.Checked = s.daeExport_deInstance;
                    this.cbxDaeExportGrouping.Checked = s.daeExport_exportGrouping;
                    this.cbxDaeExportNormals.Checked = s.daeExport_exportNormals;
                    this.cbxDaeExportSubdivision.Checked = s.daeExport_exportSubdivision;
                    this.cbxDaeExportTexture.Checked = s.daeExport_exportTexture;
                    this.cbxDaeExportTextureTangents.Checked = s.daeExport_exportTxTangents;
                    this.cbxDaeExportVertexColor.Checked = s.daeExport_exportVertexColor;
                    this.cbxDaeExportFlattenHierarchy.Checked = s.daeExport_flattenHierarchy;
                    this.cbxDaeExportFlipTxV.Checked = s.daeExport_flipTextureCoordV;
                    this.cbxDaeExportFreezeScale.Checked = s.daeExport_freezeScale;
                    this.txtDaeExportNumUnit.Text = s.daeExport_output_unit ?? string.Empty;
                    SetIndex(this.cmbxDaeExportRotationStyle, s.daeExport_rotationStyle);
                    SetIndex(this.cmbxDaeExportUpAxis, s.daeExport_upAxisType);
                    this.cbxDaeImportReplaceByName.Checked = s.daeImport_ReplaceByName;
                    SetNud(this.nudDaeImportScale, (decimal)s.daeImport_Scale);
                    this.cbxDaeImportFlipTxV.Checked = s.daeImport_flipTextureCoordV;
                    this.cbxDaeImportIgnoreMaterial.Checked = s.daeImport_ignoreMaterialsInFile;
                    this.cbxDivideIntoMeshesByPolygonGroup.Checked = s.divideIntoMeshesByPolygonGroups;
                    this.cbxDivideIntoObjectsByPolygonGroup.Checked = s.divideIntoObjectsByPolygonGroups;
                    this.cbxdxfExportKeepCurrentTexturePath.Checked = s.dxfExport_KeepCurrentTexturesPath;
                    SetNud(this.nuddxfExportScale, (decimal)s.dxfExport_Scale);
                    this.cbxdxfExportAlignTopNodeToWorldOrientation.Checked = s.dxfExport_alignTopNodeToWorldOrientation;
                    this.cbxdxfExportAlignTopNodeToWorldOrigin.Checked = s.dxfExport_alignTopNodeToWorldPosition;
                    this.cbxdxfExportDeinstance.Checked = s.dxfExport_deInstance;
                    this.cbxdxfExportGrouping.Checked = s.dxfExport_exportGrouping;
                    this.cbxdxfExportNormals.Checked = s.dxfExport_exportNormals;
                    this.cbxdxfExportTexture.Checked = s.dxfExport_exportTexture;
                    this.cbxdxfExportVertexColor.Checked = s.dxfExport_exportVertexColor;
                    this.cbxdxfExportFlattenHierarchy.Checked = s.dxfExport_flattenHierarchy;
                    this.cbxdxfExportFlipTxV.Checked = s.dxfExport_flipTextureCoordV;
                    this.cbxdxfExportFreezeScale.Checked = s.dxfExport_freezeScale;
                    SetIndex(this.cmbxdxfExportUpAxis, s.dxfExport_upAxisType);
                    this.cbxdxfImportIsolatedVertices.Checked = s.dxfImport_IsolatedVerts;
                    this.cbxdxfImportAllLinesInOneSpline.Checked = s.dxfImport_PutAllLinesInOneSpline;
                    SetNud(this.nuddxfImportScale, (decimal)s.dxfImport_Scale);
                    this.cbxdxfImportFlipTxV.Checked = s.dxfImport_flipTextureCoordV;
                    this.cbxDxfImportIgnoreMaterial.Checked = s.dxfImport_ignoreMaterialsInFile;
                    SetIndex(this.cmbxdxfImportUpAxis, s.dxfImport_upAxisType);
                    // The OBJ scales are already decimal, so they go to SetNud without a cast.
                    SetNud(this.nudScaleExportObj, s.exportScaleObj);
                    this.cbxExportSubdivisionObj.Checked = s.exportSubdivision;
                    this.cbxExportTextureObj.Checked = s.exportTexturesObj;
                    this.cbxExportVertexColorObj.Checked = s.exportVertexColorObj;
                    this.cbxExportVertexNormalObj.Checked = s.exportVertexNormalObj;
                    this.cbxExportVisibleObjectsOnlyObj.Checked = s.exportVisibleObjectOnlyObj;
                    SetIndex(this.cmbxfbxExportFormat, s.fbxExport_Format);
                    this.cbxfbxExportKeepCurrentTexturePath.Checked = s.fbxExport_KeepCurrentTexturesPath;
                    SetNud(this.nudfbxExportScale, (decimal)s.fbxExport_Scale);
                    this.cbxfbxExportAlignTopNodeToWorldOrientation.Checked = s.fbxExport_alignTopNodeToWorldOrientation;
                    this.cbxfbxExportAlignTopNodeToWorldOrigin.Checked = s.fbxExport_alignTopNodeToWorldPosition;
                    this.cbxfbxExportDeinstance.Checked = s.fbxExport_deInstance;
                    this.cbxfbxExportGrouping.Checked = s.fbxExport_exportGrouping;
                    this.cbxfbxExportMapSceneHierarchy.Checked = s.fbxExport_exportMapSceneHierarchy;
                    this.cbxfbxExportNormals.Checked = s.fbxExport_exportNormals;
                    this.cbxfbxExportSubdivision.Checked = s.fbxExport_exportSubdivision;
                    this.cbxfbxExportTexture.Checked = s.fbxExport_exportTexture;
                    this.cbxfbxExportVertexColor.Checked = s.fbxExport_exportVertexColor;
                    this.cbxfbxExportFlattenHierarchy.Checked = s.fbxExport_flattenHierarchy;
                    this.cbxfbxExportFlipTxV.Checked = s.fbxExport_flipTextureCoordV;
                    this.cbxfbxExportFreezeScale.Checked = s.fbxExport_freezeScale;
                    SetIndex(this.cmbxfbxExportUpAxis, s.fbxExport_upAxisType);
                    this.cbxFbxImportAutoSmooth.Checked = s.fbxImport_AutoSmooth;
                    this.cbxFbxImportReplaceByName.Checked = s.fbxImport_ReplaceByName;
                    SetNud(this.nudfbxImportScale, (decimal)s.fbxImport_Scale);
                    this.cbxfbxDivideIntoObjectsByPolygonGroup.Checked = s.fbxImport_divideIntoObjectsByPolygonGroups;
                    this.cbxfbxImportFlipTxV.Checked = s.fbxImport_flipTextureCoordV;
                    this.cbxFbxImportIgnoreMaterial.Checked = s.fbxImport_ignoreMaterialsInFile;
                    this.cbxfbxImportMapSceneHierarchy.Checked = s.fbxImport_importMapSceneHierarchy;
                    SetIndex(this.cmbxfbxImportUpAxis, s.fbxImport_upAxisType);
                    this.cbxImportAsHardEdgeObject.Checked = s.importAsHardEdgeObject;
                    SetNud(this.nudScaleImportObj, s.importScaleObj);
                    this.txtImportToNode_dae.Text = s.importToNodeName_dae ?? string.Empty;
                    this.txtImportToNode_dxf.Text = s.importToNodeName_dxf ?? string.Empty;
                    this.txtImportToNode_fbx.Text = s.importToNodeName_fbx ?? string.Empty;
                    this.txtImportToNode_nvil.Text = s.importToNodeName_nvil ?? string.Empty;
                    this.txtImportToNode_obj.Text = s.importToNodeName_obj ?? string.Empty;
                    this.cbxImportToOwnFileGroup.Checked = s.importToOwnFileGroup;
                    this.cbxExportKeepCurrentTexturePathObj.Checked = s.keepCurrentTexturesPathObj;
                    SetIndex(this.cmbxObjExportUpAxis, s.objExport_upAxisType);
                    this.cbxObjImportReplaceByName.Checked = s.objImport_ReplaceByName;
                    this.cbxObjImportIgnoreMaterial.Checked = s.objImport_ignoreMaterialsInFile;
                    SetIndex(this.cmbxObjImportUpAxis, s.objImport_upAxisType);
                    this.cbxRegroupPolygon.Checked = s.regroupPolygonsByMeshes;
                    this.cbxRegroupPolygonByObjects.Checked = s.regroupPolygonsByObjects;
                    // IndexOf needs an item equal to the stored term. The default "centimeter" is
                    // found only if the combo holds an equal item. Otherwise IndexOf returns -1
                    // and SetIndex leaves the combo unchanged.
                    int unitTerm = this.cmbxDaeExportUnitTerm.Items.IndexOf(s.daeExport_output_unit_term);
                    SetIndex(this.cmbxDaeExportUnitTerm, unitTerm);
                    // true selects index 0 and false selects index 1. SaveToSettings reverses this
                    // with SelectedIndex != 1, so any selection other than the second item,
                    // including no selection, saves as true.
                    SetIndex(this.cmbxDaeExportFaceOutputStyle, s.daeExport_polylist ? 0 : 1);
                    // All three radio buttons are set explicitly, so a value of 0, 1 or 2 checks
                    // exactly that one, and any other value leaves all three unchecked.
                    this.rdbSurfaceTypeAutoDetect.Checked = s.importObjectSurfaceType == 0;
                    this.rdbSurfaceTypeOrganic.Checked = s.importObjectSurfaceType == 1;
                    this.rdbSurfaceTypeHardEdge.Checked = s.importObjectSurfaceType == 2;
                }

                /// <summary>
                /// The inverse of LoadFromSettings, writing into s in place so that every holder of
                /// the shared object sees the result. Decimal control values are cast to float for
                /// the DAE, DXF and FBX scales. Combo indexes are stored as they are.
                /// </summary>
                private void SaveToSettings(CustomSettings s)
                {
                    s.IgnoreSubdOnloading = this.cbxVWSIgnoreSubdOnLoading.Checked;
                    s.SaveToDaeToo = this.cbxSaveToDaeToo.Checked;
                    s.SaveToDxfToo = this.cbxSaveToDxfToo.Checked;
                    s.SaveToFbxToo = this.cbxSaveToFbxToo.Checked;
                    s.SaveToObjToo = this.cbxSaveToObjToo.Checked;
                    s.daeExport_KeepCurrentTexturesPath = this.cbxDaeExportKeepCurrentTexturePath.Checked;
                    s.daeExport_Scale = (float)this.nudDaeExportScale.Value;
                    s.daeExport_alignTopNodeToWorldOrientation = this.cbxDaeExportAlignTopNodeToWorldOrientation.Checked;
                    s.daeExport_alignTopNodeToWorldPosition = this.cbxDaeExportAlignTopNodeToWorldOrigin.Checked;
                    s.daeExport_author = this.txtDaeExportAuthor.Text;
                    s.daeExport_deInstance = this.cbxDaeExportDeinstance.Checked;
                    s.daeExport_exportGrouping = this.cbxDaeExportGrouping.Checked;
                    s.daeExport_exportNormals = this.cbxDaeExportNormals.Checked;
                    s.daeExport_exportSubdivision = this.cbxDaeExportSubdivision.Checked;
                    s.daeExport_exportTexture = this.cbxDaeExportTexture.Checked;
                    s.daeExport_exportTxTangents = this.cbxDaeExportTextureTangents.Checked;
                    s.daeExport_exportVertexColor = this.cbxDaeExportVertexColor.Checked;
                    s.daeExport_flattenHierarchy = this.cbxDaeExportFlattenHierarchy.Checked;
                    s.daeExport_flipTextureCoordV = this.cbxDaeExportFlipTxV.Checked;
                    s.daeExport_freezeScale = this.cbxDaeExportFreezeScale.Checked;
                    // Stored as typed, with no check that it is numeric.
                    s.daeExport_output_unit = this.txtDaeExportNumUnit.Text;
                    s.daeExport_rotationStyle = this.cmbxDaeExportRotationStyle.SelectedIndex;
                    // SelectedIndex is -1 when nothing is selected, and that -1 is stored.
                    // LoadFromSettings skips it later through SetIndex, so the combo keeps its
                    // current selection.
                    s.daeExport_upAxisType = this.cmbxDaeExportUpAxis.SelectedIndex;
                    s.daeImport_ReplaceByName = this.cbxDaeImportReplaceByName.Checked;
                    s.daeImport_Scale = (float)this.nudDaeImportScale.Value;
                    s.daeImport_flipTextureCoordV = this.cbxDaeImportFlipTxV.Checked;
                    s.daeImport_ignoreMaterialsInFile = this.cbxDaeImportIgnoreMaterial.Checked;
                    s.divideIntoMeshesByPolygonGroups = this.cbxDivideIntoMeshesByPolygonGroup.Checked;
                    s.divideIntoObjectsByPolygonGroups = this.cbxDivideIntoObjectsByPolygonGroup.Checked;
                    s.dxfExport_KeepCurrentTexturesPath = this.cbxdxfExportKeepCurrentTexturePath.Checked;
                    s.dxfExport_Scale = (float)this.nuddxfExportScale.Value;
                    s.dxfExport_alignTopNodeToWorldOrientation = this.cbxdxfExportAlignTopNodeToWorldOrientation.Checked;
                    s.dxfExport_alignTopNodeToWorldPosition = this.cbxdxfExportAlignTopNodeToWorldOrigin.Checked;
                    s.dxfExport_deInstance = this.cbxdxfExportDeinstance.Checked;
                    s.dxfExport_exportGrouping = this.cbxdxfExportGrouping.Checked;
                    s.dxfExport_exportNormals = this.cbxdxfExportNormals.Checked;
                    s.dxfExport_exportTexture = this.cbxdxfExportTexture.Checked;
                    s.dxfExport_exportVertexColor = this.cbxdxfExportVertexColor.Checked;
                    s.dxfExport_flattenHierarchy = this.cbxdxfExportFlattenHierarchy.Checked;
                    s.dxfExport_flipTextureCoordV = this.cbxdxfExportFlipTxV.Checked;
                    s.dxfExport_freezeScale = this.cbxdxfExportFreezeScale.Checked;
                    s.dxfExport_upAxisType = this.cmbxdxfExportUpAxis.SelectedIndex;
                    s.dxfImport_IsolatedVerts = this.cbxdxfImportIsolatedVertices.Checked;
                    s.dxfImport_PutAllLinesInOneSpline = this.cbxdxfImportAllLinesInOneSpline.Checked;
                    s.dxfImport_Scale = (float)this.nuddxfImportScale.Value;
                    s.dxfImport_flipTextureCoordV = this.cbxdxfImportFlipTxV.Checked;
                    s.dxfImport_ignoreMaterialsInFile = this.cbxDxfImportIgnoreMaterial.Checked;
                    s.dxfImport_upAxisType = this.cmbxdxfImportUpAxis.SelectedIndex;
                    s.exportScaleObj = this.nudScaleExportObj.Value;
                    s.exportSubdivision = this.cbxExportSubdivisionObj.Checked;
                    s.exportTexturesObj = this.cbxExportTextureObj.Checked;
                    s.exportVertexColorObj = this.cbxExportVertexColorObj.Checked;
                    s.exportVertexNormalObj = this.cbxExportVertexNormalObj.Checked;
                    s.exportVisibleObjectOnlyObj = this.cbxExportVisibleObjectsOnlyObj.Checked;
                    s.fbxExport_Format = this.cmbxfbxExportFormat.SelectedIndex;
                    s.fbxExport_KeepCurrentTexturesPath = this.cbxfbxExportKeepCurrentTexturePath.Checked;
                    s.fbxExport_Scale = (float)this.nudfbxExportScale.Value;
                    s.fbxExport_alignTopNodeToWorldOrientation = this.cbxfbxExportAlignTopNodeToWorldOrientation.Checked;
                    s.fbxExport_alignTopNodeToWorldPosition = this.cbxfbxExportAlignTopNodeToWorldOrigin.Checked;
                    s.fbxExport_deInstance = this.cbxfbxExportDeinstance.Checked;
                    s.fbxExport_exportGrouping = this.cbxfbxExportGrouping.Checked;
                    s.fbxExport_exportMapSceneHierarchy = this.cbxfbxExportMapSceneHierarchy.Checked;
                    s.fbxExport_exportNormals = this.cbxfbxExportNormals.Checked;
                    s.fbxExport_exportSubdivision = this.cbxfbxExportSubdivision.Checked;
                    s.fbxExport_exportTexture = this.cbxfbxExportTexture.Checked;
                    s.fbxExport_exportVertexColor = this.cbxfbxExportVertexColor.Checked;
                    s.fbxExport_flattenHierarchy = this.cbxfbxExportFlattenHierarchy.Checked;
                    s.fbxExport_flipTextureCoordV = this.cbxfbxExportFlipTxV.Checked;
                    s.fbxExport_freezeScale = this.cbxfbxExportFreezeScale.Checked;
                    s.fbxExport_upAxisType = this.cmbxfbxExportUpAxis.SelectedIndex;
                    s.fbxImport_AutoSmooth = this.cbxFbxImportAutoSmooth.Checked;
                    s.fbxImport_ReplaceByName = this.cbxFbxImportReplaceByName.Checked;
                    s.fbxImport_Scale = (float)this.nudfbxImportScale.Value;
                    s.fbxImport_divideIntoObjectsByPolygonGroups = this.cbxfbxDivideIntoObjectsByPolygonGroup.Checked;
                    s.fbxImport_flipTextureCoordV = this.cbxfbxImportFlipTxV.Checked;
                    s.fbxImport_ignoreMaterialsInFile = this.cbxFbxImportIgnoreMaterial.Checked;
                    s.fbxImport_importMapSceneHierarchy = this.cbxfbxImportMapSceneHierarchy.Checked;
                    s.fbxImport_upAxisType = this.cmbxfbxImportUpAxis.SelectedIndex;
                    s.importAsHardEdgeObject = this.cbxImportAsHardEdgeObject.Checked;
                    s.importScaleObj = this.nudScaleImportObj.Value;
                    s.importToNodeName_dae = this.txtImportToNode_dae.Text;
                    s.importToNodeName_dxf = this.txtImportToNode_dxf.Text;
                    s.importToNodeName_fbx = this.txtImportToNode_fbx.Text;
                    s.importToNodeName_nvil = this.txtImportToNode_nvil.Text;
                    s.importToNodeName_obj = this.txtImportToNode_obj.Text;
                    s.importToOwnFileGroup = this.cbxImportToOwnFileGroup.Checked;
                    s.keepCurrentTexturesPathObj = this.cbxExportKeepCurrentTexturePathObj.Checked;
                    s.objExport_upAxisType = this.cmbxObjExportUpAxis.SelectedIndex;
                    s.objImport_ReplaceByName = this.cbxObjImportReplaceByName.Checked;
                    s.objImport_ignoreMaterialsInFile = this.cbxObjImportIgnoreMaterial.Checked;
                    s.objImport_upAxisType = this.cmbxObjImportUpAxis.SelectedIndex;
                    s.regroupPolygonsByMeshes = this.cbxRegroupPolygon.Checked;
                    s.regroupPolygonsByObjects = this.cbxRegroupPolygonByObjects.Checked;
                    // Stores the displayed text rather than the index, since LoadFromSettings
                    // finds the item again with IndexOf. A text that equals no item leaves the
                    // combo unchanged on the next load.
                    s.daeExport_output_unit_term = this.cmbxDaeExportUnitTerm.Text;
                    s.daeExport_polylist = this.cmbxDaeExportFaceOutputStyle.SelectedIndex != 1;
                    // Organic is tested before hard edge, and everything else becomes 0, the
                    // auto-detect value. For example, hard edge checked yields 2, and no button
                    // checked yields 0.
                    s.importObjectSurfaceType = this.rdbSurfaceTypeOrganic.Checked ? 1 : (this.rdbSurfaceTypeHardEdge.Checked ? 2 : 0);
                    // Recorded so the constructor can reopen on this panel when it is given a
                    // negative format index. It is saved only through Apply or the Save menu, so
                    // closing the dialog any other way forgets a panel change.
                    s.lastViewedFormat = this.cmbxFormats.SelectedIndex;
                }
            }
        }
    }
}
