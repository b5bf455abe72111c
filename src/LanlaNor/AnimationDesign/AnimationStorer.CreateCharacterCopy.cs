/*
 * Copies characters, single skin meshes and animations. Each copy touches two places: the
 * character DataSets (the character list and each character's own data set) and the per-character
 * folders on disk. Every copy adds a row with a new ID and a fresh GUID and copies the other
 * columns from the source row. It then copies the matching Mesh_ folders and the .ani and .wav
 * files under the new IDs, and writes the changed DataSets back. CreateCharacterCopy and
 * CreateCharacterCopyWithSpecifiedMesh both run the same internal routine. The public
 * CopyAnimation checks that two frame hierarchies match, then calls a private overload per action,
 * which adds the action row, copies its files and makes sure its animation group exists.
 */
using System;
using System.Collections;
using System.Data;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    /// <summary>
    /// the animation designing data set class
    /// </summary>
    public partial class AnimationStorer {
        /// <summary>
        /// Walks two frame trees in step through FirstChild and Sibling links. Returns true only
        /// when every pair of frames has the same Name and isRightHanded value and both trees have
        /// the same shape. Every linked frame must be a FrameDerived, or the casts throw. Recursion
        /// depth grows with both the depth of the tree and the length of sibling chains.
        /// </summary>
        private static bool CheckIFNewSkinFrameStructureCompatibleCascade(FrameDerived frameL, FrameDerived frameR) {
            if (frameL.Name != frameR.Name || frameL.isRightHanded != frameR.isRightHanded) {
                return false;
            }

            // Children on both sides are compared recursively. A child on only one side means the
            // shapes differ, so the else branch returns false.
            if (frameL.FirstChild != null && frameR.FirstChild != null) {
                if (!CheckIFNewSkinFrameStructureCompatibleCascade((FrameDerived)frameL.FirstChild, (FrameDerived)frameR.FirstChild)) {
                    return false;
                }
            }
            else if (!(frameL.FirstChild == null && frameR.FirstChild == null)) {
                return false;
            }

            // Siblings follow the same rule as children: both present and compatible, or both
            // absent.
            if (frameL.Sibling != null && frameR.Sibling != null) {
                if (!CheckIFNewSkinFrameStructureCompatibleCascade((FrameDerived)frameL.Sibling, (FrameDerived)frameR.Sibling)) {
                    return false;
                }
            }
            else if (!(frameL.Sibling == null && frameR.Sibling == null)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// create a copy of the source character
        /// </summary>
        /// <param name="isInModifying">if the character is in modifying</param>
        /// <param name="copyAnimationToo">true to copy animation too</param>
        /// <param name="dsCharacterList">the character list dataset storing all the characters data</param>
        /// <param name="sourceCharacterID">the source character's ID</param>
        /// <param name="newGenericName"> the new name of the new copy character</param>
        /// <param name="characterID">the ID of the new character created</param>
        /// <param name="genericName">the new name of the new copy character</param>
        public static void CreateCharacterCopy(bool isInModifying, bool copyAnimationToo, DataSet dsCharacterList, int sourceCharacterID, string newGenericName, out int characterID, out string genericName) {
            // meshID exists only to fill the out parameter. The internal call gets -1 for
            // specifiedMeshID and numBones and null location names. So every mesh is copied, and
            // NumBones, StudioName, ProjectName and GroupName keep the source's values.
            int meshID;

            int specifiedMeshID = -1;
            string meshName = null;
            CreateCharacterCopyWithSpecifiedMeshInternal(null, null, null, isInModifying, copyAnimationToo, dsCharacterList, sourceCharacterID, newGenericName, meshName, specifiedMeshID, -1, out characterID, out genericName, out meshID);
        }

        /// <summary>
        /// create a copy of the source character
        /// </summary>
        /// <param name="groupName">the group that the character belong to</param>
        /// <param name="projectName">the project that the character belong to</param>
        /// <param name="studioName">the studio that the character belong to</param>
        /// <param name="isInModifying">if the character is in modifying</param>
        /// <param name="copyAnimationToo">true to copy animation too</param>
        /// <param name="dsCharacterList">the character list dataset storing all the characters data</param>
        /// <param name="sourceCharacterID">the source character's ID</param>
        /// <param name="newGenericName"> the new name of the new copy character</param>
        /// <param name="meshName">the specified mesh's name, if it's null, all meshes will be coped</param>
        /// <param name="specifiedMeshID">the specified mesh's ID, if it's -1, all meshes will be coped</param>
        /// <param name="characterID">the ID of the new character created</param>
        /// <param name="genericName">the new name of the new copy character</param>
        /// <param name="meshID">the specified mesh's ID, the copied mesh's ID if specifiedMeshID is not -1</param>
        /// <param name="numBones">number of bones of the character</param>
        public static void CreateCharacterCopyWithSpecifiedMesh(string studioName, string projectName, string groupName, bool isInModifying, bool copyAnimationToo, DataSet dsCharacterList, int sourceCharacterID, string newGenericName, string meshName, int specifiedMeshID, int numBones, out int characterID, out string genericName, out int meshID) {
            // Passes every argument through unchanged. specifiedMeshID and numBones of -1, and
            // null studio, project or group names, keep the source's values as the internal
            // routine describes.
            CreateCharacterCopyWithSpecifiedMeshInternal(studioName, projectName, groupName, isInModifying, copyAnimationToo, dsCharacterList, sourceCharacterID, newGenericName, meshName, specifiedMeshID, numBones, out characterID, out genericName, out meshID);
        }

        /// <summary>
        /// The folders right below a store folder. Where '\' is no separator (Linux), the store's
        /// folders and files lie beside it, named with their path below it ("Character_1\Mesh_1").
        /// </summary>
        private static DirectoryInfo[] GetStoreFolders(DirectoryInfo folder) {
            // Off Windows, the parent is searched for names that start with this folder's name
            // plus '\'. A match is kept only when its last '\' sits right after that prefix. For
            // folder Character_1 (11 characters), Character_1\Mesh_1 has its last '\' at index 11
            // and is kept, while Character_1\Mesh_1\a is dropped as a deeper level.
            return Path.DirectorySeparatorChar == '\\' ? folder.GetDirectories() : Array.FindAll(folder.Parent.GetDirectories(folder.Name + "\\*"), d => d.Name.LastIndexOf('\\') == folder.Name.Length);
        }

        /// <summary>The files right in a store folder (beside it, named with their path, where '\' is no separator).</summary>
        private static FileInfo[] GetStoreFiles(DirectoryInfo folder) {
            // Same one-level filter as GetStoreFolders, applied to files. For folder
            // Character_1\Mesh_1 (18 characters), Character_1\Mesh_1\a.x has its last '\' at index
            // 18 and belongs to that folder, not to Character_1.
            return Path.DirectorySeparatorChar == '\\' ? folder.GetFiles() : Array.FindAll(folder.Parent.GetFiles(folder.Name + "\\*"), f => f.Name.LastIndexOf('\\') == folder.Name.Length);
        }

        /// <summary>
        /// Adds the new character's row to dsCharacterList. If the source character's folder
        /// exists, it also builds the new character's data set and folder from the source's and
        /// saves both data sets. With specifiedMeshID -1 every mesh row and Mesh_ folder is kept.
        /// Otherwise only that mesh survives, renumbered to meshID. copyAnimationToo false drops
        /// every action row and every non-mesh folder; true still drops actions whose EngageID is
        /// not -1, along with their files.
        /// </summary>
        private static void CreateCharacterCopyWithSpecifiedMeshInternal(string studioName, string projectName, string groupName, bool isInModifying, bool copyAnimationToo, DataSet dsCharacterList, int sourceCharacterID, string newGenericName, string meshName, int specifiedMeshID, int numBones, out int characterID, out string genericName, out int meshID) {
            characterID = -1;
            genericName = null;
            // The kept mesh takes maxNameLength's value as its new ID and Mesh_ folder number.
            // meshID is returned with that value even when specifiedMeshID is -1 and no mesh is
            // renumbered.
            meshID = maxNameLength;
            DataTable tableCharacterList = dsCharacterList.Tables["CharacterTable"];
            DataRow rowSourceCharacter = null;
            foreach (DataRow rowCharacter in tableCharacterList.Rows) {
                if (sourceCharacterID == (int)rowCharacter["ID"]) {
                    rowSourceCharacter = rowCharacter;
                    break;
                }
            }
            // An unknown source ID throws before the table or any folder is changed.
            if (rowSourceCharacter == null) {
                throw new Exception();
            }

            // The new character ID is one past the largest existing ID. With IDs 0, 3 and 7 the
            // new ID is 8.
            if (tableCharacterList.Rows.Count > 0) {
                foreach (DataRow rowCharacter in tableCharacterList.Rows) {
                    if ((int)rowCharacter["ID"] > characterID) {
                        characterID = (int)rowCharacter["ID"];
                    }
                }

                characterID = characterID + 1;
            }
            else {
                throw new Exception();
            }

            // A given name is used as is, without checking it against other characters. A null
            // name passes the source's name, together with the names of all characters, to
            // My3DUtil.GetUniqueName.
            if (newGenericName != null) {
                genericName = newGenericName;
            }
            else {
                string orignalGenericName = (string)rowSourceCharacter["Name"];
                ArrayList names = new ArrayList();
                foreach (DataRow dataRow in dsCharacterList.Tables["CharacterTable"].Rows) {
                    names.Add((string)dataRow["Name"]);
                }
                genericName = My3DUtil.GetUniqueName(names, orignalGenericName);
            }

            // The row is added first and then filled from the source row. The columns set after
            // the copy override the copied values, so the new row gets its own ID, GUID, name and
            // flags.
            DataRow rowNewCharacter = tableCharacterList.NewRow();
            tableCharacterList.Rows.Add(rowNewCharacter);
            My3DUtil.CopyDataRowContents(rowNewCharacter, rowSourceCharacter);

            rowNewCharacter["ID"] = characterID;
            rowNewCharacter["IsIntrinsic"] = false;
            rowNewCharacter["IsInModifying"] = isInModifying;
            rowNewCharacter["Name"] = genericName;
            rowNewCharacter["GUID"] = Guid.NewGuid().ToString();

            // A numBones of -1 or a null studio, project or group name keeps the value copied from
            // the source row.
            if (numBones != -1) {
                rowNewCharacter["NumBones"] = numBones;
            }

            if (studioName != null) {
                rowNewCharacter["StudioName"] = studioName;
            }

            if (projectName != null) {
                rowNewCharacter["ProjectName"] = projectName;
            }

            if (groupName != null) {
                rowNewCharacter["GroupName"] = groupName;
            }

            // The path is joined with '\'. Where that is no separator, the part after
            // ApplicationFolderPathData stays one name, which is the layout GetStoreFolders and
            // GetStoreFiles expect. When the folder is missing, neither data set is written and
            // the new row exists only in the in-memory dsCharacterList.
            DirectoryInfo folder = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + sourceCharacterID.ToString());

            if (folder.Exists) {
                string folderNameDest = GetCharacterIndividualFolderPath(characterID);

                // The source's individual data set is loaded, renamed Character_<new ID>, and then
                // edited in place to become the new character's data set.
                DataSet dsChar = GetCharacterIndividualDataSet(sourceCharacterID);
                dsChar.DataSetName = "Character_" + characterID.ToString();

                // Action rows to drop are collected first and deleted after the loop, so the Rows
                // collection is not changed while it is being enumerated. Their IDs are kept so
                // their .ani and .wav files can be skipped later. With copyAnimationToo false,
                // every action is dropped.
                ArrayList rowsToDelete = new ArrayList();
                ArrayList actionIDList = new ArrayList();
                foreach (DataRow rowAction in dsChar.Tables["ActionTable"].Rows) {
                    //delete the rows that are currently attached to another action
                    if ((int)rowAction["EngageID"] != -1 || !copyAnimationToo) {
                        rowsToDelete.Add(rowAction);
                        actionIDList.Add((int)rowAction["ID"]);
                    }
                }

                foreach (DataRow rowAction in rowsToDelete) {
                    rowAction.Delete();
                }

                // Only the mesh whose ID equals specifiedMeshID is kept. If none matches, every
                // mesh row is deleted and no Mesh_ folder is copied.
                if (specifiedMeshID != -1) {
                    foreach (DataRow rowMesh in dsChar.Tables["CharacterMeshTable"].Rows) {
                        // Every mesh row gets a fresh GUID first. An empty OriginalGUID takes the
                        // source's GUID before it is replaced.
                        if ((string)rowMesh["OriginalGUID"] == string.Empty) {
                            rowMesh["OriginalGUID"] = rowMesh["GUID"];
                        }
                        rowMesh["GUID"] = Guid.NewGuid().ToString();
                    }

                    // Rows to delete are gathered in a list for the same reason as the action
                    // rows: deleting inside the indexed loop would change Rows while it is being
                    // walked.
                    ArrayList rowsMeshToDelete = new ArrayList();
                    for (int i = 0; i < dsChar.Tables["CharacterMeshTable"].Rows.Count; ++i) {
                        DataRow rowMesh = dsChar.Tables["CharacterMeshTable"].Rows[i];
                        if ((int)rowMesh["ID"] == specifiedMeshID) {
                            //rename the spedified mesh's row
                            rowMesh["ID"] = meshID;
                            // The loop above has normally filled OriginalGUID already, so it keeps
                            // pointing at the source mesh. GUID is renewed once more for the kept
                            // row.
                            if ((string)rowMesh["OriginalGUID"] == string.Empty) {
                                rowMesh["OriginalGUID"] = rowMesh["GUID"];
                            }
                            rowMesh["GUID"] = Guid.NewGuid().ToString();
                            rowMesh["Description"] = meshName;
                            rowMesh["IsIntrinsic"] = false;
                        }
                        else {
                            //delete all the other rows
                            rowsMeshToDelete.Add(rowMesh);
                        }
                    }

                    foreach (DataRow rowMesh in rowsMeshToDelete) {
                        rowMesh.Delete();
                    }

                    // Mesh_ folders are considered even without copyAnimationToo, but only
                    // Mesh_<specifiedMeshID> is copied, into Mesh_<meshID>. With specifiedMeshID
                    // 2, Mesh_2 becomes Mesh_<meshID> and Mesh_0 or Mesh_5 are skipped. Other
                    // folders are copied only with copyAnimationToo, and existing destination
                    // files are overwritten.
                    foreach (DirectoryInfo folderSource in GetStoreFolders(folder)) {
                        string folderName = GetFileNameFromFullName(folderSource.Name);
                        if (copyAnimationToo || folderName.StartsWith("Mesh_")) {
                            if (folderName.StartsWith("Mesh_")) {
                                if (folderName == "Mesh_" + specifiedMeshID.ToString()) {
                                    //rename the specified mesh's file
                                    DirectoryInfo meshFolder = new DirectoryInfo(folderNameDest + "\\Mesh_" + meshID.ToString());
                                    meshFolder.Create();
                                    foreach (FileInfo fileSource in GetStoreFiles(folderSource)) {
                                        string fileName = GetFileNameFromFullName(fileSource.Name);

                                        fileSource.CopyTo(meshFolder.ToString() + "\\" + fileName, true);
                                    }
                                }
                            }
                            else {
                                DirectoryInfo folderDest = new DirectoryInfo(folderNameDest + "\\" + folderName);
                                folderDest.Create();
                                foreach (FileInfo fileSource in GetStoreFiles(folderSource)) {
                                    string fileName = GetFileNameFromFullName(fileSource.Name);

                                    string fileBody;
                                    string fileExtension;
                                    GetFileBodyAndFileExtensionFromFileName(fileName, out fileBody, out fileExtension);

                                    // shouldCopy turns true for an ani or wav file whose body
                                    // equals the ID of a dropped action, and only files where it
                                    // stays false are copied. With action 5 dropped, files with
                                    // body 5 and extension ani or wav are left out, while body 6
                                    // or any other extension is copied.
                                    bool shouldCopy = false;
                                    if (fileExtension == "ani" || fileExtension == "wav") {
                                        foreach (int actionID in actionIDList) {
                                            if (fileBody == actionID.ToString()) {
                                                shouldCopy = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!shouldCopy) {
                                        fileSource.CopyTo(folderDest.ToString() + "\\" + fileName, true);
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    // Without a specified mesh, every mesh row keeps its ID but gets a fresh GUID
                    // and loses IsIntrinsic. OriginalGUID is filled from the old GUID when it is
                    // empty.
                    foreach (DataRow rowMesh in dsChar.Tables["CharacterMeshTable"].Rows) {
                        if ((string)rowMesh["OriginalGUID"] == string.Empty) {
                            rowMesh["OriginalGUID"] = rowMesh["GUID"];
                        }
                        rowMesh["GUID"] = Guid.NewGuid().ToString();
                        rowMesh["IsIntrinsic"] = false;
                    }

                    // Every Mesh_ folder is copied under its existing name, since mesh IDs are
                    // unchanged. Other folders are copied only with copyAnimationToo.
                    foreach (DirectoryInfo folderSource in GetStoreFolders(folder)) {
                        string folderName = GetFileNameFromFullName(folderSource.Name);
                        if (copyAnimationToo || folderName.StartsWith("Mesh_")) {
                            DirectoryInfo folderDest = new DirectoryInfo(folderNameDest + "\\" + folderName);
                            folderDest.Create();
                            foreach (FileInfo fileSource in GetStoreFiles(folderSource)) {
                                string fileName = GetFileNameFromFullName(fileSource.Name);

                                string fileBody;
                                string fileExtension;
                                GetFileBodyAndFileExtensionFromFileName(fileName, out fileBody, out fileExtension);

                                // Same dropped-action filter as in the specified-mesh branch: ani
                                // and wav files of removed actions are not copied.
                                bool shouldCopy = false;
                                if (fileExtension == "ani" || fileExtension == "wav") {
                                    foreach (int actionID in actionIDList) {
                                        if (fileBody == actionID.ToString()) {
                                            shouldCopy = true;
                                            break;
                                        }
                                    }
                                }

                                if (!shouldCopy) {
                                    fileSource.CopyTo(folderDest.ToString() + "\\" + fileName, true);
                                }
                            }
                        }
                    }
                }

                // The saves come after all folders are copied. An exception during copying leaves
                // both data sets changed in memory but unsaved.
                WriteCharacterIndividualDataSet(dsChar);
                WriteCharacterListDataSet(dsCharacterList);
            }
        }

        /// <summary>
        /// create a new skin copy with new determined Name, based on the new skin mesh file, the old one's parameter are all copied into the new one
        /// Note that after calling this method, this character should be inserted in the skin tree 
        /// adding a new inheritance node, and this inheritance node should be this node's parent
        /// </summary>
        /// <param name="character">the character of corresponding modeling data being changed now</param>
        /// <param name="sourceCharacterID">the source character's id</param>
        /// <param name="sourceMeshID">the source mesh's id, the Skin's ItemID property</param>
        /// <param name="destCharacterID">the new character's id</param>
        /// <param name="meshName">the new name of the newly creating skin ID, it should be true one</param>
        /// <param name="meshID">the new created Mesh's id</param>
        /// <returns>if success</returns>
        public static bool CreateASkinCopy(Character character, int sourceCharacterID, int sourceMeshID, int destCharacterID, string meshName, out int meshID) {
            // meshID stays -1 unless a mesh row is added. If the source folder is then missing,
            // the call returns false with meshID already set and the new row left unsaved in
            // dsCharacterDest.
            meshID = -1;

            DataSet dsCharacterDest = GetCharacterIndividualDataSet(destCharacterID);
            DataSet dsCharacterSource = GetCharacterIndividualDataSet(sourceCharacterID);

            // When the source character has no data set, the destination stands in for it. Source
            // and destination become the same data set and folder, and the destination's first
            // mesh row is duplicated instead of sourceMeshID. If the destination has none either,
            // the call returns false.
            bool samePath = true;
            if (dsCharacterSource == null) {
                samePath = false;
                dsCharacterSource = dsCharacterDest;
                sourceCharacterID = destCharacterID;
            }

            if (dsCharacterSource != null) {
                DataRow rowSourceMesh = null;
                if (samePath) {
                    foreach (DataRow rowMesh in dsCharacterSource.Tables["CharacterMeshTable"].Rows) {
                        if ((int)rowMesh["ID"] == sourceMeshID) {
                            rowSourceMesh = rowMesh;
                            break;
                        }
                    }
                }
                else {
                    rowSourceMesh = dsCharacterSource.Tables["CharacterMeshTable"].Rows[0];
                    sourceMeshID = (int)rowSourceMesh["ID"];
                }

                {
                    // The new mesh ID is one past the destination's largest mesh ID: with IDs 0
                    // and 2 it is 3. An empty mesh table leaves maxMeshID at -1, and so does a
                    // sourceMeshID that no row carries; in both cases nothing is added and false
                    // is returned.
                    int maxMeshID = -1;
                    for (int i = 0; i < dsCharacterDest.Tables["CharacterMeshTable"].Rows.Count; ++i) {
                        int tempMeshID = (int)dsCharacterDest.Tables["CharacterMeshTable"].Rows[i]["ID"];
                        if (maxMeshID < tempMeshID) {
                            maxMeshID = tempMeshID;
                        }
                    }

                    if (maxMeshID != -1 && rowSourceMesh != null) {
                        meshID = maxMeshID + 1;

                        // The row is added, then filled from the source mesh row. The columns set
                        // below override the copy. OriginalGUID keeps the source's value unless
                        // that is empty, in which case it takes the source's GUID.
                        DataRow newRowMesh = dsCharacterDest.Tables["CharacterMeshTable"].NewRow();

                        dsCharacterDest.Tables["CharacterMeshTable"].Rows.Add(newRowMesh);

                        My3DUtil.CopyDataRowContents(newRowMesh, rowSourceMesh);

                        newRowMesh["ID"] = meshID;
                        newRowMesh["GUID"] = Guid.NewGuid();
                        newRowMesh["IsIntrinsic"] = false;
                        if (((string)rowSourceMesh["OriginalGUID"] == string.Empty)) {
                            newRowMesh["OriginalGUID"] = rowSourceMesh["GUID"];
                        }
                        newRowMesh["Description"] = meshName;

                        // Rows[0] is a row that existed before the Add, because the table was not
                        // empty and Add appends at the end. Its ObjectRadiusStatic and
                        // MeshPaletteEntriesModifier replace the source's values.
                        DataRow rowFirstMesh = dsCharacterDest.Tables["CharacterMeshTable"].Rows[0];
                        newRowMesh["ObjectRadiusStatic"] = rowFirstMesh["ObjectRadiusStatic"];
                        newRowMesh["MeshPaletteEntriesModifier"] = rowFirstMesh["MeshPaletteEntriesModifier"];

                        // When both the source mesh and the destination's first mesh carry
                        // SpecificData, character.SetSkinCopyInheritanceData combines the two byte
                        // arrays. The returned stream is rewound to position 0 and read into the
                        // new row. If either value is DBNull, the SpecificData copied from the
                        // source row stays.
                        if (rowSourceMesh["SpecificData"] != DBNull.Value && rowFirstMesh["SpecificData"] != DBNull.Value) {
                            MemoryStream sourceMeshStream = new MemoryStream((byte[])rowSourceMesh["SpecificData"]);
                            MemoryStream destMeshStream = new MemoryStream((byte[])rowFirstMesh["SpecificData"]);
                            MemoryStream newMeshStream = character.SetSkinCopyInheritanceData(sourceMeshStream, destMeshStream);
                            newMeshStream.Position = 0;
                            byte[] newMeshArray = new byte[newMeshStream.Length];
                            newMeshStream.Read(newMeshArray, 0, (int)newMeshStream.Length);
                            newRowMesh["SpecificData"] = newMeshArray;
                            sourceMeshStream.Close();
                            destMeshStream.Close();
                            newMeshStream.Close();
                        }

                        {
                            // With samePath false, sourceCharacterID already equals
                            // destCharacterID, so both paths name the destination folder.
                            string folderNameDest = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + destCharacterID.ToString();
                            string folderNameSource = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + sourceCharacterID.ToString();
                            if (!samePath) {
                                folderNameSource = folderNameDest;
                            }

                            DirectoryInfo folderSource = new DirectoryInfo(folderNameSource);

                            if (folderSource.Exists) {
                                // Only the Mesh_<sourceMeshID> folder is copied, into
                                // Mesh_<meshID>, overwriting existing files. If that folder is
                                // absent, the row is still saved and true returned.
                                foreach (DirectoryInfo childFolderInfo in folderSource.GetDirectories()) {
                                    if (GetFileNameFromFullName(childFolderInfo.Name) == ("Mesh_" + sourceMeshID.ToString())) {
                                        //rename the specified mesh's file
                                        DirectoryInfo meshFolder = new DirectoryInfo(folderNameDest + "\\Mesh_" + meshID.ToString());
                                        meshFolder.Create();
                                        foreach (FileInfo fileSource in childFolderInfo.GetFiles()) {
                                            string fileName = GetFileNameFromFullName(fileSource.Name);

                                            fileSource.CopyTo(meshFolder.ToString() + "\\" + fileName, true);
                                        }
                                    }
                                }

                                WriteCharacterIndividualDataSet(dsCharacterDest);

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copy animation from one character to another
        /// </summary>
        /// <param name="sourceCharacterID">the source character ID</param>
        /// <param name="animationTypeName">the animation's type name, if animationTypeName is null, then all the character's type's animation will be copied</param>
        /// <param name="sourceAnimationGroupName">the source animation group's name, if sourceAnimationGroupName is null, then all the character's type's animation will be copied</param>
        /// <param name="sourceAnimationName">the source animation's name</param>
        /// <param name="destCharacterID">the destination character ID</param>
        /// <param name="dsCharacterDest">the dest character's DataSet</param>
        /// <param name="destAnimationGroupName">the destination animation group's name</param>
        /// <returns>if the animation's successfully copied</returns>
        public static bool CopyAnimation(int sourceCharacterID, string animationTypeName, string sourceAnimationGroupName, string sourceAnimationName, int destCharacterID, DataSet dsCharacterDest, string destAnimationGroupName) {
            // Loads the source's data set and compares its frame hierarchy with the destination's.
            // A different structure or different matrices stop the copy with an error box.
            // Different frame names are allowed and are mapped afterwards through the tables the
            // check returns.
            DataSet dsCharacterSource = GetCharacterIndividualDataSet(sourceCharacterID);
            if (dsCharacterSource != null) {
                bool sameObjectHierarchyStructure;
                bool sameObjectHierarchyName;
                bool sameObjectHierarchyMatrix;
                Hashtable frameNameMappingTable;
                Hashtable oldFrameNameMappingTable;

                CheckIFTwoObjectHierarchyTheSame(dsCharacterSource, dsCharacterDest, out sameObjectHierarchyStructure, out sameObjectHierarchyName, out sameObjectHierarchyMatrix, out frameNameMappingTable, out oldFrameNameMappingTable);

                if (!sameObjectHierarchyStructure) {
                    MessageBox.Show("Animation copying failed, because the two objects' hierarchy structures are not the same.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!sameObjectHierarchyMatrix) {
                    MessageBox.Show("Animation copying failed, because the two objects' hierarchy matrices are not the same.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                bool hasCopiedAnimation = false;
                ArrayList destAniIDList = new ArrayList();
                // Which arguments are null picks the scope. All three names copy one action into
                // destAnimationGroupName, and nothing if that is null. Type and group copy every
                // action of that type and group into a group of the same name. Type alone copies
                // every action of that type, each into its source group name. A name without a
                // group falls to the type-only case, and a null type copies nothing and returns
                // false.
                if (animationTypeName != null && sourceAnimationGroupName != null && sourceAnimationName != null) {
                    int destAniID;
                    if (destAnimationGroupName != null && CopyAnimation(sourceCharacterID, dsCharacterSource, animationTypeName, sourceAnimationGroupName, sourceAnimationName, destCharacterID, dsCharacterDest, destAnimationGroupName, out destAniID)) {
                        hasCopiedAnimation = true;
                        if (destAniID != -1) {
                            destAniIDList.Add(destAniID);
                        }
                    }
                }
                else if (animationTypeName != null && sourceAnimationGroupName != null) {
                    foreach (DataRow destAniRow in dsCharacterSource.Tables["ActionTable"].Rows) {
                        if ((string)destAniRow["TypeName"] == animationTypeName && (string)destAniRow["GroupName"] == sourceAnimationGroupName) {
                            string destAniName = (string)destAniRow["Name"];
                            int destAniID;
                            if (CopyAnimation(sourceCharacterID, dsCharacterSource, animationTypeName, sourceAnimationGroupName, destAniName, destCharacterID, dsCharacterDest, sourceAnimationGroupName, out destAniID)) {
                                hasCopiedAnimation = true;
                                if (destAniID != -1) {
                                    destAniIDList.Add(destAniID);
                                }
                            }
                        }
                    }
                }
                else if (animationTypeName != null) {
                    foreach (DataRow destAniRow in dsCharacterSource.Tables["ActionTable"].Rows) {
                        if ((string)destAniRow["TypeName"] == animationTypeName) {
                            string groupName = (string)destAniRow["GroupName"];
                            string destAniName = (string)destAniRow["Name"];
                            int destAniID;
                            if (CopyAnimation(sourceCharacterID, dsCharacterSource, animationTypeName, groupName, destAniName, destCharacterID, dsCharacterDest, groupName, out destAniID)) {
                                hasCopiedAnimation = true;
                                if (destAniID != -1) {
                                    destAniIDList.Add(destAniID);
                                }
                            }
                        }
                    }
                }

                // Frame renaming runs only when the frame names differ. It runs once per copied
                // action ID, using the old and new mapping tables from the hierarchy check.
                if (!sameObjectHierarchyName && destAniIDList.Count > 0) {
                    foreach (int destAniID in destAniIDList) {
                        RenameFrameInActionDataSet(destCharacterID, destAniID, dsCharacterDest, oldFrameNameMappingTable, frameNameMappingTable, null, null);
                    }
                }

                // The destination data set is written only if at least one action was copied.
                if (hasCopiedAnimation) {
                    WriteCharacterIndividualDataSet(dsCharacterDest);
                }

                return hasCopiedAnimation;
            }

            return false;
        }

        /// <summary>
        /// Finds the first source action matching type, group and name and adds a copy of it to
        /// dsCharacterDest. It then copies the action's files and makes sure the destination group
        /// exists. Returns false with destAniID -1 when no source action matches.
        /// </summary>
        private static bool CopyAnimation(int sourceCharacterID, DataSet dsCharacterSource, string animationTypeName, string sourceAnimationGroupName, string sourceAnimationName, int destCharacterID, DataSet dsCharacterDest, string destAnimationGroupName, out int destAniID) {
            destAniID = -1;

            DataRow sourceAniRow = null;
            foreach (DataRow destAniRow in dsCharacterSource.Tables["ActionTable"].Rows) {
                if ((string)destAniRow["TypeName"] == animationTypeName && (string)destAniRow["GroupName"] == sourceAnimationGroupName && (string)destAniRow["Name"] == sourceAnimationName) {
                    sourceAniRow = destAniRow;
                    break;
                }
            }

            if (sourceAniRow != null) {
                // destAniID starts at maxNameLength's value and is raised past every destination
                // action ID. With start S and existing IDs S and S+4 it ends at S+5, while IDs
                // below S leave it at S.
                destAniID = maxNameLength;
                ArrayList aniNameList = new ArrayList();
                foreach (DataRow destAniRow in dsCharacterDest.Tables["ActionTable"].Rows) {
                    if (destAniID <= (int)destAniRow["ID"]) {
                        destAniID = (int)destAniRow["ID"] + 1;
                    }

                    // Names are collected only from the destination group of the same type, so the
                    // new name only has to differ from those.
                    if ((string)destAniRow["TypeName"] == animationTypeName && (string)destAniRow["GroupName"] == destAnimationGroupName) {
                        aniNameList.Add((string)destAniRow["Name"]);
                    }
                }

                // The copy is tied to the destination's first mesh row. If the mesh table is
                // empty, it keeps maxNameLength's value.
                int meshID = maxNameLength;
                foreach (DataRow meshRow in dsCharacterDest.Tables["CharacterMeshTable"].Rows) {
                    meshID = (int)meshRow["ID"];
                    break;
                }

                string destAniName = My3DUtil.GetUniqueName(aniNameList, sourceAnimationName);

                // Columns not set below keep the table's defaults. EngageID -1 leaves the copy
                // unattached, which is the only kind of action the character copy keeps.
                DataRow rowNewAni = dsCharacterDest.Tables["ActionTable"].NewRow();
                dsCharacterDest.Tables["ActionTable"].Rows.Add(rowNewAni);
                rowNewAni["ID"] = destAniID;
                rowNewAni["GUID"] = Guid.NewGuid().ToString();
                rowNewAni["IsIntrinsic"] = (bool)sourceAniRow["IsIntrinsic"];
                rowNewAni["Name"] = destAniName;
                rowNewAni["GroupName"] = destAnimationGroupName;
                rowNewAni["TypeName"] = (string)sourceAniRow["TypeName"];
                rowNewAni["CharacterName"] = (string)sourceAniRow["CharacterName"];
                rowNewAni["Scale"] = (float)sourceAniRow["Scale"];
                rowNewAni["MeshID"] = meshID;
                rowNewAni["EngageID"] = -1;
                rowNewAni["IsStartAndEndFramesPositionTheSame"] = (bool)sourceAniRow["IsStartAndEndFramesPositionTheSame"];
                rowNewAni["TotalAttachingFree"] = (bool)sourceAniRow["TotalAttachingFree"];
                rowNewAni["TotalAttaching"] = (bool)sourceAniRow["TotalAttaching"];
                rowNewAni["FirstStepAttachingFree"] = (bool)sourceAniRow["FirstStepAttachingFree"];
                rowNewAni["LastStepAttachingFree"] = (bool)sourceAniRow["LastStepAttachingFree"];
                rowNewAni["MaxTimeScaleReading"] = (int)sourceAniRow["MaxTimeScaleReading"];
                rowNewAni["SecondsPerTimeScale"] = (float)sourceAniRow["SecondsPerTimeScale"];
                rowNewAni["PlayBackType"] = (int)sourceAniRow["PlayBackType"];
                rowNewAni["KeysPerScale"] = (int)sourceAniRow["KeysPerScale"];
                rowNewAni["DynamicPosition"] = (bool)sourceAniRow["DynamicPosition"];

                // The files are copied under the new ID before the group row is checked.
                // CreateNewAnimationGroup adds nothing for Motion actions or for an existing
                // group.
                CopyAnimationFiles(sourceCharacterID, (int)sourceAniRow["ID"], destCharacterID, destAniID);

                CreateNewAnimationGroup(dsCharacterDest, (string)sourceAniRow["TypeName"], destAnimationGroupName);

                return true;
            }

            return false;
        }

        private static void CopyAnimationFiles(int sourceCharacterID, int sourceAnimationID, int destCharacterID, int destAnimationID) {
            // Copies Animation\<id>.ani from the source folder to the destination folder under the
            // new ID. Only after that copy succeeds is Sound\<id>.wav copied too. Missing folders
            // are created and existing files overwritten. Without a source .ani nothing is copied,
            // even an existing .wav.
            string folderCharacterSource = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + sourceCharacterID.ToString();
            string folderAnimationSource = folderCharacterSource + "\\Animation";
            string folderSoundSource = folderCharacterSource + "\\Sound";
            string fileNameAnimationSource = folderAnimationSource + "\\" + sourceAnimationID.ToString() + ".ani";
            string fileNameSoundSource = folderSoundSource + "\\" + sourceAnimationID.ToString() + ".wav";

            string folderCharacterDest = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + destCharacterID.ToString();
            string folderAnimationDest = folderCharacterDest + "\\Animation";
            string folderSoundDest = folderCharacterDest + "\\Sound";
            string fileNameAnimationDest = folderAnimationDest + "\\" + destAnimationID.ToString() + ".ani";
            string fileNameSoundDest = folderSoundDest + "\\" + destAnimationID.ToString() + ".wav";

            FileInfo aniFileSource = new FileInfo(fileNameAnimationSource);
            if (aniFileSource.Exists) {
                try {
                    DirectoryInfo folderAM = new DirectoryInfo(folderAnimationDest);
                    if (!folderAM.Exists) {
                        folderAM.Create();
                    }
                    aniFileSource.CopyTo(fileNameAnimationDest, true);
                    // A failure with the sound file is ignored, so the .ani copy stands without
                    // its .wav.
                    try {
                        FileInfo wavFileSource = new FileInfo(fileNameSoundSource);
                        if (wavFileSource.Exists) {
                            DirectoryInfo folderSD = new DirectoryInfo(folderSoundDest);
                            if (!folderSD.Exists) {
                                folderSD.Create();
                            }
                            wavFileSource.CopyTo(fileNameSoundDest, true);
                        }
                    }
                    catch {
                    }
                }
                catch (Exception ex) {
                    // Failures with the .ani file are silent unless DebugingStatic is set, in
                    // which case the exception text is shown.
                    if (AbstractGraphicWindow.DebugingStatic) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Create a new Animation Group
        /// </summary>
        /// <param name="dsCharacter">the character's DataSet</param>
        /// <param name="typeName">the animation type name</param>
        /// <param name="newGroupName">the new group name</param>
        public static void CreateNewAnimationGroup(DataSet dsCharacter, string typeName, string newGroupName) {
            // Motion actions get no group row: the method returns before looking at the table.
            if (typeName == BoneAction.Type.Motion.ToString()) {
                return;
            }

            // A null name is replaced by NewGroupFolderName made unique against the existing
            // groups of this type through My3DUtil.GetUniqueName.
            if (newGroupName == null) {
                newGroupName = NewGroupFolderName;

                ArrayList allNames = new ArrayList();
                foreach (DataRow rowType in dsCharacter.Tables["ActionGroupTable"].Rows) {
                    if ((string)rowType["TypeName"] == typeName) {
                        allNames.Add((string)rowType["Name"]);
                    }
                }
                newGroupName = My3DUtil.GetUniqueName(allNames, newGroupName); //determine the unique name
            }

            // A group is identified by type and name together. An existing pair adds nothing, so
            // repeated calls for the same group add at most one row.
            bool nameExisting = false;
            foreach (DataRow rowGroup in dsCharacter.Tables["ActionGroupTable"].Rows) {
                if ((string)rowGroup["TypeName"] == typeName && (string)rowGroup["Name"] == newGroupName) {
                    nameExisting = true;
                }
            }

            if (!nameExisting) {
                DataRow rowGroupNew = dsCharacter.Tables["ActionGroupTable"].NewRow();
                dsCharacter.Tables["ActionGroupTable"].Rows.Add(rowGroupNew);
                rowGroupNew["Name"] = newGroupName;
                rowGroupNew["TypeName"] = typeName;
                rowGroupNew["GUID"] = Guid.NewGuid().ToString();
                rowGroupNew["IsIntrinsic"] = false;
            }
        }
    }
}
