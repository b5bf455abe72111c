/*
 * Adds model import and export to the model explorer form: import of DirectX .x files, including
 * baking of their animation sets into editable bone actions, export of .x files through a save
 * dialog, and Collada, OBJ, MD5, SMD and 3ds import and export through ModelFormatConverter. Each
 * import reads the studio, project and group from the selected tree node and makes the new
 * character name unique within that group. When an import succeeds, it reloads dsCharacterList and
 * repopulates the tree so the new entry shows. For .x files, Import loads the file into a
 * Character and shows XFileImportFormDerived so the user can pick a pose-slot count for each
 * animation set. It then samples each set by stepping the AnimationController and writes the frame
 * matrices as steps of a second, standard character whose frames are linked one to one with the
 * first. Exports act only on a selected character node whose characterType is "MeshModel".
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using static LanlaNor.AnimationDesign.BaseExplorerOperation;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        internal partial class ModelExplorerFormDerived : ModelExplorerForm
        {
            /// <summary>
            /// Bundles a list of used materials and several Hashtable lookups into one object;
            /// XFileExportFormDerived keeps one in its xExportMiscInfo field.
            /// </summary>
            public class XExportMiscInfo
            {
                public ArrayList usedMaterials = new ArrayList();

                public Hashtable skinMaterial_name_talble = new Hashtable();

                public Hashtable txFileName_imageName_table = new Hashtable();

                public Hashtable txFileName_txFilenameNew_table = new Hashtable();

                public Hashtable frame_component_table = new Hashtable();

                public Hashtable frame_name_talble = new Hashtable();

                public Hashtable component_name_talble = new Hashtable();
            }

            /// <summary>
            /// Import options dialog for .x files that lists the loaded animation sets with their
            /// period and an editable pose-slot count. animationSets and animationSetScales run in
            /// parallel with the rows of listViewAni, so index i in all three refers to the same
            /// set. Import relies on this to read the chosen slot count for each set by index.
            /// </summary>
            private class XFileImportFormDerived : XFileImportForm
            {
                /// <summary>
                /// Source of the listed sets; when it is null the Load handler adds no rows.
                /// </summary>
                private AnimationController animationController;

                /// <summary>
                /// True while SetControlByAniLength writes into nudAniLength, so that
                /// UpdateAniLengthFromControl does not copy those writes back into the row and the
                /// scale list.
                /// </summary>
                private bool updatingScaleToNud;

                public ArrayList animationSets = new ArrayList();

                /// <summary>
                /// Boxed int slot counts, kept equal to the third column of each row; Import
                /// divides each set's Period by its entry to get the pose duration.
                /// </summary>
                public ArrayList animationSetScales = new ArrayList();

                public XFileImportFormDerived(AnimationController animationController, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                    : base(graphicWindow, parentForm)
                {
                    this.animationController = animationController;
                    base.Load += XFileImportFormDerived_Load;
                }

                /// <summary>
                /// Lists each set that the controller returns. Failures to read the count or a set
                /// are swallowed: a failed count leaves zero rows, and a set that throws or comes
                /// back null gets no row. Because all three lists are appended together, they stay
                /// aligned.
                /// </summary>
                public void XFileImportFormDerived_Load(object sender, EventArgs e)
                {
                    if (animationController != null)
                    {
                        int animationSetCount = 0;
                        int slotCount;
                        try
                        {
                            animationSetCount = animationController.AnimationSetCount;
                        }
                        catch
                        {
                        }
                        for (int i = 0; i < animationSetCount; i++)
                        {
                            slotCount = 0;
                            AnimationSet animationSet = null;
                            try
                            {
                                animationSet = animationController.GetAnimationSet(i);
                            }
                            catch
                            {
                            }
                            if (animationSet != null)
                            {
                                float setPeriod = (float)animationSet.Period;
                                // The default slot count is ten slots per second of period,
                                // rounded to the nearest value and capped at the numeric control's
                                // Maximum. For example, Period 2.46 gives (int)(24.6 + 0.5) = 25,
                                // and Period 0.04 gives 0, for which Import falls back to a 0.1
                                // second pose duration.
                                slotCount = Math.Min((int)nudAniLength.Maximum, (int)(10f * setPeriod + 0.5f));
                                ListViewItem listViewItem = new ListViewItem(animationSet.Name);
                                // The period is shown with six decimals; the third column holds
                                // the slot count that UpdateAniLengthFromControl later rewrites.
                                listViewItem.SubItems.Add(setPeriod.ToString("f6"));
                                listViewItem.SubItems.Add(slotCount.ToString());
                                listViewAni.Items.Add(listViewItem);
                                animationSets.Add(animationSet);
                                animationSetScales.Add(slotCount);
                            }
                        }
                    }
                }

                /// <summary>
                /// Copies the numeric control's value into the selected row's third column and into
                /// the matching animationSetScales entry. Only the first selected index is used,
                /// and nothing is written while updatingScaleToNud is set.
                /// </summary>
                protected override void UpdateAniLengthFromControl()
                {
                    if (listViewAni.SelectedIndices.Count > 0)
                    {
                        int selectedIndex = listViewAni.SelectedIndices[0];
                        if (selectedIndex >= 0 && !updatingScaleToNud)
                        {
                            ListViewItem listViewItem = listViewAni.Items[selectedIndex];
                            int slotCount = (int)nudAniLength.Value;
                            // Column 2 is the slot-count column added by the Load handler.
                            listViewItem.SubItems[2].Text = slotCount.ToString();
                            animationSetScales[selectedIndex] = slotCount;
                        }
                    }
                }

                /// <summary>
                /// Loads the selected set's slot count into nudAniLength. The flag stays raised
                /// across the whole sequence of assignments, so any call to
                /// UpdateAniLengthFromControl made during them leaves the row and
                /// animationSetScales untouched.
                /// </summary>
                protected override void SetControlByAniLength()
                {
                    if (listViewAni.SelectedIndices != null && listViewAni.SelectedIndices.Count > 0)
                    {
                        int selectedIndex = listViewAni.SelectedIndices[0];
                        if (selectedIndex >= 0)
                        {
                            updatingScaleToNud = true;
                            nudAniLength.Value = nudAniLength.Value;
                            nudAniLength.Value = (int)animationSetScales[selectedIndex];
                            nudAniLength.Value = nudAniLength.Value;
                            updatingScaleToNud = false;
                        }
                    }
                }
            }

            private partial class XFileExportFormDerived : XFileExportForm
            {
                /// <summary>
                /// Explorer form that opened this dialog; Export switches its cursor to the wait
                /// cursor while the file is written.
                /// </summary>
                private ModelExplorerFormDerived activatingForm;

                /// <summary>
                /// Character whose name seeds the save dialog's file name.
                /// </summary>
                private BaseCharacterHolder characterHolder;

                private bool productRegistered;

                private XExportMiscInfo xExportMiscInfo;

                /// <summary>
                /// Set when ExportToX throws; the form then closes itself, so code holding the form
                /// can tell an aborted export from a normal close.
                /// </summary>
                public bool aborted;

                public XFileExportFormDerived(bool productRegistered, string studioName, string projectName, string groupName, ModelExplorerFormDerived activatingForm, BaseCharacterHolder characterHolder, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                    : base(studioName, projectName, groupName, graphicWindow, parentForm)
                {
                    this.activatingForm = activatingForm;
                    this.characterHolder = characterHolder;
                    this.productRegistered = productRegistered;
                    // Form_Closed runs on every close, including the one Export triggers after a
                    // failure.
                    base.Closed += Form_Closed;
                }

                /// <summary>
                /// Asks for a target .x path, starting in the application's Media\My Models folder
                /// with the character's name suggested, then writes the file with ExportToX under
                /// wait cursors. On success it reports completion and restores this form's cursor.
                /// On any exception it shows the details only in debug mode, sets aborted and
                /// closes the form. Cancelling the dialog does nothing.
                /// </summary>
                protected override void Export()
                {
                    string extensionWithDot = ".x";
                    // The filter string is built from the extension, giving ".x files (*.x)|*.x".
                    MySaveFileDialog mySaveFileDialog = new MySaveFileDialog(characterHolder.CharacterObject.characterName, graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\My Models", extensionWithDot + " files (*" + extensionWithDot + ")|*" + extensionWithDot, 0, false);
                    if (mySaveFileDialog.ShowMyDialog() == DialogResult.OK)
                    {
                        activatingForm.Cursor = Cursors.WaitCursor;
                        graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                        Cursor cursor = base.Cursor;
                        base.Cursor = Cursors.WaitCursor;
                        graphicWindow.Refresh3DEvironment();
                        string fileName = AnimationStorer.CorrectFileName(mySaveFileDialog.FileName, extensionWithDot);
                        try
                        {
                            ExportToX(fileName);
                            MessageBox.Show("Exporting completed.", "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            base.Cursor = cursor;
                        }
                        catch (Exception ex)
                        {
                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                MessageBox.Show(ex.ToString());
                            }
                            aborted = true;
                            Close();
                        }
                    }
                }
            }

            /// <summary>
            /// Creates a mesh character in the group of the selected node, which must be a group or
            /// mesh node; any other selection only toggles the cursors. The character comes from an
            /// .x file when fileName is set, or from the passed Character when fileName is null.
            /// With a file, the loaded character's animation sets can also be baked into a second
            /// character with the "_x" suffix and saved as its animations. Both cursors are saved
            /// at the start and restored at the end, and any exception inside is reported as a
            /// generic failure.
            /// </summary>
            protected override void Import(string fileName, Character character)
            {
                Cursor cursor = Cursor;
                Cursor = Cursors.WaitCursor;
                Cursor mainFormCursor = base.graphicWindow.mainForm.Cursor;
                base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                StandardCharacter loadedCharacter = null;
                if (selectedNode != null)
                {
                    // The cast treats the selected node as a TVCNodeAttribute; rootNode, typeNode
                    // and groupNode give the studio, project and group the new character is stored
                    // under.
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        try
                        {
                            string studioName = tVCNodeAttribute.rootNode.Text;
                            string projectName = tVCNodeAttribute.typeNode.Text;
                            string groupName = tVCNodeAttribute.groupNode.Text;
                            string name = string.Empty;
                            Bitmap bitmap = null;
                            if (fileName != null)
                            {
                                // If loading fails, character keeps the argument's value, and a
                                // null value leads to the failure message below.
                                if (AnimationStorer.CreateCharacterFromFile(fileName, base.graphicWindow, true, out loadedCharacter, out name, out bitmap))
                                {
                                    character = loadedCharacter;
                                }
                            }
                            else if (character != null)
                            {
                                name = character.characterName;
                                // For an in-memory character, the name and thumbnail come from the
                                // character itself and no animation dialog is shown.
                                bitmap = AnimationStorer.GetCharacterThumbneilImage(character.characterID, character.meshID);
                            }
                            // flag marks a user cancel, so that the failure message below is not
                            // shown in that case.
                            bool flag = false;
                            ArrayList importedSets = null;
                            ArrayList importedSetScales = null;
                            if (fileName != null && character != null)
                            {
                                // The dialog reads the sets from the controller of the loaded
                                // character's animation root frame.
                                XFileImportFormDerived xFileImportFormDerived = new XFileImportFormDerived(character.animationRootFrame.AnimationController, base.graphicWindow, null);
                                if (System.Windows.Forms.DialogResult.OK == base.graphicWindow.ShowDialog(xFileImportFormDerived))
                                {
                                    // Sets are baked only when the dialog returns OK,
                                    // ImportAnimation is on and at least one set was listed; OK
                                    // without these still imports the mesh.
                                    if (xFileImportFormDerived.ImportAnimation && xFileImportFormDerived.animationSets != null && xFileImportFormDerived.animationSets.Count > 0)
                                    {
                                        importedSets = xFileImportFormDerived.animationSets;
                                        importedSetScales = xFileImportFormDerived.animationSetScales;
                                    }
                                }
                                else
                                {
                                    // Cancel discards the loaded character; with character null
                                    // nothing is stored, and flag keeps the error message away.
                                    flag = true;
                                    character.Dispose();
                                    character = null;
                                }
                            }
                            // Wait cursors are applied again after the dialog closes, before the
                            // long part of the import.
                            Cursor = Cursors.WaitCursor;
                            base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                            RefreshScene();
                            if (character != null)
                            {
                                // The baked animations go to a separate character, named after the
                                // mesh plus "_x".
                                string standardCharacterName = name + "_x";
                                ArrayList existingNames = new ArrayList();
                                // Collects the names already used in the target group from the
                                // cached character table; both new names are made unique against
                                // this list.
                                foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                                {
                                    if ((string)row["StudioName"] == studioName && (string)row["ProjectName"] == projectName && (string)row["GroupName"] == groupName)
                                    {
                                        existingNames.Add((string)row["Name"]);
                                    }
                                }
                                name = My3DUtil.GetUniqueName(existingNames, name);
                                standardCharacterName = My3DUtil.GetUniqueName(existingNames, standardCharacterName);
                                // Stores the mesh as a new character in the group. A null result
                                // skips the animation step, but the tree is still refreshed.
                                CharacterHolder characterHolder = CharacterHolder.ImportCharacterHolderFromCharacter(modelDesigner, studioName, projectName, groupName, name, character, bitmap);
                                if (characterHolder != null && importedSets != null && importedSets.Count > 0)
                                {
                                    // Reloads the character list, so it includes the row added by
                                    // the import above, before it is passed to
                                    // CreateAnimationCharacter.
                                    dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                                    Character standardCharacter = ModelFormatConverter.CreateAnimationCharacter(base.graphicWindow, characterHolder, dsCharacterList, studioName, projectName, groupName, standardCharacterName);
                                    if (standardCharacter != null)
                                    {
                                        // frameLinkTable maps each frame of character to its
                                        // counterpart in standardCharacter; the sampling loop
                                        // looks up every source frame in it.
                                        Hashtable frameLinkTable = ModelFormatConverter.BuildFrameLinkTableBTWTwoIdeticalCharacters(character, standardCharacter);
                                        // Names used by this import so far, so that sets without a
                                        // name get distinct fallback names.
                                        ArrayList importedSetNames = new ArrayList();
                                        for (int i = 0; i < importedSets.Count; i++)
                                        {
                                            // The bind pose of every frame is saved before
                                            // sampling, because playing the set overwrites
                                            // TransformationMatrix. It is restored after each set,
                                            // whether it succeeded or failed, so every set starts
                                            // from the same pose.
                                            Hashtable bindPoseTransforms = new Hashtable();
                                            foreach (FrameDerived allFrame in character.allFrames)
                                            {
                                                bindPoseTransforms[allFrame] = allFrame.TransformationMatrix;
                                            }
                                            character.UpdateFrameMatrices();
                                            try
                                            {
                                                AnimationSet animationSet = (AnimationSet)importedSets[i];
                                                int slotCount = (int)importedSetScales[i];
                                                // The pose duration is the set's Period spread over
                                                // its slots: Period 2.0 over 20 slots gives 0.1
                                                // seconds. Zero slots give 0, which falls back to
                                                // 0.1.
                                                float poseDuration = 0f;
                                                if (slotCount > 0)
                                                {
                                                    poseDuration = (float)animationSet.Period / slotCount;
                                                }
                                                if (poseDuration == 0f)
                                                {
                                                    poseDuration = 0.1f;
                                                }
                                                // The returned boneAction is used only for the pin
                                                // info below; steps are added through
                                                // standardCharacter.boneAction.
                                                BoneAction boneAction = ModelFormatConverter.CreateBoneAction(standardCharacter, poseDuration);
                                                AnimationController animationController = character.animationRootFrame.AnimationController;
                                                // Plays the chosen set alone on track 0 from time
                                                // zero, so AdvanceTime positions match times within
                                                // the set.
                                                animationController.SetTrackAnimationSet(0, animationSet);
                                                animationController.SetTrackPosition(0, 0.0);
                                                // generalFlag is cleared on every frame and then set
                                                // only on the frames the set animates, matched by
                                                // animation name. Frames with no channel get a step
                                                // only at k == 0.
                                                foreach (FrameDerived allFrame2 in character.allFrames)
                                                {
                                                    allFrame2.generalFlag = false;
                                                }
                                                ArrayList animatedFrames = new ArrayList();
                                                for (int j = 0; j < animationSet.AnimationCount; j++)
                                                {
                                                    string animationName = animationSet.GetAnimationName(j);
                                                    FrameDerived frame = character.GetFrame(animationName);
                                                    if (frame != null)
                                                    {
                                                        frame.generalFlag = true;
                                                        animatedFrames.Add(frame);
                                                    }
                                                }
                                                // Step length in seconds per pose slot; e.g. Period
                                                // 2.0 with slotCount 20 gives 0.1. If slotCount is 0 this
                                                // divides by zero, so the loop below runs once, at k
                                                // == 0 only.
                                                double stepSeconds = animationSet.Period / slotCount;
                                                // Samples slotCount + 1 poses, both ends included, so a
                                                // set split into 20 slots yields steps at readings 0
                                                // through 20.
                                                for (int k = 0; k < slotCount + 1; k++)
                                                {
                                                    // Advances by deltas, so the track position after
                                                    // step k is k * stepSeconds, except that the last
                                                    // advance is 0.1% short. For Period 2.0 and 20
                                                    // slots, the final position is 19 * 0.1 + 0.0999 =
                                                    // 1.9999, just under Period.
                                                    if (k == 0)
                                                    {
                                                        animationController.AdvanceTime(0.0, null);
                                                    }
                                                    else if (k == slotCount)
                                                    {
                                                        animationController.AdvanceTime(stepSeconds - 0.001 * stepSeconds, null);
                                                    }
                                                    else
                                                    {
                                                        animationController.AdvanceTime(stepSeconds, null);
                                                    }

                                                    // Reads each source frame's matrix after the advance
                                                    // and copies it into the linked frame's
                                                    // transformPrev, which feeds the step's settings.
                                                    foreach (FrameDerived allFrame3 in character.allFrames)
                                                    {
                                                        FrameDerived frameDerived = (FrameDerived)frameLinkTable[allFrame3];
                                                        frameDerived.transformPrev = allFrame3.TransformationMatrix;
                                                        // Every frame gets a step at reading 0, so the
                                                        // action has a starting pose for all bones; later
                                                        // readings add steps only for animated frames.
                                                        if (k == 0 || allFrame3.generalFlag)
                                                        {
                                                            FrameAction frameAction = (FrameAction)standardCharacter.boneAction.frameActionsHashtable[frameDerived];
                                                            FrameActionStep frameActionStep = new FrameActionStep();
                                                            // timeScaleReading holds the slot index k, not
                                                            // seconds.
                                                            frameActionStep.timeScaleReading = k;
                                                            frameActionStep.parent = frameAction;
                                                            frameActionStep.boneActionSettings = new BoneActionSettings();
                                                            frameActionStep.boneActionSettings.matrix = frameDerived.transformPrev;
                                                            frameActionStep.boneActionSettings.vScale = frameDerived.vScale;
                                                            frameActionStep.boneActionSettings.parentBoundaryAngle = 0;
                                                            frameAction.steps.Add(frameActionStep);
                                                            // At reading 0, each root frame (no parentFrame) is
                                                            // pinned with its scaled base matrix,
                                                            // Scaling(vScale) times the sampled matrix, and pin
                                                            // info is generated for slot 0.
                                                            if (k == 0 && frameDerived.parentFrame == null)
                                                            {
                                                                frameActionStep.isPinned = true;
                                                                frameActionStep.combinedToBaseMatrix = new ReferenceMatrix(Matrix.Scaling(frameActionStep.boneActionSettings.vScale) * frameActionStep.boneActionSettings.matrix);
                                                                BoneAction.GeneratePinFrameInfo(boneAction, frameDerived, 0);
                                                            }
                                                        }
                                                    }
                                                }
                                                // Steps were appended frame by frame for each slot;
                                                // sorting puts each frame action's steps in time
                                                // order before saving.
                                                foreach (FrameAction value in standardCharacter.boneAction.frameActionsHashtable.Values)
                                                {
                                                    value.SortStepsByTime();
                                                }
                                                // Fetches the dataset holding standardCharacter's
                                                // own records, which the save below adds the
                                                // animation to.
                                                DataSet characterIndividualDataSet = AnimationStorer.GetCharacterIndividualDataSet(standardCharacter.characterID);
                                                string animationSetFolderName = "Imported_Animations";
                                                string animationSetName = animationSet.Name;
                                                // A null or empty set name becomes a name based on
                                                // "animation_1", made unique among this import's
                                                // names.
                                                if (animationSetName == null || animationSetName == string.Empty)
                                                {
                                                    animationSetName = My3DUtil.GetUniqueName(importedSetNames, "animation_1");
                                                }
                                                importedSetNames.Add(animationSetName);
                                                // Puts the unique standard name on the in-memory
                                                // character before it is saved with the animation.
                                                standardCharacter.characterName = standardCharacterName;
                                                // Saves the baked steps as a Standard-type
                                                // animation, with a new GUID as its id, in the
                                                // "Imported_Animations" folder, using poseDuration
                                                // for its timing.
                                                AnimationSaveForm.AddAnimationIntoCharacterAnimationCollection(characterIndividualDataSet, standardCharacter, base.graphicWindow, BoneAction.Type.Standard, poseDuration, Guid.NewGuid().ToString(), animationSetName, animationSetFolderName);
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failing set is skipped: its error is shown only
                                                // in debug mode, and the loop goes on with the next
                                                // set.
                                                if (base.graphicWindow.Debuging)
                                                {
                                                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                                                }
                                            }

                                            // Restores the saved bind pose into both
                                            // TransformationMatrix and transformPrev.
                                            foreach (FrameDerived key in bindPoseTransforms.Keys)
                                            {
                                                key.transformPrev= key.TransformationMatrix = (Matrix)bindPoseTransforms[key];
                                            }
                                        }
                                        // The standard character is disposed once all sets have
                                        // been processed.
                                        standardCharacter.Dispose();
                                    }
                                }
                                // Reloads the cached list and rebuilds the tree nodes for the
                                // group, passing the mesh's final name.
                                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                                PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, name, null);
                                // The source character is disposed after its data has been stored.
                                character.Dispose();
                            }
                            else if (!flag)
                            {
                                // Reached when no character was available and the user did not
                                // cancel.
                                modelDesigner.graphicWindow.myMessageBox.Show("Action failed for unkown reason.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        catch (Exception ex2)
                        {
                            if (base.graphicWindow.Debuging)
                            {
                                System.Windows.Forms.MessageBox.Show(ex2.ToString());
                            }
                            // Any exception outside the per-set handling reports the same generic
                            // failure; the details appear only in debug mode.
                            modelDesigner.graphicWindow.myMessageBox.Show("Action failed for unkown reason.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                // Restores the cursors saved at the start, also for selections that were ignored.
                Cursor = cursor;
                base.graphicWindow.mainForm.Cursor = mainFormCursor;
            }

            /// <summary>
            /// Exports the selected mesh character to Collada through ModelFormatConverter, passing
            /// its id, name and location and a product label of ProdName plus Version. debug is
            /// true when the window is in debug mode or floor.CheckCharacterStates returns true. It
            /// is computed before the selection check, so it runs even when nothing is exported.
            /// </summary>
            protected override void ExportToCollada()
            {
                bool debug = graphicWindow.Debuging || ((AnimationDesignGraphicWindow)graphicWindow).floor.CheckCharacterStates(AbstractGraphicWindow.ProdName, AbstractGraphicWindow.Version);
                if (treeViewCharacter.SelectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)treeViewCharacter.SelectedNode;
                    if (tVCNodeAttribute.isCharacterNode && tVCNodeAttribute.characterType == "MeshModel")
                    {
                        int characterID = tVCNodeAttribute.characterID;
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = tVCNodeAttribute.characterNode.Text;
                        modelFormatConverter.ExportToCollada(debug, AbstractGraphicWindow.ProdName + " " + AbstractGraphicWindow.Version, this, characterID, characterName, studioName, projectName, groupName);
                    }
                }
            }

            /// <summary>
            /// Imports a Collada file into the selected group (through a group or mesh node),
            /// naming the character after the file name without extension. The name is made unique
            /// against the names in the cached character table for that group, and the same list is
            /// passed to the converter. Only on success is the list reloaded and the tree rebuilt
            /// with the new name.
            /// </summary>
            protected override void ImportCollada(string fileName)
            {
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                if (selectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                        ArrayList existingNames = new ArrayList();
                        foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                        {
                            if ((string)row["StudioName"] == studioName && (string)row["ProjectName"] == projectName && (string)row["GroupName"] == groupName)
                            {
                                existingNames.Add((string)row["Name"]);
                            }
                        }
                        characterName = My3DUtil.GetUniqueName(existingNames, characterName);
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        if (modelFormatConverter.ImportCollada(this, fileName, "MeshModel", dsCharacterList, studioName, projectName, groupName, characterName, existingNames))
                        {
                            dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                            PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Shows the OBJ options dialog, then exports the selected mesh character with the
            /// chosen texture-coordinate and vertex-normal options. keepCurrentTexturesPath and the
            /// two trailing flags are passed as false.
            /// </summary>
            protected override void ExportToOBJ()
            {
                if (treeViewCharacter.SelectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)treeViewCharacter.SelectedNode;
                    if (tVCNodeAttribute.isCharacterNode && tVCNodeAttribute.characterType == "MeshModel")
                    {
                        int characterID = tVCNodeAttribute.characterID;
                        OBJFileExportOptions oBJFileExportOptions = new OBJFileExportOptions(graphicWindow, null);
                        modelDesigner.graphicWindow.ShowDialog(oBJFileExportOptions);
                        RefreshScene();
                        bool exportTextureCoords = oBJFileExportOptions.ExportTextureCoords;
                        bool keepCurrentTexturesPath = false;
                        bool exportVertexNormals = oBJFileExportOptions.ExportVertexNormals;
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        string characterName = tVCNodeAttribute.characterNode.Text;
                        modelFormatConverter.ExportToOBJ(this, characterID, characterName, exportTextureCoords, keepCurrentTexturesPath, exportVertexNormals, false, false);
                    }
                }
            }

            /// <summary>
            /// Unlike ImportCollada, this takes the existing names from the tree, using the group
            /// node's children with their text trimmed. The converter gets the same list, and the
            /// tree is rebuilt only when it reports success.
            /// </summary>
            protected override void ImportOBJ(string fileName)
            {
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                if (selectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        TreeNode treeNode = null;
                        // Resolves the group node: the node itself for a group node, otherwise its
                        // grandparent, so a mesh node is taken to sit two levels below its group.
                        treeNode = ((!tVCNodeAttribute.isGroupNode) ? ((TreeNode)tVCNodeAttribute).Parent.Parent : ((TreeNode)tVCNodeAttribute));
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                        ArrayList existingNames = new ArrayList();
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            existingNames.Add(node.Text.Trim());
                        }
                        characterName = My3DUtil.GetUniqueName(existingNames, characterName);
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        if (modelFormatConverter.ImportOBJ(fileName, "MeshModel", dsCharacterList, studioName, projectName, groupName, characterName, existingNames))
                        {
                            dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                            PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Same flow as ExportToCollada, but through the converter's MD5 exporter, with the
            /// same debug flag and product label.
            /// </summary>
            protected override void ExportToMD5()
            {
                bool debug = graphicWindow.Debuging || ((AnimationDesignGraphicWindow)graphicWindow).floor.CheckCharacterStates(AbstractGraphicWindow.ProdName, AbstractGraphicWindow.Version);
                if (treeViewCharacter.SelectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)treeViewCharacter.SelectedNode;
                    if (tVCNodeAttribute.isCharacterNode && tVCNodeAttribute.characterType == "MeshModel")
                    {
                        int characterID = tVCNodeAttribute.characterID;
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = tVCNodeAttribute.characterNode.Text;
                        modelFormatConverter.ExportToMD5(debug, AbstractGraphicWindow.ProdName + " " + AbstractGraphicWindow.Version, this, characterID, characterName, studioName, projectName, groupName);
                    }
                }
            }

            /// <summary>
            /// Follows ImportOBJ's naming from the group's children in the tree, but runs the
            /// import under wait cursors that are restored in a finally block. Both forms get their
            /// old cursors back even when the converter throws.
            /// </summary>
            protected override void ImportMD5(string fileName)
            {
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                if (selectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        TreeNode treeNode = null;
                        treeNode = ((!tVCNodeAttribute.isGroupNode) ? ((TreeNode)tVCNodeAttribute).Parent.Parent : ((TreeNode)tVCNodeAttribute));
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                        ArrayList existingNames = new ArrayList();
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            existingNames.Add(node.Text.Trim());
                        }
                        characterName = My3DUtil.GetUniqueName(existingNames, characterName);
                        Cursor cursor = Cursor;
                        Cursor mainFormCursor = base.graphicWindow.mainForm.Cursor;
                        Cursor = Cursors.WaitCursor;
                        base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                        try
                        {
                            RefreshScene();
                            ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                            if (modelFormatConverter.ImportMD5(this, fileName, "MeshModel", dsCharacterList, studioName, projectName, groupName, characterName))
                            {
                                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                                PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, null);
                            }
                        }
                        finally
                        {
                            Cursor = cursor;
                            base.graphicWindow.mainForm.Cursor = mainFormCursor;
                        }
                    }
                }
            }

            /// <summary>
            /// Same flow as ExportToCollada, but through the converter's SMD exporter, with the
            /// same debug flag and product label.
            /// </summary>
            protected override void ExportToSMD()
            {
                bool debug = graphicWindow.Debuging || ((AnimationDesignGraphicWindow)graphicWindow).floor.CheckCharacterStates(AbstractGraphicWindow.ProdName, AbstractGraphicWindow.Version);
                if (treeViewCharacter.SelectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)treeViewCharacter.SelectedNode;
                    if (tVCNodeAttribute.isCharacterNode && tVCNodeAttribute.characterType == "MeshModel")
                    {
                        int characterID = tVCNodeAttribute.characterID;
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = tVCNodeAttribute.characterNode.Text;
                        modelFormatConverter.ExportToSMD(debug, AbstractGraphicWindow.ProdName + " " + AbstractGraphicWindow.Version, this, characterID, characterName, studioName, projectName, groupName);
                    }
                }
            }

            /// <summary>
            /// Same steps as ImportMD5, using the converter's SMD importer; the existing-name list
            /// serves only to pick characterName and is not passed on.
            /// </summary>
            protected override void ImportSMD(string fileName)
            {
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                if (selectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        TreeNode treeNode = null;
                        treeNode = ((!tVCNodeAttribute.isGroupNode) ? ((TreeNode)tVCNodeAttribute).Parent.Parent : ((TreeNode)tVCNodeAttribute));
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                        ArrayList existingNames = new ArrayList();
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            existingNames.Add(node.Text.Trim());
                        }
                        characterName = My3DUtil.GetUniqueName(existingNames, characterName);
                        Cursor cursor = Cursor;
                        Cursor mainFormCursor = base.graphicWindow.mainForm.Cursor;
                        Cursor = Cursors.WaitCursor;
                        base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                        try
                        {
                            RefreshScene();
                            ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                            if (modelFormatConverter.ImportSMD(this, fileName, "MeshModel", dsCharacterList, studioName, projectName, groupName, characterName))
                            {
                                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                                PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, null);
                            }
                        }
                        finally
                        {
                            Cursor = cursor;
                            base.graphicWindow.mainForm.Cursor = mainFormCursor;
                        }
                    }
                }
            }

            /// <summary>
            /// Shows the 3ds options dialog and exports the selected mesh character, using only the
            /// texture-coordinate option from it.
            /// </summary>
            protected override void ExportTo3ds()
            {
                if (treeViewCharacter.SelectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)treeViewCharacter.SelectedNode;
                    if (tVCNodeAttribute.isCharacterNode && tVCNodeAttribute.characterType == "MeshModel")
                    {
                        int characterID = tVCNodeAttribute.characterID;
                        File3dsExportOptions file3dsExportOptions = new File3dsExportOptions(graphicWindow, null);
                        modelDesigner.graphicWindow.ShowDialog(file3dsExportOptions);
                        RefreshScene();
                        bool exportTextureCoords = file3dsExportOptions.ExportTextureCoords;
                        ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                        string characterName = tVCNodeAttribute.characterNode.Text;
                        modelFormatConverter.ExportTo3ds(this, characterID, characterName, exportTextureCoords);
                    }
                }
            }

            /// <summary>
            /// Same steps as ImportMD5, using the converter's 3ds importer: a unique name from the
            /// group's children, wait cursors restored in finally, and the list and tree reloaded
            /// only on success.
            /// </summary>
            protected override void Import3ds(string fileName)
            {
                TreeNode selectedNode = treeViewCharacter.SelectedNode;
                if (selectedNode != null)
                {
                    TVCNodeAttribute tVCNodeAttribute = (TVCNodeAttribute)(object)selectedNode;
                    if (tVCNodeAttribute.isGroupNode || tVCNodeAttribute.isMeshNode)
                    {
                        TreeNode treeNode = null;
                        treeNode = ((!tVCNodeAttribute.isGroupNode) ? ((TreeNode)tVCNodeAttribute).Parent.Parent : ((TreeNode)tVCNodeAttribute));
                        string studioName = tVCNodeAttribute.rootNode.Text;
                        string projectName = tVCNodeAttribute.typeNode.Text;
                        string groupName = tVCNodeAttribute.groupNode.Text;
                        string characterName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                        ArrayList existingNames = new ArrayList();
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            existingNames.Add(node.Text.Trim());
                        }
                        characterName = My3DUtil.GetUniqueName(existingNames, characterName);
                        Cursor cursor = Cursor;
                        Cursor mainFormCursor = base.graphicWindow.mainForm.Cursor;
                        Cursor = Cursors.WaitCursor;
                        base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                        try
                        {
                            RefreshScene();
                            ModelFormatConverter modelFormatConverter = new ModelFormatConverter(graphicWindow);
                            if (modelFormatConverter.Import3ds(this, fileName, "MeshModel", dsCharacterList, studioName, projectName, groupName, characterName))
                            {
                                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                                PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, null);
                            }
                        }
                        finally
                        {
                            Cursor = cursor;
                            base.graphicWindow.mainForm.Cursor = mainFormCursor;
                        }
                    }
                }
            }
        }
    }
}
