/*
 * Converts a character's mesh data between the in-memory MeshDataSet form and an ADO.NET DataSet
 * holding five named tables, and builds the empty schema both directions use.
 * convertMeshDataSetToDBMeshSet asks CreateCharacterIndividualDataSet for a fresh schema and
 * copies each row array of the MeshDataSet into the matching DataTable.
 * ConvertDBMeshSetToMeshDataSet walks the same tables by name and row index to rebuild those
 * arrays. The three methods are tied together only by string table and column names, so a name
 * changed in one place must be changed in all three. Optional groups, such as the eye and shadow
 * columns, are left unset on the way out and skipped on the way back when they hold DBNull.
 */
using System.Data;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{

    public partial class AnimationStorer
    {

        /// <summary>
        /// Copies every row of the five MeshDataSet tables into a new DataSet, one DataRow per
        /// source row and in the same order, so row i of a source array becomes row i of its
        /// DataTable. Nothing is validated here. The shape of the result is fixed by
        /// CreateCharacterIndividualDataSet, and the DataSet name carries the character ID.
        /// </summary>
        private static DataSet convertMeshDataSetToDBMeshSet(MeshDataSet meshDataSet)
        {
            // The schema comes from the shared factory, so every column written below must already
            // exist there. Writing to a column name the factory does not create throws from the
            // DataRow indexer.
            var data = CreateCharacterIndividualDataSet(meshDataSet.characterID);
            // Tables are looked up by name. The collection indexer returns null for an unknown
            // name, so a renamed table fails below with a null reference rather than here.
            var charMeshTable = data.Tables["CharacterMeshTable"];

            foreach (var mtRow in meshDataSet.meshTable.rows)
            {
                var newRow = charMeshTable.NewRow();
                // The row is attached while still empty and then filled in place. This works
                // because no column in the schema disallows nulls or has a constraint, so an
                // all-DBNull row is accepted when it is added.
                charMeshTable.Rows.Add(newRow);
                newRow["ID"] = mtRow.ID;
                newRow["GUID"] = mtRow.GUID;
                newRow["OriginalGUID"] = mtRow.OriginalGUID;
                newRow["NumVertices"] = mtRow.NumVertices;
                newRow["NumFaces"] = mtRow.NumFaces;
                newRow["IsModelFormat"] = mtRow.IsModelFormat;

                newRow["CopyRightProtectionEnabled"] = mtRow.CopyRightProtectionEnabled;
                newRow["CopyRightProtected"] = mtRow.CopyRightProtected;
                newRow["ShareProtectionEnabled"] = mtRow.ShareProtectionEnabled;
                newRow["ShareProtected"] = mtRow.ShareProtected;

                newRow["IsIntrinsic"] = mtRow.IsIntrinsic;
                newRow["IsExportFree"] = mtRow.IsExportFree;

                newRow["Description"] = mtRow.Description;
                newRow["ExportToXFileDisabled"] = mtRow.ExportToXFileDisabled;

                newRow["ObjectRadiusStatic"] = mtRow.ObjectRadiusStatic;
                newRow["Scale"] = mtRow.Scale;
                newRow["MeshPaletteEntriesModifier"] = mtRow.MeshPaletteEntriesModifier;

                // PosFN is written only when non-null. Otherwise the column keeps its DBNull
                // default, which the reverse conversion checks for before casting.
                if (mtRow.PosFN != null)
                {
                    newRow["PosFN"] = mtRow.PosFN;
                }
                newRow["PosFDMX"] = mtRow.PosFDMX;
                newRow["PosFDMY"] = mtRow.PosFDMY;
                newRow["PosFDMZ"] = mtRow.PosFDMZ;
                newRow["PosFDSX"] = mtRow.PosFDSX;
                newRow["PosFDSY"] = mtRow.PosFDSY;
                newRow["PosFDSZ"] = mtRow.PosFDSZ;
                // The nine eye vector columns are written only together with EyeFN. A mesh without
                // EyeFN therefore stores DBNull in all ten columns, and the reverse method reads
                // the vectors only when EyeFN is present.
                if (mtRow.EyeFN != null)
                {
                    newRow["EyeFN"] = mtRow.EyeFN;
                    newRow["EyeDirX"] = mtRow.EyeDirX;
                    newRow["EyeDirY"] = mtRow.EyeDirY;
                    newRow["EyeDirZ"] = mtRow.EyeDirZ;
                    newRow["EyeUpX"] = mtRow.EyeUpX;
                    newRow["EyeUpY"] = mtRow.EyeUpY;
                    newRow["EyeUpZ"] = mtRow.EyeUpZ;
                    newRow["EyePosX"] = mtRow.EyePosX;
                    newRow["EyePosY"] = mtRow.EyePosY;
                    newRow["EyePosZ"] = mtRow.EyePosZ;
                }

                newRow["HasAlpha"] = mtRow.HasAlpha;
                newRow["SpecClrA"] = mtRow.SpecClrA;
                newRow["SpecClrR"] = mtRow.SpecClrR;
                newRow["SpecClrG"] = mtRow.SpecClrG;
                newRow["SpecClrB"] = mtRow.SpecClrB;
                newRow["SpecularPower"] = mtRow.SpecularPower;
                newRow["LightingEnabled"] = mtRow.LightingEnabled;
                newRow["FaceCullMode"] = mtRow.FaceCullMode;

                // SpecificData is a byte array column. A null array is not written, so the cell
                // stays DBNull, and reading it back leaves the row's SpecificData untouched.
                if (mtRow.SpecificData != null)
                {
                    newRow["SpecificData"] = mtRow.SpecificData;
                }
                newRow["Num_rows"] = mtRow.Num_rows;
                newRow["Num_columns"] = mtRow.Num_columns;

                // The shadow group hinges on ShadowTxCharacterGuid alone. When that is null, the
                // mesh GUID, scale, brighten flag and transparency are dropped even if they hold
                // values, because the reverse method reads them only when the character GUID
                // column is non-null.
                if (mtRow.ShadowTxCharacterGuid != null)
                {
                    newRow["ShadowTxCharacterGuid"] = mtRow.ShadowTxCharacterGuid;
                    newRow["ShadowTxMeshGuid"] = mtRow.ShadowTxMeshGuid;
                    newRow["ShadowScale"] = mtRow.ShadowScale;
                    newRow["IsBrightenShadow"] = mtRow.IsBrightenShadow;
                    newRow["ShadowTransparency"] = mtRow.ShadowTransparency;
                }
            }

           
            // Ambient colour rows are copied field for field with no optional columns. Every
            // column is later cast back without a DBNull check, so every value set here must stay
            // set.
            var ambientTable = data.Tables["AmbientColorTable"];

            foreach (var atRow in meshDataSet.ambientTable.rows)
            {
                var newRow = ambientTable.NewRow();
                ambientTable.Rows.Add(newRow);
                newRow["MeshID"] = atRow.MeshID;
                newRow["MeshContainerName"] = atRow.MeshContainerName;
                newRow["Attribute"] = atRow.Attribute;
                newRow["R"] = atRow.R;
                newRow["G"] = atRow.G;
                newRow["B"] = atRow.B;
            }

            // Frame rows carry the parent link, the flags, the scale and position values and a
            // full 4x4 matrix split into sixteen float columns. The row order here is the order
            // they come back in.
            var frameTable = data.Tables["FrameTable"];

            foreach (var ftRow in meshDataSet.frameTable.rows)
            {
                var newRow = frameTable.NewRow();
                frameTable.Rows.Add(newRow);
                newRow["ID"] = ftRow.ID;
                newRow["ParentFrameID"] = ftRow.ParentFrameID;
                newRow["Name"] = ftRow.Name;
                newRow["LeftHanded"] = ftRow.LeftHanded;
                newRow["IsIKEndBone"] = ftRow.IsIKEndBone;
                newRow["Scale"] = ftRow.Scale;
                newRow["ScaleLength"] = ftRow.ScaleLength;
                newRow["FPRRX"] = ftRow.FPRRX;
                newRow["FPRRY"] = ftRow.FPRRY;
                newRow["FPRRZ"] = ftRow.FPRRZ;
                newRow["FPMRX"] = ftRow.FPMRX;
                newRow["FPMRY"] = ftRow.FPMRY;
                newRow["FPMRZ"] = ftRow.FPMRZ;
                newRow["MatM11"] = ftRow.MatM11;
                newRow["MatM12"] = ftRow.MatM12;
                newRow["MatM13"] = ftRow.MatM13;
                newRow["MatM14"] = ftRow.MatM14;
                newRow["MatM21"] = ftRow.MatM21;
                newRow["MatM22"] = ftRow.MatM22;
                newRow["MatM23"] = ftRow.MatM23;
                newRow["MatM24"] = ftRow.MatM24;
                newRow["MatM31"] = ftRow.MatM31;
                newRow["MatM32"] = ftRow.MatM32;
                newRow["MatM33"] = ftRow.MatM33;
                newRow["MatM34"] = ftRow.MatM34;
                newRow["MatM41"] = ftRow.MatM41;
                newRow["MatM42"] = ftRow.MatM42;
                newRow["MatM43"] = ftRow.MatM43;
                newRow["MatM44"] = ftRow.MatM44;
                newRow["IsSymmetryCenterFrame"] = ftRow.IsSymmetryCenterFrame;
                newRow["MirrorAxisIsZ"] = ftRow.MirrorAxisIsZ;
                newRow["IsLeftSide"] = ftRow.IsLeftSide;

                // Both null and an empty string leave the column as DBNull. For example, a frame
                // whose counterpart name is "" reads back with the name unassigned, so the
                // FrameTableRow keeps its own initial value instead of "".
                if (ftRow.SymmetryCounterPartFrameName != null && ftRow.SymmetryCounterPartFrameName != string.Empty)
                {
                    newRow["SymmetryCounterPartFrameName"] = ftRow.SymmetryCounterPartFrameName;
                }
             
            }

            // The source array is called animationGroupTable, but the target table is named
            // ActionGroupTable. The reverse method uses the same pairing.
            var acttionGroupTable = data.Tables["ActionGroupTable"];

            foreach (var agtRow in meshDataSet.animationGroupTable.rows)
            {
                var newRow = acttionGroupTable.NewRow();
                acttionGroupTable.Rows.Add(newRow);
                newRow["Name"] = agtRow.Name;
                newRow["GUID"] = agtRow.GUID;
                newRow["TypeName"] = agtRow.TypeName;
                newRow["IsIntrinsic"] = agtRow.IsIntrinsic;
            }

            // Animation rows go to ActionTable. The last three columns are written unconditionally
            // here, but on reading they may be DBNull and then fall back to defaults.
            var actionTable = data.Tables["ActionTable"];

            foreach (var atRow in meshDataSet.animationTable.rows)
            {
                var newRow = actionTable.NewRow();
                actionTable.Rows.Add(newRow);
                newRow["ID"] = atRow.ID;
                newRow["GUID"] = atRow.GUID;
                newRow["IsIntrinsic"] = atRow.IsIntrinsic;
                newRow["Name"] = atRow.Name;
                newRow["GroupName"] = atRow.GroupName;
                newRow["TypeName"] = atRow.TypeName;
                newRow["CharacterName"] = atRow.CharacterName;
                newRow["Scale"] = atRow.Scale;
                newRow["MeshID"] = atRow.MeshID;
                newRow["EngageID"] = atRow.EngageID;
                newRow["IsStartAndEndFramesPositionTheSame"] = atRow.IsStartAndEndFramesPositionTheSame;
                newRow["TotalAttachingFree"] = atRow.TotalAttachingFree;
                newRow["TotalAttaching"] = atRow.TotalAttaching;
                newRow["FirstStepAttachingFree"] = atRow.FirstStepAttachingFree;
                newRow["LastStepAttachingFree"] = atRow.LastStepAttachingFree;
                newRow["MaxTimeScaleReading"] = atRow.MaxTimeScaleReading;
                newRow["SecondsPerTimeScale"] = atRow.SecondsPerTimeScale;

                newRow["PlayBackType"] = atRow.PlayBackType;
                newRow["KeysPerScale"] = atRow.KeysPerScale;
                newRow["DynamicPosition"] = atRow.DynamicPosition;
            }

            // The returned DataSet has pending changes: the factory's rows were added but never
            // accepted. Callers that rely on RowState will see every row as Added.
            return data;
        }

        /// <summary>
        /// Rebuilds a MeshDataSet from a DataSet whose tables and columns match
        /// CreateCharacterIndividualDataSet. Each table becomes an array sized to its row count,
        /// filled in row order. Casts are direct unboxing, so a column that is DBNull or holds
        /// another type throws unless a DBNull check guards it below.
        /// </summary>
        private static MeshDataSet ConvertDBMeshSetToMeshDataSet(DataSet ds)
        {
            // AcceptChanges commits pending edits first. It also removes rows marked Deleted,
            // which would otherwise still be counted in Rows and throw when their values are read
            // by index.
            ds.AcceptChanges();
            // The character ID is taken from the DataSet by a helper. The helper must be able to
            // handle what CreateCharacterIndividualDataSet produced.
            var newSet = new MeshDataSet
                             {
                                 characterID = GetCharacterIDFromCharacterIndividualDataSet(ds)
                             };

            var charMeshTable = ds.Tables["CharacterMeshTable"];
            // The array length equals the row count, so an empty table gives an empty array, not
            // null.
            newSet.meshTable.rows = new MeshTableRow[charMeshTable.Rows.Count];

            for (int i = 0; i < charMeshTable.Rows.Count; i++)
            {
                // Each slot is filled with a fresh MeshTableRow before its fields are set, because
                // a new array of a reference type holds only nulls.
                newSet.meshTable.rows[i] = new MeshTableRow();
                MeshTableRow setRow = newSet.meshTable.rows[i];
                DataRow row = charMeshTable.Rows[i];
                // ID, GUID and OriginalGUID are cast without checks. A row missing any of them
                // fails the whole conversion with an InvalidCastException.
                setRow.ID = (int)row["ID"];
                setRow.GUID = (string)row["GUID"];
                setRow.OriginalGUID = (string)row["OriginalGUID"];

                // NumVertices, NumFaces and IsModelFormat are read only when present. When they
                // are DBNull the row keeps the MeshTableRow's initial value, unlike the
                // neighbouring fields, which must be present.
                if (row["NumVertices"] != System.DBNull.Value)
                {
                    setRow.NumVertices = (int)row["NumVertices"];
                }

                if (row["NumFaces"] != System.DBNull.Value)
                {
                    setRow.NumFaces = (int)row["NumFaces"];
                }

                if (row["IsModelFormat"] != System.DBNull.Value )
                {
                    setRow.IsModelFormat = (bool) row["IsModelFormat"];
                }

                setRow.CopyRightProtectionEnabled = (bool)row["CopyRightProtectionEnabled"];
                setRow.CopyRightProtected = (bool)row["CopyRightProtected"];
                setRow.ShareProtectionEnabled = (bool)row["ShareProtectionEnabled"];
                setRow.ShareProtected = (bool)row["ShareProtected"];

                setRow.IsIntrinsic = (bool)row["IsIntrinsic"];
                // IsExportFree falls back to false explicitly when the cell is DBNull, rather than
                // relying on the field's initial value.
                setRow.IsExportFree = row["IsExportFree"] != System.DBNull.Value ? (bool) row["IsExportFree"] : false;

                setRow.Description = (string)row["Description"];
                setRow.ExportToXFileDisabled = (bool)row["ExportToXFileDisabled"];

                // These float columns are unboxed as float. This matches the column type the
                // factory declares, but a value stored as double would not unbox.
                setRow.ObjectRadiusStatic = (float)row["ObjectRadiusStatic"];
                setRow.Scale = (float)row["Scale"];
                setRow.MeshPaletteEntriesModifier = (float)row["MeshPaletteEntriesModifier"];

                if (row["PosFN"] != System.DBNull.Value)
                {
                    setRow.PosFN = (string)row["PosFN"];
                }

                setRow.PosFDMX = (float)row["PosFDMX"];
                setRow.PosFDMY = (float)row["PosFDMY"];
                setRow.PosFDMZ = (float)row["PosFDMZ"];
                setRow.PosFDSX = (float)row["PosFDSX"];
                setRow.PosFDSY = (float)row["PosFDSY"];
                setRow.PosFDSZ = (float)row["PosFDSZ"];
                // The eye vectors are read only when EyeFN is set, mirroring the write side. With
                // EyeFN present, each of the nine floats must also be non-null or the cast throws.
                if (row["EyeFN"] != System.DBNull.Value)
                {
                    setRow.EyeFN = (string)row["EyeFN"];
                    setRow.EyeDirX = (float)row["EyeDirX"];
                    setRow.EyeDirY = (float)row["EyeDirY"];
                    setRow.EyeDirZ = (float)row["EyeDirZ"];
                    setRow.EyeUpX = (float)row["EyeUpX"];
                    setRow.EyeUpY = (float)row["EyeUpY"];
                    setRow.EyeUpZ = (float)row["EyeUpZ"];
                    setRow.EyePosX = (float)row["EyePosX"];
                    setRow.EyePosY = (float)row["EyePosY"];
                    setRow.EyePosZ = (float)row["EyePosZ"];
                }

                setRow.HasAlpha = (bool)row["HasAlpha"];
                setRow.SpecClrA = (int)row["SpecClrA"];
                setRow.SpecClrR = (int)row["SpecClrR"];
                setRow.SpecClrG = (int)row["SpecClrG"];
                setRow.SpecClrB = (int)row["SpecClrB"];
                setRow.SpecularPower = (int)row["SpecularPower"];
                setRow.LightingEnabled = (bool)row["LightingEnabled"];
                setRow.FaceCullMode = (int)row["FaceCullMode"];

                // A DBNull SpecificData leaves the row's array as it started. The byte array is
                // assigned by reference from the cell.
                if (row["SpecificData"] != System.DBNull.Value)
                {
                    setRow.SpecificData = (byte[])row["SpecificData"];
                }
               
                setRow.Num_rows = (int)row["Num_rows"];
                setRow.Num_columns = (int)row["Num_columns"];

                // The shadow group is gated on ShadowTxCharacterGuid only. If that GUID is
                // present, the other four shadow columns must hold values or their casts throw.
                if (row["ShadowTxCharacterGuid"] != System.DBNull.Value)
                {
                   setRow.ShadowTxCharacterGuid = (string)row["ShadowTxCharacterGuid"];
                   setRow.ShadowTxMeshGuid = (string)row["ShadowTxMeshGuid"];
                   setRow.ShadowScale = (float)row["ShadowScale"];
                   setRow.IsBrightenShadow = (bool)row["IsBrightenShadow"];
                   setRow.ShadowTransparency = (int)row["ShadowTransparency"];
                }
            }

            var ambientTable = ds.Tables["AmbientColorTable"];
            // Ambient rows have no optional columns, so each cast requires a value in every cell.
            newSet.ambientTable.rows = new AmbientTableRow[ambientTable.Rows.Count];

            for (int i = 0; i < ambientTable.Rows.Count; i++)
            {
                newSet.ambientTable.rows[i] = new AmbientTableRow();
                AmbientTableRow setRow = newSet.ambientTable.rows[i];
                DataRow row = ambientTable.Rows[i];
                setRow.MeshID = (int)row["MeshID"];
                setRow.MeshContainerName = (string)row["MeshContainerName"];
                setRow.Attribute = (int)row["Attribute"];
                setRow.R = (int)row["R"];
                setRow.G = (int)row["G"];
                setRow.B = (int)row["B"];
            }

            var frameTable = ds.Tables["FrameTable"];
            newSet.frameTable.rows = new FrameTableRow[frameTable.Rows.Count];

            // Frame columns up to MatM44 are required. Only the three symmetry flags and the
            // counterpart name tolerate DBNull.
            for (int i = 0; i < frameTable.Rows.Count; i++)
            {
                newSet.frameTable.rows[i] = new FrameTableRow();
                FrameTableRow setRow = newSet.frameTable.rows[i];
                DataRow row = frameTable.Rows[i];

                setRow.ID = (int)row["ID"];
                setRow.ParentFrameID = (int)row["ParentFrameID"];
                setRow.Name = (string)row["Name"];
                setRow.LeftHanded = (bool)row["LeftHanded"];
                setRow.IsIKEndBone = (bool)row["IsIKEndBone"];
                setRow.Scale = (float)row["Scale"];
                setRow.ScaleLength = (float)row["ScaleLength"];
                setRow.FPRRX = (float)row["FPRRX"];
                setRow.FPRRY = (float)row["FPRRY"];
                setRow.FPRRZ = (float)row["FPRRZ"];
                setRow.FPMRX = (float)row["FPMRX"];
                setRow.FPMRY = (float)row["FPMRY"];
                setRow.FPMRZ = (float)row["FPMRZ"];
                setRow.MatM11 = (float)row["MatM11"];
                setRow.MatM12 = (float)row["MatM12"];
                setRow.MatM13 = (float)row["MatM13"];
                setRow.MatM14 = (float)row["MatM14"];
                setRow.MatM21 = (float)row["MatM21"];
                setRow.MatM22 = (float)row["MatM22"];
                setRow.MatM23 = (float)row["MatM23"];
                setRow.MatM24 = (float)row["MatM24"];
                setRow.MatM31 = (float)row["MatM31"];
                setRow.MatM32 = (float)row["MatM32"];
                setRow.MatM33 = (float)row["MatM33"];
                setRow.MatM34 = (float)row["MatM34"];
                setRow.MatM41 = (float)row["MatM41"];
                setRow.MatM42 = (float)row["MatM42"];
                setRow.MatM43 = (float)row["MatM43"];
                setRow.MatM44 = (float)row["MatM44"];

                // Each symmetry flag is checked on its own, so a row may carry any mix of set and
                // missing flags. A missing flag keeps the FrameTableRow's initial value.
                if (row["IsSymmetryCenterFrame"] != System.DBNull.Value)
                {
                    setRow.IsSymmetryCenterFrame = (bool)row["IsSymmetryCenterFrame"];
                }
                if (row["MirrorAxisIsZ"] != System.DBNull.Value)
                {
                    setRow.MirrorAxisIsZ = (bool)row["MirrorAxisIsZ"];
                }
                if (row["IsLeftSide"] != System.DBNull.Value)
                {
                    setRow.IsLeftSide = (bool)row["IsLeftSide"];
                }

                // Only DBNull is skipped here. An empty string stored in the cell would be copied
                // as "", although the write side never stores one.
                if (row["SymmetryCounterPartFrameName"] != System.DBNull.Value)
                {
                    setRow.SymmetryCounterPartFrameName = (string)row["SymmetryCounterPartFrameName"];
                }
            }

            var animationGroupTable = ds.Tables["ActionGroupTable"];
            newSet.animationGroupTable.rows = new AnimationGroupTableRow[animationGroupTable.Rows.Count];

            // Group rows require all four columns. Note the table name ActionGroupTable and the
            // target animationGroupTable.
            for (int i = 0; i < animationGroupTable.Rows.Count; i++)
            {
                newSet.animationGroupTable.rows[i] = new AnimationGroupTableRow();
                AnimationGroupTableRow setRow = newSet.animationGroupTable.rows[i];
                DataRow row = animationGroupTable.Rows[i];
                setRow.Name = (string) row["Name"];
                setRow.GUID = (string) row["GUID"];
                setRow.TypeName = (string) row["TypeName"];
                setRow.IsIntrinsic = (bool) row["IsIntrinsic"];
            }

            var actionTable = ds.Tables["ActionTable"];
            newSet.animationTable.rows = new AnimationTableRow[actionTable.Rows.Count];

            // Animation rows require every column through SecondsPerTimeScale. The last three
            // columns get defaults first and are then overwritten when the cell holds a value.
            for (int i = 0; i < actionTable.Rows.Count; i++)
            {
                newSet.animationTable.rows[i] = new AnimationTableRow();
                AnimationTableRow setRow = newSet.animationTable.rows[i];
                DataRow row = actionTable.Rows[i];
                setRow.ID = (int)row["ID"];
                setRow.GUID = (string)row["GUID"];
                setRow.IsIntrinsic = (bool)row["IsIntrinsic"];
                setRow.Name = (string)row["Name"];
                setRow.GroupName = (string)row["GroupName"];
                setRow.TypeName = (string)row["TypeName"];
                setRow.CharacterName = (string)row["CharacterName"];
                setRow.Scale = (float)row["Scale"];
                setRow.MeshID = (int)row["MeshID"];
                setRow.EngageID = (int)row["EngageID"];
                setRow.IsStartAndEndFramesPositionTheSame = (bool)row["IsStartAndEndFramesPositionTheSame"];
                setRow.TotalAttachingFree = (bool)row["TotalAttachingFree"];
                setRow.TotalAttaching = (bool)row["TotalAttaching"];
                setRow.FirstStepAttachingFree = (bool)row["FirstStepAttachingFree"];
                setRow.LastStepAttachingFree = (bool)row["LastStepAttachingFree"];
                setRow.MaxTimeScaleReading = (int)row["MaxTimeScaleReading"];
                setRow.SecondsPerTimeScale = (float)row["SecondsPerTimeScale"];

                // Defaults are set before the checks so that a missing column value still yields a
                // defined result. For example, a row with PlayBackType DBNull, KeysPerScale 5 and
                // DynamicPosition DBNull reads back as 0, 5 and false.
                setRow.PlayBackType = 0;
                setRow.KeysPerScale = 3;
                setRow.DynamicPosition = false;

                if (row["PlayBackType"] != System.DBNull.Value)
                {
                    setRow.PlayBackType = (int)row["PlayBackType"];
                }
                if (row["KeysPerScale"] != System.DBNull.Value)
                {
                    setRow.KeysPerScale = (int)row["KeysPerScale"];
                }
                if (row["DynamicPosition"] != System.DBNull.Value)
                {
                    setRow.DynamicPosition = (bool)row["DynamicPosition"];
                }
               
            }

            // The result holds new row objects. SpecificData arrays and strings are taken from the
            // DataSet cells as they are.
            return newSet;
        }

        /// <summary>
        /// Creates a dataset with 5 tables - CharacterMeshTable, AmbientColorTable, FrameTable, ActionGroupTable, and ActionTable   
        /// </summary>
        /// <param name="characterID">The character's ID. Unique among a character name.</param>
        /// <returns>A DataSet with the appropriate tables.</returns>
        public static DataSet CreateCharacterIndividualDataSet(int characterID)
        {
            // The DataSet is named from the ID. For example, characterID 42 gives "Character_42".
            // Column order inside each table differs in places from the order the converters use,
            // which does not matter because every access is by name.
            var data = new DataSet("Character_" + characterID.ToString());

            // No column sets AllowDBNull to false or a DefaultValue, so every cell starts as
            // DBNull. The converters rely on this to represent the optional groups.
            var charMeshTable = new DataTable("CharacterMeshTable");
            charMeshTable.Columns.Add(new DataColumn("ID", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("GUID", typeof(string)));
            charMeshTable.Columns.Add(new DataColumn("OriginalGUID", typeof(string)));

            // The element counts and the model-format flag sit beside the identity columns. They
            // are the first columns the reverse conversion treats as optional.
            charMeshTable.Columns.Add(new DataColumn("NumVertices", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("NumFaces", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("IsModelFormat", typeof(bool)));

            charMeshTable.Columns.Add(new DataColumn("CopyRightProtectionEnabled", typeof(bool)));
            charMeshTable.Columns.Add(new DataColumn("CopyRightProtected", typeof(bool)));
            charMeshTable.Columns.Add(new DataColumn("ShareProtectionEnabled", typeof(bool)));
            charMeshTable.Columns.Add(new DataColumn("ShareProtected", typeof(bool)));

            charMeshTable.Columns.Add(new DataColumn("IsIntrinsic", typeof (bool)));
            charMeshTable.Columns.Add(new DataColumn("IsExportFree", typeof(bool)));

            charMeshTable.Columns.Add(new DataColumn("ExportToXFileDisabled", typeof (bool)));
            charMeshTable.Columns.Add(new DataColumn("Description", typeof(string)));

            charMeshTable.Columns.Add(new DataColumn("ObjectRadiusStatic", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("Scale", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("MeshPaletteEntriesModifier", typeof(float)));

            charMeshTable.Columns.Add(new DataColumn("PosFN", typeof(string)));
            charMeshTable.Columns.Add(new DataColumn("PosFDMX", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("PosFDMY", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("PosFDMZ", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("PosFDSX", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("PosFDSY", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("PosFDSZ", typeof(float)));

            charMeshTable.Columns.Add(new DataColumn("EyeFN", typeof(string)));
            charMeshTable.Columns.Add(new DataColumn("EyeDirX", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyeDirY", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyeDirZ", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyeUpX", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyeUpY", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyeUpZ", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyePosX", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyePosY", typeof(float)));
            charMeshTable.Columns.Add(new DataColumn("EyePosZ", typeof(float)));

            charMeshTable.Columns.Add(new DataColumn("HasAlpha", typeof(bool)));
            charMeshTable.Columns.Add(new DataColumn("SpecClrA", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("SpecClrR", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("SpecClrG", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("SpecClrB", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("SpecularPower", typeof(int)));

            charMeshTable.Columns.Add(new DataColumn("LightingEnabled", typeof(bool)));
            charMeshTable.Columns.Add(new DataColumn("FaceCullMode", typeof(int)));

            // SpecificData is declared as byte[], so it can hold an arbitrary blob. Num_rows and
            // Num_columns are plain ints that are always required on reading.
            charMeshTable.Columns.Add(new DataColumn("SpecificData", typeof(byte[])));
            charMeshTable.Columns.Add(new DataColumn("Num_rows", typeof(int)));
            charMeshTable.Columns.Add(new DataColumn("Num_columns", typeof(int)));

            // These five columns form the shadow group, whose presence is decided by
            // ShadowTxCharacterGuid alone in both converters.
            charMeshTable.Columns.Add(new DataColumn("ShadowTxCharacterGuid", typeof (string)));
            charMeshTable.Columns.Add(new DataColumn("ShadowTxMeshGuid", typeof (string)));
            charMeshTable.Columns.Add(new DataColumn("ShadowScale", typeof (float)));
            charMeshTable.Columns.Add(new DataColumn("IsBrightenShadow", typeof (bool)));
            charMeshTable.Columns.Add(new DataColumn("ShadowTransparency", typeof (int)));

            var ambientClrTable = new DataTable("AmbientColorTable");
            ambientClrTable.Columns.Add(new DataColumn("MeshID", typeof(int)));
            ambientClrTable.Columns.Add(new DataColumn("MeshContainerName", typeof(string)));

            ambientClrTable.Columns.Add(new DataColumn("Attribute", typeof(int)));

            ambientClrTable.Columns.Add(new DataColumn("R", typeof(int)));
            ambientClrTable.Columns.Add(new DataColumn("G", typeof(int)));
            ambientClrTable.Columns.Add(new DataColumn("B", typeof(int)));

            // The frame table comes from its own factory, so it can be built separately. Each call
            // returns a new table, which matters because a DataTable can belong to only one
            // DataSet and adding one twice throws.
            DataTable frameTable = CreateFrameTable();
         
            var actionGroupTable = new DataTable("ActionGroupTable");
            actionGroupTable.Columns.Add(new DataColumn("Name", typeof(string)));
            actionGroupTable.Columns.Add(new DataColumn("GUID", typeof(string)));
            actionGroupTable.Columns.Add(new DataColumn("TypeName", typeof(string)));
            actionGroupTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool)));

            // The variable is keyTable, but the table is named ActionTable, and that name is what
            // both converters look up.
            var keyTable = new DataTable("ActionTable");
            keyTable.Columns.Add(new DataColumn("ID", typeof(int)));
            keyTable.Columns.Add(new DataColumn("GUID", typeof(string)));
            keyTable.Columns.Add(new DataColumn("IsIntrinsic", typeof (bool)));
            keyTable.Columns.Add(new DataColumn("Name", typeof(string)));
            keyTable.Columns.Add(new DataColumn("GroupName", typeof(string)));
            keyTable.Columns.Add(new DataColumn("TypeName", typeof(string)));
            keyTable.Columns.Add(new DataColumn("CharacterName", typeof(string)));
            keyTable.Columns.Add(new DataColumn("Scale", typeof(float)));
            keyTable.Columns.Add(new DataColumn("MeshID", typeof(int)));
            keyTable.Columns.Add(new DataColumn("EngageID", typeof(int)));
            keyTable.Columns.Add(new DataColumn("IsStartAndEndFramesPositionTheSame", typeof(bool)));
            keyTable.Columns.Add(new DataColumn("TotalAttachingFree", typeof(bool)));
            keyTable.Columns.Add(new DataColumn("TotalAttaching", typeof(bool)));
            keyTable.Columns.Add(new DataColumn("FirstStepAttachingFree", typeof(bool)));
            keyTable.Columns.Add(new DataColumn("LastStepAttachingFree", typeof(bool)));
            keyTable.Columns.Add(new DataColumn("MaxTimeScaleReading", typeof(int)));
            keyTable.Columns.Add(new DataColumn("SecondsPerTimeScale", typeof(float)));
            keyTable.Columns.Add(new DataColumn("PlayBackType", typeof(int)));
            keyTable.Columns.Add(new DataColumn("KeysPerScale", typeof(int)));
            keyTable.Columns.Add(new DataColumn("DynamicPosition", typeof(bool)));

            // Tables are added last and looked up by name afterwards, so their order in the
            // collection does not matter to the converters.
            data.Tables.Add(charMeshTable);
            data.Tables.Add(ambientClrTable);
            data.Tables.Add(frameTable);
            data.Tables.Add(actionGroupTable);
            data.Tables.Add(keyTable);
       
            return data;
        }

        /// <summary>
        /// Builds an empty FrameTable with the same columns the converters read and write. It is
        /// public, so callers that need only frame rows can use it without the rest of the schema.
        /// </summary>
        public static DataTable CreateFrameTable()
        {
            // The name must stay "FrameTable", because the converters fetch this table from the
            // DataSet by that exact string.
            var returnTable = new DataTable("FrameTable");
            returnTable.Columns.Add(new DataColumn("ID", typeof(int)));
            returnTable.Columns.Add(new DataColumn("ParentFrameID", typeof(int)));
            returnTable.Columns.Add(new DataColumn("Name", typeof(string)));
            returnTable.Columns.Add(new DataColumn("LeftHanded", typeof(bool)));
            returnTable.Columns.Add(new DataColumn("IsIKEndBone", typeof(bool)));

            returnTable.Columns.Add(new DataColumn("Scale", typeof(float)));
            returnTable.Columns.Add(new DataColumn("ScaleLength", typeof(float)));

            returnTable.Columns.Add(new DataColumn("FPRRX", typeof(float)));
            returnTable.Columns.Add(new DataColumn("FPRRY", typeof(float)));
            returnTable.Columns.Add(new DataColumn("FPRRZ", typeof(float)));
            returnTable.Columns.Add(new DataColumn("FPMRX", typeof(float)));
            returnTable.Columns.Add(new DataColumn("FPMRY", typeof(float)));
            returnTable.Columns.Add(new DataColumn("FPMRZ", typeof(float)));

            returnTable.Columns.Add(new DataColumn("MatM11", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM12", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM13", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM14", typeof(float)));

            returnTable.Columns.Add(new DataColumn("MatM21", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM22", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM23", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM24", typeof(float)));

            returnTable.Columns.Add(new DataColumn("MatM31", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM32", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM33", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM34", typeof(float)));

            returnTable.Columns.Add(new DataColumn("MatM41", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM42", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM43", typeof(float)));
            returnTable.Columns.Add(new DataColumn("MatM44", typeof(float)));

            // The symmetry columns are the only frame columns the reverse conversion treats as
            // optional. Their order here differs from the converters' order, which is harmless
            // because access is by name.
            returnTable.Columns.Add(new DataColumn("IsSymmetryCenterFrame", typeof(bool)));
            returnTable.Columns.Add(new DataColumn("MirrorAxisIsZ", typeof(bool)));
            returnTable.Columns.Add(new DataColumn("SymmetryCounterPartFrameName", typeof(string)));
            returnTable.Columns.Add(new DataColumn("IsLeftSide", typeof(bool)));
            return returnTable;
        }

      
    }
}
