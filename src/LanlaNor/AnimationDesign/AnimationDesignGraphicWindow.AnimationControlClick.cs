/*
 * Routes clicks from the animation design form's check boxes and menu items to the window's
 * editing, playback, undo, file and help operations. ProcessAnimationControlClick first applies
 * its playback flags, then dispatches on the check box's Name, on the identity of a known menu
 * item, or on a menu item's caption. Unless it returned early, it finally hands the same sender
 * and arguments to the manager for the current design mode. The other handlers pass view-control
 * events to viewControlManager, turn position-style radio buttons into new action keys, repaint
 * the 3D view, and refresh the animation or model for the active mode.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
		/// <summary>
		/// Central click handler shared by the form's controls. If an animation is playing,
		/// stopAnimationPlaying clears IsPlayingAnimation and returnIfAnimationIsPlaying ends the
		/// call before any dispatch. With both flags false, the click is handled while playback
		/// continues.
		/// </summary>
		private void ProcessAnimationControlClick(object sender, EventArgs e, bool stopAnimationPlaying, bool returnIfAnimationIsPlaying)
        {
            // The cast assumes mainForm is an AnimationDesignForm; any other form type throws
            // InvalidCastException here, before any click is processed.
            AnimationDesignForm animationDesignForm = (AnimationDesignForm)mainForm;
            if (IsPlayingAnimation)
            {
                if (stopAnimationPlaying)
                {
                    IsPlayingAnimation = false;
                }

                // This return also applies when playback was just stopped, so with both flags true
                // a click during playback only halts the animation and does nothing else.
                if (returnIfAnimationIsPlaying)
                {
                    return;
                }
            }

            if (sender is CheckBox)
            {
                CheckBox cbx = (CheckBox)sender;

                // Check boxes are matched by their designer Name string. A renamed control falls
                // to the default case and is then handled only by the design-mode manager at the
                // end.
                switch (cbx.Name)
                {
                    case "cbxRefresh":
                        RefreshAnimation();
                        break;

                    case "cbxShowObject":
                        UnHideCharacters();
                        break;

                    case "cbxHideSelectedObject":
                        HideCharacter(true);
                        break;

                    case "cbxAddCharacter":
                        Open();
                        break;

                    case "cbxChangeSkin":
                        SearchSkinForChanging();
                        break;

                    case "cbxShadowImg":
                        // The shadow image is built by SetShadowImage on a separate thread. A new
                        // thread starts only when none is stored or the stored one has finished,
                        // so repeated clicks while it runs do nothing.
                        if (SelectedCharacter != null && (SetSpecularTread == null || !SetSpecularTread.IsAlive))
                        {
                            SetSpecularTread = new System.Threading.Thread(SetShadowImage);
                            SetSpecularTread.Start();
                        }
                        break;

                    case "cbxSave":
                        // Saving is skipped when the scene holds no characters.
                        if (containedCharacters.Count > 0)
                        {
                            SaveAnimation();
                        }
                        break;

                    case "cbxSaveCurveCharacter":
                        if (containedCharacters.Count > 0)
                        {
                            // The curve-character save button runs the same SaveAnimation call
                            // under the same non-empty check.
                            SaveAnimation();
                        }
                        break;

                    case "cbxPlay":
                        PlayAnimation_Click();
                        break;

                    case "cbxGotoStartPt":
                        // Moves every contained character to reading 0, the start of the time
                        // scale.
                        RunCharactersToTimeScaleReading(containedCharacters, 0);
                        break;

                    case "cbxStepBackward":
						{
							// One frame back from the current reading. From reading 5 this goes to
							// 4. From 0 the result is -1, which fails the check, so nothing moves.
							int frameNum = timeScaler.currentScaleNum - 1;
							if (frameNum >= 0)
							{
								RunCharactersToTimeScaleReading(containedCharacters, frameNum);
							}
							break;
						}
                    case "cbxStepForward":
						{
							int frameNum = timeScaler.currentScaleNum + 1;
							// The upper bound is inclusive. With NumScales 100, reading 99 steps
							// to 100, while reading 100 would give 101 and is ignored.
							if (frameNum <= timeScaler.NumScales)
							{
								RunCharactersToTimeScaleReading(containedCharacters, frameNum);
							}
							break;
						}
                    case "cbxGotoEnd":
						// The end point is the selected character's last action key time, not the
						// length of the time scale. Without a selection the button does nothing,
						// and it skips the re-run when the timeline is already at that reading.
						if (SelectedCharacter != null)
						{
							int timeScaleReading = SelectedCharacter.boneAction.maxActionKeyTime;
							if (timeScaleReading != timeScaler.currentScaleNum)
							{
								RunCharactersToTimeScaleReading(containedCharacters, timeScaleReading);
							}
						}
						break;
                    case "cbxUndo":
                        UndoAnimationDesign();
                        break;

                    case "cbxRedo":
                        RedoAnimationDesign();
                        break;

                    case "cbxUndoList":
                        {
                            // All undo/redo list buttons share one undoRedoControl popup. Each
                            // call passes the button to anchor to, true for an undo list or false
                            // for a redo list, and the history to show. The animation and curve
                            // buttons use undoRedoManager, the mesh buttons use meshModifier's
                            // separate undoers, and the model buttons use
                            // modelDesigner.UndoRedoer.
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.animationMainControl.cbxUndo, true, undoRedoManager);
                            break;
                        }

                    case "cbxRedoList":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.animationMainControl.cbxRedo, false, undoRedoManager);
                            break;
                        }

                    case "cbxUndoListCurve":
                        {
                            // The curve lists show the same undoRedoManager history as the
                            // animation lists, only anchored to the spline control's buttons.
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.animationSplineControl.cbxUndoCurve, true, undoRedoManager);
                            break;
                        }

                    case "cbxRedoListCurve":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.animationSplineControl.cbxRedoCurve, false, undoRedoManager);
                            break;
                        }

                    case "cbxUndoListVertex":
                        {
                            // Vertex edits keep their own history, taken from the mesh modifier
                            // rather than from undoRedoManager.
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFileMeshControl.cbxVertexUndo, true, meshModifier.GetUndoRedoer());
                            break;
                        }

                    case "cbxRedoListVertex":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFileMeshControl.cbxVertexRedo, false, meshModifier.GetUndoRedoer());
                            break;
                        }

                    case "cbxUndoListBone":
                        {
                            // Bone positioning has its own history, separate from both the vertex
                            // and paint histories.
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFileBoneControl.cbxUndoBonePositioning, true, meshModifier.GetBonePositionerUndoRedoer());
                            break;
                        }

                    case "cbxRedoListBone":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFileBoneControl.cbxRedoBonePositioning, false, meshModifier.GetBonePositionerUndoRedoer());
                            break;
                        }

                    case "cbxUndoListPaint":
                        {
                            // Body paint changes likewise have a dedicated history in the mesh
                            // modifier.
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFilePaintControl.cbxUndoPaint, true, meshModifier.GetBodyPaintUndoRedoer());
                            break;
                        }

                    case "cbxRedoListPaint":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.xFilePaintControl.cbxRedoPaint, false, meshModifier.GetBodyPaintUndoRedoer());
                            break;
                        }

                    case "cbxUndoListMod":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.modelDesignMainControl.cbxUndoMod, true, modelDesigner.UndoRedoer);
                            break;
                        }

                    case "cbxRedoListMod":
                        {
                            animationDesignForm.undoRedoControl.Show(animationDesignForm, animationDesignForm.modelDesignMainControl.cbxRedoMod, false, modelDesigner.UndoRedoer);
                            break;
                        }

                    case "cbxGhost":
                        GenerateGhostCharacters();
                        break;

                    default:
                        break;
                }
            }
            else if (sender is System.Windows.Forms.Button)
            {
            }
            else if (sender is MenuItem)
            {
                // Menu items held as fields on the form are matched by reference first. Only items
                // that match none of these fall through to the caption-based switch below.
                if (sender == animationDesignForm.mnuToggleFullScreen)
                {
                    ToggleFullscreen();
                }
                else if (sender == animationDesignForm.mnuMinMaxViewport)
                {
                    SwitchSingleMultyWindow();
                }
                else if (sender == animationDesignForm.mnuPerspectiveOrthographicView)
                {
                    viewControlManager.SwithViewStyle();
                }
                else if (sender == animationDesignForm.mnuCustomizeRadialMenus)
                {
                    CutomizeRadialMenus();
                }
                else if (sender == animationDesignForm.mnuUndo)
                {
                    // Menu undo and redo go through the same handlers as the keyboard shortcuts.
                    this.OnKeyUndo();
                }
                else if (sender == animationDesignForm.mnuRedo)
                {
                    this.OnKeyRedo();
                }
                else if (sender == animationDesignForm.mnuUndoStack)
                {
                    ShowUndoStack();
                }
                else if (sender == animationDesignForm.mnuRedoStack)
                {
                    ShowRedoStack();
                }
                else if (sender == animationDesignForm.menuUndoView)
                {
                    // These move through the view manager's own camera history, separate from any
                    // editing history.
                    viewControlManager.UndoViewChange();
                }
                else if (sender == animationDesignForm.menuRedoView)
                {
                    viewControlManager.RedoViewChange();
                }
                else if (sender == animationDesignForm.mnuSaveToLibrary)
                {
                    Save();
                }
                else if (sender == animationDesignForm.mnuOpenObjectLibrary)
                {
                    Open();
                }
                else
                {
                    // The remaining items are matched on their displayed Text. Changing a caption,
                    // even its spelling, stops that item from being handled here.
                    string itemText = ((MenuItem)sender).Text;
                    switch (itemText)
                    {
                        case "Ghosting Settings":
                            SetGhostOptions();
                            break;
                        case "Standard or Engage Animation":
                            // Only the first contained character is switched. Its action type
                            // becomes Standard, and it is re-run to the current reading so the
                            // pose matches the new type. Its highlight and support frames are
                            // cleared before the supports are rebuilt.
                            if (containedCharacters.Count > 0)
                            {
                                Character character = (Character)containedCharacters[0];
                                character.boneAction.type = BoneAction.Type.Standard;
                                RunAnimationToTimeScale(character, timeScaler.currentScaleNum);
                                character.SelectScaleHighlightFrames(null);
                                character.SelectSupportFrame(null, null);

                                int actIndex;
                                BoneActionStep step;
                                // The step for the current reading supplies three binding start
                                // frames. These are selected as support frames in order, and each
                                // call passes the frames already selected as its second argument.
                                character.boneAction.positionAction.GetCurrentStep(timeScaler.currentScaleNum, out step, out actIndex);
                                character.SelectSupportFrame(step.firstBindingStartFrame, null);
                                character.SelectSupportFrame(step.secondBindingStartFrame, new FrameDerived[] { step.firstBindingStartFrame });
                                character.SelectSupportFrame(step.thirdBindingStartFrame, new FrameDerived[] { step.firstBindingStartFrame, step.secondBindingStartFrame });
                            }
                            // Embedded design mode is turned off even when the scene is empty.
                            DesignModeForEmbeded = false;
                            break;
                        case "Embeded Animation":
							// Embedded design keeps a single character, so a scene with more than
							// one is cleared. If keys have changed the user is asked first.
							// Answering Yes leaves the method at once, with the scene, the
							// character's type and DesignModeForEmbeded unchanged. Answering No
							// goes on to the removal.
							if (containedCharacters.Count > 1)
							{
								if(keyChanged)
								{
									if (DialogResult.Yes == myMessageBox.Show("The objects in current scene will be removed.\r\r Do you want to save the current animtion?", "",
																  MessageBoxButtons.YesNo))
									{
										return;
									}
								}
								RemoveAllCharacters(false);
							}
							if (containedCharacters.Count > 0)
							{
								Character character = (Character)containedCharacters[0];
								// A lone character whose TypeName is not "StandardObject" triggers
								// the same prompt and removal before the type change below.
								if (character.TypeName != "StandardObject")
								{
									if (keyChanged)
									{
										if (DialogResult.Yes ==
											myMessageBox.Show("The objects in current scene will be removed.\r\r Do you want to save the current animtion?", "",
															  MessageBoxButtons.YesNo))
										{
											return;
										}
									}

									RemoveAllCharacters(false);
								}
								// The character's action becomes Embeded, its support frames are
								// cleared, and every frame in its animation is flagged as a
								// support bone. The loop is skipped when framesInAnimation is
								// null.
								character.boneAction.type = BoneAction.Type.Embeded;
								character.SelectSupportFrame(null, null);
								if (character.boneAction != null &&
									character.boneAction.framesInAnimation != null)
								{
									foreach (FrameDerived frame in character.boneAction.framesInAnimation)
									{
										frame.designPurposeProperties.isSupportBone = true;
									}
								}
							}
							// Reached only when no prompt exited early. The flag is set whether or
							// not a character remains.
							DesignModeForEmbeded = true;
							break;
                        case "Floor Settings":
                            SetFloor();
                            break;
                        case "Scene Window Back Color":
                            SetSceneWindowBackColor();
                            break;
                        case "New Scene":
                            break;

                        case "Delete Object":
                            // Deletion depends on the mode: animation and curve modes remove the
                            // selected character, and mesh modification removes through the mesh
                            // modifier. In model design mode this item does nothing here.
                            if (designMode == DesignMode.animtion || designMode == DesignMode.curveCharacterCreation)
                            {
                                RemoveSelectedCharacter();
                            }
                            else if (designMode == DesignMode.meshModify)
                            {
                                meshModifier.RemoveSelectedCharacter(false);
                            }

                            break;
                        case "Form Back Color":
                            // The colour dialog runs on the thread stored in addCharacterThread.
                            // It will not start while whatever thread that field holds is still
                            // alive, including a previous colour dialog.
                            if (addCharacterThread == null || !addCharacterThread.IsAlive)
                            {
                                addCharacterThread = new Thread(SetDesignFormBackColor);
                                addCharacterThread.Start();
                            }
                            break;

                        case "Copy Selected Object":
                            CopySelectedCharacter();
                            break;

                        case "Copy Selected Object And Attacthing Objects":
                            CopySelectedCharacterAndAttatchingCharacters();
                            break;

                        case "Clear History":
                            ClearHistry();
                            break;

                        case "Refresh Animation":
                            if (designMode == DesignMode.animtion || designMode == DesignMode.curveCharacterCreation)
                            {
                                // Re-runs all characters to fine-tune step positions, only in the
                                // two animation-editing modes.
                                DummyRunAllCharactersToSetStepPositionsFineTune();
                            }
                            break;
                        case "Refresh Animation With Root Bone Auto Adjusting":
                            // Requires an animation mode, at least one character, a selection and
                            // the user's confirmation.
                            if ((designMode == DesignMode.animtion || designMode == DesignMode.curveCharacterCreation) &&
                                containedCharacters.Count > 0 && SelectedCharacter != null)
                            {
                                if (DialogResult.Yes ==
                                    myMessageBox.Show("The current selected object's root bone's keys will be changed by auto adjusting. Are you sure you want to do that?", "Animation Adjusting",
                                                  MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    // The undo record is taken for the selected character only,
                                    // before its root bone keys are changed, so undo restores that
                                    // character's keys.
                                    CreateKeyRecordForUndo(SelectedCharacter, "Auto adjusting root bone key");
                                    // Runs in three steps: a fine-tune pass with true, then pin
                                    // frame info for every character at the current reading, then
                                    // a second fine-tune pass with false.
                                    DummyRunAllCharactersToSetStepPositionsFineTune(true);
                                    foreach (Character character in containedCharacters)
                                    {
                                        DummyRunToSetPinFrameInfo(character, timeScaler.currentScaleNum);
                                    }
                                    DummyRunAllCharactersToSetStepPositionsFineTune(false);
                                }
                            }
                            break;

                        case "Extract Animation From Mesh File":
                            ExtrackAnimationFrameMeshFile();
                            break;

                        case "Set Selected Object Current Pose As Start Up Pose":
                            // Stores the selected character's current pose as its start-up pose;
                            // the next item resets it through the same storer.
                            AnimationStorer.SetCharacterStartUpPose(SelectedCharacter);
                            break;

                        case "Reset Object Start Up Pose":
                            AnimationStorer.ResetCharacterFrameStartPosition(SelectedCharacter);
                            break;

                        case "Set Object Bone Symmetry Info":
                            // Only a StandardCharacter can edit bone symmetry. After OK, the mesh
                            // modifier is notified in mesh-modify mode. In every other mode,
                            // including the animation modes, modelDesigner is notified instead.
                            if (SelectedCharacter != null &&
                                SelectedCharacter is StandardCharacter)
                            {
                                SymmetryBoneStructSettingForm symmetryBoneStructSettingForm =
                                    new SymmetryBoneStructSettingForm(SelectedCharacter, this, null);
                                if (this.ShowDialog(symmetryBoneStructSettingForm) == DialogResult.OK)
                                {
                                    if (designMode == DesignMode.meshModify)
                                    {
                                        meshModifier.OnCharacterFrameSymmetryChanged();
                                    }
                                    else
                                    {
                                        modelDesigner.OnCharacterFrameSymmetryChanged();
                                    }
                                }
                            }
                            break;

                        case "Create New Object Thumbnail Image":
                            // A thumbnail needs a selected character whose characterID and meshID
                            // are both other than -1. Only multi-skin or curve characters qualify;
                            // others get an information message.
                            if (SelectedCharacter != null &&
                                SelectedCharacter.characterID != -1 && SelectedCharacter.meshID != -1)
                            {
                                if (SelectedCharacter.CanHaveMultipleSkin ||
                                    SelectedCharacter is CurveCharacter)
                                {
                                    System.Drawing.Bitmap newBitmap = SelectedCharacter.GenerateThumbneilImage();
                                    // A null image from GenerateThumbneilImage ends the case
                                    // without showing the dialog.
                                    if (newBitmap == null)
                                    {
                                        break;
                                    }
                                    System.Drawing.Bitmap oldBitmap =
                                        AnimationStorer.GetCharacterThumbneilImage(SelectedCharacter.characterID,
                                                                                   SelectedCharacter.meshID);

                                    // The dialog shows the new image beside the stored one. The
                                    // new image is saved under the character and mesh IDs only
                                    // when the user confirms with OK.
                                    NewObjectBitMapForm newObjectBitMapForm =
                                        new NewObjectBitMapForm(SelectedCharacter, newBitmap, oldBitmap, this, null);
                                    if (DialogResult.OK != ShowDialog(newObjectBitMapForm))
                                    {
                                        break;
                                    }
                                    AnimationStorer.SaveCharacterThumbneilImage(newBitmap, SelectedCharacter.characterID,
                                                                                SelectedCharacter.meshID);
                                }
                                else
                                {
                                    myMessageBox.Show("Can not create image for the type of the current selected object.",
                                                    "Creating Object Bitmap Inmage", MessageBoxButtons.OK,
                                                    MessageBoxIcon.Information);
                                }
                            }
                            break;

                        case "Copy bone matrix":
                            // Only a FrameActionStep carries bone settings. Its scale vector and a
                            // ReferenceMatrix built from its matrix are kept in savedBoneScale and
                            // savedBoneMatrix for PasteBoneMatrix to use.
                            if (timeScaler.selectedStep != null &&
                                timeScaler.selectedStep is FrameActionStep)
                            {
                                savedBoneScale = ((FrameActionStep)timeScaler.selectedStep).boneActionSettings.vScale;
                                savedBoneMatrix =
                                    new ReferenceMatrix(((FrameActionStep)timeScaler.selectedStep).boneActionSettings.
                                                            matrix);
                            }
                            break;

                        case "Paste bone matrix":
                            PasteBoneMatrix();
                            break;

                        case "Copy base matrix":
                            if (timeScaler.selectedStep != null &&
                                timeScaler.selectedStep is BoneActionStep)
                            {
                                // Keeps a ReferenceMatrix built from the selected position step's
                                // base matrix, for the paste case below.
                                savedObjectBaseMatrix = new ReferenceMatrix(((BoneActionStep)timeScaler.selectedStep).baseMatrixStatic);
                            }
                            break;

                        case "Paste base matrix":
                            // Pasting needs a previously copied base matrix and a selected
                            // BoneActionStep. Cancelling the axis dialog abandons the paste.
                            if (savedObjectBaseMatrix != null &&
                                timeScaler.selectedStep != null &&
                                timeScaler.selectedStep is BoneActionStep)
                            {
                                ObjectMatrixAlignOptions objectMatrixAlignOptions = new ObjectMatrixAlignOptions(this, null);
                                if (ShowDialog(objectMatrixAlignOptions) != DialogResult.OK)
                                {
                                    break;
                                }

                                // Moves all characters to the selected key's reading first, so the
                                // scene shows the pose of the key being changed.
                                if (timeScaler.currentScaleNum != timeScaler.selectedStep.timeScaleReading)
                                {
                                    RunCharactersToTimeScaleReading(containedCharacters, timeScaler.selectedStep.timeScaleReading);
                                }

                                BoneActionStep selecteStep = (BoneActionStep)timeScaler.selectedStep;
                                Character character = ((PositionAction)selecteStep.parent).boneAction.character;

                                // SlimDX Matrix is a value type, so these locals are copies.
                                // Editing matrix leaves the copied matrix stored in
                                // savedObjectBaseMatrix unchanged.
                                Matrix matrix = savedObjectBaseMatrix.matrix;
                                Matrix currentMatrix = selecteStep.baseMatrixStatic;
                                bool alignX = objectMatrixAlignOptions.ApplyToX;
                                bool alignY = objectMatrixAlignOptions.ApplyToY;
                                bool alignZ = objectMatrixAlignOptions.ApplyToZ;
                                // M41, M42 and M43 hold the translation in the Direct3D row
                                // layout. Each unchecked axis keeps the step's current
                                // translation, while rotation and scale always come from the
                                // copied matrix. For example, copied translation (1,2,3), current
                                // (4,5,6) and only X checked gives (1,5,6).
                                if (!alignX)
                                {
                                    matrix.M41 = currentMatrix.M41;
                                }
                                if (!alignY)
                                {
                                    matrix.M42 = currentMatrix.M42;
                                }
                                if (!alignZ)
                                {
                                    matrix.M43 = currentMatrix.M43;
                                }
                                // Nothing is recorded or changed when the result equals the
                                // current matrix. Otherwise an undo record is made first, the
                                // matrix is written through BaseMatrixStatic, and step positions
                                // are re-run from reading 0 for the character and the characters
                                // attached with it.
                                if (selecteStep.baseMatrixStatic != matrix)
                                {
                                    CreateKeyRecordForUndo(character, "Paste base matrix");
                                    selecteStep.BaseMatrixStatic = matrix;
                                    DummyRunToSetStepPositionsAllCharacterInAttaching(character, 0);
                                }
                            }
                            break;

                        case "Animation Design":
                            // Switching into animation design happens only from a non-animation
                            // mode, so choosing it while in curve-character creation keeps that
                            // mode.
                            if (designMode != DesignMode.animtion && designMode != DesignMode.curveCharacterCreation)
                            {
                                // switchingDesignMode is true only for the duration of the
                                // SetDesignMode call, marking that a mode switch is in progress.
                                switchingDesignMode = true;
                                SetDesignMode(DesignMode.animtion);
                                switchingDesignMode = false;
                            }
                            break;

                        case "x File Model Modification":
                            // Unlike the animation case there is no guard here, so picking the
                            // current mode runs SetDesignMode again.
                            switchingDesignMode = true;
                            SetDesignMode(DesignMode.meshModify);
                            switchingDesignMode = false;
                            break;

                        case "Model Design":
                            switchingDesignMode = true;
                            SetDesignMode(DesignMode.modelDesign);
                            switchingDesignMode = false;
                            break;

                        case "Tutorials":
                            // The boolean arguments select which help page ShowHelp opens; each
                            // help item passes a different combination.
                            ShowHelp(true, false, false);
                            break;

                        case "Hot Keys":
                            ShowHelp(false, false, false, true);
                            break;

                        case "Show Help on Current Operation":
                            ShowHelp(false, true, false);
                            break;

                        case "StreamLine Tools":
                            ShowHelp(false, false, false, false, true);
                            break;

                        case "Contents":
                            ShowHelp(false, false, true);
                            break;

                        case "Object Properties":
                            // The property counts come from modelDesigner, so this item works only
                            // in model design mode with a selection.
                            if (SelectedCharacter != null && designMode == DesignMode.modelDesign)
                            {
                                int vertexNum = 0;
                                int faceNum = 0;
                                int polygonNum = 0;
                                int boneNum = 0;
                                // Vertex, face, polygon and bone counts for the selected frame are
                                // filled in by the designer and passed to the info form.
                                modelDesigner.GetCurrentCharacterProperties(SelectedFrame, out vertexNum, out faceNum, out polygonNum, out boneNum);

                                ObjectPropertiesInfoFormDerived objectPropertiesInfoFormDerived =
                                    new ObjectPropertiesInfoFormDerived(true, this, null, SelectedCharacter, vertexNum, faceNum,
                                        SelectedFrame, polygonNum, boneNum);
                                this.ShowDialog(objectPropertiesInfoFormDerived);
                            }
                            break;

                        case "Open Normal Map Viewer":
                            BumpMapViewer bumpMapViewer = new BumpMapViewer(null, null, null, null, null, this, null);
                            this.ShowDialog(bumpMapViewer);
                            break;

                        case "View Object Attaching Info":
                            ObjectAttachingDiagram objectAttachingDiagram =
                                new ObjectAttachingDiagram(SelectedCharacter, timeScaler.CurrentScaleNum, this, null);
                            this.ShowDialog(objectAttachingDiagram);
                            break;

                        case "Set Undo Level":
                            SetUndoLevels setUndoLevels = new SetUndoLevels(undoLevels, this, null);
                            if (ShowDialog(setUndoLevels) != DialogResult.OK)
                            {
                                break;
                            }
                            // The undo depth changes only when the dialog returns OK.
                            undoLevels = setUndoLevels.Levels;
                            break;

                        case "Set Number Of Processors":
                            // numCores is a static field on AbstractGraphicWindow, so the setting
                            // applies to every graphic window, not just this one.
                            SetNumCoresDialog dlg = new SetNumCoresDialog(AbstractGraphicWindow.numCores, this, null);
                            if (ShowDialog(dlg) != DialogResult.OK)
                            {
                                break;
                            }

                            // Clamped to at least one core, so a dialog value of 0 or -2 stores 1.
                            AbstractGraphicWindow.numCores = Math.Max(1, dlg.Levels);
                            break;
                        case "Open Object Library":
                            this.Open();
                            break;
						case "Register Product":
							HouseSetup();
							break;
						case "Deregister Product":
							HouseRelease();
							break;
                        case "About":
                            About aboutForm = new About(this, null);
                            this.ShowDialog(aboutForm);
                            break;
                    }
                }
            }

            // Every click not ended early is also passed to the active mode's manager, including
            // menu items and check boxes already handled above. Model design mode has no case, so
            // nothing more happens in that mode.
            switch (designMode)
            {
                case DesignMode.animtion:
                    operationManager.CheckBoxClick(sender, e);
                    break;

                case DesignMode.curveCharacterCreation:
                    curveCharacterManager.CheckBoxClick(sender, e);
                    break;

                case DesignMode.meshModify:
                    meshModifier.CheckBoxClick(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Forwards view-control clicks unchanged to the view control manager.
        /// </summary>
        public void OnViewControlButtonClick(object sender, EventArgs e)
        {
            viewControlManager.OnCheckBoxClick(sender, e);
        }

        public void OnObjectViewCbx_MouseUp(object sender, MouseEventArgs e)
        {
            viewControlManager.OnObjectViewCbx_MouseUp(sender, e);
        }

        /// <summary>
        /// Changes the position-key style of the selected character. It needs a selection and an
        /// action step at the current reading, otherwise the radio change is ignored.
        /// </summary>
        public void RadioButton_CheckedChanged(Object sender, EventArgs e)
        {
            if (SelectedCharacter != null)
            {
                BoneActionStep actionStep;
                int actIndex;
                // Finds the position step that is active at the current reading; actIndex is not
                // used here.
                GetCurrentActionStep(timeScaler.currentScaleNum, SelectedCharacter, out actionStep, out actIndex);
                if (actionStep != null)
                {
                    // The sender is cast to RadioButton, so this handler must only be attached to
                    // radio buttons.
                    RadioButton selectedRadioButton = (RadioButton)sender;
                    switch (selectedRadioButton.Name)
                    {
                        case "rdBtnPivotBind":
                            if (actionStep.timeScaleReading == timeScaler.currentScaleNum)
                            {
                                // Whether or not the step's key sits at the current reading,
                                // CreateActionKey is called with a zero offset, the chosen style,
                                // true and an undo description.
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.pivotBind, true, "Change position key style");
                            }
                            else
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.pivotBind, true, "Change position key style");
                            }
                            break;

                        case "rdBtnSurfaceBind":
                            if (actionStep.timeScaleReading == timeScaler.currentScaleNum)
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.surface, true, "Change position key style");
                            }
                            else
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.surface, true, "Change position key style");
                            }
                            break;

                        case "rdBtnInAir":
                            if (actionStep.timeScaleReading == timeScaler.currentScaleNum)
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.inAir, true, "Change position key style");
                            }
                            else
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.inAir, true, "Change position key style");
                            }
                            break;

                        case "rdBtnConstraintFree":
                            if (actionStep.timeScaleReading == timeScaler.currentScaleNum)
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.constraint, true, "Change position key style");
                            }
                            else
                            {
                                CreateActionKey(SelectedCharacter, Vector3.Zero, BoneActionStep.Style.constraint, true, "Change position key style");
                            }
                            break;
                    }
                }
            }
        }

        private void OnMainForm_Paint(object sender, PaintEventArgs e)
        {
            // Every repaint of the main form redraws the 3D environment.
            Refresh3DEvironment();
        }

        /// <summary>
        /// Recomputes the scene for the active mode while showing a wait cursor. In mesh-modify
        /// mode only the cursor changes.
        /// </summary>
        private void RefreshAnimation()
        {
            // The cursor is saved so the user's previous cursor, not a default one, is put back
            // after the refresh.
            Cursor savedCursor = mainForm.Cursor;
            mainForm.Cursor = Cursors.WaitCursor;

            if (designMode == DesignMode.animtion || designMode == DesignMode.curveCharacterCreation)
            {
                // In animation modes, pin frame info is set for each character at the current
                // reading before the shared fine-tune pass re-runs all characters.
                foreach (Character character in containedCharacters)
                {
                    DummyRunToSetPinFrameInfo(character, timeScaler.currentScaleNum);
                }
                DummyRunAllCharactersToSetStepPositionsFineTune();
            }
            else if (designMode == DesignMode.modelDesign)
            {
                // In model design mode every present target is marked as resized before
                // modelDesigner.Refresh, then the Y test info and the text scale are updated.
                foreach (PresentTarget presentTarget in presentTargets)
                {
                    presentTarget.changeFlags.sizeChanged = true;
                }
                modelDesigner.Refresh();
                ((AnimationDesignForm)mainForm).ShowYTestInfo();
                if (modelDesigner != null)
                {
                    modelDesigner.mainForm.RefreshTextScale();
                }
            }
            mainForm.Cursor = savedCursor;
        }
    }
}
