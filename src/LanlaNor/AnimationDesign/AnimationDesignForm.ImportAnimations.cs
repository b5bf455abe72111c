/*
 * Merges an exported animation package (a DataSet of tables) into the editor's local stores and
 * holds the form's viewport-layout pass-throughs. ImportAnimations walks the imported action rows
 * and sends each one to one of two branches. Ordinary actions go into the owning character's
 * individual data set through ImportAnimation. Engaged actions bring in their whole engage: its
 * header, sound, time marks, effects and one action per participant. ImportAnimaionPlaySets does
 * the same for play sets, finding or creating studio, project and group, and fills each set
 * through ImporPlaySetDataSet. Override prompts share "all" flags within a call, and each import
 * DataSet can go through each import method only once, because both add a "NewID" column to it.
 */
namespace LanlaNor.AnimationDesign
{
    using DevExpress.XtraEditors;
    using LanlaNor.AnimationPlay;
    using SlimDX;
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    public partial class AnimationDesignForm : BaseAppForm
    {
        /// <summary>
        /// Walks every imported action row and keeps the current character's individual data set
        /// open while rows share its CharacterGuid. It writes that set when the character changes,
        /// and again at the end. Rows sorted by character therefore load and write each set once.
        /// Non-engaged rows are imported one by one. An engaged row brings in its whole engage the
        /// first time its EngageID is seen. numAnimationsImported grows by one per ordinary action
        /// and by one per engage. The three name lists receive the studio, project and group of the
        /// last character processed.
        /// </summary>
        private void ImportAnimations(string importingVersion, DataSet dsImport, ref int numAnimationsImported, ArrayList studioNames, ArrayList projectNames, ArrayList groupNames)
        {
            // Loaded once and written at the end of the method. When it is null, the time-mark and
            // effect copy for engages is skipped.
            DataSet engageActionSoundDataSet =
                AnimationStorer.GetEngageActionSoundDataSet();
            // These two flags carry the "apply to all" answers from the override dialog, and the
            // action prompts and the engage prompts share them. Once either flag is set, no more
            // dialogs appear in this call. Skip-all makes every later conflict be skipped
            // silently.
            bool overrideAllMeshesSet = false;
            bool notOverrideAllMeshesSet = false;
            // Cache of the character whose rows are being processed. It is filled from
            // dsCharacterList when CharacterGuid changes and reused by the engage branch for its
            // own character.
            int characterID = -1;
            string characterGUID = null;
            string characterPath = null;
            DataSet dataSet = null;
            // Holds the EngageIDs already handled. Every participant's action row in an engage
            // carries the same EngageID, and this list keeps the engage from being imported once
            // per participant.
            ArrayList engageListFinished = new ArrayList();
            // NewID holds the ID each imported row will take in the local store. Columns.Add
            // throws DuplicateNameException if the column already exists, so the same dsImport
            // cannot be imported twice.
            dsImport.Tables["ActionTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            dsImport.Tables["EngageIDTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            foreach (DataRow row in dsImport.Tables["ActionTable"].Rows)
            {
                // characterGUID starts as null, so the first row always runs the lookup.
                if (characterGUID != ((string) row["CharacterGuid"]))
                {
                    // Flushes the previous character's changes before the cache is replaced.
                    if (dataSet != null)
                    {
                        AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
                    }
                    // The cache is reset first, so a GUID with no local character leaves dataSet
                    // null, and its rows are skipped by the check below. characterGUID stays null,
                    // so the next row with that same unknown GUID searches the list again.
                    characterID = -1;
                    characterGUID = null;
                    characterPath = null;
                    dataSet = null;
                    // The loop has no break, so if several local characters share a GUID, the data
                    // set loaded last is the one kept.
                    foreach (DataRow characterRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (((string) characterRow["GUID"]) == ((string) row["CharacterGuid"]))
                        {
                            characterID = (int) characterRow["ID"];
                            characterGUID = (string) characterRow["GUID"];
                            // Used only in the override prompt text, for example
                            // "Studio<>Project<>Group<>Hero".
                            characterPath = ((((string) characterRow["StudioName"]) + "<>" + ((string) characterRow["ProjectName"])) + "<>" + ((string) characterRow["GroupName"])) + "<>" + ((string) characterRow["Name"]);
                            dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                        }
                    }
                }
                if (dataSet != null)
                {
                    // TypeName is compared against the enum member's name text. Engaged rows fall
                    // through to the engage branch below, and every other type is handled here.
                    if (((string) row["TypeName"]) != BoneAction.Type.Engaged.ToString())
                    {
                        DataRow existingActionRow = null;
                        // An existing local action is recognised by GUID alone, whatever its type
                        // or group.
                        foreach (DataRow localActionRow in dataSet.Tables["ActionTable"].Rows)
                        {
                            if (((string) localActionRow["GUID"]) == ((string) row["GUID"]))
                            {
                                existingActionRow = localActionRow;
                                break;
                            }
                        }
                        if (existingActionRow != null)
                        {
                            // Skip-all was chosen earlier, so this conflict is dropped with no
                            // prompt and no count.
                            if (notOverrideAllMeshesSet)
                            {
                                continue;
                            }
                            if (!overrideAllMeshesSet)
                            {
                                string inSeason = "Animation Override Option";
                                string messageBoxText = (("" + characterPath + "'s animation :\r\n\r\n    ") + ((string) existingActionRow["TypeName"])) + "\r\n      " + ((string) existingActionRow["GroupName"]) + "\r\n        " + ((string) existingActionRow["Name"]) + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                                // The dialog reports three answers: skip this one, skip all, or
                                // override all. Override-all leaves later conflicts to go straight
                                // to the override code below.
                                ImportCharacterOverrideForm ifo = new ImportCharacterOverrideForm(inSeason, messageBoxText, this.graphicWindow);
                                this.graphicWindow.ShowDialog(ifo);
                                this.graphicWindow.Refresh3DEvironment();
                                notOverrideAllMeshesSet = ifo.notOverrideAllMeshesSet;
                                overrideAllMeshesSet = ifo.overrideAllMeshesSet;
                                // A non-short-circuit OR; both operands are plain bools, so the
                                // result is the same as with ||.
                                if (ifo.notOverriding | notOverrideAllMeshesSet)
                                {
                                    continue;
                                }
                            }
                            // In an override, the imported row takes over the local name, ID and
                            // group. The old action's files, named by that ID, are then rewritten
                            // in place by ImportAnimation.
                            row["Name"] = existingActionRow["Name"];
                            row["NewID"] = existingActionRow["ID"];
                            row["GroupName"] = existingActionRow["GroupName"];
                            // Delete only marks the row. AcceptChanges then removes it from the
                            // table, so ImportAnimation can add a fresh row with the same ID.
                            // AcceptChanges also commits any other pending edits in ActionTable.
                            existingActionRow.Delete();
                            dataSet.Tables["ActionTable"].AcceptChanges();
                        }
                        else
                        {
                            string groupName = null;
                            // The group is matched by GUID. When it is found, its local name is
                            // used, even if the imported GroupName differs.
                            foreach (DataRow groupRow in dataSet.Tables["ActionGroupTable"].Rows)
                            {
                                if (((string) groupRow["GUID"]) == ((string) row["GroupGuid"]))
                                {
                                    groupName = (string) groupRow["Name"];
                                    break;
                                }
                            }
                            // No local group has this GUID, so a new group is created. Its name
                            // comes from GetUniqueName, checked against the names of groups of the
                            // same TypeName only. Groups of other types may share the name.
                            if (groupName == null)
                            {
                                DataRow newGroupRow = dataSet.Tables["ActionGroupTable"].NewRow();
                                newGroupRow["GUID"] = row["GroupGuid"];
                                newGroupRow["TypeName"] = row["TypeName"];
                                newGroupRow["IsIntrinsic"] = false;
                                ArrayList nameList = new ArrayList();
                                foreach (DataRow otherGroupRow in dataSet.Tables["ActionGroupTable"].Rows)
                                {
                                    if (((string) otherGroupRow["TypeName"]) == ((string) row["TypeName"]))
                                    {
                                        nameList.Add((string) otherGroupRow["Name"]);
                                    }
                                }
                                groupName = My3DUtil.GetUniqueName(nameList, (string) row["GroupName"]);
                                newGroupRow["Name"] = groupName;
                                dataSet.Tables["ActionGroupTable"].Rows.Add(newGroupRow);
                            }
                            // A single pass over every action of the character collects two
                            // things. The names are taken only from actions with the same type and
                            // resolved group, for the name check. The highest ID is taken across
                            // all actions, whatever their type.
                            ArrayList actionNames = new ArrayList();
                            // The floor of 99 makes the first ID in an empty set 100. With
                            // existing IDs 100 and 104, the next ID is 105.
                            int maxActionID = 99;
                            foreach (DataRow groupActionRow in dataSet.Tables["ActionTable"].Rows)
                            {
                                if ((((string) groupActionRow["TypeName"]) == ((string) row["TypeName"])) && (((string) groupActionRow["GroupName"]) == groupName))
                                {
                                    actionNames.Add((string) groupActionRow["Name"]);
                                }
                                if (maxActionID < ((int) groupActionRow["ID"]))
                                {
                                    maxActionID = (int) groupActionRow["ID"];
                                }
                            }
                            string uniqueName2 = My3DUtil.GetUniqueName(actionNames, (string) row["Name"]);
                            maxActionID++;
                            row["Name"] = uniqueName2;
                            row["NewID"] = maxActionID;
                            row["GroupName"] = groupName;
                        }
                        // Copies the prepared row into the character's ActionTable and writes its
                        // payload files. The character set itself is written later, when the
                        // character changes or the loop ends.
                        this.ImportAnimation(importingVersion, dataSet, row);
                        numAnimationsImported++;
                        // Skips the engage branch below, which only engaged rows reach.
                        continue;
                    }
                    int engageID = (int) row["EngageID"];
                    bool engageDone = false;
                    foreach (int finishedEngageID in engageListFinished)
                    {
                        if (finishedEngageID == engageID)
                        {
                            engageDone = true;
                            break;
                        }
                    }
                    if (!engageDone)
                    {
                        // The ID is marked done before the participants are checked. If a
                        // character is missing, later rows with this EngageID do not retry the
                        // engage.
                        engageListFinished.Add(engageID);
                        bool characterMissing = false;
                        // Every participant listed in SetTable for this engage must exist locally.
                        // Each match also stores the local character ID in the import set row, and
                        // the per-participant loop further down reads it.
                        foreach (DataRow engageSetRow in dsImport.Tables["SetTable"].Rows)
                        {
                            if (((int) engageSetRow["EngageID"]) == engageID)
                            {
                                bool characterFound = false;
                                string setCharacterGUID = (string) engageSetRow["CharacterGuid"];
                                foreach (DataRow localCharacterRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                                {
                                    if (((string) localCharacterRow["GUID"]) == setCharacterGUID)
                                    {
                                        characterFound = true;
                                        engageSetRow["CharacterID"] = localCharacterRow["ID"];
                                        break;
                                    }
                                }
                                if (!characterFound)
                                {
                                    characterMissing = true;
                                    // Stops at the first missing participant. Set rows after it
                                    // keep whatever CharacterID they already had.
                                    break;
                                }
                            }
                        }
                        if (!characterMissing)
                        {
                            DataRow engageRow = null;
                            // Finds the engage header by its export-time ID. If no header matches,
                            // nothing more is done for this engage and it is not counted.
                            foreach (DataRow importEngageRow in dsImport.Tables["EngageIDTable"].Rows)
                            {
                                if (((int) importEngageRow["ID"]) == engageID)
                                {
                                    engageRow = importEngageRow;
                                    break;
                                }
                            }
                            if (engageRow != null)
                            {
                                DataRow existingEngageRow = null;
                                // A local engage is matched by GUID. The loop has no break, so the
                                // last match wins.
                                foreach (DataRow localEngageRow in this.dsEngage.Tables["EngageIDTable"].Rows)
                                {
                                    if (((string) localEngageRow["GUID"]) == ((string) engageRow["GUID"]))
                                    {
                                        existingEngageRow = localEngageRow;
                                    }
                                }
                                if (existingEngageRow != null)
                                {
                                    // The same skip-all and prompt flow as for ordinary actions,
                                    // with the same shared flags.
                                    if (notOverrideAllMeshesSet)
                                    {
                                        continue;
                                    }
                                    if (!overrideAllMeshesSet)
                                    {
                                        string caption = "Animation Override Option";
                                        string message = "Engage animation :\r\n\r\n    " + ((string) existingEngageRow["GroupName"]) + "\r\n      " + ((string) existingEngageRow["Name"]) + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                                        ImportCharacterOverrideForm overrideForm = new ImportCharacterOverrideForm(caption, message, this.graphicWindow);
                                        this.graphicWindow.ShowDialog(overrideForm);
                                        this.graphicWindow.Refresh3DEvironment();
                                        notOverrideAllMeshesSet = overrideForm.notOverrideAllMeshesSet;
                                        overrideAllMeshesSet = overrideForm.overrideAllMeshesSet;
                                        if (overrideForm.notOverriding | notOverrideAllMeshesSet)
                                        {
                                            continue;
                                        }
                                    }
                                    // In an override, the imported engage takes the local ID, name
                                    // and group. The old engage action is then removed from the
                                    // current character's data set, and its entries are removed
                                    // from dsEngage before the new rows are added.
                                    engageRow["NewID"] = existingEngageRow["ID"];
                                    engageRow["Name"] = existingEngageRow["Name"];
                                    engageRow["GroupName"] = existingEngageRow["GroupName"];
                                    AnimationStorer.DeleteActionEntryInIndividualDataSet(dataSet, characterID, "", "", (int) existingEngageRow["ID"], BoneAction.Type.Engaged.ToString());
                                    AnimationStorer.DeleteEntryInEngageDataSet(this.dsEngage, (int) existingEngageRow["ID"], -1, -1);
                                }
                                else
                                {
                                    string tryGroupName = null;
                                    ArrayList engageGroupNames = new ArrayList();
                                    // The floor of 99 gives a first engage ID of 100. With local
                                    // IDs 100 to 103, NewID becomes 104.
                                    int maxEngageID = 99;
                                    ArrayList engageNames = new ArrayList();
                                    // One pass collects every engage group name and every engage
                                    // name, and tracks the highest ID. It also reuses a local
                                    // group name when a local engage has the same GroupGUID; the
                                    // last such match wins.
                                    foreach (DataRow otherEngageRow in this.dsEngage.Tables["EngageIDTable"].Rows)
                                    {
                                        engageGroupNames.Add((string) otherEngageRow["GroupName"]);
                                        if (((string) otherEngageRow["GroupGUID"]) == ((string) engageRow["GroupGUID"]))
                                        {
                                            tryGroupName = (string) otherEngageRow["GroupName"];
                                        }
                                        if (maxEngageID < ((int) otherEngageRow["ID"]))
                                        {
                                            maxEngageID = (int) otherEngageRow["ID"];
                                        }
                                        engageNames.Add((string) otherEngageRow["Name"]);
                                    }
                                    if (tryGroupName == null)
                                    {
                                        // No local engage shares the group GUID, so the group name
                                        // is derived against all existing engage group names.
                                        tryGroupName = My3DUtil.GetUniqueName(engageGroupNames, (string) engageRow["GroupName"]);
                                    }
                                    engageRow["NewID"] = maxEngageID + 1;
                                    // The name is checked against every engage name, not only
                                    // those in the same group.
                                    engageRow["Name"] = My3DUtil.GetUniqueName(engageNames, (string) engageRow["Name"]);
                                    engageRow["GroupName"] = tryGroupName;
                                }
                                // The row is added before its contents are copied. ID is then
                                // replaced by the local NewID. IsIntrinsic comes from the action
                                // row that triggered this engage, not from the engage header.
                                DataRow newEngageRow = this.dsEngage.Tables["EngageIDTable"].NewRow();
                                this.dsEngage.Tables["EngageIDTable"].Rows.Add(newEngageRow);
                                My3DUtil.CopyDataRowContents(newEngageRow, engageRow);
                                newEngageRow["ID"] = engageRow["NewID"];
                                newEngageRow["IsIntrinsic"] = row["IsIntrinsic"];
                                // The background sound is named by the local engage ID. NewID 104
                                // gives EG_104_BG.wav in soundFilePathEngageBG.
                                string filename = SoundManager.soundFilePathEngageBG + @"\EG_" + ((int) engageRow["NewID"]) + "_BG.wav";
                                // FileMode.Create overwrites a file left by an overridden engage
                                // with the same ID. SoundData is then cleared in the import row.
                                if (engageRow["SoundData"] != System.DBNull.Value)
                                {
                                    byte[] soundData = (byte[]) engageRow["SoundData"];
                                    FileStream soundStream = new FileStream(filename, FileMode.Create);
                                    soundStream.Write(soundData, 0, soundData.Length);
                                    soundStream.Close();
                                    engageRow["SoundData"] = System.DBNull.Value;
                                }
                                else
                                {
                                    // Without sound data, any file already at that path is
                                    // removed, so an overridden engage keeps no old background
                                    // sound. Delete errors are ignored.
                                    FileInfo soundFile = new FileInfo(filename);
                                    if (soundFile.Exists)
                                    {
                                        try
                                        {
                                            soundFile.Delete();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                if (engageActionSoundDataSet != null)
                                {
                                    // Time marks and effects are linked to the engage through
                                    // ParentID, which holds the export-time engage ID. The copies
                                    // are re-pointed to NewID. For example, ParentID 5 becomes
                                    // 104.
                                    foreach (DataRow timeMarkRow in dsImport.Tables["SoundTimeMarkTable"].Rows)
                                    {
                                        if (((int) timeMarkRow["ParentID"]) == ((int) engageRow["ID"]))
                                        {
                                            DataRow newTimeMarkRow = engageActionSoundDataSet.Tables["SoundTimeMarkTable"].NewRow();
                                            engageActionSoundDataSet.Tables["SoundTimeMarkTable"].Rows.Add(newTimeMarkRow);
                                            My3DUtil.CopyDataRowContents(newTimeMarkRow, timeMarkRow);
                                            newTimeMarkRow["ParentID"] = engageRow["NewID"];
                                        }
                                    }
                                    foreach (DataRow soundEffectRow in dsImport.Tables["SoundEffectTable"].Rows)
                                    {
                                        if (((int) soundEffectRow["ParentID"]) == ((int) engageRow["ID"]))
                                        {
                                            DataRow newSoundEffectRow = engageActionSoundDataSet.Tables["SoundEffectTable"].NewRow();
                                            engageActionSoundDataSet.Tables["SoundEffectTable"].Rows.Add(newSoundEffectRow);
                                            My3DUtil.CopyDataRowContents(newSoundEffectRow, soundEffectRow);
                                            newSoundEffectRow["ParentID"] = engageRow["NewID"];
                                        }
                                    }
                                }
                                // Creates one local set row and one character action for each
                                // participant of the engage. CharacterID was filled in by the
                                // participant check above.
                                foreach (DataRow importSetRow in dsImport.Tables["SetTable"].Rows)
                                {
                                    if (((int) importSetRow["EngageID"]) == ((int) engageRow["ID"]))
                                    {
                                        DataSet characterSet;
                                        // The current character's set is already loaded and will
                                        // be written later. Any other participant's set is loaded
                                        // here, fresh.
                                        if (((int) importSetRow["CharacterID"]) == characterID)
                                        {
                                            characterSet = dataSet;
                                        }
                                        else
                                        {
                                            characterSet = AnimationStorer.GetCharacterIndividualDataSet((int) importSetRow["CharacterID"]);
                                        }
                                        if (characterSet != null)
                                        {
                                            // The new action ID is the participant character's
                                            // highest action ID plus one, with a floor of 99. A
                                            // character with actions up to 120 gets 121.
                                            int newActionID = 99;
                                            foreach (DataRow setCharacterActionRow in characterSet.Tables["ActionTable"].Rows)
                                            {
                                                if (newActionID < ((int) setCharacterActionRow["ID"]))
                                                {
                                                    newActionID = (int) setCharacterActionRow["ID"];
                                                }
                                            }
                                            newActionID++;
                                            DataRow newSetRow = this.dsEngage.Tables["SetTable"].NewRow();
                                            this.dsEngage.Tables["SetTable"].Rows.Add(newSetRow);
                                            // The set row is copied from the import. Its EngageID
                                            // and ActionID are then remapped to the local IDs.
                                            My3DUtil.CopyDataRowContents(newSetRow, importSetRow);
                                            newSetRow["EngageID"] = engageRow["NewID"];
                                            newSetRow["ActionID"] = newActionID;
                                            DataRow setActionRow = null;
                                            // Finds the participant's exported action by its old
                                            // ActionID and its character GUID. The loop has no
                                            // break, so the last match is used.
                                            foreach (DataRow importActionRow in dsImport.Tables["ActionTable"].Rows)
                                            {
                                                if ((((int) importActionRow["ID"]) == ((int) importSetRow["ActionID"])) && (((string) importActionRow["CharacterGuid"]) == ((string) importSetRow["CharacterGuid"])))
                                                {
                                                    setActionRow = importActionRow;
                                                }
                                            }
                                            if (setActionRow != null)
                                            {
                                                // The participant's action takes the engage's local
                                                // name, group and ID, and gets its own new action
                                                // ID. ImportAnimation then adds it to that
                                                // character's set.
                                                setActionRow["Name"] = engageRow["Name"];
                                                setActionRow["NewID"] = newActionID;
                                                setActionRow["EngageID"] = engageRow["NewID"];
                                                setActionRow["GroupName"] = engageRow["GroupName"];
                                                this.ImportAnimation(importingVersion, characterSet, setActionRow);
                                                // Other characters' sets are not cached, so they are
                                                // written straight away. The current character's set
                                                // is written when the cache is flushed.
                                                if (dataSet != characterSet)
                                                {
                                                    AnimationStorer.WriteCharacterIndividualDataSet(characterSet);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Counted once per engage, however many participants it has.
                                numAnimationsImported++;
                            }
                        }
                    }
                }
            }
            // The last character still cached is the only one whose studio, project and group are
            // appended to the output lists.
            if (dataSet != null)
            {
                int lastCharacterID = AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dataSet);
                if (lastCharacterID != -1)
                {
                    foreach (DataRow listedCharacterRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (((int) listedCharacterRow["ID"]) == lastCharacterID)
                        {
                            studioNames.Add(listedCharacterRow["StudioName"]);
                            projectNames.Add(listedCharacterRow["ProjectName"]);
                            groupNames.Add(listedCharacterRow["GroupName"]);
                            break;
                        }
                    }
                }
            }
            // Final flush of the cached character set, the engage data set and the engage sound
            // data set, in that order.
            AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
            AnimationStorer.WriteEngageActionDataSet(this.dsEngage);
            AnimationStorer.WriteEngageActionSoundDataSet(engageActionSoundDataSet);
        }

        /// <summary>
        /// Adds the prepared action row to the character's ActionTable under its NewID. It then
        /// writes the row's binary payloads to files named by that ID in the character's folders.
        /// For example, character 7 with NewID 105 gets Character_7\Animation\105.ani,
        /// Character_7\Sound\105.wav and Character_7\Sound\105_BG.wav. Each payload column is
        /// cleared in the import row once handled.
        /// </summary>
        private void ImportAnimation(string importingVersion, DataSet dsCharacter, DataRow newActionRow)
        {
            // The row is added before its contents are copied. ID is then overwritten, because the
            // copied ID is the export-time one.
            DataRow addedActionRow = dsCharacter.Tables["ActionTable"].NewRow();
            dsCharacter.Tables["ActionTable"].Rows.Add(addedActionRow);
            My3DUtil.CopyDataRowContents(addedActionRow, newActionRow);
            addedActionRow["ID"] = newActionRow["NewID"];
            int characterIDFromCharacterIndividualDataSet = AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dsCharacter);
            int actionID = (int) newActionRow["NewID"];
            string animationDataPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterIDFromCharacterIndividualDataSet + @"\Animation";
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(animationDataPath))
            {
                Directory.CreateDirectory(animationDataPath);
            }
            string filename = actionID + ".ani";
            // For versions 1.0, 1.1, 2.0, 2.1 and 2.2 no .ani file is written. Any other version
            // string writes ActionData when it is present.
            if ((((importingVersion != "1.0") && (importingVersion != "1.1")) && ((importingVersion != "2.0") && (importingVersion != "2.1"))) && (importingVersion != "2.2"))
            {
                try
                {
                    if (newActionRow["ActionData"] != System.DBNull.Value)
                    {
                        byte[] buffer = (byte[]) newActionRow["ActionData"];
                        FileStream stream = new FileStream(animationDataPath + @"\" + filename, FileMode.Create);
                        stream.Write(buffer, 0, buffer.Length);
                        stream.Close();
                    }
                }
                catch (Exception exception)
                {
                    // A failed write is reported only in debug mode. Otherwise it is ignored, and
                    // the rest of the import goes on.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(exception.ToString());
                    }
                }
            }
            // Cleared whatever the version, after the row contents were copied into addedActionRow
            // above.
            newActionRow["ActionData"] = System.DBNull.Value;
            string soundDataPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterIDFromCharacterIndividualDataSet + @"\Sound";
            if (!Directory.Exists(soundDataPath))
            {
                Directory.CreateDirectory(soundDataPath);
            }
            string path = soundDataPath + @"\" + actionID + ".wav";
            string bgSoundPath = soundDataPath + @"\" + actionID + "_BG.wav";
            // The individual sound is written over any existing file. When there is no data, an
            // old file with that action ID is deleted, and delete errors are ignored. This keeps
            // an overridden action from keeping a stale sound.
            if (newActionRow["IndSoundData"] != System.DBNull.Value)
            {
                byte[] indSoundData = (byte[]) newActionRow["IndSoundData"];
                FileStream indSoundStream = new FileStream(path, FileMode.Create);
                indSoundStream.Write(indSoundData, 0, indSoundData.Length);
                indSoundStream.Close();
                newActionRow["IndSoundData"] = System.DBNull.Value;
            }
            else
            {
                FileInfo indSoundFile = new FileInfo(path);
                if (indSoundFile.Exists)
                {
                    try
                    {
                        indSoundFile.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            // The background sound follows the same rule: it is written when present, and a stale
            // file is deleted when absent.
            if (newActionRow["BGSoundData"] != System.DBNull.Value)
            {
                byte[] bgSoundData = (byte[]) newActionRow["BGSoundData"];
                FileStream bgSoundStream = new FileStream(bgSoundPath, FileMode.Create);
                bgSoundStream.Write(bgSoundData, 0, bgSoundData.Length);
                bgSoundStream.Close();
                newActionRow["BGSoundData"] = System.DBNull.Value;
            }
            else
            {
                FileInfo bgSoundFile = new FileInfo(bgSoundPath);
                if (bgSoundFile.Exists)
                {
                    try
                    {
                        bgSoundFile.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Merges imported play sets into the play-set base data set. A set is matched by SetGuid.
        /// A matched set, once the override is confirmed, is refilled under its existing SetID. An
        /// unmatched set gets a location, a new SetID and a derived name. Every set whose contents
        /// are imported adds one entry to the three name lists. A matched set adds its entry when
        /// it is found, even if the user then skips it. The base data set is written once, after
        /// all rows.
        /// </summary>
        private void ImportAnimaionPlaySets(DataSet dsImport, ref int numAnimationPlaySetsImported, ArrayList studioNames, ArrayList projectNames, ArrayList groupNames)
        {
            DataSet animationPlayBaseDataSet =
                CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
            // Holds the local SetID chosen for a new set. Adding the column twice on the same
            // dsImport would throw.
            dsImport.Tables["PlaySetTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            bool overrideAllMeshesSet = false;
            bool notOverrideAllMeshesSet = false;
            foreach (DataRow row in dsImport.Tables["PlaySetTable"].Rows)
            {
                DataRow existingActionPlaySet = null;
                // The match is made by SetGuid. On a match, the studio name is looked up from the
                // local studio GUID, and the local project and group names are recorded right
                // away, before any prompt.
                foreach (DataRow localPlaySetRow in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                {
                    if (((string) localPlaySetRow["SetGuid"]) == ((string) row["SetGuid"]))
                    {
                        existingActionPlaySet = localPlaySetRow;
                        foreach (DataRow studioRow in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) studioRow["GUID"]) == ((string) localPlaySetRow["StudioGuid"]))
                            {
                                studioNames.Add(studioRow["Name"]);
                                projectNames.Add(localPlaySetRow["ProjectName"]);
                                groupNames.Add(localPlaySetRow["GroupName"]);
                                break;
                            }
                        }
                        break;
                    }
                }
                if (existingActionPlaySet == null)
                {
                    bool groupAssigned = false;
                    // First choice: a local group with the same GUID. The set adopts that group's
                    // studio, project and name.
                    foreach (DataRow localGroupRow in animationPlayBaseDataSet.Tables["GroupTable"].Rows)
                    {
                        if (((string) localGroupRow["GUID"]) == ((string) row["GroupGuid"]))
                        {
                            row["StudioGuid"] = localGroupRow["StudioGuid"];
                            row["ProjectName"] = localGroupRow["ProjectName"];
                            row["GroupName"] = localGroupRow["Name"];
                            groupAssigned = true;
                            break;
                        }
                    }
                    if (!groupAssigned)
                    {
                        // Second choice: a local project with the same GUID. A new group is
                        // created under it. Its name is checked against every group name in
                        // GroupTable, across all projects.
                        foreach (DataRow localProjectRow in animationPlayBaseDataSet.Tables["ProjectTable"].Rows)
                        {
                            if (((string) localProjectRow["GUID"]) == ((string) row["ProjectGuid"]))
                            {
                                row["StudioGuid"] = localProjectRow["StudioGuid"];
                                row["ProjectName"] = localProjectRow["Name"];
                                ArrayList nameList = new ArrayList();
                                foreach (DataRow projectGroupRow in animationPlayBaseDataSet.Tables["GroupTable"].Rows)
                                {
                                    nameList.Add((string) projectGroupRow["Name"]);
                                }
                                row["GroupName"] = My3DUtil.GetUniqueName(nameList, (string) row["GroupName"]);
                                DataRow newGroupInProjectRow = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                                animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(newGroupInProjectRow);
                                newGroupInProjectRow["Name"] = row["GroupName"];
                                newGroupInProjectRow["GUID"] = row["GroupGuid"];
                                newGroupInProjectRow["ProjectName"] = row["ProjectName"];
                                newGroupInProjectRow["StudioGuid"] = row["StudioGuid"];
                                groupAssigned = true;
                                break;
                            }
                        }
                    }
                    if (!groupAssigned)
                    {
                        // Third choice: a studio with the same GUID in dsCharacterList. A new
                        // project and a new group are created under it. The project name is
                        // checked against every local project name, and the group keeps its
                        // imported name.
                        foreach (DataRow matchingStudioRow in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) matchingStudioRow["GUID"]) == ((string) row["StudioGuid"]))
                            {
                                row["StudioGuid"] = matchingStudioRow["GUID"];
                                ArrayList localProjectNames = new ArrayList();
                                foreach (DataRow otherProjectRow in animationPlayBaseDataSet.Tables["ProjectTable"].Rows)
                                {
                                    localProjectNames.Add((string) otherProjectRow["Name"]);
                                }
                                row["ProjectName"] = My3DUtil.GetUniqueName(localProjectNames, (string) row["ProjectName"]);
                                DataRow newProjectRow = animationPlayBaseDataSet.Tables["ProjectTable"].NewRow();
                                animationPlayBaseDataSet.Tables["ProjectTable"].Rows.Add(newProjectRow);
                                newProjectRow["Name"] = row["ProjectName"];
                                newProjectRow["GUID"] = row["ProjectGuid"];
                                newProjectRow["StudioGuid"] = row["StudioGuid"];
                                DataRow newGroupInNewProjectRow = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                                animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(newGroupInNewProjectRow);
                                newGroupInNewProjectRow["Name"] = row["GroupName"];
                                newGroupInNewProjectRow["GUID"] = row["GroupGuid"];
                                newGroupInNewProjectRow["ProjectName"] = row["ProjectName"];
                                newGroupInNewProjectRow["StudioGuid"] = row["StudioGuid"];
                                groupAssigned = true;
                                break;
                            }
                        }
                    }
                    // Last resort: a new studio row in dsCharacterList, named against all studio
                    // names, with Hidden, Information and Link taken from the matching import
                    // studio. A new project and group, keeping their imported names, are added to
                    // the play-set base. This method writes only the play-set base, so the new
                    // studio row stays in memory here.
                    if (!groupAssigned)
                    {
                        ArrayList studioNameList = new ArrayList();
                        foreach (DataRow otherStudioRow in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            studioNameList.Add((string) otherStudioRow["Name"]);
                        }
                        row["StudioName"] = My3DUtil.GetUniqueName(studioNameList, (string) row["StudioName"]);
                        DataRow newStudioRow = this.dsCharacterList.Tables["StudioTable"].NewRow();
                        this.dsCharacterList.Tables["StudioTable"].Rows.Add(newStudioRow);
                        newStudioRow["Name"] = row["StudioName"];
                        newStudioRow["GUID"] = row["StudioGuid"];
                        // This loop has no break, so if import studios repeat a GUID, the last
                        // one's values are kept.
                        foreach (DataRow importStudioRow in dsImport.Tables["StudioTable"].Rows)
                        {
                            if (((string) importStudioRow["GUID"]) == ((string) row["StudioGuid"]))
                            {
                                newStudioRow["Hidden"] = importStudioRow["Hidden"];
                                newStudioRow["Information"] = importStudioRow["Information"];
                                newStudioRow["Link"] = importStudioRow["Link"];
                            }
                        }
                        DataRow newProjectInNewStudioRow = animationPlayBaseDataSet.Tables["ProjectTable"].NewRow();
                        animationPlayBaseDataSet.Tables["ProjectTable"].Rows.Add(newProjectInNewStudioRow);
                        newProjectInNewStudioRow["Name"] = row["ProjectName"];
                        newProjectInNewStudioRow["GUID"] = row["ProjectGuid"];
                        newProjectInNewStudioRow["StudioGuid"] = row["StudioGuid"];
                        DataRow newGroupInNewStudioRow = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                        animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(newGroupInNewStudioRow);
                        newGroupInNewStudioRow["Name"] = row["GroupName"];
                        newGroupInNewStudioRow["GUID"] = row["GroupGuid"];
                        newGroupInNewStudioRow["ProjectName"] = row["ProjectName"];
                        newGroupInNewStudioRow["StudioGuid"] = row["StudioGuid"];
                    }
                    // This lookup runs after any studio creation, so a studio created above is
                    // found as well.
                    foreach (DataRow setStudioRow in this.dsCharacterList.Tables["StudioTable"].Rows)
                    {
                        if (((string) setStudioRow["GUID"]) == ((string) row["StudioGuid"]))
                        {
                            studioNames.Add(setStudioRow["Name"]);
                            projectNames.Add(row["ProjectName"]);
                            groupNames.Add(row["GroupName"]);
                            break;
                        }
                    }
                    // The floor of 99 gives a first SetID of 100. With local SetIDs 100 and 107,
                    // the new set gets 108.
                    int maxSetID = 99;
                    foreach (DataRow localSetRow in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                    {
                        if (((int) localSetRow["SetID"]) > maxSetID)
                        {
                            maxSetID = (int) localSetRow["SetID"];
                        }
                    }
                    row["NewID"] = maxSetID + 1;
                    DataRow newPlaySetRow = animationPlayBaseDataSet.Tables["PlaySetTable"].NewRow();
                    My3DUtil.CopyDataRowContents(newPlaySetRow, row);
                    newPlaySetRow["SetID"] = row["NewID"];
                    ArrayList setNames = new ArrayList();
                    // The set name is made unique within its group, project and studio. This runs
                    // before newPlaySetRow is added, so the new row is not counted.
                    foreach (DataRow otherSetRow in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                    {
                        // Sets count as siblings only when group name, project name and studio
                        // GUID all match.
                        if (((((string) otherSetRow["GroupName"]) == ((string) row["GroupName"])) && (((string) otherSetRow["ProjectName"]) == ((string) row["ProjectName"]))) && (((string) otherSetRow["StudioGuid"]) == ((string) row["StudioGuid"])))
                        {
                            setNames.Add((string) otherSetRow["SetName"]);
                        }
                    }
                    newPlaySetRow["SetName"] = My3DUtil.GetUniqueName(setNames, (string) row["SetName"]);
                    animationPlayBaseDataSet.Tables["PlaySetTable"].Rows.Add(newPlaySetRow);
                    // row["SetID"] still holds the export-time ID, which selects the imported
                    // contents. The new local SetID is where they are stored.
                    this.ImporPlaySetDataSet(dsImport, (int) row["SetID"], (int) newPlaySetRow["SetID"], ref numAnimationPlaySetsImported);
                }
                else if (!notOverrideAllMeshesSet)
                {
                    if (!overrideAllMeshesSet)
                    {
                        string inSeason = "Animation Play set Override Option";
                        // characterGuid receives the studio's display name for the prompt, and
                        // stays empty when no local studio matches.
                        string characterGuid = "";
                        foreach (DataRow existingStudioRow in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) existingStudioRow["GUID"]) == ((string) existingActionPlaySet["StudioGuid"]))
                            {
                                characterGuid = (string) existingStudioRow["Name"];
                                break;
                            }
                        }
                        string messageBoxText = ((("play set :\r\n\r\n    " + characterGuid) + "\r\n      " + ((string) existingActionPlaySet["ProjectName"])) + "\r\n        " + ((string) existingActionPlaySet["GroupName"])) + "\r\n          " + ((string) existingActionPlaySet["SetName"]) + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                        ImportCharacterOverrideForm ifo = new ImportCharacterOverrideForm(inSeason, messageBoxText, this.graphicWindow);
                        this.graphicWindow.ShowDialog(ifo);
                        this.graphicWindow.Refresh3DEvironment();
                        notOverrideAllMeshesSet = ifo.notOverrideAllMeshesSet;
                        overrideAllMeshesSet = ifo.overrideAllMeshesSet;
                        if (ifo.notOverriding | notOverrideAllMeshesSet)
                        {
                            continue;
                        }
                    }
                    // On override the set keeps its local SetID, name and location. Only
                    // IsIntrinsic is taken from the import, and the contents are rebuilt under the
                    // existing ID.
                    existingActionPlaySet["IsIntrinsic"] = row["IsIntrinsic"];
                    this.ImporPlaySetDataSet(dsImport, (int) row["SetID"], (int) existingActionPlaySet["SetID"], ref numAnimationPlaySetsImported);
                }
            }
            CharacterAnimationPlayStorer.WriteAnimationPlaySetListDataSet(animationPlayBaseDataSet);
        }

        /// <summary>
        /// Builds a fresh play data set for newSetID, copies in the imported character-info and
        /// animation-info rows whose SetID equals oldSetID, and writes it. The count goes up by one
        /// even when no rows match.
        /// </summary>
        private void ImporPlaySetDataSet(DataSet dsImport, int oldSetID, int newSetID, ref int numAnimationPlaySetsImported)
        {
            DataSet animationPlayDataSet = CharacterAnimationPlayStorer.CreateAnimationPlayDataSet(newSetID);
            foreach (DataRow row in dsImport.Tables["CharacterInfoTable"].Rows)
            {
                if (((int) row["SetID"]) == oldSetID)
                {
                    DataRow newCharacterInfoRow = animationPlayDataSet.Tables["CharacterInfoTable"].NewRow();
                    animationPlayDataSet.Tables["CharacterInfoTable"].Rows.Add(newCharacterInfoRow);
                    My3DUtil.CopyDataRowContents(newCharacterInfoRow, row);
                }
            }
            foreach (DataRow animationInfoRow in dsImport.Tables["AnimationInfoTable"].Rows)
            {
                if (((int) animationInfoRow["SetID"]) == oldSetID)
                {
                    DataRow newAnimationInfoRow = animationPlayDataSet.Tables["AnimationInfoTable"].NewRow();
                    animationPlayDataSet.Tables["AnimationInfoTable"].Rows.Add(newAnimationInfoRow);
                    My3DUtil.CopyDataRowContents(newAnimationInfoRow, animationInfoRow);
                }
            }
            CharacterAnimationPlayStorer.WriteAnimationPlayDataSet(animationPlayDataSet);
            numAnimationPlaySetsImported++;
        }

        /// <summary>
        /// One handler serves five radial-menu items. Safe and Quick style behave as a pair of
        /// exclusive options. The other three each flip their own check mark. Any other sender
        /// changes nothing.
        /// </summary>
        private void mnuRadialMenuQuickStyle_Click(object sender, EventArgs e)
        {
            if (sender == this.mnuRadialMenuSafeStyle)
            {
                this.mnuRadialMenuSafeStyle.Checked = true;
                this.mnuRadialMenuQuickStyle.Checked = false;
            }
            else if (sender == this.mnuRadialMenuQuickStyle)
            {
                this.mnuRadialMenuSafeStyle.Checked = false;
                this.mnuRadialMenuQuickStyle.Checked = true;
            }
            else if (sender == this.mnuRadialMenuShowHotKeys)
            {
                this.mnuRadialMenuShowHotKeys.Checked = !this.mnuRadialMenuShowHotKeys.Checked;
            }
            else if (sender == this.mnuRadialMenuEnabled)
            {
                this.mnuRadialMenuEnabled.Checked = !this.mnuRadialMenuEnabled.Checked;
            }
            else if (sender == this.mnuRadialMenuRightClickToStay)
            {
                this.mnuRadialMenuRightClickToStay.Checked = !this.mnuRadialMenuRightClickToStay.Checked;
            }
        }

        /// <summary>
        /// The getter returns 0 when there is no layout manager, and the setter then does nothing.
        /// Values are clamped to the range from 0 to panelMainControl.Width minus 5. With a width
        /// of 300, setting 400 stores 295 and setting -10 stores 0. If the panel is narrower than
        /// 5, the outer Max makes the result 0.
        /// </summary>
        public int widthModifier
        {
            get
            {
                if (this.viewPortLayoutManager != null)
                {
                    return this.viewPortLayoutManager.widthModifier;
                }
                return 0;
            }
            set
            {
                if (this.viewPortLayoutManager != null)
                {
                    this.viewPortLayoutManager.widthModifier = Math.Max(0, Math.Min(this.panelMainControl.Width - 5, value));
                }
            }
        }

        /// <summary>
        /// The same clamp as widthModifier, measured against modellingControlBottomBar.Height. With
        /// a bar of 120, setting 200 stores 115.
        /// </summary>
        public int heightModifier
        {
            get
            {
                if (this.viewPortLayoutManager != null)
                {
                    return this.viewPortLayoutManager.heightModifier;
                }
                return 0;
            }
            set
            {
                if (this.viewPortLayoutManager != null)
                {
                    this.viewPortLayoutManager.heightModifier = Math.Max(0, Math.Min(this.modellingControlBottomBar.Height - 5, value));
                }
            }
        }

        /// <summary>
        /// Falls back to 0.5 when no layout manager exists. The setter passes values through with
        /// no range check, and drops them when there is no manager.
        /// </summary>
        public float ViewPortWRatio
        {
            get
            {
                if (this.viewPortLayoutManager != null)
                {
                    return this.viewPortLayoutManager.wRatio;
                }
                return 0.5f;
            }
            set
            {
                if (this.viewPortLayoutManager != null)
                {
                    this.viewPortLayoutManager.wRatio = value;
                }
            }
        }

        /// <summary>
        /// The same fallback and pass-through as ViewPortWRatio, for the vertical ratio.
        /// </summary>
        public float ViewPortHRatio
        {
            get
            {
                if (this.viewPortLayoutManager != null)
                {
                    return this.viewPortLayoutManager.hRatio;
                }
                return 0.5f;
            }
            set
            {
                if (this.viewPortLayoutManager != null)
                {
                    this.viewPortLayoutManager.hRatio = value;
                }
            }
        }

        public bool IsMultyWindow
        {
            get
            {
                return this.graphicWindow.isInMultyWindowDisplay;
            }
        }

        /// <summary>
        /// Every layout call below goes to viewPortLayoutManager and does nothing while it is null.
        /// </summary>
        public void SetRenderArea(int style)
        {
            if (this.viewPortLayoutManager != null)
            {
                this.viewPortLayoutManager.SetRenderArea(style);
            }
        }

        /// <summary>
        /// The parameterless overload is the case where the layout is not changing from a single
        /// viewport.
        /// </summary>
        public void SetEvenRenderWindows()
        {
            this.SetEvenRenderWindows(false);
        }

        public void SetEvenRenderWindows(bool isChangingFromSingleViewport)
        {
            if (this.viewPortLayoutManager != null)
            {
                this.viewPortLayoutManager.SetEvenRenderWindows(isChangingFromSingleViewport);
            }
        }

        public void ExpandSelectedRenderWindow(Control control)
        {
            if (this.viewPortLayoutManager != null)
            {
                this.viewPortLayoutManager.ExpandSelectedRenderWindow(control);
            }
        }

        /// <summary>
        /// Returns the array field itself, so a caller that changes its elements changes the form's
        /// four-view layout.
        /// </summary>
        public int[] FourViewLayoutViewports
        {
            get
            {
                return this.viewPortLayout_Four;
            }
        }

        public int[] ThreeViewLayoutViewports
        {
            get
            {
                // Chooses the array for the current three-view arrangement. Any non-three layout
                // returns null, so callers must check.
                switch (this.viewPorLayout)
                {
                    case ViewPorLayout.ThreeBottom:
                        return this.viewPortLayout_ThreeBottom;

                    case ViewPorLayout.ThreeTop:
                        return this.viewPortLayout_ThreeTop;

                    case ViewPorLayout.ThreeLeft:
                        return this.viewPortLayout_ThreeLeft;

                    case ViewPorLayout.ThreeRight:
                        return this.viewPortLayout_ThreeRight;
                }
                return null;
            }
        }
    }
}
