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
        /// Imports ordinary actions per character and engage animations with their sounds and set
        /// members, asking before overwriting. The two override flags carry "yes to all" and "no to
        /// all" answers across every remaining conflict of both kinds. The studio, project and
        /// group lists are appended to, never cleared.
        /// </summary>
        private void ImportAnimations(string importingVersion, DataSet dsImport, ref int numAnimationsImported, ArrayList studioNames, ArrayList projectNames, ArrayList groupNames)
        {
            DataSet engageActionSoundDataSet =
                AnimationStorer.GetEngageActionSoundDataSet();
            bool overrideAllMeshesSet = false;
            bool notOverrideAllMeshesSet = false;
            int characterID = -1;
            string characterGUID = null;
            string characterPath = null;
            DataSet dataSet = null;
            ArrayList engageListFinished = new ArrayList();
            // Both import tables gain a NewID column to hold each row's ID in the local library;
            // the original ID stays in ID so SetTable, SoundTimeMarkTable and SoundEffectTable
            // rows can still be matched by their old IDs.
            dsImport.Tables["ActionTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            dsImport.Tables["EngageIDTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            foreach (DataRow row in dsImport.Tables["ActionTable"].Rows)
            {
                // ActionTable rows are assumed grouped by CharacterGuid. Each change of character
                // flushes the previous character's data set before loading the next; if rows for
                // one character came back later, that data set would be reloaded and written
                // again.
                if (characterGUID != ((string) row["CharacterGuid"]))
                {
                    if (dataSet != null)
                    {
                        AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
                    }
                    characterID = -1;
                    characterGUID = null;
                    characterPath = null;
                    dataSet = null;
                    // No break, so if two listed characters share a GUID the last match wins. If
                    // none matches, dataSet stays null and every row for that character is
                    // skipped.
                    foreach (DataRow row2 in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (((string) row2["GUID"]) == ((string) row["CharacterGuid"]))
                        {
                            characterID = (int) row2["ID"];
                            characterGUID = (string) row2["GUID"];
                            characterPath = ((((string) row2["StudioName"]) + "<>" + ((string) row2["ProjectName"])) + "<>" + ((string) row2["GroupName"])) + "<>" + ((string) row2["Name"]);
                            dataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                        }
                    }
                }
                if (dataSet != null)
                {
                    // Engage rows are handled once per EngageID further down, because one engage
                    // animation spans several characters' actions.
                    if (((string) row["TypeName"]) != BoneAction.Type.Engaged.ToString())
                    {
                        DataRow existingActionRow = null;
                        foreach (DataRow row4 in dataSet.Tables["ActionTable"].Rows)
                        {
                            if (((string) row4["GUID"]) == ((string) row["GUID"]))
                            {
                                existingActionRow = row4;
                                break;
                            }
                        }
                        if (existingActionRow != null)
                        {
                            // A "no to all" answer skips every later conflict without asking
                            // again.
                            if (notOverrideAllMeshesSet)
                            {
                                continue;
                            }
                            if (!overrideAllMeshesSet)
                            {
                                string inSeason = "Animation Override Option";
                                string messageBoxText = (("" + characterPath + "'s animation :\r\n\r\n    ") + ((string) existingActionRow["TypeName"])) + "\r\n      " + ((string) existingActionRow["GroupName"]) + "\r\n        " + ((string) existingActionRow["Name"]) + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                                ImportCharacterOverrideForm ifo = new ImportCharacterOverrideForm(inSeason, messageBoxText, this.graphicWindow);
                                this.graphicWindow.ShowDialog(ifo);
                                this.graphicWindow.Refresh3DEvironment();
                                notOverrideAllMeshesSet = ifo.notOverrideAllMeshesSet;
                                overrideAllMeshesSet = ifo.overrideAllMeshesSet;
                                // A row is skipped either because the user declined this one item
                                // or because they chose "no to all" on this same prompt.
                                if (ifo.notOverriding | notOverrideAllMeshesSet)
                                {
                                    continue;
                                }
                            }
                            // On override the imported row takes the existing row's ID, name and
                            // group, so the replacement keeps its place and its files. The old row
                            // is deleted and committed before ImportAnimation adds the new row
                            // with the same ID.
                            row["Name"] = existingActionRow["Name"];
                            row["NewID"] = existingActionRow["ID"];
                            row["GroupName"] = existingActionRow["GroupName"];
                            existingActionRow.Delete();
                            dataSet.Tables["ActionTable"].AcceptChanges();
                        }
                        else
                        {
                            string groupName = null;
                            foreach (DataRow row6 in dataSet.Tables["ActionGroupTable"].Rows)
                            {
                                if (((string) row6["GUID"]) == ((string) row["GroupGuid"]))
                                {
                                    groupName = (string) row6["Name"];
                                    break;
                                }
                            }
                            // The group is matched by GUID. If it is missing, a new group is
                            // created with that GUID and a name made unique among groups of the
                            // same type.
                            if (groupName == null)
                            {
                                DataRow row7 = dataSet.Tables["ActionGroupTable"].NewRow();
                                row7["GUID"] = row["GroupGuid"];
                                row7["TypeName"] = row["TypeName"];
                                row7["IsIntrinsic"] = false;
                                ArrayList nameList = new ArrayList();
                                foreach (DataRow row8 in dataSet.Tables["ActionGroupTable"].Rows)
                                {
                                    if (((string) row8["TypeName"]) == ((string) row["TypeName"]))
                                    {
                                        nameList.Add((string) row8["Name"]);
                                    }
                                }
                                groupName = My3DUtil.GetUniqueName(nameList, (string) row["GroupName"]);
                                row7["Name"] = groupName;
                                dataSet.Tables["ActionGroupTable"].Rows.Add(row7);
                            }
                            ArrayList list2 = new ArrayList();
                            // New IDs start above 99, so the first imported action in an empty
                            // table gets 100. If the highest existing ID is 130, the new one is
                            // 131.
                            int num = 99;
                            foreach (DataRow row9 in dataSet.Tables["ActionTable"].Rows)
                            {
                                if ((((string) row9["TypeName"]) == ((string) row["TypeName"])) && (((string) row9["GroupName"]) == groupName))
                                {
                                    list2.Add((string) row9["Name"]);
                                }
                                if (num < ((int) row9["ID"]))
                                {
                                    num = (int) row9["ID"];
                                }
                            }
                            // Action names are made unique only within the same type and group.
                            string uniqueName2 = My3DUtil.GetUniqueName(list2, (string) row["Name"]);
                            num++;
                            row["Name"] = uniqueName2;
                            row["NewID"] = num;
                            row["GroupName"] = groupName;
                        }
                        this.ImportAnimation(importingVersion, dataSet, row);
                        numAnimationsImported++;
                        continue;
                    }
                    // The first ActionTable row seen for an engage animation imports the whole
                    // engage. Later rows with the same EngageID are skipped through
                    // engageListFinished, even if the first attempt was skipped or declined.
                    int engageID = (int) row["EngageID"];
                    bool flag5 = false;
                    foreach (int num3 in engageListFinished)
                    {
                        if (num3 == engageID)
                        {
                            flag5 = true;
                            break;
                        }
                    }
                    if (!flag5)
                    {
                        engageListFinished.Add(engageID);
                        bool flag6 = false;
                        // Every character that takes part in the engage must exist locally. If any
                        // one is missing, the whole engage is skipped. Matches write the local
                        // character ID into the imported SetTable rows, which the set loop below
                        // relies on.
                        foreach (DataRow row12 in dsImport.Tables["SetTable"].Rows)
                        {
                            if (((int) row12["EngageID"]) == engageID)
                            {
                                bool flag7 = false;
                                string setCharacterGUID = (string) row12["CharacterGuid"];
                                foreach (DataRow row14 in this.dsCharacterList.Tables["CharacterTable"].Rows)
                                {
                                    if (((string) row14["GUID"]) == setCharacterGUID)
                                    {
                                        flag7 = true;
                                        row12["CharacterID"] = row14["ID"];
                                        break;
                                    }
                                }
                                if (!flag7)
                                {
                                    flag6 = true;
                                    break;
                                }
                            }
                        }
                        if (!flag6)
                        {
                            DataRow row15 = null;
                            foreach (DataRow row16 in dsImport.Tables["EngageIDTable"].Rows)
                            {
                                if (((int) row16["ID"]) == engageID)
                                {
                                    row15 = row16;
                                    break;
                                }
                            }
                            if (row15 != null)
                            {
                                DataRow existingEngageRow = null;
                                // No break, so the last engage row with a matching GUID is the one
                                // overridden.
                                foreach (DataRow row17 in this.dsEngage.Tables["EngageIDTable"].Rows)
                                {
                                    if (((string) row17["GUID"]) == ((string) row15["GUID"]))
                                    {
                                        existingEngageRow = row17;
                                    }
                                }
                                if (existingEngageRow != null)
                                {
                                    if (notOverrideAllMeshesSet)
                                    {
                                        continue;
                                    }
                                    if (!overrideAllMeshesSet)
                                    {
                                        string str5 = "Animation Override Option";
                                        string str6 = "Engage animation :\r\n\r\n    " + ((string) existingEngageRow["GroupName"]) + "\r\n      " + ((string) existingEngageRow["Name"]) + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                                        ImportCharacterOverrideForm form3 = new ImportCharacterOverrideForm(str5, str6, this.graphicWindow);
                                        this.graphicWindow.ShowDialog(form3);
                                        this.graphicWindow.Refresh3DEvironment();
                                        notOverrideAllMeshesSet = form3.notOverrideAllMeshesSet;
                                        overrideAllMeshesSet = form3.overrideAllMeshesSet;
                                        if (form3.notOverriding | notOverrideAllMeshesSet)
                                        {
                                            continue;
                                        }
                                    }
                                    row15["NewID"] = existingEngageRow["ID"];
                                    row15["Name"] = existingEngageRow["Name"];
                                    row15["GroupName"] = existingEngageRow["GroupName"];
                                    // The old engage entry is removed from the current character's
                                    // data set and from the engage data set before being re-added
                                    // under the same ID. Set rows belonging to other characters
                                    // are left to the deletion call.
                                    AnimationStorer.DeleteActionEntryInIndividualDataSet(dataSet, characterID, "", "", (int) existingEngageRow["ID"], BoneAction.Type.Engaged.ToString());
                                    AnimationStorer.DeleteEntryInEngageDataSet(this.dsEngage, (int) existingEngageRow["ID"], -1, -1);
                                }
                                else
                                {
                                    string tryGroupName = null;
                                    ArrayList list3 = new ArrayList();
                                    // As with actions, new engage IDs are one above the highest
                                    // existing ID and never below 100.
                                    int num4 = 99;
                                    ArrayList list4 = new ArrayList();
                                    foreach (DataRow row19 in this.dsEngage.Tables["EngageIDTable"].Rows)
                                    {
                                        list3.Add((string) row19["GroupName"]);
                                        if (((string) row19["GroupGUID"]) == ((string) row15["GroupGUID"]))
                                        {
                                            tryGroupName = (string) row19["GroupName"];
                                        }
                                        if (num4 < ((int) row19["ID"]))
                                        {
                                            num4 = (int) row19["ID"];
                                        }
                                        list4.Add((string) row19["Name"]);
                                    }
                                    if (tryGroupName == null)
                                    {
                                        // The group name is reused when the group GUID already
                                        // exists. Otherwise it is made unique across all engage
                                        // groups. Engage names are made unique across all engage
                                        // rows, whatever their group.
                                        tryGroupName = My3DUtil.GetUniqueName(list3, (string) row15["GroupName"]);
                                    }
                                    row15["NewID"] = num4 + 1;
                                    row15["Name"] = My3DUtil.GetUniqueName(list4, (string) row15["Name"]);
                                    row15["GroupName"] = tryGroupName;
                                }
                                DataRow row20 = this.dsEngage.Tables["EngageIDTable"].NewRow();
                                // The row is added to the table before its contents are copied in.
                                // CopyDataRowContents also copies the old ID, so ID is reset to
                                // NewID right after.
                                this.dsEngage.Tables["EngageIDTable"].Rows.Add(row20);
                                My3DUtil.CopyDataRowContents(row20, row15);
                                row20["ID"] = row15["NewID"];
                                row20["IsIntrinsic"] = row["IsIntrinsic"];
                                // The background sound file is named by the new engage ID. When
                                // the import carries no sound, any stale file under that ID is
                                // deleted; a failure to delete is ignored.
                                string filename = SoundManager.soundFilePathEngageBG + @"\EG_" + ((int) row15["NewID"]) + "_BG.wav";
                                if (row15["SoundData"] != System.DBNull.Value)
                                {
                                    byte[] buffer2 = (byte[]) row15["SoundData"];
                                    FileStream stream2 = new FileStream(filename, FileMode.Create);
                                    stream2.Write(buffer2, 0, buffer2.Length);
                                    stream2.Close();
                                    // The sound bytes are cleared after writing so they are not
                                    // kept in the row copied above or written into the engage data
                                    // set.
                                    row15["SoundData"] = System.DBNull.Value;
                                }
                                else
                                {
                                    FileInfo info2 = new FileInfo(filename);
                                    if (info2.Exists)
                                    {
                                        try
                                        {
                                            info2.Delete();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // Sound marks and effects are matched on the engage's old ID and
                                // re-parented to its new ID. They are dropped if no engage sound
                                // data set was loaded.
                                if (engageActionSoundDataSet != null)
                                {
                                    foreach (DataRow row21 in dsImport.Tables["SoundTimeMarkTable"].Rows)
                                    {
                                        if (((int) row21["ParentID"]) == ((int) row15["ID"]))
                                        {
                                            DataRow row22 = engageActionSoundDataSet.Tables["SoundTimeMarkTable"].NewRow();
                                            engageActionSoundDataSet.Tables["SoundTimeMarkTable"].Rows.Add(row22);
                                            My3DUtil.CopyDataRowContents(row22, row21);
                                            row22["ParentID"] = row15["NewID"];
                                        }
                                    }
                                    foreach (DataRow row23 in dsImport.Tables["SoundEffectTable"].Rows)
                                    {
                                        if (((int) row23["ParentID"]) == ((int) row15["ID"]))
                                        {
                                            DataRow row24 = engageActionSoundDataSet.Tables["SoundEffectTable"].NewRow();
                                            engageActionSoundDataSet.Tables["SoundEffectTable"].Rows.Add(row24);
                                            My3DUtil.CopyDataRowContents(row24, row23);
                                            row24["ParentID"] = row15["NewID"];
                                        }
                                    }
                                }
                                foreach (DataRow row25 in dsImport.Tables["SetTable"].Rows)
                                {
                                    if (((int) row25["EngageID"]) == ((int) row15["ID"]))
                                    {
                                        DataSet characterSet;
                                        // The current character's data set is reused rather than
                                        // reloaded, so its pending changes are not lost. Other
                                        // characters' sets are loaded, given the action, and
                                        // written at once.
                                        if (((int) row25["CharacterID"]) == characterID)
                                        {
                                            characterSet = dataSet;
                                        }
                                        else
                                        {
                                            characterSet = AnimationStorer.GetCharacterIndividualDataSet((int) row25["CharacterID"]);
                                        }
                                        if (characterSet != null)
                                        {
                                            // Each participating character's action gets a new ID,
                                            // one above the highest in that character's table and
                                            // never below 100. Every set action takes the engage's
                                            // name and group.
                                            int num5 = 99;
                                            foreach (DataRow row26 in characterSet.Tables["ActionTable"].Rows)
                                            {
                                                if (num5 < ((int) row26["ID"]))
                                                {
                                                    num5 = (int) row26["ID"];
                                                }
                                            }
                                            num5++;
                                            DataRow row27 = this.dsEngage.Tables["SetTable"].NewRow();
                                            this.dsEngage.Tables["SetTable"].Rows.Add(row27);
                                            My3DUtil.CopyDataRowContents(row27, row25);
                                            row27["EngageID"] = row15["NewID"];
                                            row27["ActionID"] = num5;
                                            DataRow row28 = null;
                                            foreach (DataRow row29 in dsImport.Tables["ActionTable"].Rows)
                                            {
                                                // No break, so the last imported action matching
                                                // both the old action ID and the character wins.
                                                if ((((int) row29["ID"]) == ((int) row25["ActionID"])) && (((string) row29["CharacterGuid"]) == ((string) row25["CharacterGuid"])))
                                                {
                                                    row28 = row29;
                                                }
                                            }
                                            if (row28 != null)
                                            {
                                                row28["Name"] = row15["Name"];
                                                row28["NewID"] = num5;
                                                row28["EngageID"] = row15["NewID"];
                                                row28["GroupName"] = row15["GroupName"];
                                                this.ImportAnimation(importingVersion, characterSet, row28);
                                                if (dataSet != characterSet)
                                                {
                                                    AnimationStorer.WriteCharacterIndividualDataSet(characterSet);
                                                }
                                            }
                                        }
                                    }
                                }
                                numAnimationsImported++;
                            }
                        }
                    }
                }
            }
            // Only the character processed last is reported in the name lists.
            if (dataSet != null)
            {
                int num7 = AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dataSet);
                if (num7 != -1)
                {
                    foreach (DataRow row30 in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (((int) row30["ID"]) == num7)
                        {
                            studioNames.Add(row30["StudioName"]);
                            projectNames.Add(row30["ProjectName"]);
                            groupNames.Add(row30["GroupName"]);
                            break;
                        }
                    }
                }
            }
            // Reached with dataSet null when no imported row matched a listed character, so the
            // writer is handed null in that case.
            AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
            AnimationStorer.WriteEngageActionDataSet(this.dsEngage);
            AnimationStorer.WriteEngageActionSoundDataSet(engageActionSoundDataSet);
        }

        /// <summary>
        /// Adds the action row under its NewID and writes its animation and sound files into that
        /// character's folders, creating the folders if needed. The binary columns are cleared on
        /// the import row afterwards.
        /// </summary>
        private void ImportAnimation(string importingVersion, DataSet dsCharacter, DataRow newActionRow)
        {
            DataRow row2 = dsCharacter.Tables["ActionTable"].NewRow();
            dsCharacter.Tables["ActionTable"].Rows.Add(row2);
            My3DUtil.CopyDataRowContents(row2, newActionRow);
            row2["ID"] = newActionRow["NewID"];
            int characterIDFromCharacterIndividualDataSet = AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dsCharacter);
            int num2 = (int) newActionRow["NewID"];
            string animationDataPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterIDFromCharacterIndividualDataSet + @"\Animation";
            if (!Directory.Exists(animationDataPath))
            {
                Directory.CreateDirectory(animationDataPath);
            }
            string filename = num2 + ".ani";
            // Animation data is written only for import versions other than 1.0, 1.1, 2.0, 2.1 and
            // 2.2. For those versions no .ani file is written, but ActionData is still cleared.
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
                    // Write failures are shown only in debug mode; otherwise they are swallowed.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(exception.ToString());
                    }
                }
            }
            newActionRow["ActionData"] = System.DBNull.Value;
            string soundDataPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterIDFromCharacterIndividualDataSet + @"\Sound";
            if (!Directory.Exists(soundDataPath))
            {
                Directory.CreateDirectory(soundDataPath);
            }
            string path = soundDataPath + @"\" + num2 + ".wav";
            string str5 = soundDataPath + @"\" + num2 + "_BG.wav";
            if (newActionRow["IndSoundData"] != System.DBNull.Value)
            {
                byte[] buffer2 = (byte[]) newActionRow["IndSoundData"];
                FileStream stream2 = new FileStream(path, FileMode.Create);
                stream2.Write(buffer2, 0, buffer2.Length);
                stream2.Close();
                newActionRow["IndSoundData"] = System.DBNull.Value;
            }
            else
            {
                // A missing individual sound deletes any file left under the reused ID, so an
                // overridden action does not keep its old sound. The background sound below
                // follows the same rule.
                FileInfo info2 = new FileInfo(path);
                if (info2.Exists)
                {
                    try
                    {
                        info2.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            if (newActionRow["BGSoundData"] != System.DBNull.Value)
            {
                byte[] buffer3 = (byte[]) newActionRow["BGSoundData"];
                FileStream stream3 = new FileStream(str5, FileMode.Create);
                stream3.Write(buffer3, 0, buffer3.Length);
                stream3.Close();
                newActionRow["BGSoundData"] = System.DBNull.Value;
            }
            else
            {
                FileInfo info3 = new FileInfo(str5);
                if (info3.Exists)
                {
                    try
                    {
                        info3.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Imports play sets, matched by SetGuid. A new set is placed under the first location
        /// found by GUID: an existing group, then an existing project (adding the group), then an
        /// existing studio (adding the project and group), and otherwise a new studio as well.
        /// Names are made unique at each new level.
        /// </summary>
        private void ImportAnimaionPlaySets(DataSet dsImport, ref int numAnimationPlaySetsImported, ArrayList studioNames, ArrayList projectNames, ArrayList groupNames)
        {
            DataSet animationPlayBaseDataSet =
                CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
            dsImport.Tables["PlaySetTable"].Columns.Add(new DataColumn("NewID", typeof(int)));
            bool overrideAllMeshesSet = false;
            bool notOverrideAllMeshesSet = false;
            foreach (DataRow row in dsImport.Tables["PlaySetTable"].Rows)
            {
                DataRow existingActionPlaySet = null;
                foreach (DataRow row2 in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                {
                    // An existing set is reported in the name lists before the override prompt, so
                    // it is listed even if the user then declines.
                    if (((string) row2["SetGuid"]) == ((string) row["SetGuid"]))
                    {
                        existingActionPlaySet = row2;
                        foreach (DataRow row3 in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) row3["GUID"]) == ((string) row2["StudioGuid"]))
                            {
                                studioNames.Add(row3["Name"]);
                                projectNames.Add(row2["ProjectName"]);
                                groupNames.Add(row2["GroupName"]);
                                break;
                            }
                        }
                        break;
                    }
                }
                if (existingActionPlaySet == null)
                {
                    bool flag3 = false;
                    foreach (DataRow row5 in animationPlayBaseDataSet.Tables["GroupTable"].Rows)
                    {
                        if (((string) row5["GUID"]) == ((string) row["GroupGuid"]))
                        {
                            row["StudioGuid"] = row5["StudioGuid"];
                            row["ProjectName"] = row5["ProjectName"];
                            row["GroupName"] = row5["Name"];
                            flag3 = true;
                            break;
                        }
                    }
                    if (!flag3)
                    {
                        foreach (DataRow row6 in animationPlayBaseDataSet.Tables["ProjectTable"].Rows)
                        {
                            if (((string) row6["GUID"]) == ((string) row["ProjectGuid"]))
                            {
                                row["StudioGuid"] = row6["StudioGuid"];
                                row["ProjectName"] = row6["Name"];
                                ArrayList nameList = new ArrayList();
                                foreach (DataRow row7 in animationPlayBaseDataSet.Tables["GroupTable"].Rows)
                                {
                                    nameList.Add((string) row7["Name"]);
                                }
                                row["GroupName"] = My3DUtil.GetUniqueName(nameList, (string) row["GroupName"]);
                                DataRow row8 = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                                animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(row8);
                                row8["Name"] = row["GroupName"];
                                row8["GUID"] = row["GroupGuid"];
                                row8["ProjectName"] = row["ProjectName"];
                                row8["StudioGuid"] = row["StudioGuid"];
                                flag3 = true;
                                break;
                            }
                        }
                    }
                    if (!flag3)
                    {
                        foreach (DataRow row9 in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) row9["GUID"]) == ((string) row["StudioGuid"]))
                            {
                                row["StudioGuid"] = row9["GUID"];
                                ArrayList list3 = new ArrayList();
                                foreach (DataRow row10 in animationPlayBaseDataSet.Tables["ProjectTable"].Rows)
                                {
                                    list3.Add((string) row10["Name"]);
                                }
                                row["ProjectName"] = My3DUtil.GetUniqueName(list3, (string) row["ProjectName"]);
                                DataRow row11 = animationPlayBaseDataSet.Tables["ProjectTable"].NewRow();
                                animationPlayBaseDataSet.Tables["ProjectTable"].Rows.Add(row11);
                                row11["Name"] = row["ProjectName"];
                                row11["GUID"] = row["ProjectGuid"];
                                row11["StudioGuid"] = row["StudioGuid"];
                                DataRow row12 = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                                animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(row12);
                                row12["Name"] = row["GroupName"];
                                row12["GUID"] = row["GroupGuid"];
                                row12["ProjectName"] = row["ProjectName"];
                                row12["StudioGuid"] = row["StudioGuid"];
                                flag3 = true;
                                break;
                            }
                        }
                    }
                    if (!flag3)
                    {
                        ArrayList list4 = new ArrayList();
                        foreach (DataRow row13 in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            list4.Add((string) row13["Name"]);
                        }
                        // A new studio goes into the character list's StudioTable, taking Hidden,
                        // Information and Link from the imported studio with the same GUID.
                        row["StudioName"] = My3DUtil.GetUniqueName(list4, (string) row["StudioName"]);
                        DataRow row14 = this.dsCharacterList.Tables["StudioTable"].NewRow();
                        this.dsCharacterList.Tables["StudioTable"].Rows.Add(row14);
                        row14["Name"] = row["StudioName"];
                        row14["GUID"] = row["StudioGuid"];
                        foreach (DataRow row15 in dsImport.Tables["StudioTable"].Rows)
                        {
                            if (((string) row15["GUID"]) == ((string) row["StudioGuid"]))
                            {
                                row14["Hidden"] = row15["Hidden"];
                                row14["Information"] = row15["Information"];
                                row14["Link"] = row15["Link"];
                            }
                        }
                        DataRow row16 = animationPlayBaseDataSet.Tables["ProjectTable"].NewRow();
                        animationPlayBaseDataSet.Tables["ProjectTable"].Rows.Add(row16);
                        row16["Name"] = row["ProjectName"];
                        row16["GUID"] = row["ProjectGuid"];
                        row16["StudioGuid"] = row["StudioGuid"];
                        DataRow row17 = animationPlayBaseDataSet.Tables["GroupTable"].NewRow();
                        animationPlayBaseDataSet.Tables["GroupTable"].Rows.Add(row17);
                        row17["Name"] = row["GroupName"];
                        row17["GUID"] = row["GroupGuid"];
                        row17["ProjectName"] = row["ProjectName"];
                        row17["StudioGuid"] = row["StudioGuid"];
                    }
                    foreach (DataRow row18 in this.dsCharacterList.Tables["StudioTable"].Rows)
                    {
                        if (((string) row18["GUID"]) == ((string) row["StudioGuid"]))
                        {
                            studioNames.Add(row18["Name"]);
                            projectNames.Add(row["ProjectName"]);
                            groupNames.Add(row["GroupName"]);
                            break;
                        }
                    }
                    // New set IDs are one above the highest SetID and never below 100.
                    int num3 = 99;
                    foreach (DataRow row19 in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                    {
                        if (((int) row19["SetID"]) > num3)
                        {
                            num3 = (int) row19["SetID"];
                        }
                    }
                    row["NewID"] = num3 + 1;
                    DataRow row20 = animationPlayBaseDataSet.Tables["PlaySetTable"].NewRow();
                    My3DUtil.CopyDataRowContents(row20, row);
                    row20["SetID"] = row["NewID"];
                    ArrayList list5 = new ArrayList();
                    // The set name is made unique within its group, project and studio. This runs
                    // before row20 is added, so the new row is not counted.
                    foreach (DataRow row21 in animationPlayBaseDataSet.Tables["PlaySetTable"].Rows)
                    {
                        if (((((string) row21["GroupName"]) == ((string) row["GroupName"])) && (((string) row21["ProjectName"]) == ((string) row["ProjectName"]))) && (((string) row21["StudioGuid"]) == ((string) row["StudioGuid"])))
                        {
                            list5.Add((string) row21["SetName"]);
                        }
                    }
                    row20["SetName"] = My3DUtil.GetUniqueName(list5, (string) row["SetName"]);
                    animationPlayBaseDataSet.Tables["PlaySetTable"].Rows.Add(row20);
                    this.ImporPlaySetDataSet(dsImport, (int) row["SetID"], (int) row20["SetID"], ref numAnimationPlaySetsImported);
                }
                else if (!notOverrideAllMeshesSet)
                {
                    if (!overrideAllMeshesSet)
                    {
                        string inSeason = "Animation Play set Override Option";
                        string characterGuid = "";
                        foreach (DataRow row22 in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if (((string) row22["GUID"]) == ((string) existingActionPlaySet["StudioGuid"]))
                            {
                                characterGuid = (string) row22["Name"];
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
                    // An override keeps the existing SetID and set name and replaces only
                    // IsIntrinsic and the set contents.
                    existingActionPlaySet["IsIntrinsic"] = row["IsIntrinsic"];
                    this.ImporPlaySetDataSet(dsImport, (int) row["SetID"], (int) existingActionPlaySet["SetID"], ref numAnimationPlaySetsImported);
                }
            }
            CharacterAnimationPlayStorer.WriteAnimationPlaySetListDataSet(animationPlayBaseDataSet);
        }

        /// <summary>
        /// Builds a fresh play data set for newSetID from the imported rows with oldSetID. Copied
        /// rows keep their old SetID values, since only the data set is keyed by the new ID.
        /// </summary>
        private void ImporPlaySetDataSet(DataSet dsImport, int oldSetID, int newSetID, ref int numAnimationPlaySetsImported)
        {
            DataSet animationPlayDataSet = CharacterAnimationPlayStorer.CreateAnimationPlayDataSet(newSetID);
            foreach (DataRow row in dsImport.Tables["CharacterInfoTable"].Rows)
            {
                if (((int) row["SetID"]) == oldSetID)
                {
                    DataRow row2 = animationPlayDataSet.Tables["CharacterInfoTable"].NewRow();
                    animationPlayDataSet.Tables["CharacterInfoTable"].Rows.Add(row2);
                    My3DUtil.CopyDataRowContents(row2, row);
                }
            }
            foreach (DataRow row3 in dsImport.Tables["AnimationInfoTable"].Rows)
            {
                if (((int) row3["SetID"]) == oldSetID)
                {
                    DataRow row4 = animationPlayDataSet.Tables["AnimationInfoTable"].NewRow();
                    animationPlayDataSet.Tables["AnimationInfoTable"].Rows.Add(row4);
                    My3DUtil.CopyDataRowContents(row4, row3);
                }
            }
            CharacterAnimationPlayStorer.WriteAnimationPlayDataSet(animationPlayDataSet);
            numAnimationPlaySetsImported++;
        }

        /// <summary>
        /// Safe and Quick styles act as a pair of radio choices. The other three items toggle on
        /// their own.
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
                    // Clamped to between 0 and five pixels less than the main panel width. If the
                    // panel is narrower than 5, the result is 0.
                    this.viewPortLayoutManager.widthModifier = Math.Max(0, Math.Min(this.panelMainControl.Width - 5, value));
                }
            }
        }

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
                    // Clamped the same way against the bottom bar height.
                    this.viewPortLayoutManager.heightModifier = Math.Max(0, Math.Min(this.modellingControlBottomBar.Height - 5, value));
                }
            }
        }

        public float ViewPortWRatio
        {
            get
            {
                if (this.viewPortLayoutManager != null)
                {
                    return this.viewPortLayoutManager.wRatio;
                }
                // Without a layout manager the split is reported as the midpoint, and the setter
                // does nothing.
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

        public void SetRenderArea(int style)
        {
            if (this.viewPortLayoutManager != null)
            {
                this.viewPortLayoutManager.SetRenderArea(style);
            }
        }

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
                // Returns null when the current layout is not one of the three-view layouts.
                return null;
            }
        }
    }
}
