using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// The 3D-Coat AppLink: exchanges files with 3D-Coat through folders only. A "Paint/Drop
        /// ... in 3D-Coat" command writes the selected objects as OBJ into the export folder and
        /// an instruction file (model file, file to send back, command, the settings' entries) into
        /// the exchange folder;
        /// ImportNVilInstructions carries out an instruction file (scene files to bring in, tools
        /// to run). 3D-Coat itself is never started from here.
        /// </summary>
        internal class ThreeDCoatLinker
        {
            /// <summary>Name of the instruction file written into the exchange folder.</summary>
            public const string ExportInstructionFileName = "import.txt";
            /// <summary>Name of the instruction file 3D-Coat leaves in the exchange folder.</summary>
            public const string ImportInstructionFileName = "export.txt";

            // The settings of the AppLink settings dialog.
            public static string exportFolder = string.Empty;
            public static string importFolder = string.Empty;
            public static string textureFolder = string.Empty;
            public static string exchangeFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "3D-CoatV4" + Path.DirectorySeparatorChar + "Exchange");
            public static decimal exportScale = 1m;
            public static decimal importScale = 1m;
            public static bool skipImport;
            public static bool skipExport;
            public static bool autoDetectRunning3DC;
            /// <summary>0 TGA, 1 BMP, 2 PNG, 3 JPG.</summary>
            public static int diffuseTextureType;
            /// <summary>0 LOW-POLY, 1 MID-POLY.</summary>
            public static int resolution;
            /// <summary>How returned objects come in: 0 merged into the scene, 1 replacing objects of the same name, 2 asked each time.</summary>
            public static int importMode;

            ModelDesigner modelDesigner;
            bool threeDCoatAppLingkEnabled;

            public ThreeDCoatLinker(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            /// <summary>The AppLink commands work only while this is on; the menu item shows it as a check.</summary>
            public bool ThreeDCoatAppLingkEnabled
            {
                get { return threeDCoatAppLingkEnabled; }
                set
                {
                    threeDCoatAppLingkEnabled = value;
                    modelDesigner.mainForm.mnu3DCoatApplinkEnabled.Checked = value;
                }
            }

            /// <summary>Routes the File > 3D-Coat AppLink items; every other sender is ignored.</summary>
            public void OnMenuItem_Click(object sender)
            {
                AnimationDesignForm mainForm = modelDesigner.mainForm;
                if (sender == mainForm.mnu3DCoatApplinkEnabled)
                {
                    ThreeDCoatAppLingkEnabled = !ThreeDCoatAppLingkEnabled;
                    return;
                }
                if (sender == mainForm.mnu3DCoatSettings)
                {
                    OpenSettings();
                    return;
                }
                string command = null;
                if (sender == mainForm.mnu3DCoat_ppp) command = "ppp";
                else if (sender == mainForm.mnu3DCoat_mv) command = "mv";
                else if (sender == mainForm.mnu3DCoat_ptex) command = "ptex";
                else if (sender == mainForm.mnu3DCoat_uv) command = "uv";
                else if (sender == mainForm.mnu3DCoat_ref) command = "ref";
                else if (sender == mainForm.mnu3DCoat_retopo) command = "retopo";
                else if (sender == mainForm.mnu3DCoat_vox) command = "vox";
                else if (sender == mainForm.mnu3DCoat_alpha) command = "alpha";
                else if (sender == mainForm.mnu3DCoat_prim) command = "prim";
                else if (sender == mainForm.mnu3DCoat_curv) command = "curv";
                else if (sender == mainForm.mnu3DCoat_autopo) command = "autopo";
                if (command != null)
                {
                    SendToThreeDCoat(command);
                }
            }

            /// <summary>Shows the settings dialog; an action button in it sends its command once the dialog is closed.</summary>
            private void OpenSettings()
            {
                ThreeDCoatSettingsDerived dialog = new ThreeDCoatSettingsDerived(modelDesigner.graphicWindow);
                modelDesigner.graphicWindow.ShowDialog(dialog);
                if (dialog.command != null)
                {
                    SendToThreeDCoat(dialog.command);
                }
            }

            /// <summary>
            /// Writes the selected mesh objects as one OBJ file into the export folder and the
            /// instruction for 3D-Coat into the exchange folder.
            /// </summary>
            public void SendToThreeDCoat(string command)
            {
                if (!ThreeDCoatAppLingkEnabled)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The 3D-Coat AppLink is not enabled (File > 3D-Coat AppLink > Applink Enabled).", AbstractGraphicWindow.ProdName);
                    return;
                }
                ArrayList selected = modelDesigner.AllSelectedCharacters;
                if (selected.Count == 0)
                {
                    MessageBox.Show(modelDesigner.mainForm, "Select the objects to send to 3D-Coat first.", AbstractGraphicWindow.ProdName);
                    return;
                }
                try
                {
                    string folder = exportFolder != string.Empty ? exportFolder : exchangeFolder;
                    Directory.CreateDirectory(folder);
                    Directory.CreateDirectory(exchangeFolder);
                    string name = ((CharacterHolder)selected[0]).name;
                    foreach (char c in Path.GetInvalidFileNameChars())
                    {
                        name = name.Replace(c, '_');
                    }
                    string modelFile = Path.Combine(folder, name + ".obj");
                    modelDesigner.sceneIO.ExportOBJ(selected, modelFile, (float)exportScale);

                    string returnFolder = importFolder != string.Empty ? importFolder : folder;
                    ArrayList lines = new ArrayList();
                    lines.Add(modelFile);
                    lines.Add(Path.Combine(returnFolder, name + "_3dc.obj"));
                    lines.Add("[" + command + "]");
                    if (skipImport) lines.Add("[SkipImport]");
                    if (skipExport) lines.Add("[SkipExport]");
                    if (textureFolder != string.Empty) lines.Add("[TexOutput:" + textureFolder + "]");
                    if (autoDetectRunning3DC) lines.Add("[AutoDetect]");
                    lines.Add("[Resolution:" + new string[] { "LOW-POLY", "MID-POLY" }[resolution] + "]");
                    lines.Add("[DiffuseTextureType:" + new string[] { "TGA", "BMP", "PNG", "JPG" }[diffuseTextureType] + "]");
                    File.WriteAllLines(Path.Combine(exchangeFolder, ExportInstructionFileName), (string[])lines.ToArray(typeof(string)));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The files for 3D-Coat could not be written.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                }
            }

            /// <summary>
            /// Carries out an instruction file line by line: a line naming a scene, OBJ or Collada
            /// file brings it into the scene as the import mode says, any other line runs the tool
            /// it names. askForFile lets the user pick the file; otherwise the one left in the
            /// exchange folder is read (and removed once done).
            /// </summary>
            public void ImportNVilInstructions(bool askForFile)
            {
                string instructionFile;
                if (askForFile)
                {
                    MyOpenFileDialog dialog = new MyOpenFileDialog(modelDesigner.graphicWindow, modelDesigner.mainForm, false,
                        exchangeFolder, "Instruction files (*.txt)|*.txt|All files (*.*)|*.*", 1, false, true);
                    if (dialog.ShowMyDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    instructionFile = dialog.FileName;
                }
                else
                {
                    instructionFile = Path.Combine(exchangeFolder, ImportInstructionFileName);
                    if (!File.Exists(instructionFile))
                    {
                        return;
                    }
                }

                string[] lines;
                try
                {
                    lines = File.ReadAllLines(instructionFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The instruction file could not be read.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    return;
                }
                string baseFolder = Path.GetDirectoryName(Path.GetFullPath(instructionFile));
                AnimationDesignGraphicWindow.ExecutingImportNVilInstructions = true;
                try
                {
                    foreach (string line in lines)
                    {
                        string entry = line.Trim();
                        if (entry.Length == 0 || entry.StartsWith("[") || entry.StartsWith("#"))
                        {
                            continue;
                        }
                        string fileName = Path.IsPathRooted(entry) ? entry : Path.Combine(baseFolder, entry);
                        if (File.Exists(fileName))
                        {
                            string extension = Path.GetExtension(fileName).ToLowerInvariant();
                            if (extension == SceneIO.SceneFileExtension || extension == ".obj" || extension == ".dae")
                            {
                                ImportFile(fileName);
                            }
                            else
                            {
                                MessageBox.Show(modelDesigner.mainForm, "\"" + fileName + "\" is not a scene, OBJ or Collada file; only these can be brought in here.", AbstractGraphicWindow.ProdName);
                            }
                            continue;
                        }
                        // Any other line names a tool to run, as "Group/Tool" or "Tool".
                        int slash = entry.IndexOf('/');
                        ShortCutOperation tool = slash > 0 ? modelDesigner.FindShortCutTool(entry.Substring(0, slash).Trim(), entry.Substring(slash + 1).Trim())
                            : modelDesigner.FindShortCutTool(null, entry);
                        if (tool != null)
                        {
                            tool.Execute();
                        }
                    }
                }
                finally
                {
                    AnimationDesignGraphicWindow.ExecutingImportNVilInstructions = false;
                }
                if (!askForFile)
                {
                    File.Delete(instructionFile);
                }
            }

            /// <summary>
            /// Brings a scene, OBJ or Collada file in as File > Import Scene reads it (a model file at
            /// the AppLink's import scale), merged or replacing the objects of the same names.
            /// </summary>
            private void ImportFile(string fileName)
            {
                bool replace = importMode == 1;
                if (importMode == 2)
                {
                    DialogResult answer = MessageBox.Show(modelDesigner.mainForm, "Replace the objects of the same names by those in \"" + Path.GetFileName(fileName) + "\"?\n(No merges them into the scene.)",
                        AbstractGraphicWindow.ProdName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (answer == DialogResult.Cancel)
                    {
                        return;
                    }
                    replace = answer == DialogResult.Yes;
                }
                bool isScene = string.Compare(Path.GetExtension(fileName), SceneIO.SceneFileExtension, true) == 0;
                if (!replace && isScene)
                {
                    modelDesigner.sceneIO.MergeSceneFile(fileName, "Import from 3D-Coat");
                    return;
                }
                ArrayList loaded = isScene ? modelDesigner.sceneIO.LoadSceneFile(fileName, false) : LoadModelFile(fileName, replace);
                if (loaded == null)
                {
                    return;
                }
                ArrayList objects = new ArrayList();
                ArrayList instances = new ArrayList();
                ArrayList removed = new ArrayList();
                foreach (CharacterHolder ch in loaded)
                {
                    (ch.isInstance ? instances : objects).Add(ch);
                    foreach (CharacterHolder existing in modelDesigner.meshSplineCharacters)
                    {
                        if (replace && existing.name == ch.name && !removed.Contains(existing))
                        {
                            removed.Add(existing);
                        }
                    }
                }
                modelDesigner.OnInfoAddRemoveCharacterHolder("Import from 3D-Coat", objects, removed, instances, null, null, null, false, true);
            }

            /// <summary>
            /// The objects of an OBJ or Collada file, read as Import Scene reads them, at the
            /// AppLink's import scale; when they replace objects, a name they share with a
            /// mesh or spline object is kept. Null (after a message) when the file can't be read.
            /// </summary>
            private ArrayList LoadModelFile(string fileName, bool replace)
            {
                ArrayList names = modelDesigner.AllExitingCharacterNames;
                if (replace)
                {
                    foreach (CharacterHolder existing in modelDesigner.meshSplineCharacters)
                    {
                        names.Remove(existing.name);
                    }
                }
                try
                {
                    if (string.Compare(Path.GetExtension(fileName), ".dae", true) != 0)
                    {
                        return new ModelFormatConverterTopLayer(modelDesigner).ImportOBJ(fileName, (float)importScale, names);
                    }
                    CharacterHolder character = ModelFormatConverterTopLayer.ImportFromColladaFile(modelDesigner, fileName, names, (float)importScale);
                    if (character == null)
                    {
                        throw new InvalidDataException("The file has no visual scene.");
                    }
                    return new ArrayList(new object[] { character });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The file \"" + fileName + "\" could not be imported.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    return null;
                }
            }

            /// <summary>The AppLink settings dialog bound to the linker's settings.</summary>
            private class ThreeDCoatSettingsDerived : ThreeDCoatSettings
            {
                /// <summary>The command of the action button that closed the dialog; null otherwise.</summary>
                public string command;

                public ThreeDCoatSettingsDerived(BaseGraphicWindow graphicWindow) : base(graphicWindow, null)
                {
                    this.txtExportPath.Text = exportFolder;
                    this.txtImportPath.Text = importFolder;
                    this.txtTexturePath.Text = textureFolder;
                    this.txtExchangeFolderPath.Text = exchangeFolder;
                    this.nudScaleExport.Value = Math.Max(this.nudScaleExport.Minimum, Math.Min(this.nudScaleExport.Maximum, exportScale));
                    this.nudScaleImport.Value = Math.Max(this.nudScaleImport.Minimum, Math.Min(this.nudScaleImport.Maximum, importScale));
                    this.cbxSkipImport.Checked = skipImport;
                    this.cbxSkipExport.Checked = skipExport;
                    this.cbxAutoDectectRuning3DC.Checked = autoDetectRunning3DC;
                    this.cmbxDiffuseTextureType.SelectedIndex = diffuseTextureType;
                    this.cmbxResolution.SelectedIndex = resolution;
                    this.rdbMergeIntoScene.Checked = importMode == 0;
                    this.rdbReplaceByName.Checked = importMode == 1;
                    this.rdbShowImportDialog.Checked = importMode == 2;

                    AddCommand(this.btn_ppp, "ppp");
                    AddCommand(this.btn_mv, "mv");
                    AddCommand(this.btn_ptex, "ptex");
                    AddCommand(this.btn_uv, "uv");
                    AddCommand(this.btn_ref, "ref");
                    AddCommand(this.btn_retopo, "retopo");
                    AddCommand(this.btn_vox, "vox");
                    AddCommand(this.btn_alpha, "alpha");
                    AddCommand(this.btn_prim, "prim");
                    AddCommand(this.btn_curv, "curv");
                    AddCommand(this.btn_autopo, "autopo");
                    this.btnEditExchangeFolderPath.Click += new EventHandler(btnEditExchangeFolderPath_Click);
                    this.FormClosing += new FormClosingEventHandler(Form_Closing);
                }

                private void AddCommand(Button button, string buttonCommand)
                {
                    button.Click += delegate
                    {
                        this.command = buttonCommand;
                        this.DialogResult = DialogResult.OK;
                    };
                }

                private void btnEditExchangeFolderPath_Click(object sender, EventArgs e)
                {
                    using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                    {
                        dialog.SelectedPath = this.txtExchangeFolderPath.Text;
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            this.txtExchangeFolderPath.Text = dialog.SelectedPath;
                        }
                    }
                }

                /// <summary>Whatever closes the dialog keeps what it shows.</summary>
                private void Form_Closing(object sender, FormClosingEventArgs e)
                {
                    exportFolder = this.txtExportPath.Text.Trim();
                    importFolder = this.txtImportPath.Text.Trim();
                    textureFolder = this.txtTexturePath.Text.Trim();
                    exchangeFolder = this.txtExchangeFolderPath.Text.Trim();
                    exportScale = this.nudScaleExport.Value;
                    importScale = this.nudScaleImport.Value;
                    skipImport = this.cbxSkipImport.Checked;
                    skipExport = this.cbxSkipExport.Checked;
                    autoDetectRunning3DC = this.cbxAutoDectectRuning3DC.Checked;
                    diffuseTextureType = Math.Max(0, this.cmbxDiffuseTextureType.SelectedIndex);
                    resolution = Math.Max(0, this.cmbxResolution.SelectedIndex);
                    importMode = this.rdbReplaceByName.Checked ? 1 : (this.rdbShowImportDialog.Checked ? 2 : 0);
                }
            }
        }
    }
}
