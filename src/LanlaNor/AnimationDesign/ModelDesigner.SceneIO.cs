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
        private void CreateSceneIO()
        {
            this.sceneIO = new SceneIO(this);
            this.threeDCoatLinker = new ThreeDCoatLinker(this);
        }

        /// <summary>Opens or imports the file given on the command line (see SceneIO.OpenStartupFile).</summary>
        public void OpenStartupFile(string fileName)
        {
            this.sceneIO.OpenStartupFile(fileName);
        }

        /// <summary>Action > Save Scene To File: the scene and the lights go to a file the user picks.</summary>
        public void SaveSceneToFile()
        {
            this.sceneIO.SaveSceneToFile();
        }

        /// <summary>Action > Load Scene From File: the objects and lights of a scene file, as the user chooses.</summary>
        public void LoadSceneFromFile()
        {
            this.sceneIO.LoadSceneFromFile();
        }

        /// <summary>
        /// The File menu's scene commands: open, merge, import, save (plain, incremental, as,
        /// selected), export, the recent files and the file format options.
        /// </summary>
        partial class SceneIO
        {
            public const string SceneFileExtension = ".lnscene";
            const string SceneFileFilter = "Scene files (*.lnscene)|*.lnscene";
            const string ExportFileFilter = "Scene files (*.lnscene)|*.lnscene|Wavefront OBJ (*.obj)|*.obj|3D Studio (*.3ds)|*.3ds|Collada (*.dae)|*.dae";
            const string ImportFileFilter = "Scene files (*.lnscene)|*.lnscene|Wavefront OBJ (*.obj)|*.obj|Collada (*.dae)|*.dae";

            /// <summary>The file the scene was last opened from or saved to; null for a new scene.</summary>
            public string currentSceneFileName;

            /// <summary>Routes the File menu's scene items; every other sender is ignored.</summary>
            public void OnMenuItem_Click(object sender)
            {
                AnimationDesignForm mainForm = modelDesigner.mainForm;
                // Show format options on import/export: File Format Options opens first, its Cancel cancels the command.
                if (ModelDesigner.ShowFormatOptionsOnImportExport && (sender == mainForm.mnuImportScene || sender == mainForm.mnuExportSceneAs || sender == mainForm.mnuExportSelected)
                    && !LaunchFileFormatOptionSetting(-1))
                {
                    return;
                }
                if (sender == mainForm.mnuLoadModelScene)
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
            /// Replaces the scene by the file's objects. The file is read first, so a file that
            /// can't be read leaves the scene as it is; then the current scene is cleared (the user
            /// confirms when it has changes, unless the load scene warning is disabled), and nothing
            /// is opened if it is kept. The file's lights and viewport layout are put in effect as
            /// the preferences ask, its viewport background images in any case.
            /// </summary>
            public void OpenScene(string fileName)
            {
                if (!File.Exists(fileName))
                {
                    MessageBox.Show(modelDesigner.mainForm, "The file \"" + fileName + "\" does not exist.", AbstractGraphicWindow.ProdName);
                    RemoveRecentFile(fileName);
                    return;
                }
                SceneManager sceneManager = new SceneManager(modelDesigner);
                ArrayList characters = LoadSceneFile(fileName, true, sceneManager);
                if (characters == null)
                {
                    return;
                }
                modelDesigner.NewScene(!ModelDesigner.LoadSceneWarningMsgDisabled);
                if (modelDesigner.AllCharacters.Count > 0)
                {
                    return;
                }
                modelDesigner.AddObject(characters);
                ((SceneExplorerControlDerived)modelDesigner.sceneExplorerControl).ListObjectGroups(characters);
                ClearModifiedFlags(characters);
                modelDesigner.undoRedoManager.Clear();
                currentSceneFileName = fileName;
                lastUsedFormat = FileFormats.Native;
                AddRecentFile(fileName);
                if (modelDesigner.LoadLightSettingsFromFile)
                {
                    sceneManager.ApplyLights();
                }
                if (modelDesigner.LoadViewportLayoutFromFile)
                {
                    sceneManager.ApplyViewportLayout();
                }
                sceneManager.ApplyBackgroundImages();
            }

            private void MergeScene()
            {
                string fileName = AskFileToOpen(SceneFileFilter);
                if (fileName != null)
                {
                    MergeSceneFile(fileName, "Merge scene");
                }
            }

            /// <summary>Imports a scene, OBJ or Collada file into the open scene; the file stays the import file of the options.</summary>
            private void ImportScene()
            {
                string fileName = AskFileToOpen(ImportFileFilter);
                if (fileName != null)
                {
                    ImportFile(fileName);
                }
            }

            /// <summary>Import Scene's work once the file is chosen.</summary>
            private void ImportFile(string fileName)
            {
                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                bool imported = extension == ".obj" ? ImportOBJ(fileName) : extension == ".dae" ? ImportDAE(fileName) : MergeSceneFile(fileName, "Import scene");
                if (imported)
                {
                    // Import into own file group node: the imported objects, still selected, make a new group named after the file.
                    if ((extension == ".obj" || extension == ".dae") && FileFormatOptionSettingFormDerived.customSettingsUsed.importToOwnFileGroup)
                    {
                        ((SceneExplorerControlDerived)modelDesigner.sceneExplorerControl).NewFileGroup(fileName);
                    }
                    currentImportFileName = fileName;
                    lastUsedImportFormat = extension == ".obj" ? FileFormats.Obj : extension == ".dae" ? FileFormats.Collada : FileFormats.Native;
                }
            }

            /// <summary>
            /// The file given on the command line: a file Import Scene imports (OBJ, Collada) is
            /// imported as it imports it, any other file is opened as Open Scene opens it (a missing
            /// one gets its message).
            /// </summary>
            public void OpenStartupFile(string fileName)
            {
                fileName = Path.GetFullPath(fileName);
                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                if (File.Exists(fileName) && (extension == ".obj" || extension == ".dae"))
                {
                    ImportFile(fileName);
                }
                else
                {
                    OpenScene(fileName);
                }
            }

            /// <summary>
            /// Adds the Collada files' models (at the options' DAE import scale) to the scene as one
            /// undoable step, each under a name no object has yet (see AddImported for replace by
            /// name). False (after a message) when a file can't be read.
            /// </summary>
            public bool ImportDAE(params string[] fileNames)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                ArrayList names = ImportNames(settings.daeImport_ReplaceByName);
                ArrayList characters = new ArrayList();
                foreach (string fileName in fileNames)
                {
                    try
                    {
                        CharacterHolder character = ModelFormatConverterTopLayer.ImportFromColladaFile(modelDesigner, fileName, names, settings.daeImport_Scale);
                        if (character == null)
                        {
                            throw new InvalidDataException("The file has no visual scene.");
                        }
                        characters.Add(character);
                        names.Add(character.name);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(modelDesigner.mainForm, "The Collada file \"" + fileName + "\" could not be imported.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                        return false;
                    }
                }
                AddImported("Import DAE", characters, settings.daeImport_ReplaceByName, settings.importToNodeName_dae);
                return true;
            }

            /// <summary>Adds the OBJ file's objects (import scale and up axis of the options) to the scene as one undoable step.</summary>
            public bool ImportOBJ(string fileName)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                try
                {
                    ArrayList characters = new ModelFormatConverterTopLayer(modelDesigner).ImportOBJ(fileName, (float)settings.importScaleObj, ImportNames(settings.objImport_ReplaceByName));
                    AddImported("Import OBJ", characters, settings.objImport_ReplaceByName, settings.importToNodeName_obj);
                    return characters.Count > 0;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(modelDesigner.mainForm, "The OBJ file \"" + fileName + "\" could not be imported.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                    return false;
                }
            }

            /// <summary>
            /// The names an imported object may not take: the scene's, less those of the mesh and
            /// spline objects it replaces with replaceByName (as the 3D-Coat AppLink's LoadModelFile).
            /// </summary>
            private ArrayList ImportNames(bool replaceByName)
            {
                ArrayList names = modelDesigner.AllExitingCharacterNames;
                if (replaceByName)
                {
                    foreach (CharacterHolder existing in modelDesigner.meshSplineCharacters)
                    {
                        names.Remove(existing.name);
                    }
                }
                return names;
            }

            /// <summary>
            /// Adds the imported objects to the scene as one undoable step, selected: with
            /// replaceByName each replaces the mesh or spline object of its name (as the 3D-Coat
            /// AppLink's Replace By Name return), its hierarchy node goes under the scene node named
            /// nodeName when there is one; then the object menu's Set / Clear Object Organic Flag
            /// gives them the options' surface type (a hard edge object is one that isn't organic,
            /// as Scene Info shows it; Auto detect keeps what the import gives).
            /// </summary>
            private void AddImported(string description, ArrayList characters, bool replaceByName, string nodeName)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                ArrayList removed = new ArrayList();
                foreach (CharacterHolder ch in characters)
                {
                    ch.importToNodeName = nodeName;
                    foreach (CharacterHolder existing in modelDesigner.meshSplineCharacters)
                    {
                        if (replaceByName && existing.name == ch.name && !removed.Contains(existing))
                        {
                            removed.Add(existing);
                        }
                    }
                }
                modelDesigner.OnInfoAddRemoveCharacterHolder(description, characters, removed, null, null, null, null, false, true);
                if (settings.importObjectSurfaceType == 1)
                {
                    modelDesigner.SetCharacterOrganicFlag();
                }
                else if (settings.importObjectSurfaceType == 2 || settings.importAsHardEdgeObject)
                {
                    modelDesigner.ClearCharacterOrganicFlag();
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
                ((SceneExplorerControlDerived)modelDesigner.sceneExplorerControl).ListObjectGroups(characters);
                AddRecentFile(fileName);
                return true;
            }

            /// <summary>Reads the objects of a scene file; null (after a message) when it can't be read.</summary>
            public ArrayList LoadSceneFile(string fileName, bool newScene)
            {
                return LoadSceneFile(fileName, newScene, new SceneManager(modelDesigner));
            }

            /// <summary>
            /// What an export writes for ch: an instance as a de-instanced copy. The copy is made as a new,
            /// modified object; the scene keeps its unsaved state as it was.
            /// </summary>
            private CharacterHolder ObjectToWrite(CharacterHolder ch)
            {
                if (!ch.isInstance) return ch;
                bool sceneModified = modelDesigner.SceneModified;
                CharacterHolder copy = ch.Deinstance();
                modelDesigner.SceneModified = sceneModified;
                return copy;
            }

            /// <summary>As LoadSceneFile(fileName, newScene), the file read by sceneManager, which keeps the file's lights.</summary>
            private ArrayList LoadSceneFile(string fileName, bool newScene, SceneManager sceneManager)
            {
                Cursor cursor = modelDesigner.mainForm.Cursor;
                // The file's instances are built as new ones, which marks the scene changed; the scene keeps its own state.
                bool sceneModified = modelDesigner.SceneModified;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    return sceneManager.LoadScene(fileName, newScene);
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
                    modelDesigner.SceneModified = sceneModified;
                }
            }

            /// <summary>
            /// Action > Load Scene From File: tells how many objects and lights the scene file
            /// holds, then adds its objects to the scene (one undoable step, selected) and gives
            /// the window its lights, as the user chooses.
            /// </summary>
            public void LoadSceneFromFile()
            {
                string fileName = AskFileToOpen(SceneFileFilter);
                SceneManager sceneManager = new SceneManager(modelDesigner);
                ArrayList characters = fileName != null ? LoadSceneFile(fileName, false, sceneManager) : null;
                if (characters == null)
                {
                    return;
                }
                LoadSceneForm form = new LoadSceneForm(characters.Count, sceneManager.numLights, modelDesigner.graphicWindow, null);
                if (modelDesigner.graphicWindow.ShowDialog(form) != DialogResult.OK)
                {
                    return;
                }
                if (form.LoadObjects && characters.Count > 0)
                {
                    modelDesigner.OnInfoAddRemoveCharacterHolder("Load scene", characters, null, null, null, null, null, false, true);
                }
                if (form.ApplyLights)
                {
                    sceneManager.ApplyLights();
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion

            #region save, export

            /// <summary>
            /// Action > Save Scene To File: the scene's objects and the window's lights go to a
            /// scene file the user picks; the scene keeps its own file.
            /// </summary>
            public void SaveSceneToFile()
            {
                string fileName = AskFileToSave(null, SceneFileFilter, 1);
                if (fileName != null)
                {
                    SaveSceneFile(fileName, modelDesigner.AllCharacters);
                }
            }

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
            /// Writes a scene file and, as the options ask, OBJ and Collada copies beside it; as the
            /// preferences ask, a snapshot of the view beside it (the file's name and ".png").
            /// Returns false (after a message) when the file can't be written.
            /// </summary>
            public bool SaveSceneFile(string fileName, ArrayList characters)
            {
                Cursor cursor = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    new SceneManager(modelDesigner).SaveScene(fileName, characters, false);
                    if (AnimationDesignGraphicWindow.SaveFileSnapShotFileEnabled)
                    {
                        modelDesigner.graphicWindow.SaveFileSnapShot(fileName + ".png");
                    }
                    if (FileFormatOptionSettingFormDerived.customSettingsUsed.SaveToObjToo)
                    {
                        ExportOBJ(characters, Path.ChangeExtension(fileName, ".obj"));
                    }
                    if (FileFormatOptionSettingFormDerived.customSettingsUsed.SaveToDaeToo)
                    {
                        ExportDAE(characters, Path.ChangeExtension(fileName, ".dae"));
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
            /// Writes the scene (or the selection) as a scene, OBJ, 3DS or Collada file; none
            /// changes the scene's own file.
            /// </summary>
            private void ExportSceneAs(bool selectedOnly)
            {
                ArrayList characters = selectedOnly ? modelDesigner.AllSelectedCharacters : modelDesigner.AllCharacters;
                if (characters.Count == 0)
                {
                    MessageBox.Show(modelDesigner.mainForm, "There is nothing to export.", AbstractGraphicWindow.ProdName);
                    return;
                }
                int formatIndex = lastUsedExportFormat == FileFormats.Obj ? 2 : (lastUsedExportFormat == FileFormats.ThreeDS ? 3 : (lastUsedExportFormat == FileFormats.Collada ? 4 : 1));
                string initialName = currentExportFileName != string.Empty ? Path.GetFileNameWithoutExtension(currentExportFileName) : null;
                MySaveFileDialog dialog = new MySaveFileDialog(initialName, modelDesigner.graphicWindow, modelDesigner.mainForm, true, string.Empty, ExportFileFilter, formatIndex, false);
                if (dialog.ShowMyDialog() != DialogResult.OK)
                {
                    return;
                }
                string fileName = dialog.FileName;
                // The name's own extension picks the format (a typed "scene.dae" stays so under
                // another shown type); a name without one of them takes the chosen type.
                formatIndex = Array.IndexOf(new string[] { ".lnscene", ".obj", ".3ds", ".dae" }, Path.GetExtension(fileName).ToLowerInvariant()) + 1;
                if (formatIndex == 0)
                {
                    formatIndex = dialog.FormatIndex;
                }
                if (formatIndex == 2)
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
                else if (formatIndex == 3)
                {
                    try
                    {
                        // As in the OBJ export, the mesh objects' cages are written, an instance as a de-instanced copy.
                        ArrayList meshObjects = new ArrayList();
                        foreach (CharacterHolder ch in characters)
                        {
                            if (!(ch.IsCameraObject || ch.isGuidLineObject || ch.IsLatticeObject))
                            {
                                meshObjects.Add(ObjectToWrite(ch));
                            }
                        }
                        new ModelFormatConverterTopLayer(modelDesigner).Export3ds(meshObjects, fileName, FileFormatOptionSettingFormDerived.customSettingsUsed.exportTexturesObj, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(modelDesigner.mainForm, "The 3DS file could not be written.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                        return;
                    }
                    lastUsedExportFormat = FileFormats.ThreeDS;
                }
                else if (formatIndex == 4)
                {
                    try
                    {
                        ExportDAE(characters, fileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(modelDesigner.mainForm, "The Collada file could not be written.\n" + ex.Message, AbstractGraphicWindow.ProdName);
                        return;
                    }
                    lastUsedExportFormat = FileFormats.Collada;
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
            /// Writes the mesh objects as one OBJ file in world space: an "o" per object, a "g" per
            /// component, positions scaled and turned to the export up axis of the options; the
            /// mesh as subdivided, or its cage at level 0 without the options' Export subdivision.
            /// As the options ask, each vertex's colour (v x y z r g b), texture points (one per
            /// attaching group) and normals (one per smooth group) follow it, and the face corners
            /// name the ones of their polygon (v/vt/vn). Hidden objects are left out when the
            /// options ask for visible ones only. The faces' materials go to an MTL file of the same name beside
            /// it (mtllib, and a usemtl line where a face's material changes), their textures
            /// copied beside it when the options export textures.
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

                ArrayList holders = new ArrayList();
                foreach (CharacterHolder chInScene in characters)
                {
                    // An instance is written as a de-instanced copy, as the library save does.
                    CharacterHolder ch = ObjectToWrite(chInScene);
                    if (ch.IsCameraObject || ch.isGuidLineObject || ch.IsLatticeObject || ch.components.Count == 0)
                    {
                        continue;
                    }
                    if (settings.exportVisibleObjectOnlyObj && chInScene.hidden_XXX)
                    {
                        continue;
                    }
                    if (ch != chInScene && chInScene.instanceSourceCharacterHolder.useSelfMaterials)
                    {
                        // The copy of an instance takes back its source's own materials, of which it holds clones.
                        ch.UseMaterialsOf(chInScene.instanceSourceCharacterHolder);
                    }
                    holders.Add(ch);
                }
                // The materials the polygons use, each once, go to an MTL file beside the OBJ file
                // under names fit for OBJ lines and unique, "default" being kept for faces without
                // one, as the library's OBJ writer names them (for the file only: the scene's names
                // come back after it is written); holderMaterials holds each object's share of them
                // for its textures.
                ArrayList materials = new ArrayList();
                ArrayList holderMaterials = new ArrayList();
                foreach (CharacterHolder ch in holders)
                {
                    ArrayList used = new ArrayList();
                    foreach (BaseComponent component in ch.components)
                    {
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            if (poly.skinMaterial != null && poly.skinMaterial != SkinMaterial.DefaultMaterial && !materials.Contains(poly.skinMaterial))
                            {
                                materials.Add(poly.skinMaterial);
                                used.Add(poly.skinMaterial);
                            }
                        }
                    }
                    holderMaterials.Add(used);
                }
                ArrayList sceneNames = new ArrayList();
                foreach (SkinMaterial material in materials)
                {
                    sceneNames.Add(new string[] { material.name, material.fileNameOnObject });
                }
                ModelFormatConverterTopLayer.NameMaterialsForOBJ(materials);
                string materialFileName = Path.ChangeExtension(fileName, ".mtl");

                using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default))
                {
                    sw.WriteLine("# " + AbstractGraphicWindow.ProdName);
                    if (materials.Count > 0)
                    {
                        sw.WriteLine("mtllib " + Path.GetFileName(materialFileName));
                    }
                    int nextIndex = 1, nextUV = 1, nextNormal = 1;
                    string materialName = null;
                    foreach (CharacterHolder ch in holders)
                    {
                        sw.WriteLine("o " + ModelFormatConverterTopLayer.RegulateStringOBJ(ch.name));
                        foreach (BaseComponent subdivided in ch.components)
                        {
                            // Without the options' Export subdivision, the cage at level 0.
                            BaseComponent component = settings.exportSubdivision ? subdivided : subdivided.baseMeshComponent;
                            Matrix m = component.frame.CombinedTransformationMatrix * convertFrom;
                            // Normals turn by its inverse transpose, upright on a non-uniformly scaled face.
                            Matrix normalMatrix = Matrix.Transpose(Matrix.Invert(m));
                            sw.WriteLine("g " + ModelFormatConverterTopLayer.RegulateStringOBJ(component.Name));
                            Hashtable vertexIndex = new Hashtable();
                            Hashtable uvIndex = new Hashtable();
                            Hashtable normalIndex = new Hashtable();
                            foreach (BaseVertex vertex in component.ar_Vertexs)
                            {
                                Vector3 p = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, m) * scale;
                                // With the options' Export vertex color, the vertex's colour follows: v x y z r g b.
                                System.Drawing.Color color = System.Drawing.Color.FromArgb(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor);
                                sw.WriteLine("v " + ModelFormatConverterTopLayer.GetTrimedFloatString(p.X) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(p.Y) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(p.Z) + (settings.exportVertexColorObj ? " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(color.R / 255f) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(color.G / 255f) + " " +
                                    ModelFormatConverterTopLayer.GetTrimedFloatString(color.B / 255f) : string.Empty));
                                vertexIndex[vertex] = nextIndex++;
                                uvIndex[vertex] = nextUV;
                                for (int g = 0; settings.exportTexturesObj && g < component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; g++, nextUV++)
                                {
                                    Vector2 uv = BaseVertex.GetUVValue(vertex, g);
                                    sw.WriteLine("vt " + ModelFormatConverterTopLayer.GetTrimedFloatString(uv.X) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(uv.Y));
                                }
                                normalIndex[vertex] = nextNormal;
                                for (int g = 0; settings.exportVertexNormalObj && g < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; g++, nextNormal++)
                                {
                                    Vector3 n = My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetNormal(vertex, g), normalMatrix));
                                    sw.WriteLine("vn " + ModelFormatConverterTopLayer.GetTrimedFloatString(n.X) + " " +
                                        ModelFormatConverterTopLayer.GetTrimedFloatString(n.Y) + " " +
                                        ModelFormatConverterTopLayer.GetTrimedFloatString(n.Z));
                                }
                            }
                            // As in the library export, the winding turns when the matrix isn't left-handed (first vertex kept).
                            bool reverse = !My3DUtil.IsMatrixLeftHanded(m);
                            foreach (BasePolygon poly in component.ar_Polys)
                            {
                                // A "usemtl" line where the material changes, "default" for a face without one.
                                string polyMaterialName = poly.skinMaterial != null && poly.skinMaterial != SkinMaterial.DefaultMaterial ? poly.skinMaterial.name : "default";
                                if (polyMaterialName != materialName)
                                {
                                    materialName = polyMaterialName;
                                    sw.WriteLine("usemtl " + materialName);
                                }
                                BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
                                StringBuilder line = new StringBuilder("f");
                                for (int i = 0; i < vertexs.Length; i++)
                                {
                                    BaseVertex vertex = reverse && i > 0 ? vertexs[vertexs.Length - i] : vertexs[i];
                                    line.Append(' ').Append((int)vertexIndex[vertex]);
                                    if (settings.exportTexturesObj || settings.exportVertexNormalObj)
                                    {
                                        line.Append('/');
                                        if (settings.exportTexturesObj)
                                        {
                                            line.Append((int)uvIndex[vertex] + Util.GetAttachingGroupIndexOfPoly(vertex, poly));
                                        }
                                    }
                                    if (settings.exportVertexNormalObj)
                                    {
                                        // The smooth group holding the polygon, the first one when none does.
                                        int s = 0;
                                        for (int j = 1; j < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups && s == 0; j++)
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(ref component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j - 1], poly))
                                            {
                                                s = j;
                                            }
                                        }
                                        line.Append('/').Append((int)normalIndex[vertex] + s);
                                    }
                                }
                                sw.WriteLine(line.ToString());
                            }
                        }
                    }
                }
                if (materials.Count > 0)
                {
                    new ModelFormatConverterTopLayer(modelDesigner).WriteOBJMaterial(materials, materialFileName, settings.exportTexturesObj, settings.keepCurrentTexturesPathObj);
                }
                for (int i = 0; settings.exportTexturesObj && i < holders.Count; i++)
                {
                    ModelFormatConverterTopLayer.CopyTextureFiles((CharacterHolder)holders[i], (ArrayList)holderMaterials[i], Path.GetDirectoryName(Path.GetFullPath(fileName)) + Path.DirectorySeparatorChar);
                }
                for (int i = 0; i < materials.Count; i++)
                {
                    ((SkinMaterial)materials[i]).name = ((string[])sceneNames[i])[0];
                    ((SkinMaterial)materials[i]).fileNameOnObject = ((string[])sceneNames[i])[1];
                }
            }

            /// <summary>
            /// Writes the mesh objects to Collada with the options' DAE settings, one document each
            /// (the writer takes one object): the first to fileName, the next ones beside it as
            /// name_1.dae, name_2.dae, ... Without the options' Export subdivision, the cages
            /// are written at level 0.
            /// </summary>
            public void ExportDAE(ArrayList characters, string fileName)
            {
                FileFormatOptionSettingFormDerived.CustomSettings settings = FileFormatOptionSettingFormDerived.customSettingsUsed;
                int n = 0;
                foreach (CharacterHolder chInScene in characters)
                {
                    // An instance is written as a de-instanced copy, as in the OBJ export; unless the
                    // options deinstance it, its top node keeps its whole place.
                    CharacterHolder ch = ObjectToWrite(chInScene);
                    if (ch.IsCameraObject || ch.isGuidLineObject || ch.IsLatticeObject || ch.components.Count == 0)
                    {
                        continue;
                    }
                    string name = n == 0 ? fileName : Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_" + n + ".dae");
                    // The writer bakes into the points of what it is given: a copy.
                    CharacterHolder copy = ch == chInScene ? ch.Clone(!ch.useSelfMaterials, true) : ch;
                    for (int i = 0; !settings.daeExport_exportSubdivision && i < copy.components.Count; i++)
                    {
                        copy.components[i] = ((BaseComponent)copy.components[i]).baseMeshComponent;
                    }
                    ModelFormatConverterTopLayer.ExportToColladaFile(copy, name, chInScene.isInstance && !settings.daeExport_deInstance);
                    n++;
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

            /// <summary>The saved or loaded objects, which make the whole scene, no longer count as changed.</summary>
            private void ClearModifiedFlags(ArrayList characters)
            {
                modelDesigner.SceneModified = false;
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
