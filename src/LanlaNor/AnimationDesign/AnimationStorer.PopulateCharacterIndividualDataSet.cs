/*
 * Builds and saves the per-character DataSet records for a mesh: a new row in characterMeshTable,
 * the frame hierarchy in FrameTable and per-material ambient colours in AmbientColorTable, while
 * the character's source files are written into a per-mesh folder.
 * PopulateCharacterIndividualDataSet picks the next mesh ID, fills the row, writes the files,
 * fills the frames, rebuilds the ambient rows and only then calls WriteCharacterIndividualDataSet,
 * so the DataSet is not written if an earlier step throws. Frame rows come from a level-by-level
 * walk in which a parent frame always gets a lower ID than its children. Further helpers save and
 * load mesh thumbnails, look up a frame ID by name, and delete action rows together with their
 * dependent rows and files.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for AnimationStorer.
	/// </summary>
	public partial class AnimationStorer
	{

        /// <summary>
        /// Adds one mesh row for the character to a DataSet whose name ends in _ID and stores the
        /// character's files in that mesh's folder. The new ID is returned through meshID. The
        /// DataSet is written only after every step succeeds, and the character is disposed with
        /// Dispose(false) as the last step.
        /// </summary>
        public static void PopulateCharacterIndividualDataSet(DataSet dataSet, Character character, string meshDescription, bool hasExternalFiles, bool isFillFrameTableToo, 
            out int meshID)
        {
            // This is called before any frame or matrix data is read, so the frame values stored
            // below are the ones taken after this call.
            if (character is StandardCharacter || character is StandardSingleMeshCharacter)
            {
                SetRootFrameMatrixOnInitialStart(character, true); 
            }
            // Takes the text after the first '_' in the DataSet name as the character ID, so
            // Character_12 gives 12. A name with no '_' makes IndexOf return -1, so the whole name
            // is parsed, and a tail that is not a number throws FormatException.
            int characterID = Int32.Parse(dataSet.DataSetName.Substring(dataSet.DataSetName.IndexOf('_') + 1, dataSet.DataSetName.Length - dataSet.DataSetName.IndexOf('_') - 1));
            DataTable meshTable = dataSet.Tables["characterMeshTable"];
            // meshID starts at AnimationStorer.maxNameLength, which is both the first mesh's ID
            // and the lowest ID any mesh can get. When rows exist, the largest of that start value
            // and all existing IDs is taken and then incremented: with start S and existing IDs S
            // and S+4, the new ID is S+5. An empty table leaves meshID equal to S.
            meshID = AnimationStorer.maxNameLength;
            if (meshTable.Rows.Count > 0)
            {
                foreach (DataRow row in meshTable.Rows)
                {
                    if (((int)row["ID"]) > meshID)
                        meshID = (int)(row["ID"]);
                }
                meshID++;
            }

            

            // The new row is filled completely before the Rows.Add call below, so
            // meshTable.Rows.Count does not include it until then.
            DataRow dRow = meshTable.NewRow();
            dRow["ID"] = meshID;
            dRow["IsIntrinsic"] = false;
            dRow["GUID"] = Guid.NewGuid().ToString();
            // When character is null, the vertex and face counts fall back to 0.
            if (character != null)
            {
                int v = 0, f = 0;
                character.GetProperties(out v, out f);
                dRow["NumVertices"] = v;
                dRow["NumFaces"] = f;
            }
            else
            {
                dRow["NumVertices"] = 0;
                dRow["NumFaces"] = 0;
            }
            dRow["IsModelFormat"] = false;
            // OriginalGUID starts out equal to the GUID just generated.
            dRow["OriginalGUID"] = dRow["GUID"];
            dRow["CopyRightProtectionEnabled"] = true;
            dRow["CopyRightProtected"] = false;
            dRow["ShareProtectionEnabled"] = true;
            dRow["ShareProtected"] = false;
            // A null description is stored as an empty string.
            dRow["Description"] = meshDescription != null ? meshDescription : String.Empty;
            dRow["ExportToXFileDisabled"] = character.exportToXFileDisabled;
            // The stored radius is the larger of the object's own radius and the radius computed
            // from the frame hierarchy. If that larger value is below 1e-10 (for instance when
            // both are 0), 50 is used instead. Radii of 3 and 7 store 7.
            float newRadius = ((BasicVisibleObject)character).objectRadius;
            float grownedRadius = Character.ComputeObjectRadiusFromHierarchy(character);
            if (newRadius < grownedRadius)
                newRadius = grownedRadius;
            if (newRadius < 0.0000000001f)
                newRadius = 50f;
            dRow["ObjectRadiusStatic"] = newRadius;
            dRow["Scale"] = 1f;
            dRow["MeshPaletteEntriesModifier"] = character.meshPaletteEntriesModifier;
            // PosFN holds a frame name: the default position frame when one is set, otherwise the
            // root frame. For an EffectCharacter it is replaced by the name of the root's first
            // child, or by the root's own name when the root has no child.
            dRow["PosFN"] = character.defaultPositionFrame != null ? character.defaultPositionFrame.Name : character.frameRoot.Name;
            if (character is EffectCharacter)
            {
                dRow["PosFN"] = character.frameRoot.FirstChild != null ? character.frameRoot.FirstChild.Name : character.frameRoot.Name;
            }
            // The main and second direction vectors of the position frame are stored one component
            // per column, the main vector in the PosFDM* columns and the second in the PosFDS*
            // columns.
            dRow["PosFDMX"] = character.defaultPositionFrameDirectionMain.X;
            dRow["PosFDMY"] = character.defaultPositionFrameDirectionMain.Y;
            dRow["PosFDMZ"] = character.defaultPositionFrameDirectionMain.Z;
            dRow["PosFDSX"] = character.defaultPositionFrameDirectionSecond.X;
            dRow["PosFDSY"] = character.defaultPositionFrameDirectionSecond.Y;
            dRow["PosFDSZ"] = character.defaultPositionFrameDirectionSecond.Z;
            dRow["HasAlpha"] = false;
            // HasAlpha takes only the first entry of textureAlphaStates, cast to bool. A null or
            // empty list leaves it false.
            if (character.textureAlphaStates != null && character.textureAlphaStates.Count > 0)
            {
                dRow["HasAlpha"] = (bool)character.textureAlphaStates[0];
            }

            // set to -1 to represent that these are not valid!
            // We will use the ambientColorEditingTable design data in 
            // the case of editing a character with the "Color Editor"
            // form
            dRow["SpecClrA"] = (int)-1;
            dRow["SpecClrR"] = (int)-1;
            dRow["SpecClrG"] = (int)-1;
            dRow["SpecClrB"] = (int)-1;
            dRow["SpecularPower"] = (int)-1;
            dRow["LightingEnabled"] = character.LightingEnabled;
            // FaceCullMode is stored as its integer enum value.
            dRow["FaceCullMode"] = (int)character.FaceCullMode;
            dRow["Num_rows"] = 0;
            dRow["Num_columns"] = 0;
            // Only a TerrainCharacter stores grid dimensions; every other kind stores 0 rows and 0
            // columns.
            if (character is TerrainCharacter)
            {
                dRow["Num_rows"] = ((TerrainCharacter)character).numRows;
                dRow["Num_columns"] = ((TerrainCharacter)character).numColumns;
            }
            // memStreamToDispose keeps the original stream so that it can be closed even after ms1
            // is replaced by the merged stream below. When no merge happens, both names point to
            // the same stream and it is closed twice, which MemoryStream allows.
            MemoryStream memStreamToDispose = character.GetSkinSpecificData();
            MemoryStream ms1 = memStreamToDispose;
            // Looks at the first existing mesh row, before the new row is added. If that row
            // carries SpecificData, the new mesh takes its radius, position frame, eye and shadow
            // settings in place of the values set above, and the new mesh's skin data is merged
            // with the existing bytes.
            if (meshTable.Rows.Count > 0)
            {
                if (meshTable.Rows[0]["SpecificData"] != DBNull.Value)
                {
                    DataRow dr = meshTable.Rows[0];

                    // These lines overwrite the radius and the PosFN/PosFD* values computed above.
                    // They also set the Eye* and Shadow* columns, which this method does not set
                    // anywhere else.
                    dRow["ObjectRadiusStatic"] = (float)dr["ObjectRadiusStatic"];
                    dRow["PosFN"] = dr["PosFN"];
                    dRow["PosFDMX"] = dr["PosFDMX"];
                    dRow["PosFDMY"] = dr["PosFDMY"];
                    dRow["PosFDMZ"] = dr["PosFDMZ"];
                    dRow["PosFDSX"] = dr["PosFDSX"];
                    dRow["PosFDSY"] = dr["PosFDSY"];
                    dRow["PosFDSZ"] = dr["PosFDSZ"];
                    dRow["EyeFN"] = dr["EyeFN"];
                    dRow["EyeDirX"] = dr["EyeDirX"];
                    dRow["EyeDirY"] = dr["EyeDirY"];
                    dRow["EyeDirZ"] = dr["EyeDirZ"];
                    dRow["EyeUpX"] = dr["EyeUpX"];
                    dRow["EyeUpY"] = dr["EyeUpY"];
                    dRow["EyeUpZ"] = dr["EyeUpZ"];
                    dRow["EyePosX"] = dr["EyePosX"];
                    dRow["EyePosY"] = dr["EyePosY"];
                    dRow["EyePosZ"] = dr["EyePosZ"];
                    dRow["ShadowTxCharacterGuid"] = dr["ShadowTxCharacterGuid"];
                    dRow["ShadowTxMeshGuid"] = dr["ShadowTxMeshGuid"];
                    dRow["ShadowScale"] = dr["ShadowScale"];
                    dRow["IsBrightenShadow"] = dr["IsBrightenShadow"];
                    dRow["ShadowTransparency"] = dr["ShadowTransparency"];

                    // The first row's SpecificData bytes are wrapped in a stream and passed, along
                    // with the character's own skin stream, to SetSkinCopyInheritanceData. Its
                    // result becomes ms1, and ms1 is what gets stored.
                    MemoryStream ms2 = new System.IO.MemoryStream((byte[])meshTable.Rows[0]["SpecificData"]);
                    ms1 = character.SetSkinCopyInheritanceData(memStreamToDispose, ms2);
                    ms2.Close();
                }
            }
            if (ms1 != null)
            {
                // Copies the whole stream into a byte array, starting from position 0. A single
                // Read is enough because a MemoryStream returns every requested byte that remains.
                // When ms1 is null, the SpecificData column is left unset.
                byte[] specificData = new byte[ms1.Length];
                ms1.Position = 0;
                ms1.Read(specificData, 0, (int)ms1.Length);
                dRow["SpecificData"] = specificData;
                ms1.Close();
            } 
            if (memStreamToDispose != null)
            {
                memStreamToDispose.Close();
            }
            // From this point meshTable.Rows.Count includes the new row, and the
            // BaseTweeningCharacter check further down relies on that.
            meshTable.Rows.Add(dRow);


            // With external files, the clerk copies the files named by the character's mesh path,
            // mesh file name and texture file names into the mesh folder. If this fails, the mesh
            // folder is deleted and the exception is thrown again. The row has already been added,
            // so it stays in the in-memory table, but the DataSet is not written.
            if (hasExternalFiles)
            {
                string[] textureFiles = new string[character.textureFileNames.Count];
                string[] texturesFileNames = new string[character.textureFileNames.Count];

                try
                {
                    string storeDirectory = AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID);

                    AnimationStorer.CharacterSourceClerk.Write(character,
                        character.bodyMeshPath, character.bodyMeshFileName, character.textureFileNames, storeDirectory);
                }
                catch (Exception ex)
                {
                    // Delete any empty directory that has been created
                    AnimationStorer.DeleteCharacterIndividualMeshFolderPath(characterID, meshID);

                    throw ex;
                }
            }
            else
            {
                // Without external files, the character's in-memory bytes are written, and the
                // type of the character selects which Write overload is used. The first type test
                // that matches decides the branch. Each branch then clears the byte references it
                // has just written.
                string storeDirectory = AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID);
                
                if (character is SoundContainerCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((SoundContainerCharacter)character).soundFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);
                    
                    ((SoundContainerCharacter)character).soundFileBytes = null;
                }
                else if (character is TextureContainerCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((TextureContainerCharacter)character).textureFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);
                    
                    ((TextureContainerCharacter)character).textureFileBytes = null;
                }
                else if (character is BillBoardCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((BillBoardCharacter)character).textureFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);

                    ((BillBoardCharacter)character).textureFileBytes = null;
                }
                else if (character is WaterCharacter)
                {
                    // A water character passes two byte arrays in one array: the main texture
                    // first and the sky texture second.
                    AnimationStorer.CharacterSourceClerk.Write(new byte[][] 
                        {
                         ((WaterCharacter)character).textureFileBytes,
                         ((WaterCharacter)character).textureFileBytesSky
                        },
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);

                    ((WaterCharacter)character).textureFileBytes = null;
                    
                }
                else if (character is FlagCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((FlagCharacter)character).textureFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);

                    ((FlagCharacter)character).textureFileBytes = null;
                }
                else if (character is SkyBoxCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((SkyBoxCharacter)character).arTextureFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);

                    ((SkyBoxCharacter)character).arTextureFileBytes = null;
                }
                else if (character is SkyDomeCharacter)
                {
                    AnimationStorer.CharacterSourceClerk.Write(((SkyDomeCharacter)character).textureFileBytes,
                        storeDirectory, character.textureAlphaStates, character.textureFileNames);

                    ((SkyDomeCharacter)character).textureFileBytes = null;
                }
                else if (character is TerrainCharacter)
                {
                    // A terrain has one texture name and one texture byte array, so each is
                    // wrapped in a one-element ArrayList to fit the collection-based Write
                    // overload. The mesh bytes, the name and the texture bytes are cleared
                    // afterwards.
                    TerrainCharacter tcha = (TerrainCharacter)character;
                    System.Collections.ArrayList tfn = new System.Collections.ArrayList();
                    tfn.Add(tcha.textureFileName);
                    System.Collections.ArrayList txfbArray = new System.Collections.ArrayList();
                    txfbArray.Add(tcha.textureFileBytes);

                    AnimationStorer.CharacterSourceClerk.Write(character,
                        ((Character)tcha).xFileBytes,
                        txfbArray,
                        tfn,
                        storeDirectory);

                    ((Character)tcha).xFileBytes = null;
                    tcha.textureFileName = null;
                    tcha.textureFileBytes = null;
                }
                else if (character is StandardCharacter || character is BaseTweeningCharacter)
                {
                    // Standard and tweening characters write their mesh bytes together with the
                    // matching collections of texture bytes and texture names.
                    AnimationStorer.CharacterSourceClerk.Write(character, 
                        character.xFileBytes,
                        character.textureFileBytesCollection,
                        character.textureFileNames,
                        storeDirectory);
                }
                else
                {
                    // For any other kind, the clerk reads what it needs directly from the
                    // character.
                    AnimationStorer.CharacterSourceClerk.Write(character, storeDirectory);
                }
                
                // After whichever branch ran, the shared mesh and texture references on the
                // character are cleared so the byte buffers can be collected. This happens for
                // every kind, including those that already cleared their own fields.
                character.xFileBytes = null;
                character.xFileStream = null;
                character.textureFileBytesCollection = null;
                character.textureFileNames = null;
            }

            // Frames are stored for every character that is not a BaseTweeningCharacter. A
            // BaseTweeningCharacter gets them only when the row just added is the only row in
            // meshTable, so later meshes of the same tweening character add no frame rows.
            if (!(character is BaseTweeningCharacter) || (character is BaseTweeningCharacter && meshTable.Rows.Count == 1))
            {
                if (isFillFrameTableToo)
                {
                    // newFrameID starts at 0, so frame IDs begin at 0 here. frameNames collects
                    // every visited name, nulls included, for the duplicate check that follows the
                    // walk.
                    DataTable table = dataSet.Tables["FrameTable"];
                    int newFrameID = 0;
                    System.Collections.ArrayList frameNames = new System.Collections.ArrayList();

                    // to fill skin properly, we need to get rid of inheritance correlations firstly
                    if (character.allFrames != null)
                    {
                        // Every frame that has designPurposeProperties gets both follow rates set
                        // to 1 on all three axes. This changes the live frames, so the FPRR* and
                        // FPMR* columns written by FillFrameTableCore hold 1 for those frames.
                        foreach (FrameDerived frm in character.allFrames)
                        {
                            if (frm.designPurposeProperties != null)
                            {
                                frm.designPurposeProperties.followParentRotateRate.X = 1;
                                frm.designPurposeProperties.followParentRotateRate.Y = 1;
                                frm.designPurposeProperties.followParentRotateRate.Z = 1;                                
                                frm.designPurposeProperties.followParentMoveRate.X = 1;
                                frm.designPurposeProperties.followParentMoveRate.Y = 1;
                                frm.designPurposeProperties.followParentMoveRate.Z = 1;
                            }
                        }
                    }
                    
                    FillFrameTable(character.frameRoot, ref newFrameID, -1, table, frameNames);
                    // Compares every pair of collected names. Two equal names, or two null names,
                    // stop the save: the mesh folder is deleted and an exception is thrown before
                    // WriteCharacterIndividualDataSet runs. The DataSet is therefore not saved,
                    // although the rows already added stay in memory.
                    for (int i = 0; i < frameNames.Count; i++)
                    {
                        for (int j = 0; j < frameNames.Count; j++)
                        {
                            if (i != j && (string)frameNames[i] == (string)frameNames[j])
                            {
                                DeleteCharacterIndividualMeshFolderPath(characterID, meshID);
                                throw new Exception("Duplicate bone name \"" + (string)frameNames[i] + "\"");
                            }
                        }
                    }
                }
            }

            // The ambient rows are rebuilt after the frame table and before the single write, so
            // both reach disk in the same write.
            PopulateAmbientColorTable(character, dataSet, meshID);

            WriteCharacterIndividualDataSet(dataSet);      

            // Dispose(false) runs last, after all data has been read from the character.
            character.Dispose(false);
        }

        /// <summary>
        /// Reloads the stored DataSet for character.characterID, replaces that mesh's ambient rows
        /// with values from the character's current materials, and writes the DataSet back.
        /// </summary>
        public static void SaveCharacterAmbientColor(Character character)
        {
            System.Data.DataSet dsCharacter = GetCharacterIndividualDataSet(character.characterID);
            PopulateAmbientColorTable(character, dsCharacter, character.meshID);
            WriteCharacterIndividualDataSet(dsCharacter);
        }

        /// <summary>
        /// Existing rows are matched on character.meshID, while new rows are written with the
        /// meshID argument; in SaveCharacterAmbientColor the two are the same value. Matching rows
        /// are collected first and deleted afterwards, because the row collection must not change
        /// while it is being enumerated. AcceptChanges then removes the deleted rows before the new
        /// ones are added.
        /// </summary>
        private static void PopulateAmbientColorTable(Character character, DataSet dsCharacter, int meshID)
        {
            DataTable ambientTable = dsCharacter.Tables["AmbientColorTable"];
            System.Collections.ArrayList toDeletes = new System.Collections.ArrayList();
            foreach (DataRow dr in ambientTable.Rows)
            {
                if ((int)dr["MeshID"] == character.meshID)
                {
                    toDeletes.Add(dr);
                }
            }
            foreach (object od in toDeletes)
            {
                ((DataRow)od).Delete();
            }
            ambientTable.AcceptChanges();
            PopulateAmbientColorTable((Frame)character.frameRoot, ambientTable, meshID);
        }

        /// <summary>
        /// Walks the frame tree depth-first, visiting FirstChild before Sibling and recursing for
        /// both, so a deep hierarchy or a long sibling chain means deep recursion. For each mesh
        /// container chained on a frame, it adds one row per material, with Attribute set to the
        /// material's index and R, G, B taken from the material's ambient colour. A container with
        /// 3 materials gives rows with Attribute 0, 1 and 2.
        /// </summary>
        private static void PopulateAmbientColorTable(Frame frame, DataTable ambientTable, int meshID)
        {
            MeshContainer mContainer = frame.MeshContainer;
            while (mContainer != null)
            {
                ExtendedMaterial[] materials = mContainer.GetMaterials();
                if (materials != null)
                {
                    for (int i = 0; i < materials.Length; i++)
                    {
                        Material mat = materials[i].MaterialD3D;
                        DataRow dr = ambientTable.NewRow();
                        ambientTable.Rows.Add(dr);
                        dr["MeshID"] = meshID;
                        // A container with no name is stored with an empty string.
                        dr["MeshContainerName"] = mContainer.Name != null ? mContainer.Name : string.Empty;
                        dr["Attribute"] = i;
                        dr["R"] = mat.Ambient.Red;
                        dr["G"] = mat.Ambient.Green;
                        dr["B"] = mat.Ambient.Blue;
                    }
                }
                // NextMeshContainer links the containers that belong to this same frame.
                mContainer = mContainer.NextMeshContainer;
            }

            if (frame.FirstChild != null)
            {
                PopulateAmbientColorTable(frame.FirstChild, ambientTable, meshID);
            }
            if (frame.Sibling != null)
            {
                PopulateAmbientColorTable(frame.Sibling, ambientTable, meshID);
            }
        }

        /// <summary>
        /// Builds the mesh row for a model-format character from vertex and face totals passed in,
        /// not from a Character. The mesh ID is always maxNameLength, and existing rows are not
        /// scanned. A non-empty meshGuid is reused, most other columns get fixed defaults, and
        /// frames come from frameRoot without a duplicate-name check. The source and media files go
        /// to the mesh folder and the DataSet is written; no ambient rows are built.
        /// </summary>
        private static void PopulateCharacterIndividualDataSetForModel(BaseCharacterHolder characterHolder, DataSet dataSet, int totalVertices, int totalFaces, 
            CharacterSourceFile sf, CharacterMediaFile mf, FrameDerived frameRoot, string meshGuid)
        {
            // Parses the character ID the same way as PopulateCharacterIndividualDataSet: the text
            // after the first '_'.
            int characterID = Int32.Parse(dataSet.DataSetName.Substring(dataSet.DataSetName.IndexOf('_') + 1, dataSet.DataSetName.Length - dataSet.DataSetName.IndexOf('_') - 1));
            DataTable meshTable = dataSet.Tables["characterMeshTable"];
            int dataMeshID = AnimationStorer.maxNameLength;
            DataRow dRow = meshTable.NewRow();
            // Here the row is added to the table first and filled afterwards.
            meshTable.Rows.Add(dRow);
            dRow["ID"] = dataMeshID;
            dRow["IsIntrinsic"] = false;
            if (meshGuid == null || meshGuid == string.Empty)
                dRow["GUID"] = Guid.NewGuid().ToString();
            else
                dRow["GUID"] = meshGuid;
            dRow["NumVertices"] = totalVertices;
            dRow["NumFaces"] = totalFaces;
            dRow["IsModelFormat"] = true;
            dRow["OriginalGUID"] = dRow["GUID"];
            dRow["CopyRightProtectionEnabled"] = true;
            dRow["CopyRightProtected"] = false;
            dRow["ShareProtectionEnabled"] = true;
            dRow["ShareProtected"] = false;
            dRow["Description"] = string.Empty;
            dRow["ExportToXFileDisabled"] = false;
            // The radius follows the same rule as above: the larger of the static radius and the
            // hierarchy radius, replaced by 50 when below 1e-10.
            float newRadius = characterHolder.CharacterObject.objectRadiusStatic;
            float grownedRadius = Character.ComputeObjectRadiusFromHierarchy(characterHolder.CharacterObject);
            if (newRadius < grownedRadius)
                newRadius = grownedRadius;
            if (newRadius < 0.0000000001f)
                newRadius = 50f;
            dRow["ObjectRadiusStatic"] = newRadius;
            dRow["Scale"] = 1f;
            dRow["MeshPaletteEntriesModifier"] = 1f;
            dRow["PosFN"] = string.Empty;
            dRow["PosFDMX"] = 0;
            dRow["PosFDMY"] = 0;
            dRow["PosFDMZ"] = 0;
            dRow["PosFDSX"] = 0;
            dRow["PosFDSY"] = 0;
            dRow["PosFDSZ"] = 0;
            dRow["HasAlpha"] = false;
            dRow["SpecClrA"] = (int)-1;
            dRow["SpecClrR"] = (int)-1;
            dRow["SpecClrG"] = (int)-1;
            dRow["SpecClrB"] = (int)-1;
            dRow["SpecularPower"] = (int)-1;
            dRow["LightingEnabled"] = true;
            dRow["FaceCullMode"] = 0;
            dRow["Num_rows"] = 0;
            dRow["Num_columns"] = 0;

            DataTable table = dataSet.Tables["FrameTable"];
            int newFrameID = 0;
            System.Collections.ArrayList frameNames = new System.Collections.ArrayList();
            // newFrameID restarts at 0, so frame IDs count from 0 in level order starting at
            // frameRoot.
            FillFrameTable(frameRoot, ref newFrameID, -1, table, frameNames);

            string storeDirectory = AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, dataMeshID);            
            AnimationStorer.CharacterSourceClerk.Write(sf, mf, storeDirectory);
            WriteCharacterIndividualDataSet(dataSet);

        }

        /// <summary>
        /// Saves the bitmap as ThumbNeil.png in the Mesh_&lt;meshID&gt; folder under the character
        /// folder, creating the folder if needed. A null bitmap does nothing, and any error is
        /// swallowed, so the caller gets no sign that saving failed.
        /// </summary>
        public static void SaveCharacterThumbneilImage(Bitmap bitmap, int characterID, int meshID)
        {
            if (bitmap != null)
            {
                try
                {
                    string fileDirectory = AnimationStorer.GetCharacterIndividualFolderPath(characterID) + "\\Mesh_" + meshID.ToString();                    
                    DirectoryInfo di = new DirectoryInfo(fileDirectory);
                    if (!di.Exists)
                        di.Create();
                    bitmap.Save(fileDirectory + "\\ThumbNeil.png", System.Drawing.Imaging.ImageFormat.Png);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Loads ThumbNeil.png for the mesh, copies it pixel by pixel into a new bitmap, disposes
        /// the loaded image and returns the copy. A Bitmap built from a file keeps that file locked
        /// while it exists, so returning the copy leaves the file free for
        /// SaveCharacterThumbneilImage to overwrite. Any failure, including a missing file, returns
        /// null.
        /// </summary>
        public static System.Drawing.Bitmap GetCharacterThumbneilImage(int characterID, int meshID)
        {
            try
            {
                string fileDirectory = AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID);
                Bitmap bm = new Bitmap(fileDirectory + "\\ThumbNeil.png");
                Bitmap bm2 = new Bitmap(bm.Width, bm.Height);
                for (int i = 0; i < bm.Width; i++)
                {
                    for (int j = 0; j < bm.Height; j++)
                    {
                        bm2.SetPixel(i, j, bm.GetPixel(i, j));
                    }
                }
                bm.Dispose();
                return bm2;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes one FrameTable row for the frame, using the current frameID and the given parent
        /// ID, then increments frameID so the caller's counter points at the next free ID. A name
        /// that is exactly empty throws. A null name is allowed: it is recorded as null in
        /// frameNames but stored as an empty string in the row.
        /// </summary>
        private static void FillFrameTableCore(FrameDerived frame, ref int frameID, int parentFrameID, DataTable table, System.Collections.ArrayList frameNames)
        {
            if (frame.Name != null && string.Compare(string.Empty, frame.Name, true) == 0)
            {
                throw new Exception("There are invalid empty bone names");
            }
            frameNames.Add(((Frame)frame).Name);
            DataRow dRow = table.NewRow();
            dRow["ID"] = frameID;
            dRow["ParentFrameID"] = parentFrameID;
            dRow["Name"] = frame.Name;
            // Handedness is stored inverted: LeftHanded is true when isRightHanded is false.
            dRow["LeftHanded"] = !frame.isRightHanded;
            dRow["IsIKEndBone"] = frame.isIKEndBone;
            dRow["Scale"] = frame.freshScale;
            dRow["ScaleLength"] = frame.freshScaleLength;
            if (frame.Name != null)
            {
                dRow["Name"] = frame.Name;
            }
            else
            {
                dRow["Name"] = string.Empty;
            }
            // The follow rates come from designPurposeProperties when present. Without them, a
            // StandardCharacter frame gets 1 on every axis and any other frame gets 0.
            if (frame.designPurposeProperties != null)
            {
                dRow["FPRRX"] = frame.designPurposeProperties.followParentRotateRate.X;
                dRow["FPRRY"] = frame.designPurposeProperties.followParentRotateRate.Y;
                dRow["FPRRZ"] = frame.designPurposeProperties.followParentRotateRate.Z;
                dRow["FPMRX"] = frame.designPurposeProperties.followParentMoveRate.X;
                dRow["FPMRY"] = frame.designPurposeProperties.followParentMoveRate.Y;
                dRow["FPMRZ"] = frame.designPurposeProperties.followParentMoveRate.Z;
            }
            else
            {
                if (frame.character is StandardCharacter)
                {
                    dRow["FPRRX"] = 1;
                    dRow["FPRRY"] = 1;
                    dRow["FPRRZ"] = 1;
                    dRow["FPMRX"] = 1;
                    dRow["FPMRY"] = 1;
                    dRow["FPMRZ"] = 1;
                }
                else
                {
                    dRow["FPRRX"] = 0;
                    dRow["FPRRY"] = 0;
                    dRow["FPRRZ"] = 0;
                    dRow["FPMRX"] = 0;
                    dRow["FPMRY"] = 0;
                    dRow["FPMRZ"] = 0;
                }
            }            
            // All 16 elements of the frame's transformation matrix are stored, one column each,
            // row by row.
            dRow["MatM11"] = frame.TransformationMatrix.M11;
            dRow["MatM12"] = frame.TransformationMatrix.M12;
            dRow["MatM13"] = frame.TransformationMatrix.M13;
            dRow["MatM14"] = frame.TransformationMatrix.M14;
            dRow["MatM21"] = frame.TransformationMatrix.M21;
            dRow["MatM22"] = frame.TransformationMatrix.M22;
            dRow["MatM23"] = frame.TransformationMatrix.M23;
            dRow["MatM24"] = frame.TransformationMatrix.M24;
            dRow["MatM31"] = frame.TransformationMatrix.M31;
            dRow["MatM32"] = frame.TransformationMatrix.M32;
            dRow["MatM33"] = frame.TransformationMatrix.M33;
            dRow["MatM34"] = frame.TransformationMatrix.M34;
            dRow["MatM41"] = frame.TransformationMatrix.M41;
            dRow["MatM42"] = frame.TransformationMatrix.M42;
            dRow["MatM43"] = frame.TransformationMatrix.M43;
            dRow["MatM44"] = frame.TransformationMatrix.M44;
            // Symmetry data comes only from designPurposeProperties. The counterpart is stored by
            // frame name, or as an empty string when there is none. Frames without properties get
            // false flags and an empty name.
            if (frame.designPurposeProperties != null)
            {
                dRow["IsSymmetryCenterFrame"] = frame.designPurposeProperties.isSymmetryCenterFrame;
                dRow["MirrorAxisIsZ"] = frame.designPurposeProperties.mirrorAxisIsZ;
                dRow["IsLeftSide"] = frame.designPurposeProperties.isLeftSide;
                if (frame.designPurposeProperties.symmetryCounterPartFrame != null)
                    dRow["SymmetryCounterPartFrameName"] = frame.designPurposeProperties.symmetryCounterPartFrame.Name;
                else
                    dRow["SymmetryCounterPartFrameName"] = string.Empty;
            }
            else
            {
                dRow["IsSymmetryCenterFrame"] = false;
                dRow["MirrorAxisIsZ"] = false;
                dRow["IsLeftSide"] = false;
                dRow["SymmetryCounterPartFrameName"] = string.Empty;
            }
            frameID++;
            table.Rows.Add(dRow);
        }

        /// <summary>
        /// Public entry point for the level-order walk. frameID is passed by reference, so
        /// afterwards the caller holds the next free ID.
        /// </summary>
        public static void FillFrameTable(FrameDerived frame, ref int frameID, int parentFrameID, DataTable table, System.Collections.ArrayList frameNames)
        {
            FrameHierarchyFunction_FillFrameTable(frame, ref frameID, parentFrameID, table, frameNames);
        }

        /// <summary>
        /// Visits the hierarchy level by level, starting with frame alone, so frame's own siblings
        /// are never visited. Each pass writes every node in toVisitNodes and records the ID each
        /// one got. It then gathers each node's first child and that child's sibling chain as the
        /// next level, tagging them with the parent's recorded ID. Example: root R with children A
        /// and B, and C under A, starting at 0 with parent -1, gives R=0 (parent -1), A=1 and B=2
        /// (parent 0), C=3 (parent 1), and frameID ends at 4.
        /// </summary>
        private static void FrameHierarchyFunction_FillFrameTable(FrameDerived frame, ref int frameID, 
            int parentFrameID, DataTable table, System.Collections.ArrayList frameNames)
        {
            System.Collections.ArrayList toVisitNodes = new System.Collections.ArrayList();
            toVisitNodes.Add(frame);
            System.Collections.ArrayList aParentsIDs = new System.Collections.ArrayList();
            aParentsIDs.Add(parentFrameID);
            do
            {
                System.Collections.ArrayList currentNodeMadeFramesIDs = new System.Collections.ArrayList();
                for (int k = 0; k < toVisitNodes.Count; k++)
                {
                    FrameDerived n = (FrameDerived)toVisitNodes[k];
                    int m = (int)aParentsIDs[k];
                    // The ID is recorded before FillFrameTableCore increments frameID, so it is
                    // the ID this node's row receives.
                    currentNodeMadeFramesIDs.Add(frameID);
                    FillFrameTableCore(n, ref frameID, m, table, frameNames);
                }
                // finding children
                System.Collections.ArrayList firstChildren = new System.Collections.ArrayList();
                System.Collections.ArrayList firstChildParentIDs = new System.Collections.ArrayList();
                for (int k2 = 0; k2 < toVisitNodes.Count; k2++)
                {
                    FrameDerived n = (FrameDerived)toVisitNodes[k2];
                    // toVisitNodes and currentNodeMadeFramesIDs share indexes, so index k2 gives
                    // the ID assigned to the same node.
                    int currentNodeMadeFrameID = (int)currentNodeMadeFramesIDs[k2];
                    if (n.FirstChild != null)
                    {
                        firstChildren.Add(n.FirstChild);
                        firstChildParentIDs.Add(currentNodeMadeFrameID);
                    }
                }
                System.Collections.ArrayList nextLevelChildNodes = new System.Collections.ArrayList();
                System.Collections.ArrayList nextLevelChildParentIDs = new System.Collections.ArrayList();
                for (int k3 = 0; k3 < firstChildren.Count; k3++)
                {
                    // visiting for a specific node
                    FrameDerived nChild = (FrameDerived)firstChildren[k3];
                    int nChildParentID = (int)firstChildParentIDs[k3];
                    // visiting first child
                    nextLevelChildNodes.Add(nChild);
                    nextLevelChildParentIDs.Add(nChildParentID);

                    // visiting all siblings of first child
                    FrameDerived f = nChild;
                    while (true)
                    {
                        f = (FrameDerived)f.Sibling;
                        if (f == null)
                            break;

                        nextLevelChildNodes.Add(f);
                        nextLevelChildParentIDs.Add(nChildParentID);
                    }
                }
                toVisitNodes = nextLevelChildNodes;
                aParentsIDs = nextLevelChildParentIDs;
            } while (toVisitNodes.Count != 0);
        }

        /// <summary>
        /// Finds action rows of the given type, matching by name and group when engageID is -1, or
        /// by EngageID otherwise. For each match it removes the row, the action's sound files and
        /// its dependent rows in the sound time mark, sound effect, frame scale, embed
        /// starting-frame (Embeded type only), step, frame setting and free-fall group tables. Rows
        /// are only marked deleted; no AcceptChanges is called here.
        /// </summary>
        public static void DeleteActionEntryInIndividualDataSet_1(DataSet ds, int characterID, string groupName, string actionName, int engageID, string actionTypeName)
        {
            System.Collections.ArrayList aToDelete = new System.Collections.ArrayList();
            foreach (DataRow dr in ds.Tables["ActionTable"].Rows)
            {
                if ((string)dr["TypeName"] == actionTypeName)
                {
                    if (engageID == -1)
                    {
                        if ((string)dr["Name"] == actionName && (string)dr["GroupName"] == groupName)
                        {
                            aToDelete.Add(dr);
                        }
                    }
                    else if ((int)dr["EngageID"] == engageID)
                    {
                        aToDelete.Add(dr);
                    }
                }
            }
            foreach (DataRow rToRemove in aToDelete)
            {
                // The ID is read before Delete because the fields of a row that is already stored
                // in the table cannot be read once it is marked deleted.
                int theID = (int)rToRemove["ID"];
                rToRemove.Delete();
                
                // The sound files for this action are removed from disk at once, while the row
                // deletion is still uncommitted in the DataSet.
                SoundManager.DeleteSoundFilesInSoundFolder(characterID, theID, -1);

                System.Collections.ArrayList soundTimeMarkRowsToDelete = new System.Collections.ArrayList();
                foreach (DataRow drsm in ds.Tables["SoundTimeMarkTable"].Rows)
                {
                    if ((int)drsm["ActionID"] == theID)
                    {
                        soundTimeMarkRowsToDelete.Add(drsm);
                    }
                }
                foreach (object objSm in soundTimeMarkRowsToDelete)
                {
                    ((DataRow)objSm).Delete();
                }

                System.Collections.ArrayList soundEffectRowsToDelete = new System.Collections.ArrayList();
                foreach (DataRow drse in ds.Tables["SoundEffectTable"].Rows)
                {
                    // Sound effect rows link to the action through ParentID, not ActionID.
                    if ((int)drse["ParentID"] == theID)
                    {
                        soundEffectRowsToDelete.Add(drse);
                    }
                }
                foreach (object objSm in soundEffectRowsToDelete)
                {
                    ((DataRow)objSm).Delete();
                }

                System.Collections.ArrayList frameScaleRowsToDelete = new System.Collections.ArrayList();
                foreach (DataRow drfs in ds.Tables["FrameScaleTable"].Rows)
                {
                    if ((int)drfs["ActionID"] == theID)
                    {
                        frameScaleRowsToDelete.Add(drfs);
                    }
                }
                foreach (object objFs in frameScaleRowsToDelete)
                {
                    ((DataRow)objFs).Delete();
                }

                // Embed starting-frame rows are cleared only when the action type string equals
                // the name of BoneAction.Type.Embeded.
                if (actionTypeName == BoneAction.Type.Embeded.ToString())
                {
                    DataTable embTable = ds.Tables["EmbedStartingFrameTable"];
                    System.Collections.ArrayList embedTableRowsToDelete = new System.Collections.ArrayList();
                    foreach (DataRow drEmbed in embTable.Rows)
                    {
                        if ((int)drEmbed["ActionID"] == theID)
                        {
                            embedTableRowsToDelete.Add(drEmbed);
                        }
                    }
                    foreach (object objEmbed in embedTableRowsToDelete)
                    {
                        ((DataRow)objEmbed).Delete();
                    }
                }

                System.Collections.ArrayList stepRowsToDelete = new System.Collections.ArrayList();
                // For each step of the action, its frame setting rows (matched by StepID) are
                // deleted here. The step row itself is deleted only after this loop, which is why
                // the step's ID can still be read.
                foreach (DataRow dss in ds.Tables["ActionStepTable"].Rows)
                {
                    if ((int)dss["ActionID"] == theID)
                    {
                        stepRowsToDelete.Add(dss);

                        System.Collections.ArrayList settingRowsToDelete = new System.Collections.ArrayList();
                        foreach (DataRow drSetting in ds.Tables["FrameSettingTable"].Rows)
                        {
                            // Rows already marked deleted are skipped, because reading a field of
                            // a deleted row throws.
                            if (drSetting.RowState != DataRowState.Deleted && (int)drSetting["StepID"] == (int)dss["ID"])
                            {
                                settingRowsToDelete.Add(drSetting);
                            }
                        }
                        foreach (object objSetting in settingRowsToDelete)
                        {
                            ((DataRow)objSetting).Delete();
                        }
                    }
                }
                foreach (object objSmdr in stepRowsToDelete)
                {
                    ((DataRow)objSmdr).Delete();
                }

                System.Collections.ArrayList freeFallRowsToDelete = new System.Collections.ArrayList();
                foreach (DataRow dse in ds.Tables["FreeFallGroupTable"].Rows)
                {
                    if ((int)dse["ActionID"] == theID)
                    {
                       freeFallRowsToDelete.Add(dse);
                    }
                }
                foreach (object objSpa in freeFallRowsToDelete)
                {
                    ((DataRow)objSpa).Delete();
                }
            }
        }

        /// <summary>
        /// Selects action rows by the same rule as DeleteActionEntryInIndividualDataSet_1 and
        /// passes each row's ID to the overload below; a null DataSet does nothing. The rows are
        /// collected first because that overload deletes from ActionTable and accepts changes on
        /// it, which would break an enumeration still in progress.
        /// </summary>
        public static void DeleteActionEntryInIndividualDataSet(DataSet dsCharacter, int characterID, string groupName, string actionName, int engageID, string actionTypeName)
        {
            if (dsCharacter != null)
            {
                System.Collections.ArrayList aToDeleteRows = new System.Collections.ArrayList();
                foreach (DataRow dr in dsCharacter.Tables["ActionTable"].Rows)
                {
                    if ((string)dr["TypeName"] == actionTypeName)
                    {
                        if (engageID == -1)
                        {
                            if ((string)dr["Name"] == actionName && (string)dr["GroupName"] == groupName)
                            {
                                aToDeleteRows.Add(dr);
                            }
                        }
                        else
                        {
                            if ((int)dr["EngageID"] == engageID)
                            {
                                aToDeleteRows.Add(dr);
                            }
                        }
                    }
                }

                foreach (object o in aToDeleteRows)
                {
                    int id = (int)((DataRow)o)["ID"];
                    DeleteActionEntryInIndividualDataSet(dsCharacter, id);
                }
            }
        }

        /// <summary>
        /// Deletes the first ActionTable row whose ID matches, removes that action's sound files
        /// and its .ani file under the character's Animation folder, then commits with
        /// AcceptChanges. Only ActionTable is changed here. An ID with no matching row still has
        /// its files removed.
        /// </summary>
        public static void DeleteActionEntryInIndividualDataSet(DataSet dsCharacter, int actionID)
        {
            foreach (DataRow dr in dsCharacter.Tables["ActionTable"].Rows)
            {
                if ((int)dr["ID"] == actionID)
                {
                    dr.Delete();
                    break;
                }
            }

            // This parser uses the last '_' in the DataSet name: Character_7 gives 7, and for a
            // name with several underscores only the final part is parsed.
            int characterID = Int32.Parse(dsCharacter.DataSetName.Substring(dsCharacter.DataSetName.LastIndexOf('_') + 1, dsCharacter.DataSetName.Length - dsCharacter.DataSetName.LastIndexOf('_') - 1));
            SoundManager.DeleteSoundFilesInSoundFolder(characterID, actionID, -1);

            // also removing the animation file
            FileInfo fi = new FileInfo(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + "\\Animation\\" + actionID.ToString() + ".ani");

            // A missing animation file is ignored.
            if (fi.Exists)
            {
                fi.Delete();
            }

            // AcceptChanges commits every pending change in the whole DataSet, including deletions
            // made earlier by other methods.
            dsCharacter.AcceptChanges();
        }

        /// <summary>
        /// Returns the ID of the first FrameTable row whose Name equals the frame's name, or -1
        /// when no row matches. Matching is case-sensitive. A null frame name is matched against
        /// the empty string that FillFrameTableCore stores in its place.
        /// </summary>
        public static int GetFrameIDByFrame(FrameDerived frame, DataSet characterDataSet)
        {
            int id = -1;
            foreach (DataRow dr in characterDataSet.Tables["FrameTable"].Rows)
            {
                if ((frame.Name != null && frame.Name == (string)dr["Name"]) ||
                    (frame.Name == null && ((string)dr["Name"] == string.Empty)))
                {
                    id = (int)dr["ID"];
                    break;
                }
            }
            return id;
        }
	}	
}
