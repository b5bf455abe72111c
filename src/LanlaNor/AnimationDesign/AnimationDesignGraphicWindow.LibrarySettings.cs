using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region material library settings

        /// <summary>The user's material library (groups and materials of the material library window).</summary>
        public static string GetMaterialLibraryFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\MaterialLibrary.xml";
        }

        /// <summary>
        /// Fills the material library window from the user's library file; without one (first
        /// start) the preset library is loaded instead.
        /// </summary>
        private void ApplyMaterialLibrary()
        {
            try
            {
                string file = GetMaterialLibraryFileName();
                if (!File.Exists(file))
                {
                    AddPresetMaterials(true, false, false);
                    return;
                }
                DataSet ds = new DataSet();
                using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                modelDesigner.mainForm.materialLibraryControl2.Apply(ds, true);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Writes the material library window's groups and materials to the user's library file.</summary>
        public void SaveMaterialLibrary()
        {
            try
            {
                DataSet ds = new DataSet();
                modelDesigner.mainForm.materialLibraryControl2.Save(ds);
                string file = GetMaterialLibraryFileName();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ds.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>The user's MatCap library (groups and matcaps of the MatCap window).</summary>
        public static string GetMatCapLibraryFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\MatCapLibrary.xml";
        }

        /// <summary>
        /// Fills the MatCap window from the user's MatCap library file, before the graphics restore
        /// the unit saved as assigned and before a scene looks its matcaps up there.
        /// </summary>
        private void ApplyMatCapLibrary()
        {
            try
            {
                string file = GetMatCapLibraryFileName();
                if (File.Exists(file))
                {
                    DataSet ds = new DataSet();
                    using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                    modelDesigner.mainForm.matCapControl.Apply(ds);
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Writes the MatCap window's groups and matcaps to the user's MatCap library file.</summary>
        public void SaveMatCapLibrary()
        {
            try
            {
                DataSet ds = new DataSet();
                modelDesigner.mainForm.matCapControl.Save(ds);
                string file = GetMatCapLibraryFileName();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ds.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// Loads the preset material library into the material library window. Not from loading,
        /// the window asks whether to replace or add to its contents. saveLibrary writes the result
        /// to the user's library file; reportMissingFile tells the user when there is no preset file.
        /// </summary>
        public void AddPresetMaterials(bool isFromLoading, bool saveLibrary, bool reportMissingFile)
        {
            string file = GetPresetMaterialFileName();
            if (!File.Exists(file))
            {
                if (reportMissingFile)
                {
                    myMessageBox.Show("The preset material library file was not found:\r\n" + file);
                }
                return;
            }
            DataSet ds = new DataSet();
            using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
            modelDesigner.mainForm.materialLibraryControl2.Apply(ds, isFromLoading);
            if (saveLibrary)
            {
                SaveMaterialLibrary();
            }
        }

        #endregion

        #region custom tool texts

        /// <summary>The names the user gave to tools (renamed in the radial menu customizing).</summary>
        string GetCustomToolTextFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\CustomToolTextSettings.xml";
        }

        /// <summary>Gives the tools back the names the user set, by tool id.</summary>
        private void ApplyCustomToolText()
        {
            try
            {
                string file = GetCustomToolTextFileName();
                if (!File.Exists(file))
                {
                    return;
                }
                DataSet ds = new DataSet();
                using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                DataTable dt = ds.Tables["ToolText"];
                if (dt == null)
                {
                    return;
                }
                Hashtable texts = new Hashtable();
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["idName"] != DBNull.Value && dr["text"] != DBNull.Value)
                    {
                        texts[(string)dr["idName"]] = (string)dr["text"];
                    }
                }
                foreach (ShortCutOperation tool in GetAllShortCutOperations())
                {
                    string idName = tool.GetToolIDName();
                    if (idName != null && texts[idName] != null)
                    {
                        tool.toolNameInternalSet = (string)texts[idName];
                    }
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Writes the id and name of every tool whose name the user changed.</summary>
        public void SaveCustomToolText()
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable("ToolText");
                ds.Tables.Add(dt);
                dt.Columns.Add(new DataColumn("idName", typeof(string)));
                dt.Columns.Add(new DataColumn("text", typeof(string)));
                Hashtable written = new Hashtable();
                foreach (ShortCutOperation tool in GetAllShortCutOperations())
                {
                    string idName = tool.GetToolIDName();
                    if (idName == null || written.ContainsKey(idName) || tool.toolNameInternalSet == null || tool.toolNameInternalSet == tool.toolNameInternalOriginal)
                    {
                        continue;
                    }
                    written[idName] = tool;
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["idName"] = idName;
                    dr["text"] = tool.toolNameInternalSet;
                }
                string file = GetCustomToolTextFileName();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ds.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        #endregion

        #region hot tools list settings

        /// <summary>The tools of each hot tools list and whether its button shows.</summary>
        string GetHotToolsListFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\HotToolsListSettings.xml";
        }

        /// <summary>
        /// Refills the hot tools lists from the saved tool ids (in their saved order) and sets the
        /// visibility of their buttons. Ids of tools that no longer exist are skipped.
        /// </summary>
        private void ApplyHotToolsListSettings()
        {
            try
            {
                string file = GetHotToolsListFileName();
                if (!File.Exists(file))
                {
                    return;
                }
                DataSet ds = new DataSet();
                using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                Hashtable tools = new Hashtable();
                foreach (ShortCutOperation tool in GetAllShortCutOperations())
                {
                    string idName = tool.GetToolIDName();
                    if (idName != null && !tools.ContainsKey(idName))
                    {
                        tools[idName] = tool;
                    }
                }
                DataTable dtTools = ds.Tables["HotTool"];
                if (dtTools != null)
                {
                    foreach (DataRow dr in dtTools.Rows)
                    {
                        object tool = dr["idName"] != DBNull.Value ? tools[(string)dr["idName"]] : null;
                        if (tool != null)
                        {
                            AddRapidTool(tool, (int)dr["unit"]);
                        }
                    }
                }
                DataTable dtUnits = ds.Tables["HotToolsUnit"];
                if (dtUnits != null)
                {
                    foreach (DataRow dr in dtUnits.Rows)
                    {
                        SetHotToolButtonVisibles((bool)dr["visible"], (int)dr["unit"]);
                    }
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Writes the tools of every hot tools list, in menu order, and the visibility of its button.</summary>
        public void SaveHotToolsListSettings()
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dtUnits = new DataTable("HotToolsUnit");
                ds.Tables.Add(dtUnits);
                dtUnits.Columns.Add(new DataColumn("unit", typeof(int)));
                dtUnits.Columns.Add(new DataColumn("visible", typeof(bool)));
                DataTable dtTools = new DataTable("HotTool");
                ds.Tables.Add(dtTools);
                dtTools.Columns.Add(new DataColumn("unit", typeof(int)));
                dtTools.Columns.Add(new DataColumn("idName", typeof(string)));
                for (int i = 0; i < hotToolsListUnits.Count; i++)
                {
                    HotToolsUnit unit = (HotToolsUnit)hotToolsListUnits[i];
                    DataRow drUnit = dtUnits.NewRow();
                    dtUnits.Rows.Add(drUnit);
                    drUnit["unit"] = i;
                    drUnit["visible"] = unit.visible;
                    foreach (ShortCutOperation tool in unit.GetTools())
                    {
                        DataRow dr = dtTools.NewRow();
                        dtTools.Rows.Add(dr);
                        dr["unit"] = i;
                        dr["idName"] = tool.GetToolIDName();
                    }
                }
                string file = GetHotToolsListFileName();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ds.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        public partial class HotToolsUnit
        {
            /// <summary>The shortcut tools of the list in menu order (item 0 has none; basic tools are left out).</summary>
            internal ArrayList GetTools()
            {
                ArrayList tools = new ArrayList();
                foreach (ToolStripItem item in this.contextMenuStripRapidTools.Items)
                {
                    if (this.tb_hotToolMenuStripItem_tool[item] is ShortCutOperation)
                    {
                        tools.Add(this.tb_hotToolMenuStripItem_tool[item]);
                    }
                }
                return tools;
            }
        }

        #endregion

        #region themes

        /// <summary>Folder of a theme: a named copy of the user setting files.</summary>
        static string GetThemeFolderPath(string name)
        {
            return AnimationDesignForm.GetCustomSettinsParentFolderPath() + @"\Themes\" + name;
        }

        /// <summary>
        /// Asks for a theme name. A new name saves the current user settings as that theme; the
        /// name of an existing theme puts its settings in place of the user settings, after
        /// confirmation, and closes the program so they are used on the next start.
        /// </summary>
        private void EditThemes()
        {
            GenericNameInputForm form = new GenericNameInputForm("Theme Name", null, false, null, this, null);
            if (DialogResult.OK != ShowDialog(form))
            {
                return;
            }
            string name = form.ChosenName;
            if (themeNames.Contains(name))
            {
                if (DialogResult.Yes == myMessageBox.Show("The user settings will be replaced by the theme \"" + name + "\". Do you want to continue?",
                    "Themes", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    CopySettingFiles(GetThemeFolderPath(name), AnimationDesignForm.GetCustomSettinsFolderPath());
                    CloseOnSettingsRestoration();
                }
                return;
            }
            themeNames.Add(name);
            SaveSettings();
            CopySettingFiles(AnimationDesignForm.GetCustomSettinsFolderPath(), GetThemeFolderPath(name));
            myMessageBox.Show("The current user settings have been saved as the theme \"" + name + "\".", "Themes", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion
    }
}
