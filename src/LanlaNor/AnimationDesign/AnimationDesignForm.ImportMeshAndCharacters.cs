using System;
using System.IO;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm : BaseAppForm
	{
        /// <summary>
        /// Entry point: shows the open dialog, validates and confirms the file, then takes the
        /// unlock path or the import path. Every exception raised inside the try is turned into a
        /// message box and a 3D refresh, so none reaches the caller, and the cursor saved first is
        /// put back at the end whether the dialog was cancelled, the import ran or it failed.
        /// </summary>
        private void ImportFromExportingFile()
        {
            // Saved so the wait cursor set below can be undone at the end of the method.
            System.Windows.Forms.Cursor c = this.Cursor;
            OpenFileForm ofm = new OpenFileForm(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Tutorial", "vwf", graphicWindow, null);
            if (graphicWindow.ShowDialog(ofm) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // Both data sets are reloaded from storage before anything is read from the
                    // file, so the GUID and ID lookups below see the stored state rather than
                    // whatever the form held in memory.
                    this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                    this.dsEngage = AnimationStorer.GetEngageActionDataSet();
                    System.Data.DataSet dsImport = new System.Data.DataSet();
                    // ReadSchema applies the schema embedded in the file, so columns come back
                    // typed; the direct (int) and (bool) casts on infoRow depend on that typing. A
                    // missing or empty InfoTable throws on the next line and ends in the generic
                    // "data format may be invalid" message.
                    dsImport.ReadXml(ofm.FileName, System.Data.XmlReadMode.ReadSchema);
                    System.Data.DataRow infoRow = dsImport.Tables["InfoTable"].Rows[0];
                    string importingVersion = (string)infoRow["VersionNo"];
                    // The version strings are split by GetMajorVersionNum and GetMinorVersionNum
                    // and parsed with int.Parse, so a part that is not an integer throws
                    // FormatException and lands in the generic failure handler.
                    int majorVersionNum = int.Parse(GetMajorVersionNum((string)infoRow["VersionNo"]));
                    int minorVersionNum = int.Parse(GetMinorVersionNum((string)infoRow["VersionNo"]));
                    int localMajorVersionNum = int.Parse(GetMajorVersionNum(AbstractGraphicWindow.FormatVersion));
                    int localMinorVersionNum = int.Parse(GetMinorVersionNum(AbstractGraphicWindow.FormatVersion));

                    // Rejects only data that is strictly newer: a larger major number, or an equal
                    // major with a larger minor. For example, file major 3 minor 4 against local
                    // major 3 minor 2 is rejected, while file major 2 minor 9 against local major
                    // 3 minor 0 is accepted, because the minors are compared only when the majors
                    // are equal.
                    bool reallySaving = true;
                    if (majorVersionNum > localMajorVersionNum)
                    {
                        reallySaving = false;
                    }
                    else
                    {
                        if ((majorVersionNum == localMajorVersionNum) && (minorVersionNum > localMinorVersionNum))
                        {
                            reallySaving = false;
                        }
                    }
                    if (!reallySaving)
                    {
						System.Windows.Forms.MessageBox.Show("Importing failed. The version of the import data is newer than this software and the data is not compatible.", "Importing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        this.graphicWindow.Refresh3DEvironment();
                    }
                    else
                    {
                        string shownImportingMessage = string.Empty;
                        // The ForUnlock flag only chooses the confirmation text; which branch
                        // actually runs after "Yes" is decided by whether the file contains an
                        // UnlockTable.
                        if (!(bool)infoRow["ForUnlock"])
                        {
                            shownImportingMessage += ((int)infoRow["NumCharacters"]).ToString() + "    objects\r\n";
                            shownImportingMessage += ((int)infoRow["NumAnimations"]).ToString() + "    animations\r\n";
                            shownImportingMessage += ((int)infoRow["NumPlaySets"]).ToString() + "    play sets\r\n";
                            shownImportingMessage += "\r\nWill be imported. Are you sure you want to do this.";
                        }
                        else
                        {
							shownImportingMessage += ((int)infoRow["NumUnlocks"]).ToString() + "    unlocks\r\n";
							shownImportingMessage += "\r\nWill be performed. Are you sure you want to do this.";
                        }

                        // Answering No skips all work and falls through to the refresh below.
                        if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(shownImportingMessage, "Importing", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                        {
                            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            this.graphicWindow.Refresh3DEvironment();

                            System.Data.DataTable importedUnlockTable = null;
                            // The string indexer of DataTableCollection returns null for a table
                            // that is absent, so a null here means an ordinary import file.
                            try
                            {
                                importedUnlockTable = dsImport.Tables["UnlockTable"];
                            }
                            catch
                            {
                            }
                            if (importedUnlockTable != null)
                            {
                                // The first row's Data column holds a complete nested data set
                                // serialized as XML with its schema; it is parsed from memory the
                                // same way as the outer file.
                                System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])importedUnlockTable.Rows[0]["Data"]);
                                System.Data.DataSet dsUnlock = new System.Data.DataSet();
                                dsUnlock.ReadXml(ms, System.Data.XmlReadMode.ReadSchema);
                                ms.Close();

                                System.Data.DataTable cTable = dsUnlock.Tables["C"];
                                System.Data.DataTable sTable = dsUnlock.Tables["S"];
                                System.Collections.ArrayList mUnlockedSites = new System.Collections.ArrayList();
                                System.Collections.ArrayList oUnlockedGUIDs = new System.Collections.ArrayList();
                                System.Collections.ArrayList cUnlockedGUIDs = new System.Collections.ArrayList();

                                // The C table fills two parallel lists: entry i of mUnlockedSites
                                // is the mesh GUID (CGUI) that belongs with the object GUID (OGUI)
                                // at entry i of oUnlockedGUIDs, so both lists must keep the same
                                // order and length.
                                foreach (System.Data.DataRow aDataRow in cTable.Rows)
                                {
                                    mUnlockedSites.Add((string)aDataRow["CGUI"]);
                                    oUnlockedGUIDs.Add((string)aDataRow["OGUI"]);
                                }
                                foreach (System.Data.DataRow aDataRow in sTable.Rows)
                                {
                                    cUnlockedGUIDs.Add((string)aDataRow["SGUI"]);
                                }

                                int numUnlocked = 0;
                                System.Collections.ArrayList lockedOGUIDs = new System.Collections.ArrayList();

                                // For each object GUID the local CharacterTable is scanned for a
                                // row with that GUID; -1 stays as the sentinel when no local
                                // character matches, and such entries are skipped without being
                                // counted.
                                for (int i = 0; i < oUnlockedGUIDs.Count; i++)
                                {
                                    string theOGuid = (string)oUnlockedGUIDs[i];
                                    lockedOGUIDs.Add(theOGuid);

                                    int CID = -1;
                                    foreach (System.Data.DataRow aDataRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                                    {
                                        if ((string)aDataRow["GUID"] == theOGuid)
                                        {
                                            CID = (int)aDataRow["ID"];
                                            break;
                                        }
                                    }

                                    if (CID != -1)
                                    {
                                        // Loads the stored per-character data set by the local
                                        // character ID; a null result skips this object.
                                        System.Data.DataSet dsIndividual = AnimationStorer.GetCharacterIndividualDataSet(CID);
                                        if (dsIndividual != null)
                                        {
                                            // Any exception while patching or writing one
                                            // character is swallowed, so one bad character does
                                            // not stop the remaining unlocks.
                                            try
                                            {
                                                bool hasDataChanged = false;
                                                for (int j = 0; j < mUnlockedSites.Count; j++)
                                                {
                                                    if (theOGuid == (string)oUnlockedGUIDs[i])
                                                    {
                                                        string aMGuid = (string)mUnlockedSites[i];

                                                        // A stored mesh matches when its own GUID equals the
                                                        // listed mesh GUID, or when its OriginalGUID does;
                                                        // the DBNull test must come before the cast, because
                                                        // casting DBNull to string throws.
                                                        foreach (System.Data.DataRow theDataRow in dsIndividual.Tables["CharacterMeshTable"].Rows)
                                                        {
                                                            if ((string)theDataRow["GUID"] == aMGuid || ((theDataRow["OriginalGUID"] != System.DBNull.Value) && (string)theDataRow["OriginalGUID"] == aMGuid))
                                                            {
                                                                // Only meshes that are still protected are changed
                                                                // and counted, so an unlock file applied a second
                                                                // time reports 0.
                                                                if ((bool)theDataRow["CopyRightProtected"])
                                                                {
                                                                    theDataRow["CopyRightProtected"] = false;
                                                                    numUnlocked++;
                                                                    hasDataChanged = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // The per-character data set is written only when at
                                                // least one flag was cleared, so unchanged data is
                                                // not rewritten.
                                                if (hasDataChanged)
                                                {
                                                    AnimationStorer.WriteCharacterIndividualDataSet(dsIndividual);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }

                                // Reports the total number of flags cleared across all objects; it
                                // is 0 when no object or mesh GUID matched.
                                System.Windows.Forms.MessageBox.Show(numUnlocked.ToString() + "    copyright unlocks performed", "Unlock Protection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                            else
                            {
                                // Without an UnlockTable the file must carry a MiscTable whose
                                // first row holds another nested data set in MiscData; if that
                                // table is missing or empty, nothing is imported and no result
                                // form is shown.
                                System.Data.DataTable MiscTable = dsImport.Tables["MiscTable"];
                                if (MiscTable != null)
                                {
                                    if (MiscTable.Rows.Count > 0)
                                    {
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])MiscTable.Rows[0]["MiscData"]);
                                        System.Data.DataSet dsMisc = new System.Data.DataSet();
                                        dsMisc.ReadXml(ms, System.Data.XmlReadMode.ReadSchema);
                                        ms.Close();

                                        System.Data.DataTable importCharacterTable = dsMisc.Tables["CharacterTable"];
                                        System.Data.DataTable miscTable = dsMisc.Tables["MiscTable"];
                                        // A DataTable can belong to only one DataSet, so the
                                        // character table is removed from dsMisc before it is
                                        // added to dsImport; adding it first would throw
                                        // ArgumentException. After this, ImportCharacters finds
                                        // CharacterTable in dsImport next to the mesh, frame and
                                        // ambient color tables.
                                        dsMisc.Tables.Remove(importCharacterTable);
                                        dsImport.Tables.Add(importCharacterTable);

                                        System.Data.DataTable characterMeshTable = dsImport.Tables["CharacterMeshTable"];

                                        // Rows are matched by position: row i of the misc table
                                        // supplies the overwrite, local data and protection flags
                                        // (CP, SP, CPE, SPE) for row i of CharacterMeshTable. The
                                        // misc table therefore must not have more rows than the
                                        // mesh table, or the index throws and the import ends with
                                        // the generic failure message.
                                        for (int i = 0; i < miscTable.Rows.Count; i++)
                                        {
                                            characterMeshTable.Rows[i]["HasOverWritePower"] = miscTable.Rows[i]["HasOverWritePower"];
                                            characterMeshTable.Rows[i]["LocalMCData"] = miscTable.Rows[i]["LocalMCData"];
                                            characterMeshTable.Rows[i]["CopyRightProtected"] = miscTable.Rows[i]["CP"];
                                            characterMeshTable.Rows[i]["ShareProtected"] = miscTable.Rows[i]["SP"];
                                            characterMeshTable.Rows[i]["CopyRightProtectionEnabled"] = miscTable.Rows[i]["CPE"];
                                            characterMeshTable.Rows[i]["ShareProtectionEnabled"] = miscTable.Rows[i]["SPE"];
                                        }

                                        // These lists collect the studio, project and group names
                                        // touched by the three import steps and are passed to
                                        // ImportResultForm together with the three counters.
                                        System.Collections.ArrayList studioNames = new System.Collections.ArrayList();
                                        System.Collections.ArrayList projectNames = new System.Collections.ArrayList();
                                        System.Collections.ArrayList groupNames = new System.Collections.ArrayList();
                                        int numCharactersImported = 0;
                                        int numAnimationsImported = 0;
                                        int numPlaySetsImported = 0;

                                        // The three steps run in this order on the same dsImport;
                                        // ImportCharacters clears the character, mesh, frame and
                                        // ambient color tables of dsImport when it finishes, so
                                        // the later steps see those tables empty.
                                        this.ImportCharacters(importingVersion, dsImport, ref numCharactersImported, studioNames, projectNames, groupNames);
                                        this.ImportAnimations(importingVersion, dsImport, ref numAnimationsImported, studioNames, projectNames, groupNames);
                                        this.ImportAnimaionPlaySets(dsImport, ref numPlaySetsImported, studioNames, projectNames, groupNames);

                                        ImportResultForm irf = new ImportResultForm(this.graphicWindow, null, numCharactersImported, numAnimationsImported, numPlaySetsImported, studioNames, projectNames, groupNames);
                                        this.graphicWindow.ShowDialog(irf);
                                    }
                                }
                            }
                        }

                        this.graphicWindow.Refresh3DEvironment();
                    }
                }
				catch (System.OutOfMemoryException)
				{
					// OutOfMemoryException is caught ahead of the general Exception handler so it
					// gets its own message; C# rejects a specific catch placed after a general
					// one, so this handler must stay first.
					System.Windows.Forms.MessageBox.Show("Local machine's memory runs out. Action failed.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					this.graphicWindow.Refresh3DEvironment();
				}
				catch (System.Exception ex)
                {
					// With the static debug switch on, the full exception text is shown before the
					// user-facing message.
					if (AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(ex.ToString());
					}
                    System.Windows.Forms.MessageBox.Show("Importing failed to complete. The data format may be invalid. Please try again.", "Importing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    this.graphicWindow.Refresh3DEvironment();
                }
            }

            // Runs on every path, including a cancelled dialog, and puts back the cursor saved at
            // the start.
            this.graphicWindow.Refresh3DEvironment();
            this.Cursor = c;
        }

        /// <summary>
        /// Copies each character row from dsImport into the local character list under a fresh ID,
        /// placing it in an existing or newly created studio, project and group. It then builds and
        /// stores that character's own data set from the frame, ambient color and mesh rows that
        /// carry its import ID. numCharactersImported goes up once per mesh that ImportMesh
        /// accepts, not once per character row. The updated character list is written once after
        /// the loop, and the import tables are then emptied.
        /// </summary>
        private void ImportCharacters(string importingVersion, System.Data.DataSet dsImport, ref int numCharactersImported,
            System.Collections.ArrayList studioNames, System.Collections.ArrayList projectNames, System.Collections.ArrayList groupNames)
        {
            // NewID records the ID given to each character in the local list, while the import ID
            // stays in ID, because frame, color and mesh rows are still matched by the old ID.
            // Adding the column throws DuplicateNameException if dsImport already has it, so this
            // method can run only once per imported data set.
            dsImport.Tables["CharacterTable"].Columns.Add(new System.Data.DataColumn("NewID", typeof(int)));

            bool allOverride = false;
            bool allNoOverride = false;
            bool shareProtectionFound = false;

            foreach (System.Data.DataRow aCharacterRow in dsImport.Tables["CharacterTable"].Rows)
            {
                System.Data.DataRow savedCharacterRow = null;

                aCharacterRow["GUID"] = System.Guid.NewGuid(); //this must be done because in case import appears twice studioTable gets replaced and 2 studios with same name and different guids show up.

                if (savedCharacterRow == null)
                {
                    // Placement is resolved from the most specific match down: an existing group
                    // with the row's GroupGuid, else an existing project with its ProjectGuid,
                    // else an existing studio with its StudioGuid, else a new studio. Each missing
                    // level is created with the imported GUID, so a later character in the same
                    // file with the same GroupGuid finds the new group in the first search and
                    // does not get a duplicate group.
                    bool groupOrProjectFound = false;

                    foreach (System.Data.DataRow checkingGroupTable in this.dsCharacterList.Tables["GroupTable"].Rows)
                    {
                        if ((string)checkingGroupTable["GUID"] == (string)aCharacterRow["GroupGuid"])
                        {
                            // An existing group wins entirely: the character takes the stored
                            // studio, project and group names, replacing the names from the file.
                            aCharacterRow["StudioName"] = checkingGroupTable["StudioName"];
                            aCharacterRow["ProjectName"] = checkingGroupTable["ProjectName"];
                            aCharacterRow["GroupName"] = checkingGroupTable["Name"];
                            groupOrProjectFound = true;
                            break;
                        }
                    }
                    if (!groupOrProjectFound)
                    {
                        foreach (System.Data.DataRow checkingProjectTable in this.dsCharacterList.Tables["ProjectTable"].Rows)
                        {
                            if ((string)checkingProjectTable["GUID"] == (string)aCharacterRow["ProjectGuid"])
                            {
                                aCharacterRow["StudioName"] = checkingProjectTable["StudioName"];
                                aCharacterRow["ProjectName"] = checkingProjectTable["Name"];
                                System.Collections.ArrayList namesUsed = new System.Collections.ArrayList();
                                foreach (System.Data.DataRow checkingGroupTable in this.dsCharacterList.Tables["GroupTable"].Rows)
                                {
                                    if (((string)checkingGroupTable["StudioName"] == ((string)checkingProjectTable["StudioName"]))
                                        && ((string)checkingGroupTable["ProjectName"]) == ((string)checkingProjectTable["Name"]))
                                    {
                                        namesUsed.Add((string)checkingGroupTable["Name"]);
                                    }
                                }
                                // The new group name is made unique, through
                                // My3DUtil.GetUniqueName, against the groups already stored under
                                // this studio and project name.
                                aCharacterRow["GroupName"] = My3DUtil.GetUniqueName(namesUsed, (string)aCharacterRow["GroupName"]);
                                System.Data.DataRow newGroupRow = this.dsCharacterList.Tables["GroupTable"].NewRow();
                                this.dsCharacterList.Tables["GroupTable"].Rows.Add(newGroupRow);
                                newGroupRow["Name"] = aCharacterRow["GroupName"];
                                newGroupRow["GUID"] = aCharacterRow["GroupGuid"];
                                newGroupRow["ProjectName"] = aCharacterRow["ProjectName"];
                                newGroupRow["StudioName"] = aCharacterRow["StudioName"];
                                groupOrProjectFound = true;
                                break;
                            }
                        }
                    }
                    if (!groupOrProjectFound)
                    {
                        foreach (System.Data.DataRow checkingStudioTable in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            if ((string)checkingStudioTable["GUID"] == (string)aCharacterRow["StudioGuid"])
                            {
                                aCharacterRow["StudioName"] = checkingStudioTable["Name"];
                                System.Collections.ArrayList namesUsed = new System.Collections.ArrayList();
                                foreach (System.Data.DataRow checkingProjectTable in this.dsCharacterList.Tables["ProjectTable"].Rows)
                                {
                                    if ((string)checkingProjectTable["StudioName"] == (string)checkingStudioTable["Name"])
                                    {
                                        namesUsed.Add((string)checkingProjectTable["Name"]);
                                    }
                                }
                                // The new project name is made unique only among the projects of
                                // this studio; the group created with it needs no uniqueness check
                                // because its project is new.
                                aCharacterRow["ProjectName"] = My3DUtil.GetUniqueName(namesUsed, (string)aCharacterRow["ProjectName"]);
                                System.Data.DataRow newProjectRow = this.dsCharacterList.Tables["ProjectTable"].NewRow();
                                this.dsCharacterList.Tables["ProjectTable"].Rows.Add(newProjectRow);
                                newProjectRow["Name"] = aCharacterRow["ProjectName"];
                                newProjectRow["GUID"] = aCharacterRow["ProjectGuid"];
                                newProjectRow["StudioName"] = aCharacterRow["StudioName"];
                                System.Data.DataRow newGroupRow = this.dsCharacterList.Tables["GroupTable"].NewRow();
                                this.dsCharacterList.Tables["GroupTable"].Rows.Add(newGroupRow);
                                newGroupRow["Name"] = aCharacterRow["GroupName"];
                                newGroupRow["GUID"] = aCharacterRow["GroupGuid"];
                                newGroupRow["ProjectName"] = aCharacterRow["ProjectName"];
                                newGroupRow["StudioName"] = aCharacterRow["StudioName"];
                                groupOrProjectFound = true;
                                break;
                            }
                        }
                    }
                    if (!groupOrProjectFound)
                    {
                        System.Collections.ArrayList namesUsed = new System.Collections.ArrayList();

                        foreach (System.Data.DataRow checkingStudioTable in this.dsCharacterList.Tables["StudioTable"].Rows)
                        {
                            namesUsed.Add((string)checkingStudioTable["Name"]);
                        }
                        // The studio name is checked against every stored studio. Hidden,
                        // Information and Link are taken from the imported StudioTable row with
                        // the same GUID and stay at the column defaults if no row matches.
                        aCharacterRow["StudioName"] = My3DUtil.GetUniqueName(namesUsed, (string)aCharacterRow["StudioName"]);
                        System.Data.DataRow newStudioRow = this.dsCharacterList.Tables["StudioTable"].NewRow();
                        this.dsCharacterList.Tables["StudioTable"].Rows.Add(newStudioRow);
                        newStudioRow["Name"] = aCharacterRow["StudioName"];
                        newStudioRow["GUID"] = aCharacterRow["StudioGuid"];
                        foreach (System.Data.DataRow importStudioRow in dsImport.Tables["StudioTable"].Rows)
                        {
                            if ((string)importStudioRow["GUID"] == (string)aCharacterRow["StudioGuid"])
                            {
                                newStudioRow["Hidden"] = importStudioRow["Hidden"];
                                newStudioRow["Information"] = importStudioRow["Information"];
                                newStudioRow["Link"] = importStudioRow["Link"];
                            }
                        }
                        System.Data.DataRow newProjectRow = this.dsCharacterList.Tables["ProjectTable"].NewRow();
                        this.dsCharacterList.Tables["ProjectTable"].Rows.Add(newProjectRow);
                        newProjectRow["Name"] = aCharacterRow["ProjectName"];
                        newProjectRow["GUID"] = aCharacterRow["ProjectGuid"];
                        newProjectRow["StudioName"] = aCharacterRow["StudioName"];
                        System.Data.DataRow newGroupRow = this.dsCharacterList.Tables["GroupTable"].NewRow();
                        this.dsCharacterList.Tables["GroupTable"].Rows.Add(newGroupRow);
                        newGroupRow["Name"] = aCharacterRow["GroupName"];
                        newGroupRow["GUID"] = aCharacterRow["GroupGuid"];
                        newGroupRow["ProjectName"] = aCharacterRow["ProjectName"];
                        newGroupRow["StudioName"] = aCharacterRow["StudioName"];
                    }


                    // One entry is appended per character, so the lists can hold the same name
                    // several times.
                    studioNames.Add(aCharacterRow["StudioName"]);
                    projectNames.Add(aCharacterRow["ProjectName"]);
                    groupNames.Add(aCharacterRow["GroupName"]);

                    // The new ID is one more than the largest ID in the list, with 99 as the
                    // floor. An empty list gives 100, and IDs 100 and 105 give 106; because the
                    // new row is added to the list before the next loop pass, the next imported
                    // character then gets 107.
                    int newCharacterID = 99;
                    foreach (System.Data.DataRow theCharacterRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if ((int)theCharacterRow["ID"] > newCharacterID)
                        {
                            newCharacterID = (int)theCharacterRow["ID"];
                        }
                    }
                    newCharacterID += 1;

                    aCharacterRow["NewID"] = newCharacterID;

                    System.Data.DataRow newRow = this.dsCharacterList.Tables["CharacterTable"].NewRow();
                    // All imported columns are copied first, and then ID is replaced with the new
                    // ID; the GUID copied is the fresh one assigned above.
                    My3DUtil.CopyDataRowContents(newRow, aCharacterRow);
                    newRow["ID"] = aCharacterRow["NewID"];

                    // The name is made unique among characters that already share the same studio,
                    // project and group names; the new row is not yet in the table, so its own
                    // name is not counted.
                    System.Collections.ArrayList namesUsed2 = new System.Collections.ArrayList();
                    foreach (System.Data.DataRow theCharacterRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (((string)theCharacterRow["GroupName"] == (string)aCharacterRow["GroupName"])
                            && ((string)theCharacterRow["ProjectName"] == (string)aCharacterRow["ProjectName"]) && ((string)theCharacterRow["StudioName"] == (string)aCharacterRow["StudioName"]))
                        {
                            namesUsed2.Add((string)theCharacterRow["Name"]);
                        }
                    }

                    newRow["Name"] = My3DUtil.GetUniqueName(namesUsed2, (string)aCharacterRow["Name"]);

                    this.dsCharacterList.Tables["CharacterTable"].Rows.Add(newRow);
                    // The per-character data set is keyed by the new ID, while the loops below
                    // select source rows by the import ID still held in aCharacterRow["ID"].
                    System.Data.DataSet dsCharacterIndividual = AnimationStorer.CreateCharacterIndividualDataSet((int)aCharacterRow["NewID"]);

                    foreach (System.Data.DataRow aFrameRow in dsImport.Tables["FrameTable"].Rows)
                    {
                        if ((int)aFrameRow["CharacterID"] == (int)aCharacterRow["ID"])
                        {
                            System.Data.DataRow newFrameRow = dsCharacterIndividual.Tables["FrameTable"].NewRow();
                            dsCharacterIndividual.Tables["FrameTable"].Rows.Add(newFrameRow);
                            newFrameRow["ID"] = aFrameRow["ID"];
                            newFrameRow["ParentFrameID"] = aFrameRow["ParentFrameID"];
                            newFrameRow["Name"] = aFrameRow["Name"];
                            newFrameRow["LeftHanded"] = aFrameRow["LeftHanded"];
                            // IsIKEndBone defaults to false and is copied only when the import
                            // FrameTable has that column and the value is not DBNull, so files
                            // without the column still import.
                            newFrameRow["IsIKEndBone"] = false;
                            if (dsImport.Tables["FrameTable"].Columns["IsIKEndBone"] != null)
                            {
                                if (aFrameRow["IsIKEndBone"] != System.DBNull.Value)
                                {
                                    newFrameRow["IsIKEndBone"] = aFrameRow["IsIKEndBone"];
                                }
                            }

                            newFrameRow["Scale"] = aFrameRow["Scale"];
                            newFrameRow["ScaleLength"] = aFrameRow["ScaleLength"];
                            newFrameRow["FPRRX"] = aFrameRow["FPRRX"];
                            newFrameRow["FPRRY"] = aFrameRow["FPRRY"];
                            newFrameRow["FPRRZ"] = aFrameRow["FPRRZ"];
                            newFrameRow["FPMRX"] = aFrameRow["FPMRX"];
                            newFrameRow["FPMRY"] = aFrameRow["FPMRY"];
                            newFrameRow["FPMRZ"] = aFrameRow["FPMRZ"];
                            newFrameRow["MatM11"] = aFrameRow["MatM11"];
                            newFrameRow["MatM12"] = aFrameRow["MatM12"];
                            newFrameRow["MatM13"] = aFrameRow["MatM13"];
                            newFrameRow["MatM14"] = aFrameRow["MatM14"];
                            newFrameRow["MatM21"] = aFrameRow["MatM21"];
                            newFrameRow["MatM22"] = aFrameRow["MatM22"];
                            newFrameRow["MatM23"] = aFrameRow["MatM23"];
                            newFrameRow["MatM24"] = aFrameRow["MatM24"];
                            newFrameRow["MatM31"] = aFrameRow["MatM31"];
                            newFrameRow["MatM32"] = aFrameRow["MatM32"];
                            newFrameRow["MatM33"] = aFrameRow["MatM33"];
                            newFrameRow["MatM34"] = aFrameRow["MatM34"];
                            newFrameRow["MatM41"] = aFrameRow["MatM41"];
                            newFrameRow["MatM42"] = aFrameRow["MatM42"];
                            newFrameRow["MatM43"] = aFrameRow["MatM43"];
                            newFrameRow["MatM44"] = aFrameRow["MatM44"];
                            newFrameRow["IsSymmetryCenterFrame"] = aFrameRow["IsSymmetryCenterFrame"];
                            newFrameRow["MirrorAxisIsZ"] = aFrameRow["MirrorAxisIsZ"];
                            newFrameRow["SymmetryCounterPartFrameName"] = aFrameRow["SymmetryCounterPartFrameName"];
                            newFrameRow["IsLeftSide"] = aFrameRow["IsLeftSide"];
                        }
                    }
                    // Ambient color rows for this character are copied column for column with
                    // My3DUtil.CopyDataRowContents.
                    foreach (System.Data.DataRow aDataRow in dsImport.Tables["AmbientColorTable"].Rows)
                    {
                        if ((int)aDataRow["CharacterID"] == (int)aCharacterRow["ID"])
                        {
                            System.Data.DataRow newDataRow = dsCharacterIndividual.Tables["AmbientColorTable"].NewRow();
                            dsCharacterIndividual.Tables["AmbientColorTable"].Rows.Add(newDataRow);

                            My3DUtil.CopyDataRowContents(newDataRow, aDataRow);
                        }
                    }

                    foreach (System.Data.DataRow aMeshRow in dsImport.Tables["CharacterMeshTable"].Rows)
                    {
                        if ((int)aMeshRow["CharacterID"] == (int)aCharacterRow["ID"])
                        {
                            // ImportMesh returns false for a share-protected mesh that is not in
                            // the paid list; such a mesh is left out and only triggers the single
                            // summary message after the loop.
                            if (this.ImportMesh(importingVersion, dsCharacterIndividual, aCharacterRow, aMeshRow, null))
                            {
                                numCharactersImported++;
                            }
                            else
                            {
                                shareProtectionFound = true;
                            }
                        }
                    }

                    // The per-character data set is written only when at least one mesh was
                    // inserted; the character list row added above stays either way.
                    if (dsCharacterIndividual.Tables["CharacterMeshTable"].Rows.Count > 0)
                    {
                        AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
                    }
                }
                else
                {
                    aCharacterRow["NewID"] = aCharacterRow["ID"];
                    System.Data.DataSet dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet((int)savedCharacterRow["ID"]);
                    if (dsCharacterIndividual != null)
                    {
                        foreach (System.Data.DataRow aMeshRow in dsImport.Tables["CharacterMeshTable"].Rows)
                        {
                            if ((int)aMeshRow["CharacterID"] == (int)aCharacterRow["ID"])
                            {
                                System.Data.DataRow savedMeshRow = null;
                                System.Data.DataRow oldMeshRow = null;
                                foreach (System.Data.DataRow checkingMeshRow in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                                {
                                    if ((string)checkingMeshRow["GUID"] == (string)aMeshRow["GUID"])
                                    {
                                        savedMeshRow = checkingMeshRow;
                                        break;
                                    }
                                }
                                if (savedMeshRow != null)
                                {
                                    oldMeshRow = savedMeshRow.Table.NewRow();
                                    My3DUtil.CopyDataRowContents(oldMeshRow, savedMeshRow);
                                    if (allNoOverride)
                                    {
                                        continue;
                                    }
                                    if (!allOverride)
                                    {
                                        string title = "Object Skin Override Option";
                                        string message = "skin :\r\n\r\n    " + (string)savedCharacterRow["StudioName"]
                                            + "\r\n      " + (string)savedCharacterRow["ProjectName"]
                                            + "\r\n        " + (string)savedCharacterRow["GroupName"]
                                            + "\r\n          " + (string)savedCharacterRow["Name"]
                                            + "\r\n            " + (string)savedMeshRow["Description"]
                                            + "\r\n\r\n will be overridden.  Are you sure you want to do that?";
                                        ImportCharacterOverrideForm icof = new ImportCharacterOverrideForm(title, message, this.graphicWindow, null);
                                        this.graphicWindow.ShowDialog(icof);
                                        this.graphicWindow.Refresh3DEvironment();
                                        allNoOverride = icof.notOverrideAllMeshesSet;
                                        allOverride = icof.overrideAllMeshesSet;

                                        if ((icof.notOverriding) || allNoOverride)
                                        {
                                            continue;
                                        }
                                    }
                                    aMeshRow["Description"] = savedMeshRow["Description"];
                                    aMeshRow["ID"] = savedMeshRow["ID"];
                                    aMeshRow["Description"] = savedMeshRow["Description"];
                                    savedMeshRow.Delete();
                                    dsCharacterIndividual.Tables["CharacterMeshTable"].AcceptChanges();
                                }
                                else
                                {
                                    System.Collections.ArrayList namesUsed = new System.Collections.ArrayList();
                                    int usedID = 99;
                                    foreach (System.Data.DataRow checkingDataRow in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                                    {
                                        namesUsed.Add((string)checkingDataRow["Description"]);
                                        if (usedID < (int)checkingDataRow["ID"])
                                        {
                                            usedID = (int)checkingDataRow["ID"];
                                        }
                                    }

                                    string uniqueName = My3DUtil.GetUniqueName(namesUsed, (string)aMeshRow["Description"]);
                                    usedID++;

                                    aMeshRow["Description"] = uniqueName;
                                    aMeshRow["ID"] = usedID;
                                }

                                if (this.ImportMesh(importingVersion, dsCharacterIndividual, aCharacterRow, aMeshRow, oldMeshRow))
                                {
                                    numCharactersImported++;
                                }
                                else
                                {
                                    shareProtectionFound = true;
                                }
                            }
                        }

                        AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
                    }
                }
            }

            if (shareProtectionFound)
            {
                System.Windows.Forms.MessageBox.Show("There are objects which are share protected. They can not be imported.", "Importign Object", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }

            // The character list, including any new studios, projects and groups, is saved once
            // for the whole batch.
            AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);

            // Rows are cleared but the tables are kept, so their columns, including NewID, stay on
            // dsImport.
            dsImport.Tables["CharacterTable"].Clear();
            dsImport.Tables["CharacterMeshTable"].Clear();
            dsImport.Tables["FrameTable"].Clear();
            dsImport.Tables["AmbientColorTable"].Clear();
        }
		/// <summary>
		/// Adds one mesh row to the per-character data set, moves its payloads to files in the mesh
		/// folder and returns true. It returns false without changing anything when the mesh is
		/// share-protected, protection is enabled, no stored row is being replaced and its GUID is
		/// not among the paid mesh GUIDs. The folder is built from the character's NewID and the
		/// mesh row's ID, so newCharacterRow must already have NewID set.
		/// </summary>
		public bool ImportMesh(string importingVersion, System.Data.DataSet dsCharacter, System.Data.DataRow newCharacterRow, System.Data.DataRow newMeshRow, System.Data.DataRow oldMeshRow)
		{
			bool insertMesh = true;

			// The paid check applies only to brand-new meshes; when oldMeshRow is given, the mesh
			// is always inserted and the protection flags are merged instead.
			if (((bool)newMeshRow["ShareProtected"]) && ((bool)newMeshRow["ShareProtectionEnabled"]) && (oldMeshRow == null))
			{
				insertMesh = false;
				string[] mGuids;
				string[] pGuids;
				AnimationStorer.GetPaidMeshGuids(out mGuids, out pGuids);
				if (pGuids != null)
				{
					// The paid list is matched against the original GUID, falling back to the
					// mesh's own GUID when OriginalGUID is empty; if GetPaidMeshGuids gives no
					// pGuids array, the mesh is rejected.
					string originalGuid = (string)newMeshRow["OriginalGUID"];
					if (originalGuid == string.Empty)
					{
						originalGuid = (string)newMeshRow["GUID"];
					}

					foreach (string aString in pGuids)
					{
						if (aString == originalGuid)
						{
							insertMesh = true;
							break;
						}
					}
				}
			}
			if (insertMesh)
			{
				System.Data.DataRow newDataRow = dsCharacter.Tables["CharacterMeshTable"].NewRow();
				dsCharacter.Tables["CharacterMeshTable"].Rows.Add(newDataRow);

				// Version 1.0 and 1.1 rows have one column fewer and are shifted by
				// CopyMeshDataRowContentsFromOnePointZeroAndOnePointOne; rows of all later
				// versions are copied column for column.
				if ((importingVersion == "1.0") || (importingVersion == "1.1"))
				{
					this.CopyMeshDataRowContentsFromOnePointZeroAndOnePointOne(newDataRow, newMeshRow);
				}
				else
				{
					My3DUtil.CopyDataRowContents(newDataRow, newMeshRow);
				}

				if (oldMeshRow != null)
				{
					newDataRow["CopyRightProtectionEnabled"] = (bool)newDataRow["CopyRightProtectionEnabled"] && (bool)oldMeshRow["CopyRightProtectionEnabled"];
					if ((bool)newDataRow["CopyRightProtectionEnabled"])
					{
						newDataRow["CopyRightProtected"] = (bool)newDataRow["CopyRightProtected"] && (bool)oldMeshRow["CopyRightProtected"];
					}
					newDataRow["ShareProtectionEnabled"] = (bool)newDataRow["ShareProtectionEnabled"] && (bool)oldMeshRow["ShareProtectionEnabled"];
					if ((bool)newDataRow["ShareProtectionEnabled"])
					{
						newDataRow["ShareProtected"] = (bool)newDataRow["ShareProtected"] && (bool)oldMeshRow["ShareProtected"];
					}
				}


				// For example, NewID 100 and mesh ID 3 give a folder ending in Characters Data
				// Sets\Character_100\Mesh_3.
				string path = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + ((int)newCharacterRow["NewID"]).ToString() + @"\Mesh_" + ((int)newMeshRow["ID"]).ToString();

				// The folder is created only when there is mesh data; the delete branch below may
				// work on a folder that does not exist, which FileInfo.Exists handles by reporting
				// false.
				if (newMeshRow["MeshData"] != System.DBNull.Value)
				{
					if (!System.IO.Directory.Exists(path))
					{
						System.IO.Directory.CreateDirectory(path);
					}
					// Mesh and media bytes are written out through CharacterSourceClerk.Write only
					// for versions other than 1.0, 1.1, 2.0, 2.1 and 2.2. A failure is shown in
					// debug mode and rethrown, which ends the whole import in the caller's generic
					// handler.
					if ((importingVersion != "1.0") && (importingVersion != "1.1") && (importingVersion != "2.0") && (importingVersion != "2.1") && (importingVersion != "2.2"))
					{
						try
						{
							byte[] meshSourceData = (byte[])newMeshRow["MeshData"];
							byte[] mediaSourceData = newMeshRow["MediaData"] != System.DBNull.Value ? (byte[])newMeshRow["MediaData"] : null;

							AnimationStorer.CharacterSourceClerk.Write(meshSourceData, mediaSourceData, path);

							newMeshRow["MeshData"] = System.DBNull.Value;
							newMeshRow["MediaData"] = System.DBNull.Value;
						}
						catch (System.Exception ex)
						{
							if (AbstractGraphicWindow.DebugingStatic)
							{
								System.Windows.Forms.MessageBox.Show(ex.ToString());
							}
							throw;
						}
					}
					// The import row's MeshData is cleared for every version; these clears act on
					// newMeshRow after its contents were copied into the stored row.
					newMeshRow["MeshData"] = System.DBNull.Value;
				}
				else
				{
					// With no mesh data, any MeshSource.srm and MediaSource.srm already in the
					// folder for the same character and mesh IDs are deleted.
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(path + @"\MeshSource.srm");
					if (fileInfo.Exists)
					{
						fileInfo.Delete();
					}

					fileInfo = new System.IO.FileInfo(path + @"\MediaSource.srm");
					if (fileInfo.Exists)
					{
						fileInfo.Delete();
					}

				}

				// The thumbnail bytes are written as ThumbNeil.png, and FileMode.Create replaces
				// any existing file; a write failure is reported only in debug mode and does not
				// stop the import.
				if (newMeshRow["ThumbneilData"] != System.DBNull.Value)
				{
					try
					{
						byte[] theData = (byte[])newMeshRow["ThumbneilData"];
						System.IO.FileStream fs = new System.IO.FileStream(path + @"\ThumbNeil.png", System.IO.FileMode.Create);
						fs.Write(theData, 0, theData.Length);
						fs.Close();
					}
					catch (Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							System.Windows.Forms.MessageBox.Show(ex.ToString());
						}
					}
					newMeshRow["ThumbneilData"] = System.DBNull.Value;
				}
				else
				{
					// Without thumbnail data, any existing ThumbNeil.png is removed, and a
					// deletion error is ignored.
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(path + @"\ThumbNeil.png");
					if (fileInfo.Exists)
					{
						try
						{
							fileInfo.Delete();
						}
						catch
						{
						}
					}

				}
				return true;
			}
			return false;
		}


		/// <summary>
		/// Converts a 1.0 or 1.1 mesh row to the current layout by putting false at column 5 and
		/// shifting the later columns right by one. For a 20-column target, columns 0 to 4 come
		/// from source 0 to 4, column 5 is false and columns 6 to 19 come from source 5 to 18. The
		/// source therefore needs at least one column fewer than the target, or the index throws.
		/// </summary>
		private void CopyMeshDataRowContentsFromOnePointZeroAndOnePointOne(System.Data.DataRow targetRow, System.Data.DataRow sourceRow)
		{
			object[] newItemArray = new object[targetRow.Table.Columns.Count];
			for (int i = 0; i < newItemArray.Length; i++)
			{
				if (i < 5)
				{
					newItemArray[i] = sourceRow.ItemArray[i];
				}
				else
				{
					if (i == 5)
					{
						newItemArray[i] = false; //IKPoleAxis;
					}
					else
					{
						newItemArray[i] = sourceRow.ItemArray[i - 1];
					}
				}
			}
			// Assigning the whole ItemArray sets every column in one call; a value whose type does
			// not fit its column throws here.
			targetRow.ItemArray = newItemArray;
		}
	}
}
