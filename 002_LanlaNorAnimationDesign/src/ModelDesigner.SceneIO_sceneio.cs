using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private SceneIO sceneIO;
        internal ThreeDCoatLinker threeDCoatLinker;

        /// <summary>Creates the scene file commands and the 3D-Coat file exchange; called from the constructor.</summary>
        private void CreateSceneIO_sceneio()
        {
            this.sceneIO = new SceneIO(this);
            this.threeDCoatLinker = new ThreeDCoatLinker(this);
        }

        /// <summary>Opens or imports the file given on the command line (see SceneIO.OpenStartupFile).</summary>
        public void OpenStartupFile(string fileName)
        {
            this.sceneIO.OpenStartupFile(fileName);
        }

        /// <summary>
        /// The File menu's scene commands: open, merge, import, save (plain, incremental, as,
        /// selected), export, the recent files and the file format options.
        /// </summary>
        partial class SceneIO
        {
            public const string SceneFileExtension = ".lnscene";
            const string SceneFileFilter = "Scene files (*.lnscene)|*.lnscene";
            const string ExportFileFilter = "Scene files (*.lnscene)|*.lnscene|Wavefront OBJ (*.obj)|*.obj|3D Studio (*.3ds)|*.3ds";
            const string ImportFileFilter = "Scene files (*.lnscene)|*.lnscene|Wavefront OBJ (*.obj)|*.obj";

            /// <summary>The file the scene was last opened from or saved to; null for a new scene.</summary>
            public string currentSceneFileName;

            /// <summary>Routes the File menu's scene items; every other sender is ignored.</summary>
            public void OnMenuItem_Click(object sender)
            {
                AnimationDesignForm mainForm = modelDesigner.mainForm;
                if (sender == mainForm.mnuClearScene)
                {
                    // New Scene runs after this forward; once it has emptied the scene, the scene has no file.
                    mainForm.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (modelDesigner.AllCharacters.Count == 0)
                        {
                            currentSceneFileName = null;
                        }
                    }));
                }
                else if (sender == mainForm.mnuLoadModelScene)
                {
                    OpenScene();
                }
                else if (sender == mainForm.mnuMergeModelScene)
                {
                    MergeScene();
                }
                else if (sender == mainForm.mnuImportScene)
                {
                    ImportScene();
                }
                else if (sender == mainForm.mnuSaveModelScene)
                {
                    SaveScene();
                }
                else if (sender == mainForm.mnuSaveModelSceneIncremental)
                {
                    SaveSceneIncremental();
                }
                else if (sender == mainForm.mnuSaveModelSceneAs)
                {
                    SaveSceneAs();
                }
                else if (sender == mainForm.MenuSaveModelSceneSelected)
                {
                    SaveSelected();
                }
                else if (sender == mainForm.mnuExportSceneAs)
                {
                    ExportSceneAs(false);
                }
                else if (sender == mainForm.mnuExportSelected)
                {
                    ExportSceneAs(true);
                }
                else if (sender == mainForm.mnuFileFormatOptions)
                {
                    LaunchFileFormatOptionSetting(-1);
                }
                else if (sender is MenuItem && ((MenuItem)sender).Parent == mainForm.mnuRecentFiles)
                {
                    OpenScene(((MenuItem)sender).Text);
                }
            }

            #region open, merge, import

            private void OpenScene()
            {
                string fileName = AskFileToOpen(SceneFileFilter);
                if (fileName != null)
                {
                    OpenScene(fileName);
                }
            }

            /// <summary>
            /// Replaces the scene by the file's objects. The current scene is cleared first (the
            /// user confirms when it has changes); nothing is opened if it is kept.
            /// </summary>
            public void OpenScene(string fileName)
            {
                if (!File.Exists(fileName))
                {
                    MessageBox.Show(modelDesigner.mainForm, "The file \"" + fileName + "\" does not exist.", AbstractGraphicWindow.ProdName);
                    RemoveRecentFile(fileName);
                    return;
                }
                modelDesigner.NewScene();
                if (modelDesigner.AllCharacters.Count > 0)
                {
                    return;
                }
                ArrayList characters = LoadSceneFile(fileName, true);
                if (characters == null)
                {
                    return;
                }
                modelDesigner.AddObject(characters);
                ClearModifiedFlags(characters);
                modelDesigner.undoRedoManager.Clear();
                currentSceneFileName = fileName;
                lastUsedFormat = FileFormats.Native;
                AddRecentFile(fileName);
            }

            private void MergeScene()
            {
                string fileName = AskFileToOpen(SceneFileFilter);
                if (fileName != null)
                {
                    MergeSceneFile(fileName, "Merge scene");
                }
            }

            /// <summary>Imports a scene file into the open scene; the file stays the import file of the options.</summary>
            private void ImportScene()
            {
                string fileName = AskFileToOpen(ImportFileFilter);
                bool isObj = fileName != null && string.Compare(Path.GetExtension(fileName), ".obj", true) == 0;
                if (fileName != null && (isObj ? ImportOBJ(fileName) : MergeSceneFile(fileName, "Import scene")))
                {
                    currentImportFileName = fileName;
                    lastUsedImportFormat = isObj ? FileFormats.Obj : FileFormats.Native;
                }
            }

            /// <summary>
            /// The file given on the command line: an OBJ file is imported as Import Scene imports
            /// it, any other file is opened as Open Scene opens it (a missing one gets its message).
            /// </summary>
            public void OpenStartupFile(string fileName)
            {
                fileName = Path.GetFullPath(fileName);
                if (File.Exists(fileName) && string.Compare(Path.GetExtension(fileName), ".obj", true) == 0)
                {
                    if (ImportOBJ(fileName))
                    {
                        currentImportFileName = fileName;
                        lastUsedImportFormat = FileFormats.Obj;
                    }
                }
                else
                {
                    OpenScene(fileName);
                }
            }

            /// <summary>Adds the OBJ file's objects (import scale and up axis of the options) to the scene as one undoable step.</summary>
            public bool ImportOBJ(string fileName)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                try
                {
                    ArrayList characters = new ModelFormatConverterTopLayer(modelDesigner).ImportOBJ(fileName, (float)settings.importScaleObj);
                    modelDesigner.OnInfoAddRemoveCharacterHolder("Import OBJ", characters, null, null, null, null, null, false, true);
                    return characters.Count > 0;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The OBJ file \"" + fileName + "\" could not be imported.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    return false;
                }
            }

            /// <summary>Adds the file's objects to the scene as one undoable step, selected.</summary>
            public bool MergeSceneFile(string fileName, string description)
            {
                ArrayList characters = LoadSceneFile(fileName, false);
                if (characters == null)
                {
                    return false;
                }
                ArrayList objects = new ArrayList();
                ArrayList instances = new ArrayList();
                foreach (CharacterHolder ch in characters)
                {
                    if (ch.isInstance)
                    {
                        instances.Add(ch);
                    }
                    else
                    {
                        objects.Add(ch);
                    }
                }
                modelDesigner.OnInfoAddRemoveCharacterHolder(description, objects, null, instances, null, null, null, false, true);
                AddRecentFile(fileName);
                return true;
            }

            /// <summary>Reads the objects of a scene file; null (after a message) when it can't be read.</summary>
            public ArrayList LoadSceneFile(string fileName, bool newScene)
            {
                Cursor cursor = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    return new SceneManager(modelDesigner).LoadScene(fileName, newScene);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The scene file \"" + fileName + "\" could not be loaded.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    return null;
                }
                finally
                {
                    modelDesigner.mainForm.Cursor = cursor;
                }
            }

            #endregion

            #region save, export

            private void SaveScene()
            {
                if (currentSceneFileName == null)
                {
                    SaveSceneAs();
                    return;
                }
                SaveWholeScene(currentSceneFileName);
            }

            /// <summary>
            /// Saves to the next free numbered name beside the current file: "ship.lnscene" gives
            /// "ship_001.lnscene", "ship_001.lnscene" gives "ship_002.lnscene".
            /// </summary>
            private void SaveSceneIncremental()
            {
                if (currentSceneFileName == null)
                {
                    SaveSceneAs();
                    return;
                }
                string folder = Path.GetDirectoryName(currentSceneFileName);
                string name = Path.GetFileNameWithoutExtension(currentSceneFileName);
                int digits = 0;
                while (digits < name.Length && char.IsDigit(name[name.Length - 1 - digits]))
                {
                    digits++;
                }
                int number = 0;
                string stem = name + "_";
                int width = 3;
                if (digits > 0)
                {
                    stem = name.Substring(0, name.Length - digits);
                    number = int.Parse(name.Substring(name.Length - digits));
                    width = digits;
                }
                string fileName;
                do
                {
                    number++;
                    fileName = Path.Combine(folder, stem + number.ToString().PadLeft(width, '0') + SceneFileExtension);
                }
                while (File.Exists(fileName));
                SaveWholeScene(fileName);
            }

            private void SaveSceneAs()
            {
                string fileName = AskFileToSave(currentSceneFileName, SceneFileFilter, 1);
                if (fileName != null)
                {
                    SaveWholeScene(fileName);
                }
            }

            /// <summary>Writes the selected objects to a scene file of their own; the scene keeps its file.</summary>
            private void SaveSelected()
            {
                ArrayList selected = modelDesigner.AllSelectedCharacters;
                if (selected.Count == 0)
                {
                    MessageBox.Show(modelDesigner.mainForm, "No object is selected.", AbstractGraphicWindow.ProdName);
                    return;
                }
                string fileName = AskFileToSave(null, SceneFileFilter, 1);
                if (fileName != null)
                {
                    SaveSceneFile(fileName, selected);
                }
            }

            /// <summary>Saves every object to fileName, which becomes the scene's file.</summary>
            private void SaveWholeScene(string fileName)
            {
                ArrayList characters = modelDesigner.AllCharacters;
                if (SaveSceneFile(fileName, characters))
                {
                    ClearModifiedFlags(characters);
                    currentSceneFileName = fileName;
                    lastUsedFormat = FileFormats.Native;
                }
            }

            /// <summary>
            /// Writes a scene file and, as the options ask, an OBJ copy beside it. Returns false
            /// (after a message) when the file can't be written.
            /// </summary>
            public bool SaveSceneFile(string fileName, ArrayList characters)
            {
                Cursor cursor = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    new SceneManager(modelDesigner).SaveScene(fileName, characters, false);
                    if (FileFormatOptionSettingFormDerived.customSettingsUsed.SaveToObjToo)
                    {
                        ExportOBJ(characters, Path.ChangeExtension(fileName, ".obj"));
                    }
                    AddRecentFile(fileName);
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The scene could not be saved to \"" + fileName + "\".\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    return false;
                }
                finally
                {
                    modelDesigner.mainForm.Cursor = cursor;
                }
            }

            /// <summary>
            /// Writes the scene (or the selection) as a scene file or an OBJ file; neither changes
            /// the scene's own file.
            /// </summary>
            private void ExportSceneAs(bool selectedOnly)
            {
                ArrayList characters = selectedOnly ? modelDesigner.AllSelectedCharacters : modelDesigner.AllCharacters;
                if (characters.Count == 0)
                {
                    MessageBox.Show(modelDesigner.mainForm, "There is nothing to export.", AbstractGraphicWindow.ProdName);
                    return;
                }
                int formatIndex = lastUsedExportFormat == FileFormats.Obj ? 2 : (lastUsedExportFormat == FileFormats.ThreeDS ? 3 : 1);
                string initialName = currentExportFileName != string.Empty ? Path.GetFileNameWithoutExtension(currentExportFileName) : null;
                MySaveFileDialog dialog = new MySaveFileDialog(initialName, modelDesigner.graphicWindow, modelDesigner.mainForm, true, string.Empty, ExportFileFilter, formatIndex, false);
                if (dialog.ShowMyDialog() != DialogResult.OK)
                {
                    return;
                }
                string fileName = dialog.FileName;
                if (dialog.FormatIndex == 2)
                {
                    try
                    {
                        ExportOBJ(characters, fileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(modelDesigner.mainForm, "The OBJ file could not be written.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                        return;
                    }
                    lastUsedExportFormat = FileFormats.Obj;
                }
                else if (dialog.FormatIndex == 3)
                {
                    try
                    {
                        // As in the OBJ export, only the mesh objects' own cages are written.
                        ArrayList meshObjects = new ArrayList();
                        foreach (CharacterHolder ch in characters)
                        {
                            if (!(ch.isInstance || ch.IsCameraObject || ch.isGuidLineObject || ch.IsLatticeObject))
                            {
                                meshObjects.Add(ch);
                            }
                        }
                        new ModelFormatConverterTopLayer(modelDesigner).Export3ds(meshObjects, fileName, FileFormatOptionSettingFormDerived.customSettingsUsed.exportTexturesObj);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(modelDesigner.mainForm, "The 3DS file could not be written.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                        return;
                    }
                    lastUsedExportFormat = FileFormats.ThreeDS;
                }
                else
                {
                    if (!SaveSceneFile(fileName, characters))
                    {
                        return;
                    }
                    lastUsedExportFormat = FileFormats.Native;
                }
                currentExportFileName = fileName;
            }

            /// <summary>
            /// Writes the mesh objects' cages as one OBJ file in world space: an "o" per object,
            /// a "g" per component, positions scaled and turned to the export up axis of the
            /// options. Hidden objects are left out when the options ask for visible ones only.
            /// </summary>
            public void ExportOBJ(ArrayList characters, string fileName)
            {
                ExportOBJ(characters, fileName, (float)FileFormatOptionSettingFormDerived.customSettingsUsed.exportScaleObj);
            }

            /// <summary>As ExportOBJ, with the positions scaled by scale instead of the options' export scale.</summary>
            public void ExportOBJ(ArrayList characters, string fileName, float scale)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                Matrix convertTo = Matrix.Identity;
                convertTo.M33 = -1f;
                if (settings.objExport_upAxisType == 0)
                {
                    convertTo = ModelFormatConverterTopLayer.GetConvertMatrix(ModelFormatConverterTopLayer.UpAxisType.X_UP);
                }
                else if (settings.objExport_upAxisType == 2)
                {
                    convertTo = ModelFormatConverterTopLayer.GetConvertMatrix(ModelFormatConverterTopLayer.UpAxisType.Z_UP);
                }
                Matrix convertFrom = Matrix.Invert(convertTo);

                using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default))
                {
                    sw.WriteLine("# " + AbstractGraphicWindow.ProdName);
                    int nextIndex = 1;
                    foreach (CharacterHolder ch in characters)
                    {
                        if (ch.isInstance || ch.IsCameraObject || ch.isGuidLineObject || ch.IsLatticeObject || ch.components.Count == 0)
                        {
                            continue;
                        }
                        if (settings.exportVisibleObjectOnlyObj && ch.hidden_XXX)
                        {
                            continue;
                        }
                        sw.WriteLine("o " + ModelFormatConverterTopLayer.RegulateStringOBJ(ch.name));
                        foreach (BaseComponent component in ch.components)
                        {
                            Matrix m = component.frame.CombinedTransformationMatrix * convertFrom;
                            sw.WriteLine("g " + ModelFormatConverterTopLayer.RegulateStringOBJ(component.Name));
                            Hashtable vertexIndex = new Hashtable();
                            foreach (BaseVertex vertex in component.ar_Vertexs)
                            {
                                Vector3 p = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, m) * scale;
                                sw.WriteLine("v " + ModelFormatConverterTopLayer.GetTrimedFloatString(p.X) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(p.Y) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(p.Z));
                                vertexIndex[vertex] = nextIndex++;
                            }
                            // As in the library export, the winding turns when the matrix isn't left-handed (first vertex kept).
                            bool reverse = !My3DUtil.IsMatrixLeftHanded(component.frame.CombinedTransformationMatrix);
                            foreach (BasePolygon poly in component.ar_Polys)
                            {
                                BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
                                StringBuilder line = new StringBuilder("f");
                                for (int i = 0; i < vertexs.Length; i++)
                                {
                                    BaseVertex vertex = reverse && i > 0 ? vertexs[vertexs.Length - i] : vertexs[i];
                                    line.Append(' ').Append((int)vertexIndex[vertex]);
                                }
                                sw.WriteLine(line.ToString());
                            }
                        }
                    }
                }
            }

            /// <summary>Writes the selected objects as Clipboard.obj into the clipboard folder, for other programs to take.</summary>
            public void ClipboardCopyObj()
            {
                ArrayList selected = modelDesigner.AllSelectedCharacters;
                if (selected.Count == 0)
                {
                    MessageBox.Show(modelDesigner.mainForm, "No object is selected.", AbstractGraphicWindow.ProdName);
                    return;
                }
                try
                {
                    ExportOBJ(selected, Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.obj"));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The objects could not be copied.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                }
            }

            #endregion

            #region helpers

            private string AskFileToOpen(string filter)
            {
                MyOpenFileDialog dialog = new MyOpenFileDialog(modelDesigner.graphicWindow, modelDesigner.mainForm, true, string.Empty, filter, 1, false, false);
                return dialog.ShowMyDialog() == DialogResult.OK ? dialog.FileName : null;
            }

            private string AskFileToSave(string fileNameIn, string filter, int filterIndex)
            {
                string initialName = fileNameIn != null ? Path.GetFileNameWithoutExtension(fileNameIn) : null;
                MySaveFileDialog dialog = new MySaveFileDialog(initialName, modelDesigner.graphicWindow, modelDesigner.mainForm, true, string.Empty, filter, filterIndex, false);
                return dialog.ShowMyDialog() == DialogResult.OK ? dialog.FileName : null;
            }

            /// <summary>Puts the file first in the form's recent files list.</summary>
            private void AddRecentFile(string fileName)
            {
                ArrayList fileNames = new ArrayList(modelDesigner.mainForm.recentFiles);
                fileNames.Remove(fileName);
                fileNames.Insert(0, fileName);
                modelDesigner.mainForm.RestoreRecentFiles(fileNames);
            }

            private void RemoveRecentFile(string fileName)
            {
                ArrayList fileNames = new ArrayList(modelDesigner.mainForm.recentFiles);
                fileNames.Remove(fileName);
                modelDesigner.mainForm.RestoreRecentFiles(fileNames);
            }

            /// <summary>The saved or loaded objects no longer count as changed.</summary>
            private static void ClearModifiedFlags(ArrayList characters)
            {
                foreach (CharacterHolder ch in characters)
                {
                    ch.modified = false;
                    ch.changeFlags.modifiedPersist = false;
                    foreach (object o in ch.components)
                    {
                        Component component = o as Component;
                        if (component != null)
                        {
                            component.changeFlags.modifiedPersist = false;
                        }
                    }
                }
            }

            #endregion
        }
    }
}
