/*
 * Adds characters to the animation design scene and copies characters already in it. Callers set
 * the pending fields newAddedCharacterID, newAddedCharacterName, newAddedMeshID and
 * newAddedActionID before an add runs. AddCharacterToSceneDetail reads those fields and clears the
 * ID, name and action ID. It then builds the character from its stored data set and either gives
 * it a fresh one-key bone action or loads a stored action, which can bring in a whole engaged
 * group with background sound. The copy methods either clone a character's action or re-add it
 * through the pending fields. Group copies repoint attachment references from the originals to the
 * copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectSound;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Returns the character it added, or null. It consumes the pending fields and loads the
        /// character's data set. With no pending action it builds a new bone action keyed at scale
        /// zero; with one it loads that action from the data set. Each branch takes a snapshot of
        /// the scene list first. On failure it disposes whatever was added since the snapshot,
        /// restores the list and returns null.
        /// </summary>
        private Character AddCharacterToSceneDetail()
        {
            // Declared outside the try so the outer catch can check whether the character reached
            // the scene.
            Character additionalCharacter = null;

            try
            {

                if (this.containedCharacters.Count == 0)
                {
                    this.timeScaler.currentScaleNum = 0;
                }

                // The ID, name and action ID are cleared as soon as they are read, so a second
                // call adds nothing unless a caller sets them again. The mesh ID is read but left
                // in place.
                int characterID = this.newAddedCharacterID;
                this.newAddedCharacterID = -1;
                string characterName = this.newAddedCharacterName;
                this.newAddedCharacterName = null;
                int meshID = this.newAddedMeshID;
                int actionID = this.newAddedActionID;
                this.newAddedActionID = -1;

                // An ID of -1 means nothing is pending. The method then skips to the end and
                // returns null.
                if (characterID != -1)
                {
                    // The reading before the add is kept so the scene can be run back to it at the
                    // end in library and curve modes.
                    int currentTimeScaleNum = this.timeScaler.currentScaleNum;

                    DataSet characterIndividualDataSet = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                    // A character with no stored data set is not added and null is returned at
                    // once.
                    if (characterIndividualDataSet == null)
                    {
                        this.newAddedCharacterID = -1;
                        return null;
                    }

                    // A requested action decides the mesh. The first ActionTable row whose ID
                    // matches supplies MeshID: action 7 in a row with MeshID 3 gives meshID 3. If
                    // no row matches, the pending mesh ID is kept.
                    if (actionID != -1)
                    {
                        foreach (DataRow row in characterIndividualDataSet.Tables["ActionTable"].Rows)
                        {
                            if ((int)row["ID"] == actionID)
                            {
                                meshID = (int)row["MeshID"];
                                break;
                            }
                        }
                    }

                    Character oldCharacter = null;
                    try
                    {
                        // Only in these two modes is an existing character with the same ID, mesh
                        // and palette modifier looked up and passed to CreateCharacter. The third
                        // and fourth boolean arguments also differ between the two calls.
                        if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
                        {
                            oldCharacter = FindSameGenericTypeCharacter(characterID, meshID, this.newAddedCharacterMeshPaletteEntriesModifier, null);
                            additionalCharacter =
                                AnimationStorer.CreateCharacter(null, oldCharacter, true,
                                false, characterID, meshID, this, characterIndividualDataSet);
                        }
                        else
                        {
                            additionalCharacter =
                                AnimationStorer.CreateCharacter(null, null, true,
                                true, characterID, meshID, this, characterIndividualDataSet);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A creation failure goes on to the outer catch. additionalCharacter is
                        // still null there, so null is returned.
                        throw ex;
                    }

                    // Because of the short-circuit, a character built from an existing one skips
                    // InitializeCharacter on the device. If initialization returns false, the else
                    // branch sets the result to null.
                    if (oldCharacter != null || additionalCharacter.InitializeCharacter(this.device))
                    {
                        // The last argument is true only when no existing character was used.
                        AnimationStorer.SetCharacterStartupPose(additionalCharacter, characterIndividualDataSet, oldCharacter == null);
                        if (actionID == -1)
                        {
                            if (oldCharacter != null)
                            {
                                // A character made from an existing one has its base matrix reset
                                // to identity.
                                additionalCharacter.BaseMatrix = Matrix.Identity;
                            }

                            // The scene list as it was before this add. The catch compares against
                            // it by reference to find what to dispose, then restores it.
                            ArrayList oldContainedCharacters = new ArrayList();
                            foreach (Character character in this.containedCharacters)
                            {
                                oldContainedCharacters.Add(character);
                            }

                            try
                            {
                                // A caller-supplied name is applied only when non-empty.
                                // SetCharacterName is then given the scene's characters either
                                // way.
                                if (characterName != null && characterName != string.Empty)
                                    additionalCharacter.characterName = characterName;
                                AnimationStorer.SetCharacterName(additionalCharacter, this.containedCharacters);
                                // In mesh modify mode only drawing data is prepared and the mesh
                                // modifier is told about the character. No bone action or keys are
                                // built here.
                                if (this.designMode == DesignMode.meshModify)
                                {
                                    additionalCharacter.SetupAnimationDrawingData();

                                    this.meshModifier.OnCharacterAdded(additionalCharacter);
                                }
                                else
                                {
                                    // From here to the undo record, the steps match
                                    // InitializeCharacterBoneAction with canIniChPosition true, so
                                    // a change to one sequence belongs in the other. The action
                                    // type is Embeded in embedded design mode and Standard
                                    // otherwise, and it is scaled by VScale.X.
                                    additionalCharacter.boneAction = additionalCharacter.CreateNewBoneAction
                                            (this.DesignModeForEmbeded ? BoneAction.Type.Embeded : BoneAction.Type.Standard, additionalCharacter.VScale.X);
                                    additionalCharacter.boneAction.positionFrame = additionalCharacter.defaultPositionFrame;
                                    additionalCharacter.boneAction.positionFrameDirectionMain = additionalCharacter.defaultPositionFrameDirectionMain;
                                    additionalCharacter.boneAction.positionFrameDirectionSecond = additionalCharacter.defaultPositionFrameDirectionSecond;
                                    additionalCharacter.boneAction.eyeFrame = additionalCharacter.eyeFrame;
                                    additionalCharacter.boneAction.eyeDirInEyeFrame = additionalCharacter.eyeDirInEyeFrame;
                                    additionalCharacter.boneAction.eyeUpInEyeFrame = additionalCharacter.eyeUpInEyeFrame;
                                    additionalCharacter.boneAction.eyePosInEyeFrame = additionalCharacter.eyePosInEyeFrame;
                                    // The new action takes the time scaler's current seconds per
                                    // scale.
                                    additionalCharacter.boneAction.secondsPerTimeScale = this.timeScaler.secondsPerScale;

                                    // The shadow pack is looked up only when a shadow character
                                    // GUID is set. Its container is added to textureContainers
                                    // only when the lookup reports loading a new pack and returns
                                    // one.
                                    if (additionalCharacter.shadowTxCharacterGuid != null && additionalCharacter.shadowTxCharacterGuid != string.Empty)
                                    {
                                        bool resetFilePath = true;
                                        bool texturePackFound = false;
                                        bool loadingNewTexturePack = false;
                                        AnimationStorer.FindTexturePack(this, true, resetFilePath, additionalCharacter.shadowTxCharacterGuid, additionalCharacter.shadowTxMeshGuid, -1, -1,
                                            out additionalCharacter.boneAction.shadowTexturePack, out texturePackFound, out loadingNewTexturePack, null);
                                        if (loadingNewTexturePack && additionalCharacter.boneAction.shadowTexturePack != null)
                                        {
                                            this.textureContainers.Add(additionalCharacter.boneAction.shadowTexturePack.container);
                                        }

                                        additionalCharacter.boneAction.shadowScale = additionalCharacter.shadowScale;
                                        additionalCharacter.boneAction.isBrightenShadow = additionalCharacter.isBrightenShadow;
                                        additionalCharacter.boneAction.shadowTransparency = additionalCharacter.shadowTransparency;
                                    }

                                    // The GUIDs are cleared whether or not the lookup ran, so this
                                    // sequence never looks the pack up twice for the same
                                    // character.
                                    additionalCharacter.shadowTxCharacterGuid = null;
                                    additionalCharacter.shadowTxMeshGuid = null;

                                    // The reading is put at zero before the first keys are made.
                                    this.timeScaler.CurrentScaleNum = 0;

                                    // The character is placed on the ground at the origin before
                                    // its first position key.
                                    additionalCharacter.SetOnGroundPosition(Vector3.Zero);

                                    // First position key of the action, with linear moving style.
                                    CreateActionKey(new KeyStruct(additionalCharacter, BoneActionStep.Style.linearMoving, true, false, null));

                                    // In embedded mode each frame's pivot length is the length of
                                    // the translation row of its previous transform: a translation
                                    // of (3, 4, 0) gives 5.
                                    if (this.designModeForEmbeded)
                                    {
                                        foreach (FrameDerived frame in additionalCharacter.allFrames)
                                        {
                                            Vector3 matrixAffect = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42,
                                                            frame.TransformMatrixPrev.M43);
                                            frame.designPurposeProperties.pivotLength = matrixAffect.Length();
                                        }
                                    }
                                    // Every frame that has a frame action gets a key, created in
                                    // one call.
                                    ArrayList framesAssociatedWith = new ArrayList();
                                    foreach (FrameDerived frame in additionalCharacter.boneAction.frameActionsHashtable.Keys)
                                    {
                                        framesAssociatedWith.Add(frame);
                                    }
                                    CreateFramesActionKey(framesAssociatedWith, false);
                                    // The first step is read without a count check, so each frame
                                    // action must already have a step here. Frames not on their
                                    // parent's X axis get a parent boundary angle of 0.
                                    foreach (FrameAction frameAction in additionalCharacter.boneAction.frameActionsHashtable.Values)
                                    {
                                        if (!FrameDerived.IsOnParentXAxis(frameAction.frame))
                                        {
                                            ((FrameActionStep)frameAction.steps[0]).boneActionSettings.parentBoundaryAngle = 0;
                                        }
                                    }

                                    // An else-if chain: only the first matching character type
                                    // gets its own key, always at scale 0.
                                    if (additionalCharacter is BaseTweeningCharacter)
                                    {
                                        CreateTweenKey(additionalCharacter, 0);
                                    }
                                    else if (additionalCharacter is BladeCharacter)
                                    {
                                        CreateBladeKey(additionalCharacter, 0);
                                    }
                                    else if (additionalCharacter is CameraCharacter)
                                    {
                                        CreateCameraKey(additionalCharacter, 0);
                                    }
                                    else if (additionalCharacter is LightCharacter)
                                    {
                                        CreateLightKey(additionalCharacter, 0, false);
                                    }

                                    additionalCharacter.SetupAnimationDrawingData();

                                    // When the new character is the only one in the scene, the
                                    // track bar speed is reset.
                                    this.AddCharacter(additionalCharacter);
                                    if (this.containedCharacters.Count == 1)
                                    {
                                        this.operationManager.ReSetTrackBarSpeedValue();
                                    }

                                    // An undo record is made only when other characters were
                                    // already present. A lone first character instead clears the
                                    // animation name box.
                                    if (this.containedCharacters.Count > 1)
                                    {
                                        ArrayList charactersToRecord = new ArrayList();
                                        charactersToRecord.Add(additionalCharacter);
                                        this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);
                                    }
                                    else
                                    {
                                        ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = string.Empty;
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                // The full exception is shown only in debug mode. The user always
                                // gets the short message.
                                if (this.Debuging)
                                    MessageBox.Show(ex.ToString());

                                this.myMessageBox.Show("Failed to load the object.", "Adding Object To Scene",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);

                                // Every character in the scene that is not in the snapshot is
                                // disposed. The comparison is by reference.
                                foreach (Character unaddedCharacter in this.containedCharacters)
                                {
                                    bool dispose = true;
                                    foreach (Character aCharacter in oldContainedCharacters)
                                    {
                                        if (unaddedCharacter == aCharacter)
                                        {
                                            dispose = false;
                                        }
                                    }

                                    if (dispose && unaddedCharacter != null)
                                    {
                                        unaddedCharacter.Dispose();
                                    }
                                }

                                // A character that never reached the scene list is not covered by
                                // the loop above, so it is disposed here.
                                if (!this.containedCharacters.Contains(additionalCharacter))
                                {
                                    additionalCharacter.Dispose();
                                }

                                // The scene list goes back to the snapshot, and null tells the
                                // caller nothing was added.
                                this.ReplaceCharacters(oldContainedCharacters);

                                return null;
                            }
                        }
                        else
                        {
                            // Snapshot for the stored-action path, used the same way by its catch.
                            ArrayList oldContainedCharacters = new ArrayList();
                            foreach (Character character in this.containedCharacters)
                            {
                                oldContainedCharacters.Add(character);
                            }

                            try
                            {
                                // Only a freshly created character takes per-frame values from
                                // FrameTable. Rows are matched on Name, and every matching row is
                                // applied, so the last one wins. The casts require these columns
                                // to hold floats.
                                if (oldCharacter == null)
                                {
                                    foreach (FrameDerived curFrame in additionalCharacter.allFrames)
                                    {
                                        foreach (DataRow frameTableRow in characterIndividualDataSet.Tables["FrameTable"].Rows)
                                        {
                                            if (((string)frameTableRow["Name"]) == curFrame.Name)
                                            {
                                                curFrame.freshScale = (float)frameTableRow["Scale"];
                                                curFrame.freshScaleLength = (float)frameTableRow["ScaleLength"];
                                                curFrame.designPurposeProperties.followParentRotateRate
                                                            = new Vector3((float)frameTableRow["FPRRX"], (float)frameTableRow["FPRRY"], (float)frameTableRow["FPRRZ"]);
                                                curFrame.designPurposeProperties.followParentMoveRate
                                                            = new Vector3((float)frameTableRow["FPMRX"], (float)frameTableRow["FPMRY"], (float)frameTableRow["FPMRZ"]);
                                            }
                                        }
                                    }
                                }

                                // Loads the action numbered actionID from the data set into the
                                // character, given the scene list and sound manager.
                                AnimationStorer.InitializeCharacterActionFromDataSet(null,
                                    characterIndividualDataSet, additionalCharacter, actionID, this, this.soundManager, this.containedCharacters,
                                    true, false);

                                additionalCharacter.SetupAnimationDrawingData();

                                this.AddCharacter(additionalCharacter);
                                // When other characters exist and the action is Standard, the add
                                // is recorded for undo. The new action then takes the first scene
                                // character's action name and group name, so the scene keeps one
                                // name. Otherwise the name box shows the new action's own name.
                                if (this.containedCharacters.Count > 1 && additionalCharacter.boneAction.type == BoneAction.Type.Standard)
                                {
                                    ArrayList charactersToRecord = new ArrayList();
                                    charactersToRecord.Add(additionalCharacter);
                                    this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);

                                    additionalCharacter.boneAction.name = ((Character)this.containedCharacters[0]).boneAction.name;
                                    additionalCharacter.boneAction.groupName = ((Character)this.containedCharacters[0]).boneAction.groupName;
                                }
                                else
                                {
                                    ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = additionalCharacter.boneAction.name;
                                }

                                // Starts as just the new character. For an engaged action,
                                // InitializeEngagedCharacters is handed this list, and the code
                                // after it treats the list as the whole group.
                                ArrayList afterAddedCharacters = new ArrayList();
                                afterAddedCharacters.Add(additionalCharacter);

                                // The character is taken out of the scene while SetCharacterName
                                // runs, so the name is settled against the other characters only.
                                // If the name changes, the sound manager is given the old name.
                                if (additionalCharacter.boneAction.type != BoneAction.Type.Engaged)
                                {
                                    string oldCharacterName = additionalCharacter.characterName;
                                    this.RemoveCharacter(additionalCharacter);
                                    AnimationStorer.SetCharacterName(additionalCharacter, this.containedCharacters);
                                    this.AddCharacter(additionalCharacter);
                                    if (oldCharacterName != additionalCharacter.characterName)
                                    {
                                        this.soundManager.OnCharacterNameChanged(additionalCharacter, oldCharacterName);
                                    }
                                }
                                else
                                {
                                    // The engage ID comes from the loaded action and selects the
                                    // group's rows in the engage data sets.
                                    int engageID = additionalCharacter.boneAction.engageID;
                                    DataSet engageActionDataSet = AnimationStorer.GetEngageActionDataSet();

                                    AnimationStorer.InitializeEngagedCharacters(null, additionalCharacter, null, null, -1, afterAddedCharacters, this, true);

                                    // The name box shows the Name of the EngageIDTable row with
                                    // this engage ID.
                                    foreach (DataRow row in engageActionDataSet.Tables["EngageIDTable"].Rows)
                                    {
                                        if (engageID == (int)row["ID"])
                                        {
                                            ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = (string)row["Name"];
                                            break;
                                        }
                                    }

                                    // Group members not already in the scene are added. The
                                    // comparison is by reference.
                                    foreach (Character character in afterAddedCharacters)
                                    {
                                        bool alreadyExists = false;
                                        foreach (Character oldC in this.containedCharacters)
                                        {
                                            if (oldC == character)
                                            {
                                                alreadyExists = true;
                                                break;
                                            }
                                        }
                                        if (!alreadyExists)
                                        {
                                            this.AddCharacter(character);
                                        }
                                    }

                                    // More characters in the scene than in the group means others
                                    // were there before. Example: 2 earlier characters plus a
                                    // group of 3 gives 5 > 3. The whole group then becomes one
                                    // undo record and takes the first scene character's action
                                    // names.
                                    if (this.containedCharacters.Count > afterAddedCharacters.Count)
                                    {
                                        ArrayList charactersToRecord = new ArrayList();
                                        foreach (Character character in afterAddedCharacters)
                                        {
                                            charactersToRecord.Add(character);
                                        }

                                        this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);
                                        foreach (Character character in afterAddedCharacters)
                                        {
                                            character.boneAction.name = ((Character)this.containedCharacters[0]).boneAction.name;
                                            character.boneAction.groupName = ((Character)this.containedCharacters[0]).boneAction.groupName;
                                        }
                                    }

                                    // Background sound state is cleared before loading, so a
                                    // missing sound data set leaves no marks or effects. The
                                    // volume defaults to 0.
                                    this.soundManager.timeMarksBackGround.Clear();
                                    this.soundManager.effectInfosBackGround.Clear();
                                    int soundVolume = 0;
                                    DataSet engageActionSoundDataSet = AnimationStorer.GetEngageActionSoundDataSet();
                                    if (engageActionSoundDataSet != null)
                                    {
                                        try
                                        {
                                            // Volume, recording source and seconds per scale come
                                            // from the EngageIDTable row whose ID is the engage
                                            // ID.
                                            foreach (DataRow row in engageActionDataSet.Tables["EngageIDTable"].Rows)
                                            {
                                                if ((int)row["ID"] == engageID)
                                                {
                                                    soundVolume = (int)row["SoundVolume"];
                                                    this.soundManager.recordedFromFile = (bool)row["RecordedFromFile"];
                                                    this.soundManager.secondsPerTimeScaleOnRecordingBackGround = (float)row["SecondsPerTimeScaleOnSoundRecording"];
                                                    break;
                                                }
                                            }
                                            // Sound is loaded only when the seconds per scale is
                                            // positive. Time marks are added only if a buffer was
                                            // created.
                                            if (this.soundManager.secondsPerTimeScaleOnRecordingBackGround > 0)
                                            {
                                                this.soundManager.CopySoundFileToSoundTempFolder(null, null, engageID, true);

                                                this.soundManager.secondaryBufferBackGround = this.soundManager.CreateSoundBuffer(null, null);
                                                if (this.soundManager.secondaryBufferBackGround != null)
                                                {
                                                    // The volume goes on the buffer and is also kept as
                                                    // the normal background volume.
                                                    this.soundManager.secondaryBufferBackGround.Volume = soundVolume;
                                                    this.soundManager.normalVolumeBackGround = soundVolume;

                                                    // Only time marks whose ParentID is this engage ID
                                                    // are added, each with its scale reading and on
                                                    // flag.
                                                    foreach (DataRow row in engageActionSoundDataSet.Tables["SoundTimeMarkTable"].Rows)
                                                    {
                                                        if ((int)row["ParentID"] == engageID)
                                                        {
                                                            this.soundManager.timeMarksBackGround.Add(new TimeMark((float)row["TimeScaleReading"], (bool)row["On"]));
                                                        }
                                                    }

                                                    SetSoundEffectFromDataSet(engageActionSoundDataSet.Tables["SoundEffectTable"], engageID, true, this.soundManager.secondaryBufferBackGround,
                                                    this.soundManager.effectInfosBackGround);

                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // A sound loading error drops only the marks and
                                            // effects. Loading the character carries on.
                                            this.soundManager.timeMarksBackGround.Clear();
                                            this.soundManager.effectInfosBackGround.Clear();
                                        }
                                    }
                                }

                                // Flag characters in the group get their looking direction
                                // generated at 0.
                                foreach (Character character in afterAddedCharacters)
                                {
                                    if (character is FlagCharacter)
                                    {
                                        ((FlagCharacter)character).GenerateDirectionLooking(0f);
                                    }
                                }

                                // Constraint targets are assigned within the added group only.
                                Character.AssignFrameConstraintTargets(afterAddedCharacters);

                                // The scene speed follows the loaded action, and the track bar is
                                // set to match.
                                this.timeScaler.secondsPerScale = additionalCharacter.boneAction.secondsPerTimeScale;
                                this.operationManager.SetTrackBarSpeedValue(this.timeScaler.secondsPerScale);
                            }
                            catch (Exception ex)
                            {
                                if (this.Debuging)
                                    MessageBox.Show(ex.ToString());

                                this.myMessageBox.Show("Failed to load object with animation.", "Adding Object To Scene",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);

                                foreach (Character unaddedCharacter in this.containedCharacters)
                                {
                                    bool dispose = true;
                                    foreach (Character aCharacter in oldContainedCharacters)
                                    {
                                        if (unaddedCharacter == aCharacter)
                                        {
                                            dispose = false;
                                        }
                                    }

                                    if (dispose && unaddedCharacter != null)
                                    {
                                        unaddedCharacter.Dispose();
                                    }
                                }

                                this.ReplaceCharacters(oldContainedCharacters);

                                return null;
                            }
                        }

                        // These two checks test the same modes: the name box is rebuilt, and then
                        // the selection and time range are updated.
                        if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
                        {
                            this.ResetCharacterNameComboBox();
                        }
                        if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
                        {
                            // The library mode always selects the new character. Curve mode
                            // selects it only when nothing is selected, or when it is a curve
                            // character and the current selection is not.
                            if (this.designMode == DesignMode.boneActionLibrary)
                            {
                                this.SelectedCharacter = additionalCharacter;

                            }
                            else
                            {
                                if (this.SelectedCharacter == null || (additionalCharacter is CurveCharacter && !(this.SelectedCharacter is CurveCharacter)))
                                {
                                    this.SelectedCharacter = additionalCharacter;
                                }
                            }



                            // scaleNum becomes the largest last key time among the scene's
                            // actions. Above 100 the total scale box uses index 1, otherwise index
                            // 0: keys ending at 40 and 130 give 130, so index 1.
                            int scaleNum = 0;
                            foreach (Character chara in this.containedCharacters)
                            {
                                if (scaleNum < chara.boneAction.maxActionKeyTime)
                                    scaleNum = chara.boneAction.maxActionKeyTime;
                            }
                            if (scaleNum > 100)
                            {
                                ((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex = 1;
                            }
                            else
                            {
                                ((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex = 0;
                            }

                            // Step positions are rerun for all characters before the scene is
                            // shown at the kept scale reading.
                            this.DummyRunAllCharactersToSetStepPositionsFineTune();

                            // A saved reading beyond 100 does not fit the smaller range, so it
                            // drops to 0. Example: reading 150 with every action ending by 80
                            // gives index 0, so the reading becomes 0.
                            if (currentTimeScaleNum > 100 && ((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex == 0)
                            {
                                currentTimeScaleNum = 0;
                            }

                            // The whole scene is run to the reading kept from before the add.
                            this.timeScaler.CurrentScaleNum = currentTimeScaleNum;
                            RunCharactersToTimeScaleReading(this.containedCharacters, currentTimeScaleNum);
                            // In embedded mode every frame in the new action is flagged as a
                            // support bone.
                            if (this.DesignModeForEmbeded && additionalCharacter.boneAction.framesInAnimation != null)
                            {
                                foreach (FrameDerived frame in additionalCharacter.boneAction.framesInAnimation)
                                {
                                    frame.designPurposeProperties.isSupportBone = true;
                                }
                            }
                        }


                    }
                    else
                    {
                        // The character failed initialization, so null is returned.
                        additionalCharacter = null;
                    }

                }
            }
            catch
            {
                // Any failure not handled above ends here. A character that did not reach the
                // scene is not returned.
                this.myMessageBox.Show("Failed to add object to scene", "Adding object to scene",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Null is returned only if the failure came before the character joined the scene.
                // One already in the scene is still returned.
                if (additionalCharacter != null && !this.containedCharacters.Contains(additionalCharacter))
                {
                    additionalCharacter = null;
                }
            }

            // Cleared on every exit that reaches here, including failures caught above.
            this.newAddedCharacterID = -1;

            return additionalCharacter;
        }


        /// <summary>
        /// Same as the two-argument overload with the character placed on the ground.
        /// </summary>
        public void InitializeCharacterBoneAction(Character character)
        {
            InitializeCharacterBoneAction(character, true);
        }

        /// <summary>
        /// Gives a character a new bone action keyed at scale zero and adds it to the scene,
        /// following the same steps as the no-action path of AddCharacterToSceneDetail. It resets
        /// the time reading to zero, and records an undo entry when other characters are present.
        /// </summary>
        public void InitializeCharacterBoneAction(Character character, bool canIniChPosition)
        {
            // Embeded type in embedded design mode, Standard otherwise, scaled by VScale.X.
            character.boneAction = character.CreateNewBoneAction
                    (this.DesignModeForEmbeded ? BoneAction.Type.Embeded : BoneAction.Type.Standard, character.VScale.X);
            character.boneAction.positionFrame = character.defaultPositionFrame;
            character.boneAction.positionFrameDirectionMain = character.defaultPositionFrameDirectionMain;
            character.boneAction.positionFrameDirectionSecond = character.defaultPositionFrameDirectionSecond;
            character.boneAction.eyeFrame = character.eyeFrame;
            character.boneAction.eyeDirInEyeFrame = character.eyeDirInEyeFrame;
            character.boneAction.eyeUpInEyeFrame = character.eyeUpInEyeFrame;
            character.boneAction.eyePosInEyeFrame = character.eyePosInEyeFrame;
            character.boneAction.secondsPerTimeScale = this.timeScaler.secondsPerScale;

            // Shadow pack lookup only when a shadow GUID is set. A newly loaded pack's container
            // joins textureContainers.
            if (character.shadowTxCharacterGuid != null && character.shadowTxCharacterGuid != string.Empty)
            {
                bool resetFilePath = true;
                bool texturePackFound = false;
                bool loadingNewTexturePack = false;
                AnimationStorer.FindTexturePack(this, true, resetFilePath, character.shadowTxCharacterGuid, character.shadowTxMeshGuid, -1, -1,
                    out character.boneAction.shadowTexturePack, out texturePackFound, out loadingNewTexturePack, null);
                if (loadingNewTexturePack && character.boneAction.shadowTexturePack != null)
                {
                    this.textureContainers.Add(character.boneAction.shadowTexturePack.container);
                }

                character.boneAction.shadowScale = character.shadowScale;
                character.boneAction.isBrightenShadow = character.isBrightenShadow;
                character.boneAction.shadowTransparency = character.shadowTransparency;
            }

            // Cleared either way, so a repeat call skips the lookup.
            character.shadowTxCharacterGuid = null;
            character.shadowTxMeshGuid = null;

            // Keys below are made with the reading at zero.
            this.timeScaler.CurrentScaleNum = 0;

            // With false the character keeps its current position.
            if (canIniChPosition)
            {
                character.SetOnGroundPosition(Vector3.Zero);
            }

            // First position key, linear moving style.
            CreateActionKey(new KeyStruct(character, BoneActionStep.Style.linearMoving, true, false, null));

            // Pivot length is the length of the previous transform's translation row: (3, 4, 0)
            // gives 5.
            if (this.designModeForEmbeded)
            {
                foreach (FrameDerived frame in character.allFrames)
                {
                    Vector3 matrixAffect = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42,
                                    frame.TransformMatrixPrev.M43);
                    frame.designPurposeProperties.pivotLength = matrixAffect.Length();
                }
            }

            // Every frame with a frame action gets a key in one call.
            ArrayList framesAssociatedWith = new ArrayList();
            foreach (FrameDerived frame in character.boneAction.frameActionsHashtable.Keys)
            {
                framesAssociatedWith.Add(frame);
            }
            CreateFramesActionKey(framesAssociatedWith, false);
            // The first step must exist. Frames off their parent's X axis get a boundary angle of
            // 0.
            foreach (FrameAction frameAction in character.boneAction.frameActionsHashtable.Values)
            {
                if (!FrameDerived.IsOnParentXAxis(frameAction.frame))
                {
                    ((FrameActionStep)frameAction.steps[0]).boneActionSettings.parentBoundaryAngle = 0;
                }
            }

            // Only the first matching type in this chain gets its key at scale 0.
            if (character is BaseTweeningCharacter)
            {
                CreateTweenKey(character, 0);
            }
            else if (character is BladeCharacter)
            {
                CreateBladeKey(character, 0);
            }
            else if (character is CameraCharacter)
            {
                CreateCameraKey(character, 0);
            }
            else if (character is LightCharacter)
            {
                CreateLightKey(character, 0, false);
            }

            character.SetupAnimationDrawingData();

            this.AddCharacter(character);
            // A lone character resets the track bar speed.
            if (this.containedCharacters.Count == 1)
            {
                this.operationManager.ReSetTrackBarSpeedValue();
            }

            // Undo is recorded only when others were present. A lone character clears the name
            // box.
            if (this.containedCharacters.Count > 1)
            {
                ArrayList charactersToRecord = new ArrayList();
                charactersToRecord.Add(character);
                this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);
            }
            else
            {
                ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = string.Empty;
            }
        }


        /// <summary>
        /// Rebuilds the character name box from the scene. Names are sorted, then names of
        /// characters with isDesignVisible false get a "* " prefix. Marking happens after sorting,
        /// so a hidden "Bob" shows as "* Bob" in Bob's sorted place.
        /// </summary>
        public void ResetCharacterNameComboBox()
        {
            ArrayList list = new ArrayList();
            foreach (Character character in this.containedCharacters)
            {
                list.Add(character.characterName);
            }
            if (list.Count > 1)
            {
                list.Sort();
            }
            for (int i = 0; i < list.Count; i++)
            {
                string name = (string)list[i];
                foreach (Character character in this.containedCharacters)
                {
                    // Every entry with a hidden character's name is marked. When names repeat, an
                    // entry can be marked because of another character with the same name.
                    if (name == character.characterName && !character.isDesignVisible)
                    {
                        list[i] = "* " + name;
                    }
                }
            }

            // Mesh modify mode fills the object modification bar's box. Other modes fill the main
            // form's box.
            ComboBox comboBox = this.designMode == DesignMode.meshModify ? ((AnimationDesignForm)this.mainForm).objectModificationBar.cmbxCharacterNameMeshModify :
                    ((AnimationDesignForm)this.mainForm).cmbxCharacterName;
            comboBox.Items.Clear();
            foreach (string characterName in list)
            {
                comboBox.Items.Add(characterName);
            }
        }

        private void SetSoundEffectFromDataSet(DataTable table, int parentID, bool backGround, SecondarySoundBuffer secondaryBuffer,
            ArrayList arEffectInfos)
        {
        }

        /// <summary>
        /// Acts only in library or curve mode, with a selection, and only when the order actually
        /// changes. The undo record is taken before the change, and the selected character's
        /// attached characters are then rerun at the current reading.
        /// </summary>
        public void ChangeCharacterConstraintOrder(bool applyNailingConstraintBeforeBindingConstraint)
        {
            if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
            {
                if (this.SelectedCharacter != null && (this.SelectedCharacter.boneAction.nailingConstraintAppliedBeforeBindingConstriant
                        != applyNailingConstraintBeforeBindingConstraint))
                {
                    this.CreateKeyRecordForUndo(this.SelectedCharacter, "Change constraintOrder");

                    this.SelectedCharacter.boneAction.nailingConstraintAppliedBeforeBindingConstriant = applyNailingConstraintBeforeBindingConstraint;

                    DummyRunToSetStepPositionsAllCharacterInAttaching(this.SelectedCharacter, this.timeScaler.currentScaleNum);

                    this.UpdateView();
                }
            }
        }

        /// <summary>
        /// Runs when either a pending skin character ID or mesh ID is set, then clears both.
        /// Terrain characters cause every character to be rerun. Curve characters cause their
        /// attached characters to be rerun from scale 0.
        /// </summary>
        private void ChangeCharacterSkin()
        {
            if (this.newSkinCharacterID != -1 || this.newSkinMeshID != -1)
            {
                AnimationStorer.ChangeCharacterSkin(this.newSkinCharacter, this.newSkinCharacterID, this.newSkinMeshID, this.newSkinMeshPaletteEntriesModifier,
                    this, true);

                if (this.newSkinCharacter is TerrainCharacter)
                {
                    DummyRunAllCharactersToSetStepPositions();
                }
                if (this.newSkinCharacter is CurveCharacter)
                {
                    DummyRunToSetStepPositionsAllCharacterInAttaching(this.newSkinCharacter, 0);
                }

                this.newSkinCharacterID = -1;
                this.newSkinMeshID = -1;
            }
        }

        /// <summary>
        /// Copies the selected character in library or curve mode, outside embedded mode. The copy
        /// is run to the current reading, shown with bones visible, recorded for undo and then
        /// handed to the move operation with no companions.
        /// </summary>
        private void CopySelectedCharacter()
        {
            if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
            {

                if (this.DesignModeForEmbeded == false)
                {
                    Character character = this.SelectedCharacter;
                    if (character != null)
                    {
                        Character newCharacter = CopyCharacter(character);
                        this.RunAnimationToTimeScale(newCharacter, this.timeScaler.currentScaleNum);
                        newCharacter.boneVisible = true;

                        ArrayList charactersToRecord = new ArrayList();
                        charactersToRecord.Add(newCharacter);
                        this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);

                        this.operationManager.ActivateMoveObjectOperation(newCharacter, new ArrayList());
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selected character with every character found attached to it. References
        /// among the originals are moved to the matching copies.
        /// </summary>
        private void CopySelectedCharacterAndAttatchingCharacters()
        {
            if (this.designMode == DesignMode.boneActionLibrary || this.designMode == DesignMode.curveCharacterCreation)
            {
                if (this.DesignModeForEmbeded == false)
                {
                    Character character = this.SelectedCharacter;
                    if (character != null)
                    {
                        // newCharacters is filled in the same order, so newCharacters[j] is the
                        // copy of attachingCharacters[j]. All retargeting below depends on that
                        // index match.
                        ArrayList attachingCharacters = Character.FindAllAttachingCharacters(this.SelectedCharacter, this.containedCharacters, -1);

                        ArrayList newCharacters = new ArrayList();
                        Character newSelectedCharacter = null;

                        foreach (Character attachingCharacter in attachingCharacters)
                        {
                            Character newCharacter = CopyCharacter(attachingCharacter);
                            newCharacter.boneVisible = true;
                            newCharacters.Add(newCharacter);

                            if (attachingCharacter == this.SelectedCharacter)
                            {
                                newSelectedCharacter = newCharacter;
                            }
                        }

                        foreach (Character newCharacter in newCharacters)
                        {
                            // A position step attached to a frame of a copied character is pointed
                            // at the same-named frame of that copy. Its string constraint frames
                            // are replaced by name from the same copy. Attachments to characters
                            // outside the group still point at the originals.
                            foreach (BoneActionStep step in newCharacter.boneAction.positionAction.steps)
                            {
                                if (step.frameAttachTo != null)
                                {
                                    for (int j = 0; j < attachingCharacters.Count; j++)
                                    {
                                        if ((Character)attachingCharacters[j] == step.frameAttachTo.character)
                                        {
                                            step.frameAttachTo = ((Character)newCharacters[j]).GetFrame(step.frameAttachTo.Name);

                                            if (step.stringConstraintFrames != null && step.stringConstraintFrames.Length > 0)
                                            {
                                                FrameDerived[] newFrames = new FrameDerived[step.stringConstraintFrames.Length];
                                                for (int f = 0; f < newFrames.Length; f++)
                                                {
                                                    newFrames[f] = ((Character)newCharacters[j]).GetFrame(step.stringConstraintFrames[f].Name);
                                                }
                                                step.stringConstraintFrames = newFrames;
                                            }
                                        }
                                    }
                                }
                            }

                            // Frame action steps are retargeted the same way: the focusing frame,
                            // then either the attaching frame or, if there is none, the attaching
                            // curve character.
                            foreach (object frameAction in newCharacter.boneAction.frameActionsHashtable.Values)
                            {
                                foreach (FrameActionStep step in ((FrameAction)frameAction).steps)
                                {
                                    if (step.focusingFrame != null)
                                    {
                                        for (int j = 0; j < attachingCharacters.Count; j++)
                                        {
                                            if ((Character)attachingCharacters[j] == step.focusingFrame.character)
                                            {
                                                step.focusingFrame = ((Character)newCharacters[j]).GetFrame(step.focusingFrame.Name);
                                            }
                                        }
                                    }

                                    if (step.attachingInfo != null)
                                    {
                                        if (step.attachingInfo.attachingFrame != null)
                                        {
                                            for (int j = 0; j < attachingCharacters.Count; j++)
                                            {
                                                if ((Character)attachingCharacters[j] == step.attachingInfo.attachingFrame.character)
                                                {
                                                    step.attachingInfo.attachingFrame = ((Character)newCharacters[j]).GetFrame(step.attachingInfo.attachingFrame.Name);
                                                }
                                            }
                                        }
                                        else if (step.attachingInfo.attachingCurveCharacter != null)
                                        {
                                            for (int j = 0; j < attachingCharacters.Count; j++)
                                            {
                                                if ((Character)attachingCharacters[j] == step.attachingInfo.attachingCurveCharacter)
                                                {
                                                    step.attachingInfo.attachingCurveCharacter = (CurveCharacter)newCharacters[j];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        ArrayList charactersToRecord = new ArrayList();
                        foreach (Character newCharacter in newCharacters)
                        {
                            charactersToRecord.Add(newCharacter);
                        }

                        // The whole group is one undo record, made before the copies are run to
                        // the current reading.
                        this.undoRedoManager.CreateAddCharacterRecordForUndo(charactersToRecord, true);

                        this.RunCharactersToTimePosition(newCharacters, this.timeScaler.currentScaleNum);

                        // The selected copy leads the move and the rest follow as companions.
                        newCharacters.Remove(newSelectedCharacter);

                        this.operationManager.ActivateMoveObjectOperation(newSelectedCharacter, newCharacters);


                    }
                }
            }
        }

        /// <summary>
        /// Always copies through CopyCharacterNotUsingDB.
        /// </summary>
        private Character CopyCharacter(Character sourceCharacter)
        {
            return CopyCharacterNotUsingDB(sourceCharacter);
        }

        /// <summary>
        /// Re-adds the source's character and mesh through the pending fields with action ID -1, so
        /// the copy gets a new keyed action before the source's action replaces it. Material
        /// settings, per-frame fresh scales matched by frame name, action level scale, action,
        /// sound buffer and effects are then copied.
        /// </summary>
        private Character CopyCharacterUsingDB(Character sourceCharacter)
        {
            this.newAddedCharacterID = sourceCharacter.characterID;
            this.newAddedMeshID = sourceCharacter.meshID;
            this.newAddedActionID = -1;

            Character newCharacter = this.AddCharacterToScene();

            newCharacter.SpecularColor = sourceCharacter.SpecularColor;
            newCharacter.SpecularPower = sourceCharacter.SpecularPower;
            newCharacter.LightingEnabled = sourceCharacter.LightingEnabled;
            newCharacter.FaceCullMode = sourceCharacter.FaceCullMode;

            foreach (FrameDerived frame in newCharacter.allFrames)
            {
                // Frames with no same-named frame in the source keep their own scale.
                FrameDerived sourceFrame = sourceCharacter.GetFrame(frame.Name);

                if (sourceFrame != null)
                {
                    frame.freshScale = sourceFrame.freshScale;
                }
            }

            // Drawing data is rebuilt after the frame scales change.
            newCharacter.SetupAnimationDrawingData();

            newCharacter.ActionLevelScale = sourceCharacter.ActionLevelScale;

            // The sound file is copied before the action is cloned. The buffer is then created for
            // the cloned action, and the source's effects are moved onto it.
            this.soundManager.CopySoundFileForNewCharacter(sourceCharacter, newCharacter);
            newCharacter.boneAction = sourceCharacter.boneAction.Clone(newCharacter, this.soundManager);
            newCharacter.boneAction.secondaryBuffer = this.soundManager.CreateSoundBuffer(newCharacter, newCharacter.boneAction);
            SoundManager.TransPlantEffect(sourceCharacter.boneAction.effectInfos, newCharacter.boneAction.effectInfos, newCharacter.boneAction.secondaryBuffer);

            newCharacter.SetSpecularSetting(newCharacter.SpecularColor, newCharacter.SpecularPower);

            return newCharacter;
        }
    }

}
