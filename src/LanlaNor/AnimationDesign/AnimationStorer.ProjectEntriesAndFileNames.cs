/*
 * Maintains the studio, project, group and character hierarchy in the character list data set, and
 * supplies file-name helpers and character import. Project, group and character rows are linked
 * only by matching StudioName, ProjectName, GroupName and Name strings. So each rename, relocate
 * or delete walks the relevant tables, rewrites those strings or removes rows, then saves through
 * WriteCharacterListDataSet, plus WriteEngageActionDataSet when engagement entries change.
 * Character deletion goes through DeleteCharacter, which strips engagement entries and the
 * character's individual folder; character creation runs AddCharacterEntry, then
 * CreateCharacterIndividualDataSet with the new ID, then PopulateCharacterIndividualDataSet.
 * Importing builds a StandardCharacter from a mesh file, stores it, saves a thumbnail and empties
 * the SoundTemp folder.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;


using SlimDX;
using SlimDX.Direct3D9;





using LanlaNor.AnimationDesign;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        /// <summary>
        /// Moves a project to another studio: the project row, and every group and character row
        /// keyed to the old studio and this project, get newStudioName. Group and character rows
        /// are matched by their own ProjectName and StudioName columns, not through the project
        /// row, so they move even if no project row matched.
        /// </summary>
        public static void RelocateProjectEntry(DataSet dsCharacterList, string oldStudioName, string newStudioName,
          string projectName)
        {
            // A null argument loads the list from storage; reassigning the parameter does not
            // reach the caller's variable, but the loaded set is still written back at the end.
            if( dsCharacterList == null )
                dsCharacterList = GetCharacterListDataSet();

            foreach (DataRow row in dsCharacterList.Tables["ProjectTable"].Rows)
            {
                // Only the first project row with this name and studio changes; the break stops
                // the scan there.
                if ((string)row["Name"] == projectName && (string)row["StudioName"] == oldStudioName)
                {
                    row["StudioName"] = newStudioName;
                    break;
                }
            }

            // No break in this loop or the next one, so every group and every character of the
            // project moves.
            foreach (DataRow row in dsCharacterList.Tables["GroupTable"].Rows)
            {
                if ((string)row["ProjectName"] == projectName && (string)row["StudioName"] == oldStudioName)
                    row["StudioName"] = newStudioName;
            }

            foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)row["ProjectName"] == projectName && (string)row["StudioName"] == oldStudioName)
                    row["StudioName"] = newStudioName;
            }
            
            // The list is saved even when nothing matched.
            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void DeleteProjectEntry(DataSet dsCharacterList, DataSet dsEngage,
          string studioName, string projectName)
        {
            // Removes a project, all of its groups and all of its characters, along with each
            // character's engagement entries and individual folder, then saves both data sets. A
            // null dsEngage is loaded by the first DeleteCharacter call through its ref parameter.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            foreach (DataRow rowProject in dsCharacterList.Tables["ProjectTable"].Rows)
            {
                if ((string)rowProject["Name"] == projectName && (string)rowProject["StudioName"] == studioName)
                {
                    // The break right after Delete means the loop never touches the Rows
                    // collection again after the change.
                    rowProject.Delete();
                    break;
                }
            }

            // Matching group rows are gathered first and deleted after the scan, so the Rows
            // collection is not altered while foreach enumerates it.
            ArrayList toBeDeletedGroupRows = new ArrayList();
            foreach (DataRow rowGroup in dsCharacterList.Tables["GroupTable"].Rows)
            {
                if ((string)rowGroup["ProjectName"] == projectName && (string)rowGroup["StudioName"] == studioName)
                {
                    toBeDeletedGroupRows.Add(rowGroup);
                }
            }
            foreach (DataRow rowGroupToBeDeleted in toBeDeletedGroupRows)
                rowGroupToBeDeleted.Delete();
            
            ArrayList toBeDeletedCharacterRows = new ArrayList();
            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)rowCharacter["ProjectName"] == projectName && (string)rowCharacter["StudioName"] == studioName)
                {
                    // deleteRow is false because this loop is still enumerating CharacterTable.
                    // DeleteCharacter only clears engagement data and the folder, and the row
                    // itself is removed after the scan.
                    DeleteCharacter(dsCharacterList, ref dsEngage, (int)rowCharacter["ID"], false);
                    toBeDeletedCharacterRows.Add(rowCharacter);
                }
            }

            foreach (DataRow rowCharacterToBeDeleted in toBeDeletedCharacterRows)
                rowCharacterToBeDeleted.Delete();

            // Both sets are written: the list lost rows and the engagement set lost the entries of
            // each removed character.
            WriteCharacterListDataSet(dsCharacterList);
            WriteEngageActionDataSet(dsEngage);
        }
        //--------------------
        public static void AddGroupEntry(DataSet dsCharacterList, string studioName, string projectName, string newGroupName)
        {
            // Appends a group row under the given studio and project with a fresh GUID string,
            // then saves the list. Calling it twice with the same names adds two rows.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            DataTable tableGroup = dsCharacterList.Tables["GroupTable"];

            DataRow rowGroup = tableGroup.NewRow();
            rowGroup["StudioName"] = studioName;
            rowGroup["ProjectName"] = projectName;
            rowGroup["Name"] = (object)newGroupName;
            rowGroup["GUID"] = System.Guid.NewGuid().ToString();
            tableGroup.Rows.Add(rowGroup);
            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void RenameGroupEntry(DataSet dsCharacterList, string studioName, string projectName, string oldGroupName, string newGroupName)
        {
            // Renames the first group matching name, project and studio, and rewrites GroupName on
            // every character of that group in that project and studio. Characters are updated
            // only inside the match branch, so if no group row matches, no character changes; the
            // list is saved either way.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            //update group name
            foreach (DataRow rowGroup in dsCharacterList.Tables["GroupTable"].Rows)
            {
                if ((string)rowGroup["Name"] == oldGroupName && (string)rowGroup["ProjectName"] == projectName &&
                  (string)rowGroup["StudioName"] == studioName
                    )
                {
                    rowGroup["Name"] = newGroupName;

                    //go through and update all characters' group name accordingly
                    foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if ((string)rowCharacter["GroupName"] == oldGroupName && (string)rowCharacter["ProjectName"] == projectName &&
                          (string)rowCharacter["StudioName"] == studioName)
                            rowCharacter["GroupName"] = newGroupName;
                    }
                    // Stops after the first matching group; the nested pass has already covered
                    // all of its characters.
                    break;
                }
            }
            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void RelocateGroupEntry(DataSet dsCharacterList, string oldStudioName, string oldProjectName,
          string newStudioName, string newProjectName, string groupName)
        {
            // Moves a group to a new studio and project. Unlike RenameGroupEntry, the character
            // pass sits outside the group loop, so characters with this group, old project and old
            // studio move even when no group row matched.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            //update group location
            foreach (DataRow rowGroup in dsCharacterList.Tables["GroupTable"].Rows)
            {
                if ((string)rowGroup["Name"] == groupName && (string)rowGroup["ProjectName"] == oldProjectName &&
                  (string)rowGroup["StudioName"] == oldStudioName
                    )
                {
                    rowGroup["StudioName"] = newStudioName;
                    rowGroup["ProjectName"] = newProjectName;

                    // Only the first matching group row is moved.
                    break;
                }
            }

            //go through and update all characters' studio and project name accordingly
            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                // Characters are matched on all three old keys, so a same-named group in another
                // project or studio is left alone.
                if ((string)rowCharacter["GroupName"] == groupName && (string)rowCharacter["ProjectName"] == oldProjectName &&
                  (string)rowCharacter["StudioName"] == oldStudioName)
                {
                    rowCharacter["StudioName"] = newStudioName;
                    rowCharacter["ProjectName"] = newProjectName;
                }
            }

            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void DeleteGroupEntry(DataSet dsCharacterList, DataSet dsEngage, string studioName, string projectName,
            string groupName)
        {
            // Deletes one group row and every character filed under it. It uses the same
            // collect-then-delete pattern as DeleteProjectEntry, so CharacterTable is not changed
            // during enumeration.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            foreach (DataRow rowGroup in dsCharacterList.Tables["GroupTable"].Rows)
            {
                if ((string)rowGroup["Name"] == groupName && (string)rowGroup["ProjectName"] == projectName &&
                  (string)rowGroup["StudioName"] == studioName)
                {
                    rowGroup.Delete();
                    break;
                }
            }

            ArrayList toBeDeletedCharacterRows = new ArrayList();
            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)rowCharacter["GroupName"] == groupName && (string)rowCharacter["ProjectName"] == projectName &&
                  (string)rowCharacter["StudioName"] == studioName)
                {
                    // Engagement entries and the individual folder go first; the row is removed
                    // after the loop because deleteRow is false.
                    DeleteCharacter(dsCharacterList, ref dsEngage, (int)rowCharacter["ID"], false);
                    toBeDeletedCharacterRows.Add(rowCharacter);
                }
            }
            //delete all characters associated with the group
            foreach (DataRow rowCharacterToBeDeleted in toBeDeletedCharacterRows)
                rowCharacterToBeDeleted.Delete();

            WriteCharacterListDataSet(dsCharacterList);

            // Writes the engagement set that DeleteCharacter edited through its ref parameter.
            WriteEngageActionDataSet(dsEngage);
        }
        //--------------------
        private static void AddCharacterEntry(DataSet dsCharacterList, string studioName, string projectName, string groupName, string characterName, string typeName,
          string characterGuidIn, out int characterID, out string characterGuid)
        {
            // Creates a character row with default flags and NumBones 0, returning its ID and
            // GUID. The list is not written here; the caller saves it. Starting characterID at -1
            // lets the scan below pick up any non-negative ID.
            characterID = -1;
            characterGuid = null;

            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            DataTable tableCharacter = dsCharacterList.Tables["CharacterTable"];

            DataRow rowCharacter;
            //get the next availabe ID
            if (tableCharacter.Rows.Count > 0)
            {
                foreach (DataRow rowCurrent in tableCharacter.Rows)
                {
                    // The new ID is one above the current maximum: with IDs 3, 7 and 5 the scan
                    // leaves 7 and the increment gives 8. An empty table starts numbering at
                    // maxNameLength instead.
                    if ((int)rowCurrent["ID"] > characterID)
                        characterID = (int)rowCurrent["ID"];
                }
                characterID += 1;
            }
            else
                characterID = maxNameLength;

            rowCharacter = tableCharacter.NewRow();

            // The row is added to the table before its fields are filled. NewRow already gives it
            // the table's columns, so the assignments below write into the stored row.
            tableCharacter.Rows.Add(rowCharacter);

            rowCharacter["ID"] = characterID;
            rowCharacter["Name"] = characterName;

            // A non-empty characterGuidIn is stored as given, while null or empty produces a fresh
            // GUID. Either way the stored value is returned through characterGuid.
            if (characterGuidIn != null && characterGuidIn != String.Empty)
                characterGuid = characterGuidIn;
            else
                characterGuid = System.Guid.NewGuid().ToString();

            rowCharacter["GUID"] = characterGuid;

            rowCharacter["StudioName"] = studioName;
            rowCharacter["ProjectName"] = projectName;
            rowCharacter["GroupName"] = groupName;
            rowCharacter["CharacterType"] = typeName;

            // No Character object is available in this overload, so the bone count and every type
            // flag start at 0 or false.
            rowCharacter["NumBones"] = 0;

            rowCharacter["IsCopyrighted"] = false;
            rowCharacter["IsIntrinsic"] = false;

            rowCharacter["IsMeshObject"] = false;
            rowCharacter["IsEffectObject"] = false;
            rowCharacter["IsPictureObject"] = false;
            rowCharacter["IsTextureContainerObject"] = false;
            rowCharacter["IsSoundContainerObject"] = false;
            rowCharacter["CanExportToXFile"] = false;
            rowCharacter["IsPlayVisible"] = false;
            rowCharacter["CanHaveMultipleSkin"] = false;
            rowCharacter["IsInModifying"] = false;
        }
        /// <summary>
        /// Fills the row from a live Character. characterID is both input and output: the max scan
        /// starts from the caller's value, so with a non-empty table the result is one more than
        /// the larger of that value and every existing ID. For example, passing -1 with IDs up to
        /// 12 yields 13.
        /// </summary>
        private static void AddCharacterEntry(DataSet dsCharacterList, Character character, ref int characterID, string studioName, string projectName, string groupName,
            string characterName, bool writeToFile)
        {
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            DataTable tableCharacter = dsCharacterList.Tables["CharacterTable"];

            DataRow rowCharacter;
            //get the next availabe ID
            if (tableCharacter.Rows.Count > 0)
            {
                foreach (DataRow rowCurrent in tableCharacter.Rows)
                {
                    if ((int)rowCurrent["ID"] > characterID)
                        characterID = (int)rowCurrent["ID"];
                }
                characterID += 1;
            }
            else
                characterID = maxNameLength;

            rowCharacter = tableCharacter.NewRow();

            tableCharacter.Rows.Add(rowCharacter);

            rowCharacter["ID"] = characterID;
            rowCharacter["Name"] = characterName;
            // Unlike the other overload, this one always generates a new GUID.
            rowCharacter["GUID"] = System.Guid.NewGuid().ToString();

            rowCharacter["StudioName"] = studioName;
            rowCharacter["ProjectName"] = projectName;
            rowCharacter["GroupName"] = groupName;
            rowCharacter["CharacterType"] = character.TypeName;

            // NumBones is the frame count, or 1 when the character has no frame array.
            if (character.allFrames != null)
                rowCharacter["NumBones"] = character.allFrames.Length;
            else
                rowCharacter["NumBones"] = 1;

            // A BladeCharacter overrides that with its blade count plus one, so 3 blades stores 4,
            // whatever allFrames holds.
            if (character is BladeCharacter)
                rowCharacter["NumBones"] = ((BladeCharacter)character).noBlades + 1;

            // The flags are copied from the character's own fields and properties.
            rowCharacter["IsCopyrighted"] = character.isCopyrighted;
            rowCharacter["IsIntrinsic"] = (character.isCharacterIntrinsic);

            rowCharacter["IsMeshObject"] = character.IsMeshObjectType;
            rowCharacter["IsEffectObject"] = character.IsEffectObjectType;
            rowCharacter["IsPictureObject"] = character.IsPictureObjectType;
            rowCharacter["IsTextureContainerObject"] = character.IsTextureContainerObjectType;
            rowCharacter["IsSoundContainerObject"] = character.IsSoundContainerObjectType;
            rowCharacter["CanExportToXFile"] = character.CanExportToXFile;
            rowCharacter["IsPlayVisible"] = character.IsPlayVisible;
            rowCharacter["CanHaveMultipleSkin"] = character.CanHaveMultipleSkin;
            rowCharacter["IsInModifying"] = character.isInModifying;
        }
        //--------------------
        public static void RenameCharacterEntry(DataSet dsCharacterList, string studioName, string projectName, string groupName, string oldGenericName, string newGenericName)
        {
            // Renames the first character matching all four keys. Other rows are untouched, and
            // the list is saved even if nothing matched.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)rowCharacter["Name"] == oldGenericName && (string)rowCharacter["GroupName"] == groupName &&
                  (string)rowCharacter["ProjectName"] == projectName && (string)rowCharacter["StudioName"] == studioName)
                {
                    rowCharacter["Name"] = newGenericName;
                    break;
                }
            }
            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void RelocateCharacterEntry(DataSet dsCharacterList, string oldStudioName, string oldProjectName, string oldGroupName,
           string newStudioName, string newProjectName, string newGroupName, string genericName)
        {
            // Moves one character, found by name plus its old group, project and studio, onto the
            // three new keys. Its ID is unchanged, so its individual folder and data set, which
            // are keyed by ID, stay attached.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            //find the character and update its studio, project and group name
            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)rowCharacter["Name"] == genericName && (string)rowCharacter["GroupName"] == oldGroupName && 
                    (string)rowCharacter["ProjectName"] == oldProjectName && (string)rowCharacter["StudioName"] == oldStudioName)
                {
                    rowCharacter["StudioName"] = newStudioName;
                    rowCharacter["ProjectName"] = newProjectName;
                    rowCharacter["GroupName"] = newGroupName;

                    // Only the first match moves.
                    break;
                }
            }

            WriteCharacterListDataSet(dsCharacterList);
        }
        //--------------------
        public static void DeleteCharacterEntry(DataSet dsCharacterList, DataSet dsEngage, string studioName, string projectName,
            string groupName, string genericName)
        {
            // Looks up the character's ID from its four name keys. DeleteCharacter then removes
            // the row itself (deleteRow true), its engagement entries and its folder.
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            int characterID = -1;

            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)rowCharacter["StudioName"] == studioName && 
                    (string)rowCharacter["ProjectName"] == projectName && 
                    (string)rowCharacter["GroupName"] == groupName && 
                    (string)rowCharacter["Name"] == genericName)
                {
                    // The break ends enumeration before DeleteCharacter deletes from
                    // CharacterTable, so the table is not changed mid-loop.
                    characterID = (int)rowCharacter["ID"];
                    break;
                }
            }
            
            // With no match, characterID stays -1 and nothing is deleted or written.
            if (characterID != -1)
            {
                DeleteCharacter(dsCharacterList, ref dsEngage, characterID, true);

                WriteCharacterListDataSet(dsCharacterList);
                WriteEngageActionDataSet(dsEngage);
            }
        }
        //--------------------
        private static void DeleteCharacter(DataSet dsCharacterList, ref DataSet dsEngage, int characterID, bool deleteRow)
        {
            // The engagement data set is loaded into the caller's variable when null, so the data
            // set the caller writes holds these changes.
            if (dsEngage == null)
                dsEngage = GetEngageActionDataSet();

            // Callers that are still enumerating CharacterTable pass false and delete the row
            // afterward; DeleteCharacterEntry passes true.
            if (deleteRow)
            {
                foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if ((int)rowCharacter["ID"] == characterID)
                    {
                        rowCharacter.Delete();
                        break;
                    }
                }
            }
            //now search the engage data set for all engage entry using this character, and delete it
            ArrayList engageIDs = new ArrayList();
            // SetTable can hold several rows with the same EngageID for this character. The inner
            // scan keeps each EngageID once, so each engagement entry is deleted a single time.
            foreach (DataRow rowSet in dsEngage.Tables["SetTable"].Rows)
            {
                if ((int)rowSet["CharacterID"] == characterID)
                {
                    int engageID = (int)rowSet["EngageID"];
                    bool alreadyExist = false;
                    foreach (int engageID2 in engageIDs)
                    {
                        if (engageID2 == engageID)
                        {
                            alreadyExist = true;
                            break;
                        }
                    }

                    if (!alreadyExist)
                        engageIDs.Add(engageID);
                }
            }
            // Entries are removed only after the SetTable scan has finished.
            foreach (int engageID in engageIDs)
                DeleteEntryInEngageDataSet(dsEngage, engageID, -1, characterID);

            // The character's individual folder, keyed by ID, is removed last, after the data-set
            // edits.
            DeleteCharacterIndividualFolder(characterID);
        }
        //--------------------
        public static void FindCharacterGroupingInfo(DataSet dsCharacterList, int characterID, out string studioName, 
            out string projectName, out string groupName, out string characterGenericName)
        {
            //initialize
            studioName = null;
            // All four outputs stay null when no row has this ID.
            projectName = null;
            groupName = null;
            characterGenericName = null;

            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                // The loop has no break, so if more than one row carried this ID, the last row's
                // names would be returned.
                if ((int)rowCharacter["ID"] == characterID)
                {
                    studioName = (string)rowCharacter["StudioName"];
                    projectName = (string)rowCharacter["ProjectName"];
                    groupName = (string)rowCharacter["GroupName"];
                    characterGenericName = (string)rowCharacter["Name"];
                }
            }

        }
        //-------------------
        public static string GetFileNameFromFullName(string fullFileName)
        {
            // Both separator kinds are accepted by taking the later of the last backslash and the
            // last forward slash. For "C:\a\b.txt", lastIndex is 4 and Substring(5, 5) gives
            // "b.txt". With no separator, lastIndex is -1 and the whole string comes back.
            int lastIndexSlash = fullFileName.LastIndexOf('\\');
            int lastIndexForward = fullFileName.LastIndexOf('/');
            int lastIndex = Math.Max(lastIndexSlash, lastIndexForward);
            return fullFileName.Substring(lastIndex + 1, fullFileName.Length - lastIndex - 1);
        }
        //-------------------
        public static string GetFilePathFromFileFullName(string fileFullName)
        {
            // Defaults to keeping a trailing separator.
            return GetFilePathFromFileFullName(fileFullName, true);
        }
        //-------------------
        public static string GetFilePathFromFileFullName(string fileFullName, bool withEndSlash)
        {
            // For "dir/f.x", lastIndex is 3, so the result is "dir" plus the system separator, or
            // "dir" alone.
            int lastIndexSlash = fileFullName.LastIndexOf('\\');
            int lastIndexForward = fileFullName.LastIndexOf('/');
            int lastIndex = Math.Max(lastIndexSlash, lastIndexForward);
            // With no separator, lastIndex is -1 and Substring throws. The appended end slash is
            // the system's separator, even when the input used the other one.
            return fileFullName.Substring(0, lastIndex) + (withEndSlash ? Path.DirectorySeparatorChar.ToString() : string.Empty);
        }
        //-------------------
        public static void GetFilePathAndFileNameFromFullPath(string fullPath, out string filePath, out string fileName)
        {
            GetFilePathAndFileNameFromFullPath(fullPath, true, out filePath, out fileName);
        }
        //-------------------
        public static void GetFilePathAndFileNameFromFullPath(string fullPath, bool withEndSlash, out string filePath,
          out string fileName)
        {
            // Scans from the end for the last '\\' or '/'. For "dir/f.x" the slash is at 3, so
            // fileNameIndex is 4, fileName is "f.x", and filePath is "dir/" with the end slash or
            // "dir" without it. The kept slash is the input's own, unlike in
            // GetFilePathFromFileFullName.
            int fileNameIndex = -1;
            for (int i = fullPath.Length - 1; i > -1; i--)
            {
                if (fullPath[i] == '\\' || fullPath[i] == '/')
                {
                    fileNameIndex = i + 1;
                    break;
                }
            }
            // fileNameIndex is at least 1 once a separator is found, so the else branch runs only
            // when there is none; then the whole input is the file name and the path is empty. A
            // leading separator, as in "/f", gives "/" or an empty path.
            if (fileNameIndex > 0)
            {
                fileName = fullPath.Remove(0, fileNameIndex);
                filePath = fullPath.Remove(fileNameIndex - (withEndSlash ? 0: 1), fullPath.Length - (fileNameIndex - (withEndSlash ? 0 : 1)));
            }
            else
            {
                fileName = fullPath;
                filePath = String.Empty;
            }
        }
        //-------------------
        public static string GetFileNameNoExtensionFromFullName(string pathAndName)
        {
            // Strips the directory first, then splits the bare name through My3DUtil and returns
            // only the body; the extension is discarded.
            string fileName = GetFileNameFromFullName(pathAndName);
            string extension;
            string bodyName;

            GetFileBodyAndFileExtensionFromFileName(fileName, out bodyName, out extension);
            return bodyName;
        }
        //-------------------
        public static void GetFileBodyAndFileExtensionFromFullName(string pathAndName, out string fileBody, out string extension)
        {
            // Same split as GetFileNameNoExtensionFromFullName, but both parts are returned.
            GetFileBodyAndFileExtensionFromFileName(GetFileNameFromFullName(pathAndName), out fileBody, out extension);
        }
        //-------------------
        public static void GetFileBodyAndFileExtensionFromFileName(string fileName, out string fileNameNoExtension, out string fileExtension)
        {
            // The outputs are set to null first because My3DUtil takes them by ref, and C#
            // requires ref arguments to be definitely assigned.
            fileNameNoExtension = null;
            fileExtension = null;
            My3DUtil.GetFileBodyAndFileExtensionFromFileName(fileName, ref fileNameNoExtension, ref fileExtension); 
        }
        //-------------------
        public static bool FileNameExtensionIs(string fileName, string extension)
        {
            string bodyName;
            string extensionIn;
            GetFileBodyAndFileExtensionFromFileName(fileName, out bodyName, out extensionIn);
            // Case is ignored, so an extension of "X" matches "x". String.Compare also treats two
            // null strings as equal.
            if (String.Compare(extensionIn, extension, true) == 0)
                return true;

            return false;
        }
        //-------------------
        public static string CorrectFileName(string fileName, string extension)
        {
            // Returns null for a null name, or for one whose body is null or empty. It returns the
            // name unchanged if its extension already matches, ignoring case. Otherwise it appends
            // extension exactly as given, with nothing inserted between them.
            if (fileName != null)
            {
                string fullName;
                string extensionIn;
                GetFileBodyAndFileExtensionFromFullName(fileName, out fullName, out extensionIn);
                if (fullName == null || fullName == String.Empty)
                    return null;

                if (FileNameExtensionIs(fileName, extension))
                    return fileName;
                else
                    return fileName + extension;
            }
            else
                return null;
        }
        //-------------------
        public static string GetUniqueFileName(string fileName, ArrayList existingFileNames, string exceptionFileName = null)
        {
           // Forwards to My3DUtil with the same arguments; exceptionFileName defaults to null.
           return My3DUtil.GetUniqueFileName(fileName, existingFileNames, exceptionFileName);
        }
        //-------------------
        public static bool NameContainsInvalidCharacterWhiteSpaceAllowed(string name, bool showMessage)
        {
            // A null name counts as valid and returns false. The first forbidden character ends
            // the scan and returns true, after an optional message box.
            if (name != null)
            {
                for (int i = 0; i < name.Length; i++)
                {
                    if (name[i] == '\\' || name[i] == '/' || name[i] == ':' || name[i] == '*' || name[i] == '?' ||
                      name[i] == '\"' || name[i] == '<' || name[i] == '>' || name[i] == ',' || name[i] == '|')
                    {
                        if (showMessage)
                            MessageBox.Show("Input name can not contain any of the following characters:\r\\/:*?\"<>|", String.Empty, MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
                        return true;
                    }
                }
            }
            return false;
        }
        //--------------------
        public static bool NameContainsInvalidCharacterWhiteSpaceNotAllowed(string name, bool showMessage)
        {
            // Runs the identical check, over the same character set, as the whitespace-allowed
            // variant.
            return NameContainsInvalidCharacterWhiteSpaceAllowed(name, showMessage);
        }
        //-------------------
        public static void AddCharacterToDataSet(DataSet dsCharacterList, Character character, ref int characterID, 
            string studioName, string projectName, 
            string groupName, string genericName, string meshDescription, out int meshID)
        {
            // In this overload, symmetry info is set up for every character type before anything
            // is stored.
            Character.SetFrameSymmetricDirAxisStatus(character, Matrix.Identity, true);
            Character.SetupFrameSymmetryInfo(character);

            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            // The entry must come first because it assigns characterID, which
            // CreateCharacterIndividualDataSet needs. The max scan starts from whatever value the
            // caller passed in.
            AddCharacterEntry(dsCharacterList, character, ref characterID, studioName, projectName, groupName, genericName, false);

            // An empty description becomes "No description"; a null one is passed on unchanged.
            if (meshDescription == String.Empty)
                meshDescription = "No description";
            //now create the individual data set for the character
            DataSet dsIndividual = CreateCharacterIndividualDataSet(characterID);
            //------------------------
            //now we have to populate it with character individual data
            PopulateCharacterIndividualDataSet(dsIndividual, character, meshDescription, true, true, out meshID);

            // The list is saved after the individual data set has been created and populated.
            WriteCharacterListDataSet(dsCharacterList);
        }
        //------------------------------------------
        public static void AddCharacterToDataSet(DataSet dsCharacterList, Character character, string studioName, string projectName,
           string groupName, string genericName, string skinName, out int characterID, out int meshID)
        {
            // Here symmetry setup runs only for StandardCharacter instances.
            if (character is StandardCharacter)
            {
                Character.SetFrameSymmetricDirAxisStatus(character, Matrix.Identity, true);
                Character.SetupFrameSymmetryInfo(character);
            }
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();
            
            // Resetting to -1 means the new ID is one above the table's current maximum, whatever
            // the caller had.
            characterID = -1;
            AddCharacterEntry(dsCharacterList, character, ref characterID, studioName, projectName, groupName, genericName, false);

            string skInName = skinName;
            //now create the individual data set for the character
            DataSet dsIndividual = CreateCharacterIndividualDataSet(characterID);
            //------------------------
            //now we have to populate it with character individual data
            PopulateCharacterIndividualDataSet(dsIndividual, character, skInName, false, true, out meshID);

            WriteCharacterListDataSet(dsCharacterList);
        }
        //-------------------
        public static bool ImportCharacterStatic(DataSet dsCharacterList, AbstractGraphicWindow graphicWindowIn,
            string selectedFileName, out StandardCharacter testCharacter, Bitmap bitmap, string studioName,
            string projectName, string groupName, string characterName, string meshDescription)
        {
            // Returns true only when the character was built, stored and its thumbnail saved. The
            // thumbnail saved is the bitmap argument; the bitmap produced during import is only
            // disposed.
            bool success = false;
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();

            Bitmap importedBitmap;
            string importedName;
            if (CreateCharacterFromFile(selectedFileName, graphicWindowIn, false, out testCharacter, out importedName, out importedBitmap))
            {
                try
                {
                    //now write data into data set
                    int characterID = -1;
                    int meshID = -1;
                    // characterID and meshID start at -1 and are filled by the call. They are
                    // copied onto the character before the thumbnail is saved under them.
                    AddCharacterToDataSet(dsCharacterList, testCharacter, ref characterID, studioName, projectName, groupName, characterName, meshDescription, out meshID);
                    testCharacter.characterID = characterID;
                    testCharacter.meshID = meshID;

                    SaveCharacterThumbneilImage(bitmap, characterID, meshID);
                    // Reached only if storing and thumbnail saving threw nothing; any exception is
                    // caught and ignored, which leaves success false.
                    success = true;
                }
                catch (Exception err)
                {
                }
                // The character is disposed on every path, whether or not storing succeeded.
                testCharacter.Dispose();
                if (importedBitmap != null)
                    importedBitmap.Dispose();
                try
                {
                    // Every file in the SoundTemp folder under the application data path is
                    // deleted after an import attempt. Failures here are ignored and do not affect
                    // the result.
                    DirectoryInfo di = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\SoundTemp");
                    foreach (FileInfo fii in di.GetFiles())
                    {
                        fii.Delete();
                    }
                }
                catch (Exception err)
                {
                }
            }
            else
                testCharacter.Dispose();
            return success;
        }
        //--------------------
        public static bool CreateCharacterFromFile(string selectedFileName, AbstractGraphicWindow graphicWindowIn, bool isImportingModel, 
            out StandardCharacter testCharacter, out string characterName, out Bitmap bitmap)
        {
            // The character is created with -1 IDs and empty strings, then pointed at the file
            // through bodyMeshFileName and bodyMeshPath before InitializeCharacter runs.
            testCharacter = new StandardCharacter(-1, -1, String.Empty, false, String.Empty, String.Empty,
              String.Empty, String.Empty, false, String.Empty, String.Empty, graphicWindowIn, false,
                false);
            bitmap = null;

            //find out the file name
            string dirPath = Path.GetDirectoryName(selectedFileName) + Path.DirectorySeparatorChar;
            string fileName = Path.GetFileName(selectedFileName);

            // The path keeps a trailing separator: "C:\m\walk.x" gives "C:\m\" here and "walk.x"
            // as the file name.
            testCharacter.bodyMeshFileName = fileName;
            testCharacter.bodyMeshPath = dirPath;
            testCharacter.isImportingModel = isImportingModel;

            //we need to seperate the unique characteristics of the base version
            string fileExtension;
            // characterName receives the file name without its extension, as split by My3DUtil.
            GetFileBodyAndFileExtensionFromFileName(fileName, out characterName, out fileExtension);
            //now import this object

            if (!testCharacter.InitializeCharacter(graphicWindowIn.device, true))
            {
                // On failure, bitmap stays null and testCharacter is still returned, so the caller
                // must dispose it.
                return false;
            }
            // The thumbnail is generated from the original full file path, only after
            // initialization succeeded.
            bitmap = GeneratCharacterThumbneilImage(selectedFileName, graphicWindowIn);
            return true;
        }
        //--------------------
        //this is for character data setup
        public static Bitmap GeneratCharacterThumbneilImage(string fullFileName, AbstractGraphicWindow graphicWindowIn)
        {
            // Passes no mesh and no textures. The empty ExtendedMaterial array becomes an empty
            // Material array in the next overload, where reading its Length needs a non-null
            // array.
            return GenerateCharacterThumbneilImageStatic(graphicWindowIn, fullFileName, null, new ExtendedMaterial[]{}, null);
        }
        //--------------------
        //this is for character data setup
        public static Bitmap GenerateCharacterThumbneilImageStatic(AbstractGraphicWindow graphicWindow, string fullFileName,
          SlimDX.Direct3D9.Mesh meshIn, SlimDX.Direct3D9.ExtendedMaterial[] extendedMaterials, SlimDX.Direct3D9.Texture[] textures)
        {
            // Only the MaterialD3D part of each extended material is copied, in the same order.
            Material[] materials = new Material[extendedMaterials.Length];

            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = extendedMaterials[i].MaterialD3D;
            }

            return GenerateCharacterThumbneilImageStatic(graphicWindow, fullFileName, meshIn, materials, textures);
        }
        //--------------------
        //this is for character data setup
        public static Bitmap GenerateCharacterThumbneilImageStatic(AbstractGraphicWindow graphicWindow, string fullFileName, 
            SlimDX.Direct3D9.Mesh meshIn, SlimDX.Direct3D9.Material[] materials, SlimDX.Direct3D9.Texture[] textures)
        {
            // Defaults are a zero eye direction and zero light directions, eye distance modifier
            // 1.0, a 128 render surface, no wireframe and no specular.
            return GenerateCharacterThumbneilImageStatic(graphicWindow, fullFileName, meshIn, materials, textures, Vector3.Zero,
              1.0f, Vector3.Zero, Vector3.Zero, 128, false, false);
        }
        //--------------------
        //this is for character data setup
        public static Bitmap GenerateCharacterThumbneilImageStatic(AbstractGraphicWindow graphicWindow, string fullFileName,
            SlimDX.Direct3D9.Mesh meshIn, SlimDX.Direct3D9.Material[] materials, SlimDX.Direct3D9.Texture[] textures, int size)
        {
            // Same defaults as the overload above, except the caller chooses the surface size.
            return GenerateCharacterThumbneilImageStatic(graphicWindow, fullFileName, meshIn, materials, textures, Vector3.Zero,
              1.0f, Vector3.Zero, Vector3.Zero, size, false, false);
        }
        //--------------------
        //this is for character data setup        
        public static Bitmap GenerateCharacterThumbneilImageStatic(AbstractGraphicWindow graphicWindow, string fullFileName, 
            SlimDX.Direct3D9.Mesh meshIn, SlimDX.Direct3D9.Material[] materials, SlimDX.Direct3D9.Texture[] textures,
            Vector3 vLookAtPtToEyeDir, float eyeDistanceModifier, Vector3 firstLightDir, 
            Vector3 secondLightDir, int RenderSurfaceSize, bool wiredFrame, bool specularEnabled)
        {
            // Forwards to the full overload, adding null, Vector3.Zero and 0.5f as its last three
            // arguments.
            return GenerateCharacterThumbneilImageStatic(graphicWindow, fullFileName, meshIn, materials, textures, vLookAtPtToEyeDir, 
                eyeDistanceModifier, firstLightDir, secondLightDir, RenderSurfaceSize, wiredFrame, specularEnabled, null, Vector3.Zero, 0.5f);
        }
    }
}
