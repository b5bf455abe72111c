using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region clipboard

        /// <summary>
        /// File > Clipboard > Copy_Dae: the selected objects go to the clipboard folder as Collada
        /// files, one document per object (Clipboard.dae, then Clipboard_1.dae, ...), skipping what
        /// the OBJ copy skips.
        /// </summary>
        private void ClipboardCopy_Dae()
        {
            ArrayList selected = AllSelectedCharacters;
            if (selected.Count == 0)
            {
                MessageBox.Show(mainForm, "No object is selected.", AbstractGraphicWindow.ProdName);
                return;
            }
            try
            {
                sceneIO.ExportDAE(selected, Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.dae"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(mainForm, "The objects could not be copied.\n" + ex.Message, AbstractGraphicWindow.ProdName);
            }
        }

        /// <summary>File > Clipboard > Copy_Fbx: the program has no FBX writer, so the user is told so.</summary>
        private void ClipboardCopy_Fbx()
        {
            MessageBox.Show(mainForm, "Copying as FBX is not available.", AbstractGraphicWindow.ProdName);
        }

        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Writes one scene object to a Collada file with the designer's DAE export options;
            /// the images keep the objects' current texture paths when the options say so, else
            /// the textures are copied beside the file.
            /// The writer writes each frame's own transform and the points in their frame's space.
            /// Into the points of the holder, a copy, go the turn into the file's right-handed
            /// space and the export scale, and what the options bake: the frames' transforms
            /// (Flatten hierarchy) and the object's scale, turn and position (Freeze object scale,
            /// Align top node to world orientation / origin); the top node keeps the rest of the
            /// object's place, all of it when keepPlace (an instance the options don't deinstance).
            /// Imported again, the object comes back where it was.
            /// </summary>
            public static void ExportToColladaFile(BaseCharacterHolder characterHolder, string fileName, bool keepPlace = false)
            {
                SceneIO.FileFormatOptionSettingFormDerived.CustomSettings settings = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed;
                Collada.ExportMiscInfo info = CreateColladaExportInfo(characterHolder, settings.daeExport_KeepCurrentTexturesPath, settings.daeExport_polylist, settings.daeExport_rotationStyle, settings.daeExport_upAxisType);
                Matrix convertFrom = Matrix.Invert(GetConvertMatrix(info.upAxisType)) * Matrix.Scaling(settings.daeExport_Scale, settings.daeExport_Scale, settings.daeExport_Scale);
                Matrix convertTo = Matrix.Invert(convertFrom);
                Character character = characterHolder.CharacterObject;
                // The object's scale (its own and its base matrix's axis lengths), turn and position;
                // a mirror goes into the points: the writer's nodes keep none.
                Vector3 scale = Vector3.Zero;
                Matrix turn = My3DUtil.NormalizeMatrix(My3DUtil.MakeSquareLeftHanded(character.baseMatrix), ref scale);
                turn.M41 = turn.M42 = turn.M43 = 0f;
                Matrix kept = (settings.daeExport_freezeScale && !keepPlace ? Matrix.Identity : Matrix.Scaling(character.vScale.X * scale.X, character.vScale.Y * scale.Y, character.vScale.Z * scale.Z))
                    * (settings.daeExport_alignTopNodeToWorldOrientation && !keepPlace ? Matrix.Identity : turn)
                    * (settings.daeExport_alignTopNodeToWorldPosition && !keepPlace ? Matrix.Identity : Matrix.Translation(character.baseMatrix.M41, character.baseMatrix.M42, character.baseMatrix.M43));
                // Each frame's place as the nodes give it: the frames' own transforms up to the top
                // node (none when flattened), then what the top node keeps.
                Hashtable nodes = new Hashtable();
                foreach (FrameDerived frame in character.allFrames)
                {
                    Matrix place = Matrix.Identity;
                    for (FrameDerived f = frame; !settings.daeExport_flattenHierarchy && f != null; f = f.parentFrame)
                    {
                        place = place * f.TransformMatrixPrev;
                    }
                    nodes[frame] = place * kept;
                }
                foreach (BaseComponent component in characterHolder.components)
                {
                    Matrix m = component.frame.CombinedTransformationMatrix * Matrix.Invert((Matrix)nodes[component.frame]) * convertFrom;
                    TransformComponentPoints(component, m);
                    // As in the OBJ export, the winding turns when the matrix isn't left-handed.
                    if (!My3DUtil.IsMatrixLeftHanded(m))
                    {
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            ReverseWinding(poly);
                        }
                    }
                }
                foreach (FrameDerived frame in character.allFrames)
                {
                    Matrix local = (settings.daeExport_flattenHierarchy ? Matrix.Identity : frame.TransformMatrixPrev) * (frame == character.frameRoot ? kept : Matrix.Identity);
                    frame.TransformMatrixPrev = frame.TransformationMatrix = convertTo * local * convertFrom;
                    frame.CombinedTransformationMatrix = convertTo * (Matrix)nodes[frame] * convertFrom;
                }
                info.exportTexture = settings.daeExport_exportTexture;
                info.exportVertexColor = settings.daeExport_exportVertexColor;
                info.exportGrouping = settings.daeExport_exportGrouping;
                info.flipV = settings.daeExport_flipTextureCoordV;
                info.author = settings.daeExport_author;
                Collada.exportMiscInfo = info;
                new Collada().Export(fileName, AbstractGraphicWindow.ProdName + " " + AbstractGraphicWindow.Version, settings.daeExport_output_unit_term, settings.daeExport_output_unit);
                if (info.exportTexture && !settings.daeExport_KeepCurrentTexturesPath)
                {
                    CopyTextureFiles(characterHolder, info.usedMaterials, Path.GetDirectoryName(Path.GetFullPath(fileName)) + Path.DirectorySeparatorChar);
                }
            }

            /// <summary>
            /// Reads a Collada file's model as a scene object with the designer's DAE import options,
            /// named after the file (made unique against existingNames), its points and place times
            /// scale; null when the file has no visual scene.
            /// </summary>
            public static CharacterHolder ImportFromColladaFile(ModelDesigner modelDesigner, string fileName, ArrayList existingNames, float scale = 1f)
            {
                Collada.importMiscInfo = new Collada.ImportMiscInfo();
                Collada.importMiscInfo.flipTextureCoordV = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeImport_flipTextureCoordV;
                Collada.importMiscInfo.ignoreMaterialsInFile = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeImport_ignoreMaterialsInFile;
                Collada collada = new Collada();
                collada.Read(fileName);
                string name = My3DUtil.GetUniqueName(existingNames, Path.GetFileNameWithoutExtension(fileName));
                CharacterHolder characterHolder = collada.CreateCharacter(modelDesigner, existingNames, ref name, modelDesigner.graphicWindow);
                if (characterHolder != null)
                {
                    // Scaled as the OBJ import scales its points: the frames and the object's place go with them.
                    Matrix scaling = Matrix.Scaling(scale, scale, scale);
                    new ModelFormatConverterTopLayer(modelDesigner).DoCommonImportTask(characterHolder, false, scaling, true, false);
                    characterHolder.CharacterObject.baseMatrix = Matrix.Invert(scaling) * characterHolder.CharacterObject.baseMatrix * scaling;
                    // As the OBJ import finishes its holder: normals computed, frames listed, bones, profile and drawing data set up.
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        component.UpdateNormals(component.ConvertVertexArrayToArrayList());
                    }
                    characterHolder.SetBoneProperties();
                    characterHolder.ComputeProfileData();
                    Character.SetupHelpingFrameInfos(characterHolder.CharacterObject);
                    characterHolder.CharacterObject.SetupAnimationDrawingData();
                }
                return characterHolder;
            }

            /// <summary>
            /// The Collada writer's export data for one object: its frames, parts, materials and
            /// texture names (collectFlag as CollectCommonExportingData takes it), the face style,
            /// the rotation style and the up axis (0 X, 1 Y, 2 Z).
            /// </summary>
            static Collada.ExportMiscInfo CreateColladaExportInfo(BaseCharacterHolder characterHolder, bool collectFlag, bool polylist, int rotationStyle, int upAxisIndex)
            {
                Collada.ExportMiscInfo info = new Collada.ExportMiscInfo();
                BaseCharacterHolder.CollectCommonExportingData(characterHolder, collectFlag, out info.frame_name_talble, out info.frame_component_table, out info.component_name_talble,
                    out info.skinMaterial_name_talble, out info.txFileName_imageName_table, out info.txFileName_txFilenameNew_table, out info.usedMaterials);
                info.characterHolder = characterHolder;
                info.polylist = polylist;
                info.rotationStyle = (RotationStyle)rotationStyle;
                info.upAxisType = upAxisIndex == 0 ? UpAxisType.X_UP : (upAxisIndex == 2 ? UpAxisType.Z_UP : UpAxisType.Y_UP);
                return info;
            }
        }

        #endregion

        #region tool panels without an operation

        private TerrainCtrl terrainCtrl;
        private RandomMoveControl randomMoveControl;

        /// <summary>Create > Terrain: shows (or hides) the terrain panel in the object tool panel, in object mode.</summary>
        private void OpenTerrainCreateTool()
        {
            if (this.terrainCtrl == null)
            {
                this.terrainCtrl = new TerrainCtrl(mainForm, mainForm.bodyModControl);
            }
            OpenToolPanel(this.terrainCtrl, "Create Terrain", ObjectMode.body);
        }

        /// <summary>Random Move Vertex: shows (or hides) the random move panel in the object tool panel, in vertex mode.</summary>
        private void OpenRandomMoveTool()
        {
            if (this.randomMoveControl == null)
            {
                this.randomMoveControl = new RandomMoveControl(mainForm, mainForm.bodyModControl);
                this.randomMoveControl.nTxtPairRadius.onValueChanged = new NTxtUnitPair.OnValueChanged(this.OnRandomMoveAmountChanged);
                this.randomMoveControl.onInitializeTubeRadiusValue = new RandomMoveControl.OnInitializeTubeRadiusValue(this.OnInitializeRandomMoveAmount);
            }
            this.randomMoveRecord = null;
            OpenToolPanel(this.randomMoveControl, "Random Move", ObjectMode.vertex);
        }

        /// <summary>
        /// Hides panel when the visual tool float control shows it, else closes the current tool,
        /// switches to mode and shows panel, named toolName, in the float control over the viewport.
        /// </summary>
        private void OpenToolPanel(Control panel, string toolName, ObjectMode mode)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (visualToolFloatControl.IsShowing(panel))
            {
                visualToolFloatControl.ExitShow();
                panel.Visible = false;
                return;
            }
            CloseCurrentOperation();
            if (this.currentObjectMode != mode)
            {
                this.CurrentObjectMode = mode;
            }
            panel.Visible = true;
            visualToolFloatControl.PutOnShow(toolName, panel, mainForm);
        }

        #endregion

        #region shadow holder flag

        private void SetShadowHolderFlag() { SetShadowHolderFlag(true, false); }
        private void ClearShadowHolderFlag() { SetShadowHolderFlag(false, false); }
        private void ToggleShadowHolderFlag() { SetShadowHolderFlag(false, true); }

        /// <summary>Sets, clears or toggles (toggle) the shadow holder flag of the selected mesh objects.</summary>
        private void SetShadowHolderFlag(bool value, bool toggle)
        {
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (!ch.isMeshObject) continue;
                ch.isShadowHolder = toggle ? !ch.isShadowHolder : value;
                ch.modified = true;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
