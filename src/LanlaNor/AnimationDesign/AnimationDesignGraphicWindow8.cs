/*
 * Handles startup, settings and input for the animation design window. At startup,
 * RetrieveCustomSettings reads registry values into static fields of the explorers, the export
 * forms and the bump map viewer. It then applies the preference files, libraries and cursors
 * before the model designer starts. mainForm_Load later applies the XML settings, tools, radial
 * menu and hot keys in a fixed order. RestorePreviousSettings swaps the files of a saved previous
 * settings folder with the current one and can close the window afterwards. Key handlers use flags
 * so that a held Q, W or C acts once, and full screen keeps the window's earlier state and bounds
 * in two fields until the next toggle.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow: BaseGraphicWindow
    {

        /// <summary>
        /// Swaps the files of the previous settings folder under roaming application data with
        /// those of the current User Settings folder. With graphicWindow null it runs with no
        /// prompt, no message, no saving and no closing. With a window it asks first, saves the
        /// running settings, swaps, then closes the window. Every exception is swallowed and is
        /// shown only when DebugingStatic is set.
        /// </summary>
        public static void RestorePreviousSettings(AnimationDesignGraphicWindow graphicWindow)
        {
            // Nothing happens at all unless the program runs as Rocket3D.
            if (AbstractGraphicWindow.IsRocket3D)
            {
                try
                {
                    string workingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LanlaNors\" + ProdName + @"\User_Settings(Previous)";
                    System.IO.DirectoryInfo folderPrevious = new System.IO.DirectoryInfo(workingFolder);
                    if (folderPrevious.Exists)
                    {
                        // valid becomes true only when the previous PreferenceSettings.xml has a
                        // PreferenceTable_Rocket table with a Rocket3FVersion column. ds stays
                        // non-null only when the stored version differs from the running one, and
                        // that non-null ds is what makes the file get rewritten below.
                        bool valid = false;
                        DataSet ds = null;
                        string previousSettingFilePath = workingFolder + @"\PreferenceSettings.xml";
                        System.IO.FileInfo fPrevious = new System.IO.FileInfo(previousSettingFilePath);
                        if (fPrevious.Exists)
                        {
                            ds = new DataSet();
                            // Schema and data are read together; a malformed file throws into the
                            // outer catch and nothing is swapped.
                            using (System.IO.FileStream fs = System.IO.File.OpenRead(previousSettingFilePath)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                            DataTable settings = ds.Tables["PreferenceTable_Rocket"];
                            if (settings != null)
                            {
                                // Only the first row is used; a table with no rows throws here and
                                // the outer catch ends the method.
                                DataRow drw = settings.Rows[0];
                                if (settings.Columns["Rocket3FVersion"] != null)
                                {
                                    // A DBNull version fails the string cast and lands in the
                                    // outer catch. A differing version is replaced in memory with
                                    // the running version so it can be written back before the
                                    // swap. An equal version needs no write, so the DataSet is
                                    // disposed and nulled.
                                    if ((string)drw["Rocket3FVersion"] != AbstractGraphicWindow.Rocket3FVersion)
                                    {
                                        drw["Rocket3FVersion"] = AbstractGraphicWindow.Rocket3FVersion;
                                    }
                                    else
                                    {
                                        ds.Dispose();
                                        ds = null;
                                    }
                                    valid = true;
                                }
                            }
                        }

                        // Without a valid previous file nothing is moved, and only a call with a
                        // window reports it in a message box.
                        if (valid)
                        {
                            // The current folder sits under the custom settings parent folder; the
                            // swap place below is a sibling of it under the same parent.
                            string currentSettingsFolderPath = AnimationDesignForm.GetCustomSettinsParentFolderPath() + @"\User Settings";
                            System.IO.DirectoryInfo folderCurrent = new System.IO.DirectoryInfo(currentSettingsFolderPath);
                            // If the current settings folder does not exist, the swap is skipped
                            // with no message.
                            if (folderCurrent.Exists)
                            {
                                // Carriage returns put each folder path on its own line between
                                // dashes in the confirmation box.
                                string confirm =
                                "The settings between " + '\r' + "---" + '\r' + workingFolder + '\r' + "---" + '\r' +
                                "and " + '\r' + "---" + '\r' + currentSettingsFolderPath + '\r' + "---" + '\r' +
                                "will be swapped." + '\r' + '\r' + "The program has to be shut down. Do you want to continue?";
                                // The null test comes first, so a call without a window never
                                // shows the prompt and always goes ahead.
                                if (graphicWindow == null || DialogResult.Yes == System.Windows.Forms.MessageBox.Show(confirm, "Restore Settings", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    if (ds != null)
                                    {
                                        // Written before any file moves, so the updated version
                                        // travels with PreferenceSettings.xml into the current
                                        // folder.
                                        ds.WriteXml(previousSettingFilePath, XmlWriteMode.WriteSchema);
                                    }
                                    if (graphicWindow != null)
                                    {
                                        // Saves the running settings to disk first, so the files
                                        // moved out of the current folder are up to date.
                                        graphicWindow.SaveSettings();
                                    }

                                    // Despite the names, filesCurrent holds the files of the
                                    // previous folder and filesPrevious those of the current
                                    // folder, and the loops below rely on exactly this. GetFiles
                                    // lists only top-level files, so subfolders stay where they
                                    // are.
                                    System.IO.FileInfo[] filesCurrent = folderPrevious.GetFiles();
                                    System.IO.FileInfo[] filesPrevious = folderCurrent.GetFiles();
                                    string placeForSwap = AnimationDesignForm.GetCustomSettinsParentFolderPath() + @"\User Settings_SwapPlace";
                                    System.IO.DirectoryInfo folderSwapPlace = new System.IO.DirectoryInfo(placeForSwap);
                                    // The swap place must be empty before the swap, because it is
                                    // deleted without recursion at the end.
                                    if (!folderSwapPlace.Exists)
                                    {
                                        folderSwapPlace.Create();
                                    }
                                    else
                                    {
                                        // Files left there are kept in a folder of their own
                                        // instead of being deleted.
                                        System.IO.FileInfo[] filesSwapPlace = folderSwapPlace.GetFiles();
                                        if(filesSwapPlace!=null && filesSwapPlace.Length > 0)
                                        {
                                            // Ticks gives the keep folder a suffix that differs on
                                            // each run, so leftovers from earlier runs land in
                                            // separate folders.
                                            string placeForKeep = placeForSwap + "_" + DateTime.Now.Ticks.ToString();
                                            System.IO.Directory.CreateDirectory(placeForKeep);
                                            foreach(System.IO.FileInfo fi in filesSwapPlace)
                                            {
                                                fi.MoveTo(placeForKeep + "\\" + fi.Name);
                                            }
                                        }
                                    }
                                    // Three moves make the swap: current files go to the swap
                                    // place, previous files go into the now empty current folder,
                                    // then the parked files go into the previous folder. Example:
                                    // current A.xml and previous B.xml end up as B.xml in current
                                    // and A.xml in previous.
                                    foreach (var item in filesPrevious)
                                    {
                                        item.MoveTo(placeForSwap + "\\" + item.Name);
                                    }
                                    foreach (var item in filesCurrent)
                                    {
                                        item.MoveTo(currentSettingsFolderPath + "\\" + item.Name);
                                    }
                                    // FileInfo.MoveTo updates the object's own path, so these
                                    // objects now point into the swap place and move from there.
                                    foreach (var item in filesPrevious)
                                    {
                                        item.MoveTo(workingFolder + "\\" + item.Name);
                                    }
                                    // The swap place is empty again by now; Delete without
                                    // recursion throws on a folder that still holds anything.
                                    folderSwapPlace.Delete();

                                    if (graphicWindow != null)
                                    {
                                        // The window is closed only after every move has finished,
                                        // as the confirmation text says.
                                        graphicWindow.CloseOnSettingsRestoration();
                                    }
                                }
                            }

                        }
                        else
                        {
                            if(graphicWindow!=null)
                            {
                                System.Windows.Forms.MessageBox.Show("There is no suitable files in the restoration folder.");
                            }
                            
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Errors are shown only in debug mode; otherwise a failed restore passes
                    // silently.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                }
            }
        }

        void TurnNullStringIntoEmptyString(ref string str)
        {
            if(str==null)
            {
                str = string.Empty;
            }
        }
        /// <summary>
        /// Works on the caller's variable through ref, so static fields passed in are changed in
        /// place. Only an exactly empty string becomes null; whitespace stays as it is.
        /// </summary>
        void TurnEmptyStringIntoNullString(ref string str)
        {
            if (str == string.Empty)
            {
                str = null;
            }
        }
        /// <summary>
        /// Static form of the flag reading, usable without a window instance; a null RegistryPath
        /// skips it entirely.
        /// </summary>
        public static void RetrieveCustomSettings_Static()
        {
            if (RegistryPath != null)
            {
                Microsoft.Win32.RegistryKey registryKey = null;
                try
                {
                    // OpenSubKey gives null for a missing key. The GetValue call below then
                    // throws, and the inner catch leaves both flags as they were.
                    registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryPath);

                    try
                    {
                        // The comparison ignores case, so "True" or "TRUE" turns the flag on, and
                        // a missing value compares unequal and turns it off. A value stored as a
                        // non-string type fails the cast and also skips reading the second flag.
                        AnimationDesignForm.PortableUserSettingFolderEnabled = string.Compare((string)registryKey.GetValue("PortableUserSettingFolderEnabled"), "true", true) == 0;
                        try
                        {
                            AnimationDesignForm.IsUserSettingFolderInAppStartupFolder = string.Compare((string)registryKey.GetValue("IsUserSettingFolderInAppStartupFolder"), "true", true) == 0;
                        }
                        catch (Exception)
                        {

                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                catch (Exception ex)
                {
                    if(AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                }
                // Closed outside the try so the key is released whether or not reading failed.
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
        }
        /// <summary>
        /// Reads the same two folder flags, then every saved color, tree node text and export
        /// option. After that come the file-based preferences and startup steps, which run even
        /// when the registry path is null or reading failed.
        /// </summary>
        public override void RetrieveCustomSettings()
        {
            if (registryPath != null)
            {
                Microsoft.Win32.RegistryKey registryKey = null;
                try
                {
                    registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath);

                    try
                    {
                        AnimationDesignForm.PortableUserSettingFolderEnabled = string.Compare((string)registryKey.GetValue("PortableUserSettingFolderEnabled"), "true", true) == 0;
                        try
                        {
                            AnimationDesignForm.IsUserSettingFolderInAppStartupFolder = string.Compare((string)registryKey.GetValue("IsUserSettingFolderInAppStartupFolder"), "true", true) == 0;
                        }
                        catch (Exception)
                        {

                        }
                    }
                    catch (Exception)
                    {

                    }


                    // Everything else is read only when Initialized equals True, ignoring case;
                    // otherwise the static fields keep their defaults.
                    if (string.Compare("True", (string)registryKey.GetValue("Initialized"), true) == 0)
                    {

                        // Each color is stored as the decimal string of a packed ARGB integer; for
                        // example, "-16777216" gives opaque black. These nine lines have no try of
                        // their own, so one missing or bad value skips all later registry reading
                        // and falls to the empty outer catch.
                        BaseCharacterHolder.UVWrapingLineColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingLineColorStatic")));
                        BaseCharacterHolder.UVWrapingSeamColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingSeamColorStatic")));
                        BaseCharacterHolder.UVWrapingBgColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingBgColorStatic")));
                        BaseCharacterHolder.UVWrapingSelectionColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingSelectionColorStatic")));
                        BaseCharacterHolder.UVWrapingUnselectionColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingUnselectionColorStatic")));
                        BaseCharacterHolder.UVWrapingGridColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingGridColorStatic")));
                        BaseCharacterHolder.UVWrapingPeltControlColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingPeltControlColorStatic")));
                        BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingPeltEdgeTensionColorStatic")));
                        BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic = Color.FromArgb(int.Parse((string)registryKey.GetValue("UVWrapingPeltEdgeTensionShrunkColorStatic")));


                        try
                        {
                            // A missing name gives null from GetValue. A value of another type
                            // throws the cast and stops the rest of this group only.
                            AnimationExplorer.characterRootNodeTextSave = (string)registryKey.GetValue("characterRootNodeText");
                            AnimationExplorer.characterTypeNodeTextSave = (string)registryKey.GetValue("characterTypeNodeText");
                            AnimationExplorer.characterGroupNodeTextSave = (string)registryKey.GetValue("characterGroupNodeText");
                            AnimationExplorer.characterNodeTextSave = (string)registryKey.GetValue("characterNodeText");
                            AnimationExplorer.characterMeshNodeTextSave = (string)registryKey.GetValue("characterMeshNodeText");
                        }
                        catch 
                        {

                        }

                        try
                        {
                            AnimationExplorer.animationTypeNodeTextSave = (string)registryKey.GetValue("animationTypeNodeText");
                            AnimationExplorer.animationGroupNodeTextSave = (string)registryKey.GetValue("animationGroupNodeText");
                            AnimationExplorer.animationNodeTextSave = (string)registryKey.GetValue("animationNodeText");
                        }
                        catch 
                        {

                        }


                        try
                        {
                            MeshExplorer.tvEditableRootNodeTextSave = (string)registryKey.GetValue("tvEditableRootNodeText");
                            MeshExplorer.tvEditableTypeNodeTextSave = (string)registryKey.GetValue("tvEditableTypeNodeText");
                            MeshExplorer.tvEditableGroupNodeTextSave = (string)registryKey.GetValue("tvEditableGroupNodeText");
                            MeshExplorer.tvEditableNodeTextSave = (string)registryKey.GetValue("tvEditableNodeText");
                            MeshExplorer.tvEditableMeshNodeTextSave = (string)registryKey.GetValue("tvEditableMeshNodeText");

                            MeshExplorer.tvUnderModiRootNodeTextSave = (string)registryKey.GetValue("tvUnderModiRootNodeText");
                            MeshExplorer.tvUnderModiTypeNodeTextSave = (string)registryKey.GetValue("tvUnderModiTypeNodeText");
                            MeshExplorer.tvUnderModiGroupNodeTextSave = (string)registryKey.GetValue("tvUnderModiGroupNodeText");
                            MeshExplorer.tvUnderModiNodeTextSave = (string)registryKey.GetValue("tvUnderModiNodeText");
                            MeshExplorer.tvUnderModiMeshNodeTextSave = (string)registryKey.GetValue("tvUnderModiMeshNodeText");
                        }
                        catch 
                        {

                        }

                        try
                        {
                            ModelExplorerForm.characterRootNodeTextSave = (string)registryKey.GetValue("characterRootNodeTextMod");
                            ModelExplorerForm.characterTypeNodeTextSave = (string)registryKey.GetValue("characterTypeNodeTextMod");
                            ModelExplorerForm.characterGroupNodeTextSave = (string)registryKey.GetValue("characterGroupNodeTextMod");
                            ModelExplorerForm.characterNodeTextSave = (string)registryKey.GetValue("characterNodeTextMod");
                            ModelExplorerForm.characterMeshNodeTextSave = (string)registryKey.GetValue("characterMeshNodeTextMod");
                        }
                        catch
                        {

                        }

                        // Turns empty saved node texts read above into null. A name missing from
                        // the key already gives null.
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.characterRootNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.characterTypeNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.characterGroupNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.characterNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.characterMeshNodeTextSave);


                        TurnEmptyStringIntoNullString(ref AnimationExplorer.animationTypeNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.animationGroupNodeTextSave);
                        TurnEmptyStringIntoNullString(ref AnimationExplorer.animationNodeTextSave);


                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvEditableRootNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvEditableTypeNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvEditableGroupNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvEditableNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvEditableMeshNodeTextSave);

                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvUnderModiRootNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvUnderModiTypeNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvUnderModiGroupNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvUnderModiNodeTextSave);
                        TurnEmptyStringIntoNullString(ref MeshExplorer.tvUnderModiMeshNodeTextSave);

                        TurnEmptyStringIntoNullString(ref ModelExplorerForm.characterRootNodeTextSave);
                        TurnEmptyStringIntoNullString(ref ModelExplorerForm.characterTypeNodeTextSave);
                        TurnEmptyStringIntoNullString(ref ModelExplorerForm.characterGroupNodeTextSave);
                        TurnEmptyStringIntoNullString(ref ModelExplorerForm.characterNodeTextSave);
                        TurnEmptyStringIntoNullString(ref ModelExplorerForm.characterMeshNodeTextSave);

                        try
                        {
                            // custInfo is replaced before parsing. A bad value therefore keeps the
                            // fields already read, and the rest stay at the new object's defaults.
                            ColladaExportForm.custInfo = new ColladaExportForm.CustInfo();
                            int upAxis = int.Parse((string)registryKey.GetValue("ColladaExportUpAxisType"));
                            // Indexes outside 0 to 2 are ignored and the default stays: for
                            // example, 3 is skipped and 2 is kept.
                            if (upAxis > -1 && upAxis < 3)
                            {
                                ColladaExportForm.custInfo.upAxisIndex = upAxis;
                            }
                            int rotationStyle = int.Parse((string)registryKey.GetValue("ColladaExportRotationStyle"));
                            if (rotationStyle > -1 && rotationStyle < 3)
                            {
                                ColladaExportForm.custInfo.rotationStyleIndex = rotationStyle;
                            }
                            // Poly list format is on only for a case-insensitive "TRUE"; any other
                            // value, including a missing one, turns it off.
                            ColladaExportForm.custInfo.polylist = string.Compare("TRUE", (string)registryKey.GetValue("ColladaExportPolyListFormat"), true) == 0;
                            // Parsing and formatting again normalizes the number, so "007" is
                            // stored as "7". A non-number throws and ends this block.
                            ColladaExportForm.custInfo.meterValue = int.Parse((string)registryKey.GetValue("ColladaExportUint")).ToString();
                            int unitName = int.Parse((string)registryKey.GetValue("ColladaExportUnitName"));
                            // Unit names accept indexes 0 to 3, and the scaling style below
                            // accepts 0 or 1.
                            if (unitName > -1 && unitName < 4)
                            {
                                ColladaExportForm.custInfo.meterNameIndex = unitName;
                            }
                            int scalingStyle = int.Parse((string)registryKey.GetValue("ColladaExportAnimationScalingStyle"));
                            if (scalingStyle > -1 && scalingStyle < 2)
                            {
                                ColladaExportForm.custInfo.animationScalingStyleIndex = scalingStyle;
                            }
                        }
                        catch 
                        {

                        }

                        try
                        {
                            MD5ExportForm.custInfo = new MD5ExportForm.CustInfo();
                            // Same 0 to 2 range as the COLLADA up axis; an out-of-range value
                            // keeps the default.
                            int upAxis = int.Parse((string)registryKey.GetValue("MD5ExportUpAxisType"));
                            if (upAxis > -1 && upAxis < 3)
                            {
                                MD5ExportForm.custInfo.upAxisIndex = upAxis;
                            }
                        }
                        catch 
                        {

                        }


                        try
                        {
                            SMDExportForm.custInfo = new SMDExportForm.CustInfo();
                            int upAxis = int.Parse((string)registryKey.GetValue("SMDExportUpAxisType"));
                            if (upAxis > -1 && upAxis < 3)
                            {
                                SMDExportForm.custInfo.upAxisIndex = upAxis;
                            }
                            // Attaching all meshes to the root bone is on only for a
                            // case-insensitive "TRUE".
                            SMDExportForm.custInfo.attachAllMeshesToRootBone = string.Compare("TRUE", (string)registryKey.GetValue("SMDAttachAllMeshesToRootBone"), true) == 0;
                        }
                        catch 
                        {

                        }

                        try
                        {
                            SceneExportForm.custInfo = new SceneExportForm.CustInfo();
                            int upAxis = int.Parse((string)registryKey.GetValue("SceneExportUpAxisType"));
                            if (upAxis > -1 && upAxis < 3)
                            {
                                SceneExportForm.custInfo.upAxisIndex = upAxis;
                            }
                            int rotationStyle = int.Parse((string)registryKey.GetValue("SceneExportRotationStyle"));
                            if (rotationStyle > -1 && rotationStyle < 3)
                            {
                                SceneExportForm.custInfo.rotationStyleIndex = rotationStyle;
                            }
                            // Normalized the same way as the COLLADA unit value, with the same 0
                            // to 3 range for the unit name after it.
                            SceneExportForm.custInfo.meterValue = int.Parse((string)registryKey.GetValue("SceneExportUint")).ToString();
                            int unitName = int.Parse((string)registryKey.GetValue("SceneExportUnitName"));
                            if (unitName > -1 && unitName < 4)
                            {
                                SceneExportForm.custInfo.meterNameIndex = unitName;
                            }
                           
                        }
                        catch 
                        {

                        }

                        try
                        {
                            // All three colors are parsed before customSettings is replaced, so a
                            // bad value leaves the previous settings object untouched, unlike the
                            // export blocks above.
                            int bumSceneClearColor=int.Parse((string)registryKey.GetValue("BumViewSceneColor"));
                            int firstLightColor = int.Parse((string)registryKey.GetValue("BumViewFirstLightColor"));
                            int firstlightSpecular = int.Parse((string)registryKey.GetValue("BumViewFirstLightColorSpecular"));
                            BumpMapViewer.customSettings = new BumpMapViewer.CustomSettings();
                            BumpMapViewer.customSettings.sceneColor = Color.FromArgb(bumSceneClearColor);
                            BumpMapViewer.customSettings.firstLightColor = Color.FromArgb(firstLightColor);
                            BumpMapViewer.customSettings.firstLightColorSpecular = Color.FromArgb(firstlightSpecular);
                        }
                        catch 
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                }
                // The key is released here after both the success and the failure paths.
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }

            // Runs whether or not the registry was read, and the missing-file flag is set before
            // any preferences are applied.
            RocketConfigFileMissing= CheckRocketConfigFiles();
            ApplyPreferenceSettings();
            // Load default settings on startup: the defaults Save Default Settings wrote come in
            // over them, as Load Default Settings brings them; the option itself stays on. Their
            // docking comes once the form is loaded, after the panels it shows and hides below and
            // after the form's scaling, so the saved sizes stay as saved.
            if (LoadDefaultSettingsOnStart)
            {
                ApplyPreferenceSettings(GetPreferenceFileName_Default(), true, false, false);
                LoadDefaultSettingsOnStart = true;
                mainForm.Load += delegate { RestoreDefaultDocking(); };
            }
            // Runs after the default-file pass, so what it sets is not replaced by that pass.
            ApplySpecialPreferenceSettings();

            ApplyRecentFilesAndSearchings();
            ApplyMaterialLibrary();
            ApplyMatCapLibrary();
            CreateBrushCursors();
            // The model designer starts only after the libraries and cursors above are set up, and
            // then its change flags are refreshed.
            modelDesigner.OnApplicationStartup();
            modelDesigner.RefreshChangeFlags();
        }
        /// <summary>
        /// Returns true at the first missing file, checked in this order: preferences, preference
        /// colors, user button tools, then user button tool colors and fonts. It returns false when
        /// all four exist or when not running as Rocket3D.
        /// </summary>
        public static bool CheckRocketConfigFiles()
        {
            if (AbstractGraphicWindow.IsRocket3D)
            {
                string file = GetPreferenceFileName();
                System.IO.FileInfo fInf = new System.IO.FileInfo(file);
                if (!fInf.Exists)
                {
                    return true;
                }

                file = GetPreferenceFileName_Colors();
                fInf = new System.IO.FileInfo(file);
                if (!fInf.Exists)
                {
                    return true;
                }
                file = GetUserButtonToolSettingsFileName();
                fInf = new System.IO.FileInfo(file);
                if (!fInf.Exists)
                {
                    return true;
                }
                file = GetUserButtonToolSettingsFileName_ColorsFonts();
                {
                    fInf = new System.IO.FileInfo(file);
                    if (!fInf.Exists)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public void SetTimeScalerSize()
        {
            timeScaler.SetupBasicScaleDrawingData();
        }

        /// <summary>
        /// Runs the shell vol command and takes the text after "Number is", trimmed of spaces and
        /// the line break, as the volume serial. For example, "Volume Serial Number is 1A2B-3C4D"
        /// yields "1A2B-3C4D". The method returns true only for an exact, case-sensitive match with
        /// MY_SERIAL, and the &gt; 0 test rejects a match at index 0.
        /// </summary>
        public static bool CheckSerial()
        {
            string outStr = ExecuteCommandSync("vol");
            int seStr = outStr.IndexOf("Number is", StringComparison.InvariantCultureIgnoreCase);
            if (seStr > 0)
            {
                string num = outStr.Substring(seStr + "Number is".Length).Trim();
                if (num.Equals(MY_SERIAL))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the command through cmd /c with standard output redirected and no window; any
        /// failure to start returns null.
        /// </summary>
        public static string ExecuteCommandSync(object command)
        {
            try
            {
                ProcessStartInfo procStartInfo = new ProcessStartInfo("cmd", "/c " + command);
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.UseShellExecute = false;
                procStartInfo.CreateNoWindow = true;
                using (Process proc = new Process())
                {
                    proc.StartInfo = procStartInfo;
                    proc.Start();
                    // ReadToEnd waits until the process closes its output, which makes the call
                    // synchronous without WaitForExit; standard error is not captured.
                    string result = proc.StandardOutput.ReadToEnd();
                    return result;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The order matters here. Hot tools list units are created before their settings are
        /// applied. XML settings are read before the design mode is set. Composite tools are
        /// configured before their contents are filled.
        /// </summary>
        public void mainForm_Load()
        {
            CreateHotToolsListUnits();
            // Both paths below overwrite this value: the WMI serial on success, null on any
            // failure.
            AbstractGraphicWindow.strHD = "5d7s4d88e4ddd7d4574urv";
            try
            {
                // WMI object for drive C: only. Get loads its properties, and the volume serial is
                // read from them.
                System.Management.ManagementObject disk = new System.Management.ManagementObject(@"win32_logicaldisk.deviceid=""C:""");
                disk.Get();

                //To keep the constancy the volume serial number cannot move depending on the currenct work folder.

                AbstractGraphicWindow.strHD = disk["VolumeSerialNumber"].ToString();

            }
            catch(Exception hdEx)
            {

                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(hdEx.ToString());
                }
                AbstractGraphicWindow.strHD = null;
            }
            // The font cascade runs only for a GUI scale above 1.0, and before the rest of the
            // setup.
            if( My3DUtil.GUIScale>1.0f)
            {
                modelDesigner.mainForm.SetControlFontCascade();
            }
            
            mainForm.Text = FormTiltle;
            RetrieveCustomSettingsXml();
            SetDesignMode((DesignMode)this.designModeIndex);
            modelDesigner.ApplyCompositeToolSettings();
            modelDesigner.InitializeCompositeTools();
            // The returned list is held across the shortcut and radial menu setup and is applied
            // only after it, so those calls must stay between the two.
            System.Collections.ArrayList streamLineToolSetting= modelDesigner.ApplyStreamLineToolCustomSettings();
            modelDesigner.BuidRMUItemsFromShortcutTools();
            ApplyRadialMenuSettings();
            modelDesigner.ApplyCustomSettingsAfterRadialMenuSetup(streamLineToolSetting);

            ApplyHotKeySettings();
            ApplyCustomToolText();
            ApplyUserButtonToolSettings();
            ApplyHotToolsListSettings();

            modelDesigner.PopulateCompositeToolContents();
            modelDesigner.mainForm_Load();
            RadialMenuUnit.RadialMenuItem.SetFontScale(RadialMenuUnit.RadialMenuItem.FontScaleSet);

            // Tip fonts and scales are applied last, from the stored scale sets.
            smartTipsSystem.SetFontScale(SmartTipsSystem.ScaleFontSet2);
            smartTipsSystem.SetScale(SmartTipsSystem.SmartTipsScaleSet2, true);
        }
        public void OnUserToolsWindowNameChanged()
        {
            modelDesigner.OnUserToolsWindowNameChanged();
        }


        void mainForm_GotFocus(object sender, System.EventArgs e)
        {
            // Restarts the idle time from the current absolute DirectX timer whenever the main
            // form gets focus.
            idleStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
        }
       

        /// <summary>
        /// Clears the pending shortcut operation and the held C flag, since the C release may have
        /// gone to the front operation rather than to the main form. Only model design mode
        /// forwards the close to the model designer.
        /// </summary>
        public override void OnFrontOperationClosed()
        {
            executedShortcutOperation = null;
            base.Key_C_Down = false;
            if (this.isInFullScreenMode)
            {
                HideUI();
            }
            switch (this.designMode)
            {
                case DesignMode.modelDesign:
                    {
                        this.modelDesigner.OnFrontOperationClosed();
                        break;
                    }
            }
        }
        /// <summary>
        /// Activation and visibility changes reset the C flag the same way and, in full screen,
        /// call HideUI again.
        /// </summary>
        public override void OnFrontOperationActivated()
        {
            base.Key_C_Down = false;
            if (this.isInFullScreenMode)
            {
                HideUI();
            }
        }
        public override void OnFrontOperationVisibleChanged()
        {
            base.Key_C_Down = false;
            if (this.isInFullScreenMode)
            {
                HideUI();
            }
        }
        /// <summary>
        /// Side process events are passed unchanged to the model designer.
        /// </summary>
        public override void OnSideProcessStart()
        {
            this.modelDesigner.OnSideProcessStart();
        }
        public override void OnSideProcessStage()
        {
            this.modelDesigner.OnSideProcessStage();
        }
        public override void OnSideProcessCancel()
        {
            this.modelDesigner.OnSideProcessCancel();
        }
        public override void OnSideProcessCanceled()
        {
            this.modelDesigner.OnSideProcessCanceled();
        }
        
        /// <summary>
        /// Saved on entering full screen and read back on exit; they matter only while
        /// isInFullScreenMode is true.
        /// </summary>
        private FormWindowState windowStateBeforeFullScreen;
        private Rectangle boundsBeforeFullScreen;

        /// <summary>
        /// F5 and View > Toggle Full Screen: the designer covers the whole screen without its window
        /// frame; the next toggle gives back the frame, state and place it had.
        /// </summary>
        public override void ToggleFullscreen()
        {
            Form form = (Form)this.mainForm;
            // The flag is flipped first, so the branch below follows the new state.
            this.isInFullScreenMode = !this.isInFullScreenMode;
            if (this.isInFullScreenMode)
            {
                this.windowStateBeforeFullScreen = form.WindowState;
                // Switching to Normal before reading Bounds stores the restored rectangle rather
                // than the maximized one.
                form.WindowState = FormWindowState.Normal;
                this.boundsBeforeFullScreen = form.Bounds;
                form.FormBorderStyle = FormBorderStyle.None;
                // Screen.FromControl picks the monitor holding most of the form, so full screen
                // covers that monitor only.
                form.Bounds = Screen.FromControl(form).Bounds;
                HideUI();
            }
            else
            {
                form.FormBorderStyle = FormBorderStyle.Sizable;
                // Bounds go back before WindowState, so a window that was maximized returns
                // maximized and keeps its earlier normal size for the next restore.
                form.Bounds = this.boundsBeforeFullScreen;
                form.WindowState = this.windowStateBeforeFullScreen;
                ShowUI();
            }
        }

        void ShowUI()
        {
        }
        void HideUI()
        {
        }
        void HideAllUI()
        {
        }
        /// <summary>
        /// In animation mode, Q and W step the time scale back or forward by one. Each direction
        /// flag lets a held key act once, since key repeat sends KeyDown again. keyDown makes
        /// UpdateView run once per press.
        /// </summary>
        void OnMainForm_KeyDown(object sender, KeyEventArgs e)
        {

            if (this.designMode == DesignMode.animtion || designMode==DesignMode.curveCharacterCreation)
            {   
                if (!this.keyDown) 
                {
                    this.keyDown = true;
                    UpdateView();
                }
                // Skipped while an animation plays or while the animation name or character name
                // box has focus, so typing Q or W there does not move the time.
                if(!isPlayingAnimation && !((AnimationDesignForm)mainForm).animationMainControl.txtAnimaionName.ContainsFocus && 
                    !((AnimationDesignForm)mainForm).cmbxCharacterName.ContainsFocus)
                {
                    if (e.KeyCode == Keys.Q)
                    {
                        if (!this.backwardKeyDown)
                        {
                            this.backwardKeyDown = true;
                            int newIndex = this.timeScaler.currentScaleNum - 1;
                            // Example: at scale 0, Q gives -1 and does nothing. In curve character
                            // creation mode the flags still change, but the time never moves.
                            if (newIndex >= 0 && !My3DUtil.IsAnyControlInTextEditingState( mainForm) && this.designMode==DesignMode.animtion)
                            {
                                RunCharactersToTimeScaleReading(this.containedCharacters, newIndex);
                            }
                        }
                    }
                    else if (e.KeyCode == Keys.W)
                    {
                        if (!this.forwardKeyDown)
                        {
                            this.forwardKeyDown = true;
                            int newIndex = this.timeScaler.currentScaleNum + 1;
                            // NumScales itself is accepted, so W can step up to NumScales
                            // inclusive.
                            if (newIndex <= this.timeScaler.NumScales && !My3DUtil.IsAnyControlInTextEditingState(mainForm) && this.designMode == DesignMode.animtion)
                            {
                                RunCharactersToTimeScaleReading(this.containedCharacters, newIndex);
                            }
                        }
                    }
                }
            }
            // C is tracked in every design mode, not only the two above.
            if (e.KeyCode == Keys.C)
            {
                if (!Key_C_Down)
                {
                    Key_C_Down = true;
                }
            }
        }
        void OnMainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears keyDown, so the next press of any key updates the view again.
            this.keyDown = false;
            if (e.KeyCode == Keys.Q)
            {
                this.backwardKeyDown = false;
            }
            else if (e.KeyCode == Keys.W)
            {
                this.forwardKeyDown = false;
            }
            if (e.KeyCode == Keys.C)
            {
                Key_C_Down = false;
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being cleared and for the one being set, and
        /// the color call runs for each. Only the focused button, the one the user clicked, changes
        /// the mode, so Checked changes made from code do not call SetDesignMode.
        /// </summary>
        private void rdbAnimationMode_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e, Color.GreenYellow);
            System.Windows.Forms.RadioButton radButton = (RadioButton)sender;
            if (radButton.Focused)
            {
                // The spline button selects curve character creation; any other button wired here
                // selects animation.
                if (radButton == ((AnimationDesignForm)mainForm).rdbAnimationMode_Spline)
                {
                    SetDesignMode(DesignMode.curveCharacterCreation);
                }
                else
                {
                    SetDesignMode(DesignMode.animtion);
                }
            }
        }
        private void rdbMeshEditMode_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e, Color.GreenYellow);
            System.Windows.Forms.RadioButton radButton = (RadioButton)sender;
            if (radButton.Focused)
            {
                SetDesignMode(DesignMode.meshModify);
                // The design mode is set before the mesh modifier handles the same change.
                meshModifier.rdbMeshEditMode_CheckedChanged(sender, e);
            }
        }
        void RecordAutoHideDockingPanelsBeforeFullScreen()
        {
        }

        void ResumeAutoHideDocingPanelsOnFullScreenExit()
        {
        }
        /// <summary>
        /// Hands the stream to the form's ResetDocking without closing it, so the caller still owns
        /// the stream.
        /// </summary>
        public void RestoreDockingFromStream(System.IO.Stream dockInfStreamIn)
        {
            AnimationDesignForm frm = (AnimationDesignForm)mainForm;
            frm.ResetDocking(dockInfStreamIn);
        }

        /// <summary>
        /// Shows all auto-hide containers again, and every panel not recorded as auto-hidden before
        /// full screen. It leaves out the animation control panel in model design, and the
        /// manipulation and soft selection panels in other modes, then clears both saved lists.
        /// computeWorkingSpaceBlocked stays true during the changes and is set back to false at the
        /// end.
        /// </summary>
        void ResumeAutoHideDocingPanelsOnFullScreenExit_Obselete()
        {
            AnimationDesignForm frm = (AnimationDesignForm)mainForm;
            frm.computeWorkingSpaceBlocked = true;
            if (frm.dockManager1.AutoHideContainers != null)
            {
                foreach (DevExpress.XtraBars.Docking.AutoHideContainer item in frm.dockManager1.AutoHideContainers)
                {
                    item.Visible = true;
                }

            }
            foreach (DevExpress.XtraBars.Docking.DockPanel item in frm.dockManager1.Panels)
            {
                if (!autoHideDockingPanelsBeforeFullScreen.Contains(item))
                {
                    bool willShow = true;
                    if (this.designMode == DesignMode.modelDesign)
                    {
                        if (item == frm.dockPanelAnimationControl)
                        {
                            willShow = false;
                        }
                    }
                    else
                    {
                        if (item == frm.dockPanelManipulation)
                        {
                            willShow = false;
                        }
                        if (item == frm.dockPanelSoftSelection)
                        {
                            willShow = false;
                        }
                    }
                    if (willShow)
                    {
                        System.Windows.Forms.MessageBox.Show(item.Name);
                        item.Visible = true;
                        item.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                    }

                }

            }
            autoHideDockingPanelsBeforeFullScreen.Clear();
            floatDockingPanelsBeforeFullScreen.Clear();
            frm.computeWorkingSpaceBlocked = false;
        }
    }
}
