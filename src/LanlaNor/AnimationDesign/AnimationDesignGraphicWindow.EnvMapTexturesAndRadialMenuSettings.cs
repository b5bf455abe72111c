/*
 * Loads matcap environment-map textures for a character unit, wires up the window after
 * construction, and reads and writes the radial menu layout and hotkey preset files. Texture
 * loading prefers the unit's embedded bytes and otherwise walks its file list, falling back to a
 * MatCaps folder beside the executable when a path is missing. Radial menu settings are stored as
 * DataSet XML with its schema: a Group table, a MenuInfo table with one row per menu unit, and one
 * table per unit, named by its idName, that lists the unit's items. Loading relies on the save
 * order, where each top-level unit's row comes before its child rows, and on the provider that
 * designMode selects, which exists only in model design mode.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /////////////////////////////////////////////////
        #region EnvMap

        public bool CreateEnvMapTextures(Character.EnvMapUnit envMapUnit, string groupName)
        {
            // The file loop below reads textureBundles by the same index k as textureFiles, so it
            // relies on the unit holding no bundles from an earlier build once this call returns.
            envMapUnit.Dispose();

            // True means success and is the return value. Any failed load sets it to false, which
            // sends control to the error message and cleanup at the end.
            bool shouldBreak = true;
            string failedTxFilePath = null;

            // Embedded bytes win over the file list and yield exactly one bundle. The file list is
            // ignored whenever bytes are present.
            if (envMapUnit.fileBytes != null)
            {
                MemoryStream ms = new MemoryStream(envMapUnit.fileBytes);
                try
                {
                    DeviceTextureBundle txBundle = DeviceTextureBundle.Create(ms, this);
                    envMapUnit.textureBundles.Add(txBundle);
                }
                catch (Exception e)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(e.ToString());
                    }
                    // On this path failedTxFilePath stays null, so the error message has no "File
                    // not found" part.
                    shouldBreak = false;
                }
            }
            else
            {
                for (int k = 0; k < envMapUnit.textureFiles.Count; k++)
                {
                    string txFile = (string)envMapUnit.textureFiles[k];
                    // Only adjacent duplicates are shared: files [a, a, b] give bundles [A, A, B]
                    // with A loaded once, while [a, b, a] loads a twice.
                    if (k > 0)
                    {
                        string txFilePrevous = (string)envMapUnit.textureFiles[k - 1];
                        if (txFile == txFilePrevous)
                        {
                            // This reuses the bundle object at k - 1 rather than loading again. It
                            // works because each earlier iteration added exactly one entry,
                            // keeping bundle indexes equal to file indexes.
                            envMapUnit.textureBundles.Add(envMapUnit.textureBundles[k - 1]);
                            continue;
                        }
                    }

                    // Keeps the path as written in the unit, for the error message and for the
                    // parent folder name used in the search below, because txFile is overwritten
                    // by the fallbacks.
                    string txFile2 = txFile;
                    if (!(new FileInfo(txFile)).Exists)
                    {
                        string filePath, fileName;
                        // First fallback: the bare file name placed directly inside the MatCaps
                        // folder under the application startup path.
                        AnimationStorer.GetFilePathAndFileNameFromFullPath(txFile, false, out filePath, out fileName);
                        txFile = Application.StartupPath + @"\MatCaps\" + fileName;

                        if (!(new FileInfo(txFile)).Exists)
                        {
                            // Second fallback: the files that My3DUtil.GetAllFiles returns for the
                            // MatCaps folder, mapped from FileInfo to the DirectoryInfo that holds
                            // each one.
                            DirectoryInfo dirRoot = new DirectoryInfo(Application.StartupPath + @"\MatCaps");

                            if (dirRoot.Exists)
                            {
                                string parentFolderName = null;
                                FileInfo fileInfo = new FileInfo(txFile2);
                                // Directory can be null for a root path, and then parentFolderName
                                // stays null and only groupName can select a folder.
                                DirectoryInfo dirPath = fileInfo.Directory;
                                if (dirPath != null)
                                {
                                    parentFolderName = dirPath.Name;
                                }
                                Hashtable fileHashTable = My3DUtil.GetAllFiles(dirRoot);

                                if (fileHashTable != null)
                                {
                                    // Every file with a matching name overwrites txFile. The loop
                                    // stops early only when the holding folder is named after
                                    // groupName or after the original parent folder. Otherwise the
                                    // last match wins, and Hashtable enumeration order is
                                    // unspecified. Example: for a path ending in Metal\chrome.png
                                    // with group Shiny, a MatCaps copy in a folder named Metal
                                    // ends the search, while copies in unrelated folders are only
                                    // kept if no such folder is reached.
                                    foreach (FileInfo fi in fileHashTable.Keys)
                                    {
                                        if (fi.Name == fileName)
                                        {
                                            DirectoryInfo dirInfo = (DirectoryInfo)fileHashTable[fi];
                                            txFile = fi.FullName;

                                            if (dirInfo.Name == groupName || dirInfo.Name == parentFolderName)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    {
                        DeviceTextureBundle txBundle = null;
                        // After the fallbacks, txFile may still point to a file that does not
                        // exist. Then the original path is recorded for the message and the bundle
                        // stays null.
                        if ((new FileInfo(txFile)).Exists)
                        {
                            try
                            {
                                txBundle = DeviceTextureBundle.Create(txFile, this);
                            }
                            catch (Exception e)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(e.ToString());
                                }
                                // A load exception also leaves a null bundle, but failedTxFilePath
                                // is not set, so the message omits the file name.
                                txBundle = null;
                            }
                        }
                        else
                        {
                            failedTxFilePath = txFile2;
                        }

                        // The null is added before breaking, so textureBundles can end with a null
                        // entry. Dispose below runs on that failure path.
                        envMapUnit.textureBundles.Add(txBundle);
                        if (txBundle == null)
                        {
                            shouldBreak = false;
                            // Stops at the first failure, so later files in the list are not
                            // tried.
                            break;
                        }
                    }
                }
            }

            #region failed to create envmap

            // On failure the unit is disposed, dropping any bundles built before the failure. The
            // caller gets false and a unit without usable textures.
            if (!shouldBreak)
            {
                if (!matcapLoadingErrorMsgSupressed)
                {
                    // The message reads "Failed to create matcap texture." and, only when a path
                    // was not found, adds " File not found." plus a carriage return, the original
                    // path and a period. matcapLoadingErrorMsgSupressed silences it, while the
                    // cleanup still happens.
                    MessageBox.Show("Failed to create matcap texture." + (failedTxFilePath != null ? " File not found." + ("\r" + failedTxFilePath + ".") : string.Empty), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                envMapUnit.Dispose();
            }
                #endregion
            else
            {
                // Alpha state is set only after every bundle loaded.
                envMapUnit.SetAlphaState();
            }

            return shouldBreak;
        }

        #endregion

        /////////////////////////////////////////////////
        #region startup

        public bool OnLogException()
        {
            // Acts only when anti-aliasing is on and the multisample type or quality differs from
            // the defaults (None and 0). It then shows a notice, turns the option off, saves the
            // settings at once and returns true. In every other case it returns false and changes
            // nothing.
            if (AntiAliasEnabled)
            {
                if (BaseGraphicWindow.MultisampleType != (int)SlimDX.Direct3D9.MultisampleType.None || BaseGraphicWindow.MultisampleQuality != 0)
                {
                    MessageBox.Show("This option is now turned off:    View > Anti-Aliasing Enabled.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    AntiAliasEnabled = false;
                    SaveCustomSettings();
                    return true;
                }
            }

            return false;
        }

        public void DoStuffAfterConstruction()
        {
            // Settings are retrieved before the new-startup check. isNewStartup becomes true when
            // CustomSettinsFolderPathExisted reports no settings folder, and DoUserInitialSettings
            // later reads this flag.
            RetrieveCustomSettings();
            isNewStartup = !AnimationDesignForm.CustomSettinsFolderPathExisted();
            WaveDeviceAndFormatSepupForm.SetDefaultDeviceAndSetting();

            // Subscribes mainForm_GotFocus each time this method runs, so running it more than
            // once would attach the handler again.
            mainForm.GotFocus += new EventHandler(mainForm_GotFocus);

            SetRenderTargetCursor(normalCursor);

            // The cast throws InvalidCastException unless mainForm is an AnimationDesignForm.
            AnimationDesignForm animationDesignForm = (AnimationDesignForm)mainForm;

            #region UIControlsAnimation

            // The three control lists share the main panel, instruction box, add-character box and
            // gbxMis. They differ in the rest: gbxBottomControls and gbxPlay for animation,
            // gbxBottomControls and the object modification bar for modification, and the top and
            // bottom modelling bars for modeling.
            UIControlsAnimation.Add(animationDesignForm.panelMainControl);
            UIControlsAnimation.Add(animationDesignForm.txtInstruction);
            UIControlsAnimation.Add(animationDesignForm.cbxAddCharacter);
            UIControlsAnimation.Add(animationDesignForm.gbxMis);
            UIControlsAnimation.Add(animationDesignForm.gbxBottomControls);
            UIControlsAnimation.Add(animationDesignForm.gbxPlay);

            #endregion

            #region UIControlsModification

            UIControlsModification.Add(animationDesignForm.panelMainControl);
            UIControlsModification.Add(animationDesignForm.txtInstruction);
            UIControlsModification.Add(animationDesignForm.cbxAddCharacter);
            UIControlsModification.Add(animationDesignForm.gbxMis);
            UIControlsModification.Add(animationDesignForm.gbxBottomControls);
            UIControlsModification.Add(animationDesignForm.objectModificationBar);

            #endregion

            #region UIControlsModeling

            UIControlsModeling.Add(animationDesignForm.panelMainControl);
            UIControlsModeling.Add(animationDesignForm.txtInstruction);
            UIControlsModeling.Add(animationDesignForm.cbxAddCharacter);
            UIControlsModeling.Add(animationDesignForm.gbxMis);
            UIControlsModeling.Add(animationDesignForm.modellingControlTopBar);
            UIControlsModeling.Add(animationDesignForm.modellingControlBottomBar);

            #endregion

            // Shortcut operations are built before modelDesigner.ApplyCustomSettings runs, the
            // last step of this setup.
            BuildShortCutOperations();

            modelDesigner.ApplyCustomSettings();
        }

        public override void DoUserInitialSettings()
        {
            // The flag is cleared before the reset so the reset runs at most once per new startup,
            // even if this method is called again.
            if (isNewStartup)
            {
                isNewStartup = false;
                ResetHotKeyStyle();
            }
        }

        public void ResetHotKeyStyle()
        {
        }

        /// <summary>
        /// Picks a preset pair of hotkey and streamline-tool files from the application's Preset
        /// User Settings folder. Maya wins when both flags are true, and with neither flag nothing
        /// changes.
        /// </summary>
        void ResetHotKeyStyle(bool mayaStyle, bool siloStyle)
        {
            string bindingFilePath = null;
            string streamLineLocationFilePath = null;

            if (mayaStyle)
            {
                bindingFilePath = ApplicationFolderPath + @"\Media\AnimationDesign\Preset User Settings\Maya_HotKeySettings.xml";
                streamLineLocationFilePath = ApplicationFolderPath + @"\Media\AnimationDesign\Preset User Settings\Maya_StreamLineToolSettings.xml";
            }
            else if (siloStyle)
            {
                bindingFilePath = ApplicationFolderPath + @"\Media\AnimationDesign\Preset User Settings\Silo_HotKeySettings.xml";
                streamLineLocationFilePath = streamLineLocationFilePath = ApplicationFolderPath + @"\Media\AnimationDesign\Preset User Settings\Silo_StreamLineToolSettings.xml";
            }

            if (bindingFilePath != null)
            {
                // The preset's streamline settings are applied first. The hotkey bindings are then
                // applied, saved to the user's own hotkey file and announced to the customize form
                // manager, so the preset becomes the user's current setting.
                modelDesigner.ApplyStreamLineToolCustomSettings(streamLineLocationFilePath);
                ApplyHotKeySettings(bindingFilePath);
                SaveHotKeySettings();
                customizeFormManager.OnHotkeyChanged();
            }
        }

        /// <summary>
        /// Static path of the preset material library XML inside the application folder, built by
        /// plain concatenation without checking that the file exists.
        /// </summary>
        public static string GetPresetMaterialFileName()
        {
            return ApplicationFolderPath + @"\Media\AnimationDesign\Preset User Settings\Preset_MaterialLibrary.xml";
        }

        #endregion

        /////////////////////////////////////////////////
        #region radial menu settings

        string GetRadialMenuFileName()
        {
            // Path of the user's radial menu settings file, inside the custom settings folder.
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\RadialMenuSettings.xml";
        }

        void ApplyRadialMenuSettings()
        {
            ApplyRadialMenuSettings(GetRadialMenuFileName());
        }

        /// <summary>
        /// Replaces the current radial menu layout with the one in the XML file. A missing file, or
        /// a mode with no provider, leaves everything as it was. Any exception is caught, reported
        /// through OnLoadingError(fileName), and changes made before it stay applied.
        /// </summary>
        void ApplyRadialMenuSettings(string fileName)
        {
            try
            {
                FileInfo fi = new FileInfo(fileName);
                if (fi.Exists)
                {
                    #region prepare

                    IRadialMenuProvider radialMenuProvider = null;


                    // Only model design mode supplies a provider. In any other mode the method
                    // reads nothing.
                    switch (designMode)
                    {
                        case DesignMode.modelDesign:
                            {
                                radialMenuProvider = modelDesigner.RadialMenuProvider;
                            }
                            break;
                    }

                    if (radialMenuProvider != null)
                    {
                        ArrayList menuUnitsFromsSources = radialMenuProvider.GetMenuUnits();

                        DataSet settingDataSet = new DataSet();
                        // ReadSchema restores the column types written by SaveRadialMenuSettings,
                        // which the later casts to bool and int depend on.
                        using (FileStream fs = File.OpenRead(fileName)) settingDataSet.ReadXml(fs, XmlReadMode.ReadSchema);

                        #endregion

                        DataTable menuInfoTable = settingDataSet.Tables["MenuInfo"];
                        // A file without a MenuInfo table is ignored entirely, and the return
                        // comes before the groups are touched.
                        if (menuInfoTable == null)
                        {
                            return;
                        }

                        #region groups

                        if (settingDataSet.Tables["Group"] != null)
                        {
                            DataTable dt = settingDataSet.Tables["Group"];

                            ArrayList radialMenuGroups = new ArrayList();
                            ArrayList parentNames = new ArrayList();

                            // Names and parents are trimmed, and blank values become null. Rows
                            // without a usable name are dropped, and parentNames stays
                            // index-aligned with radialMenuGroups.
                            foreach (DataRow dr in dt.Rows)
                            {
                                string name = null;
                                if (dr["name"] != DBNull.Value)
                                {
                                    name = ((string)dr["name"]).Trim();
                                }
                                if (name != null)
                                {
                                    if (name.Trim() == string.Empty)
                                    {
                                        name = null;
                                    }
                                }

                                string parent = null;
                                if (dr["parent"] != DBNull.Value)
                                {
                                    parent = ((string)dr["parent"]).Trim();
                                }
                                if (parent != null)
                                {
                                    if (parent.Trim() == string.Empty)
                                    {
                                        parent = null;
                                    }
                                }

                                if (name != null)
                                {
                                    RadialMenuUnitGroup rmug = new RadialMenuUnitGroup(name);
                                    radialMenuGroups.Add(rmug);
                                    parentNames.Add(parent);
                                }
                            }

                            // Parents are resolved by name in a second pass so a group can name
                            // one that appears later in the table. Example: rows (A, none) and (B,
                            // A) give B.parent = A. A parent name that matches no other group
                            // leaves parent unset, and the first group with that name wins.
                            for (int i = 0; i < radialMenuGroups.Count; i++)
                            {
                                RadialMenuUnitGroup rmug = (RadialMenuUnitGroup)radialMenuGroups[i];
                                string parent = (string)parentNames[i];

                                if (parent != null)
                                {
                                    if (parent != string.Empty)
                                    {
                                        foreach (RadialMenuUnitGroup rmug2 in radialMenuGroups)
                                        {
                                            if (rmug2 != rmug)
                                            {
                                                if (rmug2.name == parent)
                                                {
                                                    rmug.parent = rmug2;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The groups are handed over even when the Group table has no rows, in
                            // which case an empty list is passed.
                            radialMenuProvider.SetRadialMenuUnitGroups(radialMenuGroups);
                        }

                        #endregion

                        #region main

                        DataTable dtMenuInfo = menuInfoTable;

                        // Holds the most recent non-child unit. Each child row attaches to it, so
                        // child rows must follow their parent row, which is the order
                        // SaveRadialMenuSettings writes. A child row before any top-level row
                        // meets a null parent and ends in the catch.
                        RadialMenuUnit parentMenuUnit = null;
                        ArrayList menuUnitsFromsSettings = new ArrayList();

                        foreach (DataRow drMenuInfo in dtMenuInfo.Rows)
                        {
                            RadialMenuUnit menuUnit = null;

                            #region establish

                            // Top-level rows reuse a built-in unit with the same idName when one
                            // exists. Its item lists are cleared so that only the items from this
                            // file end up in it, and its tool name is overwritten.
                            if (!((bool)drMenuInfo["isChild"]))
                            {
                                foreach (RadialMenuUnit RMU in menuUnitsFromsSources)
                                {
                                    // The idName cell is compared untrimmed here, while units
                                    // created below get trimmed names.
                                    if (RMU.idName == (string)drMenuInfo["idName"])
                                    {
                                        menuUnit = RMU;

                                        menuUnit.radialMenuItems.Clear();
                                        menuUnit.radialMenuItemLayouts.Clear();
                                        menuUnit.linearMenuItems.Clear();

                                        RMU.toolNameInternalSet2 = ((string)drMenuInfo["toolName"]).Trim();

                                        // A MenuInfo table without a secondGroupName column is
                                        // accepted, and a null cell leaves the unit's existing
                                        // value.
                                        if (dtMenuInfo.Columns["secondGroupName"] != null)
                                        {
                                            if (drMenuInfo["secondGroupName"] != DBNull.Value)
                                            {
                                                RMU.secondGroupName = (string)drMenuInfo["secondGroupName"];
                                            }
                                        }

                                        break;
                                    }
                                }

                                if (menuUnit == null)
                                {
                                    // No built-in unit matched, so a user unit is created from the
                                    // row, with the elementType column cast to the enum and false
                                    // marking it as not a child.
                                    menuUnit = radialMenuProvider.CreateUserMenuUnit(
                                        ((string)drMenuInfo["idName"]).Trim(),
                                        ((string)drMenuInfo["toolName"]).Trim(),
                                        (RadialMenuUnit.ElementType)((int)drMenuInfo["elementType"]),
                                        false
                                        );

                                    if (dtMenuInfo.Columns["secondGroupName"] != null)
                                    {
                                        if (drMenuInfo["secondGroupName"] != DBNull.Value)
                                        {
                                            menuUnit.secondGroupName = (string)drMenuInfo["secondGroupName"];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                {
                                    // Child rows first look for an existing child of the current
                                    // parent with the same idName and reset it the same way as a
                                    // top-level unit.
                                    if (parentMenuUnit.representingOperations != null)
                                    {
                                        foreach (RadialMenuUnit RMU in parentMenuUnit.representingOperations)
                                        {
                                            if (RMU.idName == (string)drMenuInfo["idName"])
                                            {
                                                menuUnit = RMU;

                                                menuUnit.radialMenuItems.Clear();
                                                menuUnit.radialMenuItemLayouts.Clear();
                                                menuUnit.linearMenuItems.Clear();

                                                RMU.toolNameInternalSet2 = ((string)drMenuInfo["toolName"]).Trim();

                                                if (dtMenuInfo.Columns["secondGroupName"] != null)
                                                {
                                                    if (drMenuInfo["secondGroupName"] != DBNull.Value)
                                                    {
                                                        RMU.secondGroupName = (string)drMenuInfo["secondGroupName"];
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (menuUnit == null)
                                    {
                                        // The true argument marks the new unit as a child, unlike
                                        // the top-level creation above.
                                        menuUnit = radialMenuProvider.CreateUserMenuUnit(
                                            ((string)drMenuInfo["idName"]).Trim(),
                                            ((string)drMenuInfo["toolName"]).Trim(),
                                            (RadialMenuUnit.ElementType)((int)drMenuInfo["elementType"]),
                                            true
                                            );

                                        if (dtMenuInfo.Columns["secondGroupName"] != null)
                                        {
                                            if (drMenuInfo["secondGroupName"] != DBNull.Value)
                                            {
                                                menuUnit.secondGroupName = (string)drMenuInfo["secondGroupName"];
                                            }
                                        }
                                    }

                                    // Adds the child to its parent only when the parent does not
                                    // already list it, so reapplying a file does not duplicate
                                    // children.
                                    if (parentMenuUnit.representingOperations == null || !parentMenuUnit.representingOperations.Contains(menuUnit))
                                    {
                                        parentMenuUnit.AddRepresentingOperation(menuUnit);
                                    }
                                }
                            }

                            if (!((bool)drMenuInfo["isChild"]))
                            {
                                parentMenuUnit = menuUnit;
                            }

                            #endregion

                            // Kept index-aligned with the MenuInfo rows, and the item pass below
                            // relies on this.
                            menuUnitsFromsSettings.Add(menuUnit);
                        }

                        #region items

                        ArrayList menuItemsFromSource = radialMenuProvider.GetMenuItems();

                        // For each unit, finds the table whose trimmed name equals its idName,
                        // skipping MenuInfo. The first such table is used and any later ones are
                        // ignored.
                        for (int i = 0; i < dtMenuInfo.Rows.Count; i++)
                        {
                            RadialMenuUnit rmic = (RadialMenuUnit)menuUnitsFromsSettings[i];

                            foreach (DataTable dt in settingDataSet.Tables)
                            {
                                if (dt != dtMenuInfo)
                                {
                                    if (dt.TableName.Trim() == rmic.idName)
                                    {
                                        foreach (DataRow drItem in dt.Rows)
                                        {
                                            string groupName = ((string)drItem["groupName"]).Trim();
                                            string name = ((string)drItem["name"]).Trim();

                                            // Each item row is matched by groupName and name
                                            // against the provider's current items, and rows that
                                            // match nothing are skipped. radialPos 0 or more puts
                                            // the item in the radial list with that position, and
                                            // -1 or less puts it in the linear list. Example: rows
                                            // (X,0), (Y,3), (Z,-1) give radial [X, Y] at [0, 3]
                                            // and linear [Z].
                                            foreach (RadialMenuUnit.RadialMenuItem RMI in menuItemsFromSource)
                                            {
                                                if (RMI.groupName == groupName)
                                                {
                                                    if (RMI.name == name)
                                                    {
                                                        if (((int)drItem["radialPos"]) > -1)
                                                        {
                                                            rmic.radialMenuItems.Add(RMI);
                                                            rmic.radialMenuItemLayouts.Add((int)drItem["radialPos"]);
                                                        }
                                                        else
                                                        {
                                                            rmic.linearMenuItems.Add(RMI);
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        #endregion

                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                OnLoadingError(fileName);
            }
        }

        void SaveRadialMenuSettings()
        {
            SaveRadialMenuSettings(GetRadialMenuFileName());
        }

        /// <summary>
        /// Writes the provider's groups, units and items to fileName as DataSet XML with its
        /// schema. A mode with no provider writes nothing and leaves the file untouched.
        /// </summary>
        void SaveRadialMenuSettings(string fileName)
        {
            try
            {
                #region prepare

                IRadialMenuProvider radialMenuProvider = null;

                switch (designMode)
                {
                    case DesignMode.modelDesign:
                        {
                            radialMenuProvider = modelDesigner.RadialMenuProvider;
                        }
                        break;
                }

                if (radialMenuProvider != null)
                {
                    #region save stuff

                    ArrayList menuUnitsOnManagers = radialMenuProvider.GetMenuUnits();

                    DataSet settingDataSet = new DataSet();

                    #region groups

                    DataTable groupTable = new DataTable("Group");
                    settingDataSet.Tables.Add(groupTable);

                    groupTable.Columns.Add(new DataColumn("name", typeof(string)));
                    groupTable.Columns.Add(new DataColumn("parent", typeof(string)));

                    // A group without a parent leaves its parent cell empty, which the loader
                    // reads back as no parent.
                    foreach (RadialMenuUnitGroup rmug in radialMenuProvider.GetRadialMenuUnitGroups())
                    {
                        DataRow dr = groupTable.NewRow();
                        groupTable.Rows.Add(dr);

                        dr["name"] = rmug.name;
                        if (rmug.parent != null)
                        {
                            dr["parent"] = rmug.parent.name;
                        }
                    }

                    #endregion


                    #region main

                    DataTable dt = new DataTable("MenuInfo");
                    settingDataSet.Tables.Add(dt);

                    dt.Columns.Add(new DataColumn("idName", typeof(string)));
                    dt.Columns.Add(new DataColumn("toolName", typeof(string)));
                    dt.Columns.Add(new DataColumn("secondGroupName", typeof(string)));
                    dt.Columns.Add(new DataColumn("isUserAdded", typeof(bool)));
                    dt.Columns.Add(new DataColumn("isChild", typeof(bool)));
                    dt.Columns.Add(new DataColumn("elementType", typeof(int)));

                    // Each top-level unit's row is written before the rows of its children. This
                    // is the order the loader needs, since it attaches child rows to the last
                    // top-level row.
                    foreach (RadialMenuUnit rmic in menuUnitsOnManagers)
                    {
                        ArrayList menuUnitList = new ArrayList();

                        if (rmic.representingOperations != null && rmic.representingOperations.Count > 0)
                        {
                            menuUnitList.Add(rmic);
                            foreach (object o in rmic.representingOperations)
                            {
                                menuUnitList.Add(o);
                            }
                        }
                        else
                        {
                            menuUnitList.Add(rmic);
                        }

                        foreach (RadialMenuUnit rmic2 in menuUnitList)
                        {
                            DataRow dr = dt.NewRow();
                            dt.Rows.Add(dr);

                            dr["idName"] = rmic2.idName;
                            dr["toolName"] = rmic2.toolNameInternalSet2;
                            dr["secondGroupName"] = rmic2.secondGroupName;
                            dr["isUserAdded"] = rmic2.isUserAdded;
                            // isChild is derived from whether the unit has a representingOperation
                            // set.
                            dr["isChild"] = rmic2.representingOperation != null;
                            dr["elementType"] = (int)rmic2.elementType;
                        }
                    }


                    #endregion

                    #region items

                    // Units that have children get no item table of their own, only their children
                    // do. On load, such a parent's item lists therefore stay empty after they are
                    // cleared.
                    foreach (RadialMenuUnit rmic in menuUnitsOnManagers)
                    {
                        ArrayList menuUnitList = new ArrayList();

                        if (rmic.representingOperations != null && rmic.representingOperations.Count > 0)
                        {
                            foreach (object o in rmic.representingOperations)
                            {
                                menuUnitList.Add(o);
                            }
                        }
                        else
                        {
                            menuUnitList.Add(rmic);
                        }

                        foreach (RadialMenuUnit rmic2 in menuUnitList)
                        {
                            // Tables are named by idName. A name that is already in the DataSet,
                            // another unit's or Group or MenuInfo, makes Tables.Add throw, which
                            // lands in the catch below.
                            DataTable menuUnitTable = new DataTable(rmic2.idName);
                            settingDataSet.Tables.Add(menuUnitTable);

                            #region columns

                            menuUnitTable.Columns.Add(new DataColumn("groupName", typeof(string)));
                            menuUnitTable.Columns.Add(new DataColumn("name", typeof(string)));
                            menuUnitTable.Columns.Add(new DataColumn("radialPos", typeof(int)));

                            #endregion

                            #region row

                            // radialMenuItemLayouts is read at the same index as radialMenuItems,
                            // so the two lists must be the same length. Radial rows come first
                            // with their positions, and linear rows follow with -1.
                            for (int i = 0; i < rmic2.radialMenuItems.Count; i++)
                            {
                                DataRow dr = menuUnitTable.NewRow();
                                menuUnitTable.Rows.Add(dr);

                                RadialMenuUnit.RadialMenuItem RMI = (RadialMenuUnit.RadialMenuItem)rmic2.radialMenuItems[i];
                                int radialxPos = (int)rmic2.radialMenuItemLayouts[i];

                                dr["groupName"] = RMI.groupName;
                                dr["name"] = RMI.name;
                                dr["radialPos"] = radialxPos;
                            }

                            foreach (RadialMenuUnit.RadialMenuItem RMI in rmic2.linearMenuItems)
                            {
                                DataRow dr = menuUnitTable.NewRow();
                                menuUnitTable.Rows.Add(dr);

                                dr["groupName"] = RMI.groupName;
                                dr["name"] = RMI.name;
                                dr["radialPos"] = -1;
                            }

                            #endregion
                        }
                    }


                    #endregion

                    // Overwrites any existing file. WriteSchema lets the loader restore the column
                    // types.
                    settingDataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);

                    #endregion
                }

                #endregion
            }
            catch (Exception e)
            {
                // The error callback runs before the debug message box, so the error is reported
                // even when debugging is off.
                OnSettingSavingError();

                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        public void CustomizeKeyChartLayout()
        {
            // Opens the key layout form as a dialog through ShowDialog, with null as its second
            // argument.
            KeyLayoutCustomizeForm form = new KeyLayoutCustomizeForm(this, null);
            ShowDialog(form);
        }

        void CutomizeRadialMenus()
        {
            // The feature is refused when IsNotFullV3DF is set, and a message names the required
            // plan.
            if (AnimationDesignForm.IsNotFullV3DF)
            {
                MessageBox.Show("This feature is only available on Pro plan or above.");
                return;
            }

            IRadialMenuProvider radialMenuProvider = null;

            switch (designMode)
            {
                case DesignMode.modelDesign:
                    {
                        radialMenuProvider = modelDesigner.RadialMenuProvider;
                    }
                    break;
            }

            if (radialMenuProvider != null)
            {
                // A single form instance is kept on customizeFormManager and reused. The Closed
                // handler clears it, so the next call builds a fresh form.
                if (customizeFormManager.radialMenuCustomizeFormDerived == null)
                {
                    customizeFormManager.radialMenuCustomizeFormDerived = new RadialMenuCustomizeFormDerived(radialMenuProvider, this, null);
                    // The form saves through the SaveRadialMenuSettings overload that matches this
                    // delegate type, routing export, import and plain saves back into this class.
                    customizeFormManager.radialMenuCustomizeFormDerived.saveRadialMenuSettings = new RadialMenuCustomizeFormDerived.SaveRadialMenuSettings(SaveRadialMenuSettings);
                    customizeFormManager.radialMenuCustomizeFormDerived.Closed += new EventHandler(radialMEnuCustomizeForm_Closed);
                }
                try
                {
                    customizeFormManager.radialMenuCustomizeFormDerived.Show();
                    customizeFormManager.radialMenuCustomizeFormDerived.BringToFront();
                    SetFormTopMost(customizeFormManager.radialMenuCustomizeFormDerived);
                }
                catch (Exception e)
                {
                    // If showing the form fails, the reference is dropped so the next call builds
                    // a new form instead of reusing a broken one.
                    customizeFormManager.radialMenuCustomizeFormDerived = null;

                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
        }

        void radialMEnuCustomizeForm_Closed(object sender, EventArgs e)
        {
            customizeFormManager.radialMenuCustomizeFormDerived = null;
        }

        /// <summary>
        /// Export with a file writes only that file. Import with a file loads it and then persists
        /// it as the user's settings. Any other call, including export or import without a file,
        /// saves both the radial menu and the hotkeys to the default files.
        /// </summary>
        void SaveRadialMenuSettings(string fileName, bool exporting, bool importing)
        {
            if (exporting)
            {
                if (fileName != null)
                {
                    SaveRadialMenuSettings(fileName);
                    return;
                }
            }

            if (importing)
            {
                if (fileName != null)
                {
                    // The model designer's menu items are refreshed before the file is applied,
                    // because the apply step matches item rows against the provider's current item
                    // list.
                    modelDesigner.UpdateRadialMenuStreamlineMenuItems();
                    modelDesigner.BuidRMUItemsFromShortcutTools();

                    ApplyRadialMenuSettings(fileName);
                    // Hotkeys are reapplied from the default hotkey file after the menu change.
                    ApplyHotKeySettings();

                    if (!exporting)
                    {
                        // The imported layout is written to the default radial menu file, and the
                        // customize form manager is then told that the menu contents changed.
                        SaveRadialMenuSettings();
                        customizeFormManager.OnRadialMenuContentsChaned();
                    }
                    return;
                }
            }

            SaveRadialMenuSettings();
            SaveHotKeySettings();


        }

        #endregion

        /////////////////////////////////////////////////
        #region hotkey settings

        string GetHotKeyFileName()
        {
            // Path of the user's hotkey file, inside the same custom settings folder as the radial
            // menu file.
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\HotKeySettings.xml";
        }

        public void ApplyHotKeySettings()
        {
            // Applies the user's default hotkey file. The import path in SaveRadialMenuSettings
            // uses this after loading a radial menu file.
            ApplyHotKeySettings(GetHotKeyFileName());
        }

        #endregion
    }
}
