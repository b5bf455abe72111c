/*
 * Serializes window and camera state into caller-supplied DataSets, keeps the flags that record
 * settings save and load errors, opens the preference form, and finishes setup once the graphics
 * environment exists. The two Save methods each add one named table to the DataSet they are given
 * and fill it from arrays that the main form returns. The custom mesh settings go the other way
 * through an XML file, with meshModifier filling or reading the DataSet.
 * InitializeAfterGraphicEnvironmentCreated applies any pending viewport layout first, then copies
 * clipping settings held in numbered fields onto the four present targets and refreshes their
 * projections before the model designer's own initialization runs.
 */
namespace LanlaNor.AnimationDesign {
    public partial class AnimationDesignGraphicWindow :BaseGraphicWindow {
  
        #region save in gloval settings

        #region save lauout settings

        /// <summary>
        /// Adds a table named HotBoxSettingsTable to ds with one row per hotbox dock panel, holding
        /// its ID and size. ds must not already contain a table of that name, because
        /// DataTableCollection.Add throws DuplicateNameException on a repeated name. So each
        /// DataSet can take this method only once. If the form returns no IDs, the table is still
        /// added, with columns and no rows.
        /// </summary>
        private void SaveHotBoxSettings(System.Data.DataSet ds) {
            System.Data.DataTable hotboxSettingTable = new System.Data.DataTable("HotBoxSettingsTable");
            ds.Tables.Add(hotboxSettingTable);
            hotboxSettingTable.Columns.Add(new System.Data.DataColumn("ID", typeof(string)));
            hotboxSettingTable.Columns.Add(new System.Data.DataColumn("Width", typeof(int)));
            hotboxSettingTable.Columns.Add(new System.Data.DataColumn("Height", typeof(int)));

            // The two lists are parallel: entry i of aryIDS names the panel whose size is entry i
            // of arySizes. The loop runs over aryIDS.Count, so arySizes must be at least that long
            // or the indexer throws.
            System.Collections.ArrayList aryIDS;
            System.Collections.ArrayList arySizes;
            ((AnimationDesignForm)mainForm).RetrieveHotBoxDockPanelSizeSettings(out aryIDS, out arySizes);
            for (int i = 0; i < aryIDS.Count; i++) {
                System.Data.DataRow newRow1 = hotboxSettingTable.NewRow();
                // The row is attached to the table before its cells are written, which DataRow
                // allows, so the values written below end up in the attached row.
                hotboxSettingTable.Rows.Add(newRow1);
                newRow1["ID"] = (string)aryIDS[i];
                // Each size entry must be a boxed System.Drawing.Size. Any other type makes this
                // unboxing cast throw InvalidCastException. The width and height go into separate
                // int columns, so a size of 300x200 is stored as Width 300 and Height 200.
                newRow1["Width"] = ((System.Drawing.Size)arySizes[i]).Width;
                newRow1["Height"] = ((System.Drawing.Size)arySizes[i]).Height;
            }
        }

        /// <summary>
        /// Adds a table named LayoutCamSettingsTable to ds with one row per entry of the form's
        /// layout camera array. Each row holds the live viewport settings followed by a second
        /// block of columns suffixed Saved, taken from the entry's viewPortSettingContentsSaved
        /// snapshot. As with the hotbox table, ds must not already hold a table with this name.
        /// </summary>
        private void SaveLayoutCamSettings(System.Data.DataSet ds) {
            System.Data.DataTable layoutCamSettingsTable = new System.Data.DataTable("LayoutCamSettingsTable");
            ds.Tables.Add(layoutCamSettingsTable);
            // IsNull marks rows that stand for a null slot in the camera array. The other cells of
            // such a row hold the values of a freshly constructed ViewPortSettings, so a reader
            // has to check this column to tell a real camera from a placeholder.
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("IsNull", typeof(bool)));
            // presentTarget stores an index rather than the target object, with -1 meaning the
            // camera had no target (see the loop below).
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("presentTarget", typeof(int)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showGrid", typeof(bool)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showMeshSelected", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showMeshUnselected", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showEdges", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showPolygons", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showVertices", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showBoundingBox", typeof(bool)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthographicView", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthoScale", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("viewType", typeof(int)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("isUVView", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("nearPlanePos", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("farPlanePos", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("eyeViewAngle", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthoLength", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("fAspect", typeof(float)));

            // Each 4x4 matrix is flattened into 16 float columns named by row then column, M11
            // through M44, and each vector becomes three columns X, Y, Z. Column names may contain
            // dots because DataTable treats them as plain strings.
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M11", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M12", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M13", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M14", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M21", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M22", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M23", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M24", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M31", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M32", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M33", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M34", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M41", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M42", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M43", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M44", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M11", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M12", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M13", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M14", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M21", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M22", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M23", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M24", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M31", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M32", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M33", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M34", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M41", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M42", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M43", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M44", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.X", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.Y", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.Z", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.X", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.Y", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.Z", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.X", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.Y", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.Z", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.X", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.Y", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.Z", typeof(float)));

            // applied is read from the saved snapshot, not from the live settings, although its
            // column sits between the two blocks.
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("applied", typeof(bool)));



            // The Saved block mirrors the live camera columns but keeps only showGrid among the
            // display flags. It also has no presentTarget column, and it puts showGridSaved after
            // orthoScaleSaved rather than in the live order. Any code that reads these columns by
            // name is unaffected by the order, but a new field needs a column added here and a
            // matching assignment in the loop.
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthographicViewSaved", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthoScaleSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("showGridSaved", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("viewTypeSaved", typeof(int)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("isUVViewSaved", typeof(bool)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("nearPlanePosSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("farPlanePosSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("eyeViewAngleSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("orthoLengthSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("fAspectSaved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M11Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M12Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M13Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M14Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M21Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M22Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M23Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M24Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M31Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M32Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M33Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M34Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M41Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M42Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M43Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matView.M44Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M11Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M12Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M13Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M14Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M21Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M22Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M23Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M24Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M31Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M32Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M33Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M34Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M41Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M42Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M43Saved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("matProj.M44Saved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.XSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.YSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyePt.ZSaved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.XSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.YSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vLookAtPt.ZSaved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.XSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.YSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vEyeUp.ZSaved", typeof(float)));

            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.XSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.YSaved", typeof(float)));
            layoutCamSettingsTable.Columns.Add(new System.Data.DataColumn("vFixedEyeUp.ZSaved", typeof(float)));


            ((AnimationDesignForm)this.mainForm).SaveCurrentLayoutCamSettings();
            // The array is read only after the form's SaveCurrentLayoutCamSettings call just
            // above. Whatever that call stores is therefore already in place when the rows are
            // built.
            var ary = ((AnimationDesignForm)this.mainForm).RetrieveLayoutCamArray();
            foreach (var item in ary) {
                // Elements come back untyped and are cast explicitly. A null element casts to null
                // without error, while an element of any other type throws InvalidCastException.
                AbstractGraphicWindow.ViewPortSettings viewCam = (AbstractGraphicWindow.ViewPortSettings)item;

                System.Data.DataRow newRow1 = layoutCamSettingsTable.NewRow();
                layoutCamSettingsTable.Rows.Add(newRow1);
                // A null slot is replaced by new ViewPortSettings(null), so every assignment below
                // can read fields without a null check. A row is still written, which keeps the
                // row count and order equal to the array's.
                if (viewCam == null) {
                    viewCam = new AbstractGraphicWindow.ViewPortSettings(null);
                    newRow1["IsNull"] = true;
                } else {
                    newRow1["IsNull"] = false;
                }


                // The default of -1 stays when the camera has no present target. Otherwise it is
                // overwritten with the target's index, so a camera attached to the target with
                // index 2 stores 2.
                newRow1["presentTarget"] = -1;
                if (viewCam.presentTarget != null) {
                    newRow1["presentTarget"] = viewCam.presentTarget.index;
                }
                newRow1["showGrid"] = viewCam.showGrid;
                newRow1["showMeshSelected"] = viewCam.showMeshSelected;
                newRow1["showMeshUnselected"] = viewCam.showMeshUnselected;
                newRow1["showEdges"] = viewCam.showEdges;
                newRow1["showPolygons"] = viewCam.showPolygons;
                newRow1["showVertices"] = viewCam.showVertices;
                newRow1["showBoundingBox"] = viewCam.showBoundingBox;

                newRow1["orthographicView"] = viewCam.orthographicView;
                newRow1["orthoScale"] = viewCam.orthoScale;
                newRow1["viewType"] = viewCam.viewType;
                newRow1["isUVView"] = viewCam.isUVView;
                newRow1["nearPlanePos"] = viewCam.nearPlanePos;
                newRow1["farPlanePos"] = viewCam.farPlanePos;
                newRow1["eyeViewAngle"] = viewCam.eyeViewAngle;
                newRow1["orthoLength"] = viewCam.orthoLength;
                newRow1["fAspect"] = viewCam.fAspect;

                // Matrix elements are copied one by one into the columns declared above. A renamed
                // column here and there would fail at run time with an ArgumentException from the
                // row indexer, not at compile time.
                newRow1["matView.M11"] = viewCam.matView.M11;
                newRow1["matView.M12"] = viewCam.matView.M12;
                newRow1["matView.M13"] = viewCam.matView.M13;
                newRow1["matView.M14"] = viewCam.matView.M14;

                newRow1["matView.M21"] = viewCam.matView.M21;
                newRow1["matView.M22"] = viewCam.matView.M22;
                newRow1["matView.M23"] = viewCam.matView.M23;
                newRow1["matView.M24"] = viewCam.matView.M24;

                newRow1["matView.M31"] = viewCam.matView.M31;
                newRow1["matView.M32"] = viewCam.matView.M32;
                newRow1["matView.M33"] = viewCam.matView.M33;
                newRow1["matView.M34"] = viewCam.matView.M34;

                newRow1["matView.M41"] = viewCam.matView.M41;
                newRow1["matView.M42"] = viewCam.matView.M42;
                newRow1["matView.M43"] = viewCam.matView.M43;
                newRow1["matView.M44"] = viewCam.matView.M44;

                newRow1["matProj.M11"] = viewCam.matProj.M11;
                newRow1["matProj.M12"] = viewCam.matProj.M12;
                newRow1["matProj.M13"] = viewCam.matProj.M13;
                newRow1["matProj.M14"] = viewCam.matProj.M14;

                newRow1["matProj.M21"] = viewCam.matProj.M21;
                newRow1["matProj.M22"] = viewCam.matProj.M22;
                newRow1["matProj.M23"] = viewCam.matProj.M23;
                newRow1["matProj.M24"] = viewCam.matProj.M24;

                newRow1["matProj.M31"] = viewCam.matProj.M31;
                newRow1["matProj.M32"] = viewCam.matProj.M32;
                newRow1["matProj.M33"] = viewCam.matProj.M33;
                newRow1["matProj.M34"] = viewCam.matProj.M34;

                newRow1["matProj.M41"] = viewCam.matProj.M41;
                newRow1["matProj.M42"] = viewCam.matProj.M42;
                newRow1["matProj.M43"] = viewCam.matProj.M43;
                newRow1["matProj.M44"] = viewCam.matProj.M44;

                newRow1["vEyePt.X"] = viewCam.vEyePt.X;
                newRow1["vEyePt.Y"] = viewCam.vEyePt.Y;
                newRow1["vEyePt.Z"] = viewCam.vEyePt.Z;

                newRow1["vLookAtPt.X"] = viewCam.vLookAtPt.X;
                newRow1["vLookAtPt.Y"] = viewCam.vLookAtPt.Y;
                newRow1["vLookAtPt.Z"] = viewCam.vLookAtPt.Z;

                newRow1["vEyeUp.X"] = viewCam.vEyeUp.X;
                newRow1["vEyeUp.Y"] = viewCam.vEyeUp.Y;
                newRow1["vEyeUp.Z"] = viewCam.vEyeUp.Z;

                newRow1["vFixedEyeUp.X"] = viewCam.vFixedEyeUp.X;
                newRow1["vFixedEyeUp.Y"] = viewCam.vFixedEyeUp.Y;
                newRow1["vFixedEyeUp.Z"] = viewCam.vFixedEyeUp.Z;

                // All remaining columns come from viewPortSettingContentsSaved. That member must
                // be non-null for every row, including the default object made for a null slot, or
                // these reads throw NullReferenceException.
                newRow1["applied"] = viewCam.viewPortSettingContentsSaved.applied;

                //saved cam
                newRow1["orthographicViewSaved"] = viewCam.viewPortSettingContentsSaved.orthographicView;
                newRow1["orthoScaleSaved"] = viewCam.viewPortSettingContentsSaved.orthoScale;
                newRow1["showGridSaved"] = viewCam.viewPortSettingContentsSaved.showGrid;
                newRow1["viewTypeSaved"] = viewCam.viewPortSettingContentsSaved.viewType;
                newRow1["isUVViewSaved"] = viewCam.viewPortSettingContentsSaved.isUVView;
                newRow1["nearPlanePosSaved"] = viewCam.viewPortSettingContentsSaved.nearPlanePos;
                newRow1["farPlanePosSaved"] = viewCam.viewPortSettingContentsSaved.farPlanePos;
                newRow1["eyeViewAngleSaved"] = viewCam.viewPortSettingContentsSaved.eyeViewAngle;
                newRow1["orthoLengthSaved"] = viewCam.viewPortSettingContentsSaved.orthoLength;
                newRow1["fAspectSaved"] = viewCam.viewPortSettingContentsSaved.fAspect;

                newRow1["matView.M11Saved"] = viewCam.viewPortSettingContentsSaved.matView.M11;
                newRow1["matView.M12Saved"] = viewCam.viewPortSettingContentsSaved.matView.M12;
                newRow1["matView.M13Saved"] = viewCam.viewPortSettingContentsSaved.matView.M13;
                newRow1["matView.M14Saved"] = viewCam.viewPortSettingContentsSaved.matView.M14;

                newRow1["matView.M21Saved"] = viewCam.viewPortSettingContentsSaved.matView.M21;
                newRow1["matView.M22Saved"] = viewCam.viewPortSettingContentsSaved.matView.M22;
                newRow1["matView.M23Saved"] = viewCam.viewPortSettingContentsSaved.matView.M23;
                newRow1["matView.M24Saved"] = viewCam.viewPortSettingContentsSaved.matView.M24;

                newRow1["matView.M31Saved"] = viewCam.viewPortSettingContentsSaved.matView.M31;
                newRow1["matView.M32Saved"] = viewCam.viewPortSettingContentsSaved.matView.M32;
                newRow1["matView.M33Saved"] = viewCam.viewPortSettingContentsSaved.matView.M33;
                newRow1["matView.M34Saved"] = viewCam.viewPortSettingContentsSaved.matView.M34;

                newRow1["matView.M41Saved"] = viewCam.viewPortSettingContentsSaved.matView.M41;
                newRow1["matView.M42Saved"] = viewCam.viewPortSettingContentsSaved.matView.M42;
                newRow1["matView.M43Saved"] = viewCam.viewPortSettingContentsSaved.matView.M43;
                newRow1["matView.M44Saved"] = viewCam.viewPortSettingContentsSaved.matView.M44;

                newRow1["matProj.M11Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M11;
                newRow1["matProj.M12Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M12;
                newRow1["matProj.M13Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M13;
                newRow1["matProj.M14Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M14;

                newRow1["matProj.M21Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M21;
                newRow1["matProj.M22Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M22;
                newRow1["matProj.M23Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M23;
                newRow1["matProj.M24Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M24;

                newRow1["matProj.M31Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M31;
                newRow1["matProj.M32Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M32;
                newRow1["matProj.M33Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M33;
                newRow1["matProj.M34Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M34;

                newRow1["matProj.M41Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M41;
                newRow1["matProj.M42Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M42;
                newRow1["matProj.M43Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M43;
                newRow1["matProj.M44Saved"] = viewCam.viewPortSettingContentsSaved.matProj.M44;

                newRow1["vEyePt.XSaved"] = viewCam.viewPortSettingContentsSaved.vEyePt.X;
                newRow1["vEyePt.YSaved"] = viewCam.viewPortSettingContentsSaved.vEyePt.Y;
                newRow1["vEyePt.ZSaved"] = viewCam.viewPortSettingContentsSaved.vEyePt.Z;

                newRow1["vLookAtPt.XSaved"] = viewCam.viewPortSettingContentsSaved.vLookAtPt.X;
                newRow1["vLookAtPt.YSaved"] = viewCam.viewPortSettingContentsSaved.vLookAtPt.Y;
                newRow1["vLookAtPt.ZSaved"] = viewCam.viewPortSettingContentsSaved.vLookAtPt.Z;

                newRow1["vEyeUp.XSaved"] = viewCam.viewPortSettingContentsSaved.vEyeUp.X;
                newRow1["vEyeUp.YSaved"] = viewCam.viewPortSettingContentsSaved.vEyeUp.Y;
                newRow1["vEyeUp.ZSaved"] = viewCam.viewPortSettingContentsSaved.vEyeUp.Z;

                newRow1["vFixedEyeUp.XSaved"] = viewCam.viewPortSettingContentsSaved.vFixedEyeUp.X;
                newRow1["vFixedEyeUp.YSaved"] = viewCam.viewPortSettingContentsSaved.vFixedEyeUp.Y;
                newRow1["vFixedEyeUp.ZSaved"] = viewCam.viewPortSettingContentsSaved.vFixedEyeUp.Z;
            }
        }
        #endregion

        #region Save Load for error handling

        /// <summary>
        /// The getter reports an error whenever AbstractGraphicWindow.isw10testing is set, whatever
        /// the stored value is. The setter always writes onSettingSavingErrorOccured2. While that
        /// static flag is true, setting this property to false still reads back true.
        /// </summary>
        bool onSettingSavingErrorOccured {
            get {
                if (LanlaNor.AbstractGraphicWindow.isw10testing) {
                    return true;
                }
                return onSettingSavingErrorOccured2;
            }
            set {
                onSettingSavingErrorOccured2 = value;
            }
        }

        /// <summary>
        /// Raises the saving-error flag, and SaveCustomSettingsXml calls it from its catch block.
        /// Nothing in this file clears the flag again, so once raised it stays raised here.
        /// </summary>
        public void OnSettingSavingError() {
            onSettingSavingErrorOccured = true;
        }
        /// <summary>
        /// Records a loading failure in two places: the errorOccuredOnLoadingSettings flag and the
        /// errorFiles collection, which receives the name of the file that failed.
        /// </summary>
        void OnLoadingError(string fileName) {
            errorOccuredOnLoadingSettings = true;
            errorFiles.Add(fileName);
        }

        #endregion
        #endregion




        #region change setting
        /// <summary>
        /// The form's onUnitSettingChanged delegate is invoked only when something is subscribed,
        /// which avoids a NullReferenceException on a null delegate. modelDesigner is notified in
        /// either case, after the form's handlers have run.
        /// </summary>
        private void OnUnitSettingChanged() {
            if (((AnimationDesignForm)this.mainForm).onUnitSettingChanged != null) {
                ((AnimationDesignForm)this.mainForm).onUnitSettingChanged();
            }
            modelDesigner.OnUnitSettingChanged();
        }

        /// <summary>
        /// The MethodInvoker is created on the first call and reused after that. BeginInvoke posts
        /// ShowPreferenceForm to the main form's message loop and returns at once, so the form
        /// opens on the UI thread after this method has returned.
        /// </summary>
        public override void LaunchPreference() {
            if (miPreferenceForm == null) {
                miPreferenceForm = new System.Windows.Forms.MethodInvoker(this.ShowPreferenceForm);
            }
            this.mainForm.BeginInvoke(miPreferenceForm);
        }

        /// <summary>
        /// preferenceForm acts as a single-instance guard. While it is non-null, further calls
        /// return without opening a second form or updating the views.
        /// </summary>
        public void ShowPreferenceForm() {
            if (preferenceForm != null) {
                return;
            }
            // The form is shown modeless with Show, so this method continues straight on to
            // UpdateAllViews without waiting for the form to close.
            preferenceForm = new PreferenceFormDerived(this, null);
            preferenceForm.Show();
            UpdateAllViews();
        }

        public void SetVolumeScaleRelatedValues() {
        }

        /// <summary>
        /// Only the value -1 triggers the reset. In that case GuiScaleReset becomes true and every
        /// listed scale factor for text, viewport buttons, menus, tree items, tooltips, toolbar,
        /// radial menu, smart tips and viewport font goes back to 1. So ResetScale(-1) resets
        /// everything, while ResetScale(3) or any other value changes nothing.
        /// </summary>
        private void ResetScale(int SettingFileVersionFromFile) {
            if (SettingFileVersionFromFile == -1) {
                GuiScaleReset = true;

                My3DUtil.TextFontScale = 1f;
                My3DUtil.viewPortBtnScaleSet = 1f;
                My3DUtil.menuItemScaleSet = 1f;
                My3DUtil.treeViewItemScaleSet = 1f;

                My3DUtil.tooltipScaleSet = 1f;
                My3DUtil.ToolbarScale = 1f;
                RadialMenuUnit.RadialMenuScaleSet = 1f;
                RadialMenuUnit.RadialMenuItem.FontScaleSet = 1f;
                SmartTipsSystem.SmartTipsScaleSet2 = 1f;
                SmartTipsSystem.ScaleFontSet2 = 1f;
                viewPortFontScaleSet = 1f;

            }
        }

        #endregion

        #region user mesh settings

        /// <summary>
        /// Writes the mesh modifier's custom settings to CustomSettings.xml in the custom settings
        /// folder. It skips the write entirely while RocketConfigFileMissing or
        /// SettingSavingBlocked is set, and in that case no error flag is raised.
        /// </summary>
        private void SaveCustomSettingsXml() {
            if (RocketConfigFileMissing) {
                return;
            }
            if (SettingSavingBlocked) {
                return;
            }
            // Any exception while building or writing the data is caught and raises the
            // saving-error flag.
            try {
                System.Data.DataSet ds = new System.Data.DataSet();
                meshModifier.SaveCustomSettings(ds);
                // WriteSchema embeds the table schema in the file, so ReadXml can restore column
                // types instead of treating every value as a string. The path is built by joining
                // the folder with a backslash and the file name.
                ds.WriteXml(AnimationDesignForm.GetCustomSettinsFolderPath() + "\\CustomSettings.xml", System.Data.XmlWriteMode.WriteSchema);

            } catch {
                OnSettingSavingError();
            }
        }

        /// <summary>
        /// Reads CustomSettings.xml back into a DataSet and passes it to meshModifier. Any
        /// exception is caught with an empty handler: a missing file, malformed XML, or a failure
        /// inside RetrieveCustomSettings. None of them sets errorOccuredOnLoadingSettings or calls
        /// OnLoadingError, and meshModifier is not called when the read itself fails.
        /// </summary>
        private void RetrieveCustomSettingsXml() {
            try {
                System.Data.DataSet ds = new System.Data.DataSet();
                // The using block closes the file as soon as ReadXml finishes, so the file is not
                // held open while meshModifier works on the in-memory DataSet.
                using (System.IO.FileStream fs = System.IO.File.OpenRead(AnimationDesignForm.GetCustomSettinsFolderPath() + "\\CustomSettings.xml")) ds.ReadXml(fs);
                meshModifier.RetrieveCustomSettings(ds);

            } catch {
            }
        }
        #endregion











        /// <summary>
        /// The viewport layout is applied first, then the per-target clipping fields are copied.
        /// presentTargets must hold at least four entries, since indices 0 to 3 are used directly.
        /// Each numbered field goes to the target with the same index, so usingUserClippingPlanes2
        /// ends up on presentTargets[2].
        /// </summary>
        public void InitializeAfterGraphicEnvironmentCreated() {
            ApplyViewportLayout();

            presentTargets[0].usingUserClippingPlanes = usingUserClippingPlanes0;
            presentTargets[0].userNearViewPlanePos = userNearViewPlanePos0;
            presentTargets[0].userFarViewPlanePos = userFarViewPlanePos0;

            presentTargets[1].usingUserClippingPlanes = usingUserClippingPlanes1;
            presentTargets[1].userNearViewPlanePos = userNearViewPlanePos1;
            presentTargets[1].userFarViewPlanePos = userFarViewPlanePos1;

            presentTargets[2].usingUserClippingPlanes = usingUserClippingPlanes2;
            presentTargets[2].userNearViewPlanePos = userNearViewPlanePos2;
            presentTargets[2].userFarViewPlanePos = userFarViewPlanePos2;

            presentTargets[3].usingUserClippingPlanes = usingUserClippingPlanes3;
            presentTargets[3].userNearViewPlanePos = userNearViewPlanePos3;
            presentTargets[3].userFarViewPlanePos = userFarViewPlanePos3;

            // The auto far clip plane setting is copied for all four targets before any projection
            // refresh below, so every target has both its clipping values and this setting in
            // place first.
            presentTargets[0].computeAutoFarClipPlaneBaseOnSceneObjects = computeAutoFarClipPlaneBaseOnSceneObjects0;
            presentTargets[1].computeAutoFarClipPlaneBaseOnSceneObjects = computeAutoFarClipPlaneBaseOnSceneObjects1;
            presentTargets[2].computeAutoFarClipPlaneBaseOnSceneObjects = computeAutoFarClipPlaneBaseOnSceneObjects2;
            presentTargets[3].computeAutoFarClipPlaneBaseOnSceneObjects = computeAutoFarClipPlaneBaseOnSceneObjects3;

            // The refreshes run only after all four targets have their clipping and far-plane
            // settings assigned. Whatever RefreshProjectionMatrix reads from those fields is
            // therefore already up to date.
            presentTargets[0].RefreshProjectionMatrix();
            presentTargets[1].RefreshProjectionMatrix();
            presentTargets[2].RefreshProjectionMatrix();
            presentTargets[3].RefreshProjectionMatrix();
            // After the targets are ready, the mat cap selection is restored, and then the model
            // designer runs its own post-graphics initialization.
            modelDesigner.mainForm.matCapControl.RestoreLastSelection();
            modelDesigner.InitializeAfterGraphicEnvironmentCreated();
        }

        /// <summary>
        /// A pending viewportLayout is applied once and then cleared to null. A later call, or a
        /// call with nothing pending, falls through to SwitchSingleMultyWindow instead.
        /// </summary>
        public void ApplyViewportLayout() {
            if (viewportLayout != null)
            {
                ApplyViewportLayout(viewportLayout);
                viewportLayout = null;
            } else {
                SwitchSingleMultyWindow();
            }
        }
    }
}
