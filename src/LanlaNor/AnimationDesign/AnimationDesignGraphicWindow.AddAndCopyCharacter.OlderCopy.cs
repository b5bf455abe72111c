/*
 * Adds a character to the animation design scene from its stored data set, and also handles skin
 * changes, constraint order, copying the selected character and the character-name combo box.
 * AddCharacterToSceneDetail reads pending request fields (newAddedCharacterID,
 * newAddedCharacterName, newAddedMeshID, newAddedActionID) and clears most of them, so each
 * request is used once. It then builds the character and takes one of two paths. With no action ID
 * it builds a fresh bone action with initial keys at time scale 0. With an action ID it loads the
 * stored action, which for engaged actions can also bring in partner characters and a background
 * soundtrack. Both paths copy the scene's character list before they start; on failure they
 * dispose any character not in that copy and restore the old list.
 */
using System;
using System.Windows;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectInput;
using System.Collections;
using System.Media;

using System.Windows.Forms;

using LanlaNor;
using LanlaNor.AnimationDesign;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        
        #region CharacterAction

        

        /// <summary>
        /// Returns the new character, or null when no character ID is pending, the data set is
        /// missing, initialization fails or either loading path fails. In default and
        /// curve-creation modes it also refreshes the name combo box, the selection and the
        /// time-scale range, and runs every character to scale 0.
        /// </summary>
        private Character AddCharacterToSceneDetail()
        {
            // found and fromFile are shared by the shadow texture lookups, the rollback loops and
            // the engaged-character membership checks, so each use resets them before reading.
            bool bForActionTexturePack, found = false, fromFile = false;
            Character addedCharacter=null;
            
            try
            {
                // An empty scene restarts the timeline at 0, so the scale number captured below
                // starts from 0 for the first character.
                if (containedCharacters.Count == 0)
                {
                    timeScaler.currentScaleNum = 0;
                }
                // The pending ID, name and action ID are read and then cleared at once, so a
                // repeated call does nothing unless a new request is set. The mesh ID is read but
                // left set.
                int characterID = newAddedCharacterID;
                newAddedCharacterID = -1;
                string characterName = newAddedCharacterName;
                newAddedCharacterName = null;

                int meshID = newAddedMeshID;
                int actionID = newAddedActionID;
                newAddedActionID = -1;

                // A pending ID of -1 means no add was requested; the method then falls through and
                // returns null.
                if (characterID != -1)
                {
                    int currentScaleNum = this.timeScaler.currentScaleNum;
                    System.Data.DataSet ds = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                    if (ds == null)
                    {
                        newAddedCharacterID = -1;
                        return null;
                    }

                    // A stored action overrides the requested mesh. For example, if action 7 has
                    // an ActionTable row with ID 7 and MeshID 3, the character is built with mesh
                    // 3. If no row matches, the requested mesh is kept.
                    if (actionID != -1)
                    {
                        foreach (System.Data.DataRow r in ds.Tables["ActionTable"].Rows)
                        {
                            if ((int)r["ID"] == actionID)
                            {
                                meshID = (int)r["MeshID"];
                                break;
                            }
                        }
                    }
                    
                    Character originalCharacter=null;

                    try
                    {
                        // In default and curve-creation modes the method first looks for a scene
                        // character of the same type, mesh and palette modifier and passes it to
                        // CreateCharacter as a source. All other modes pass null and a different
                        // fourth flag.
                        if (designMode == DesignMode.defaultMode || designMode == DesignMode.curveCharacterCreation)
                        {
                            originalCharacter = FindSameGenericTypeCharacter(characterID, 
                                    meshID, 
                                    newAddedCharacterMeshPaletteEntriesModifier,
                                    null);

                            addedCharacter = AnimationStorer.CreateCharacter(null,
                                                    originalCharacter, 
                                                    true, 
                                                    false,
                                characterID,
                                meshID,
                                this, ds
                                                );
                        }
                        else
                        {
                            addedCharacter = AnimationStorer.CreateCharacter(null,
                                                    null, true, true,
                                                    characterID,
                                meshID,
                                this, ds
                                        );
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    // When a source character was found, the || short-circuits and
                    // InitializeCharacter(device) is skipped. Otherwise initialization must
                    // succeed, or the method returns null.
                    if (originalCharacter != null || addedCharacter.InitializeCharacter(device))
                    {
                        // The last argument is true only when no source character exists, so a
                        // character built fresh gets its startup pose set up in full.
                        AnimationStorer.SetCharacterStartupPose(addedCharacter,ds,  originalCharacter == null);
                        
                        // No stored action was requested, so a fresh action with initial keys is
                        // built here. The else branch loads the stored action instead.
                        if (actionID == -1)
                        {
                            if (originalCharacter != null)
                            {
                                // A character built from a source starts at the identity base
                                // matrix rather than keeping the source's placement.
                                addedCharacter.BaseMatrix = Matrix.Identity;
                            }
                            
                            // Copy of the scene's character list made before any change. On
                            // failure, every character not in this copy is disposed and the scene
                            // is restored to it.
                            ArrayList disposeCharacterList = new ArrayList();

                            foreach (Character ch in containedCharacters)
                            {
                                disposeCharacterList.Add(ch);
                            }
                            
                            try
                            {
                                // A non-empty name from the request replaces the stored name
                                // before SetCharacterName checks it against the characters already
                                // in the scene.
                                if (
                                        characterName != null && characterName != string.Empty
                                    )
                                {
                                    addedCharacter.characterName = characterName;
                                }

                                AnimationStorer.SetCharacterName(addedCharacter, this.containedCharacters);
                                // In mesh-modify mode the character gets only drawing data and is
                                // handed to the mesh modifier. No bone action or keys are made,
                                // and AddCharacter is not called here.
                                if (this.designMode == DesignMode.meshModify)
                                {
                                    addedCharacter.SetupAnimationDrawingData();
                                    this.meshModifier.OnCharacterAdded(addedCharacter);
                                }
                                else
                                {

                                    // Embedded design uses a short action and other modes use a
                                    // default action; the action's scale comes from the X
                                    // component of VScale.
                                    addedCharacter.boneAction = addedCharacter.CreateNewBoneAction(
                                              DesignModeForEmbeded ? BoneAction.Type.shortAction : BoneAction.Type.defaultAction,
                                                        addedCharacter.VScale.X
                                                        );
                                    // The action keeps its own copy of the character's position
                                    // frame, its two directions and the eye frame settings.
                                    addedCharacter.boneAction.positionFrame = addedCharacter.defaultPositionFrame;
                                    addedCharacter.boneAction.positionFrameDirectionMain = addedCharacter.defaultPositionFrameDirectionMain;
                                    addedCharacter.boneAction.positionFrameDirectionSecond
                                        = addedCharacter.defaultPositionFrameDirectionSecond;

                                    addedCharacter.boneAction.eyeFrame = addedCharacter.eyeFrame;
                                    addedCharacter.boneAction.eyeDirInEyeFrame = addedCharacter.eyeDirInEyeFrame;
                                    addedCharacter.boneAction.eyeUpInEyeFrame = addedCharacter.eyeUpInEyeFrame;
                                    addedCharacter.boneAction.eyePosInEyeFrame = addedCharacter.eyePosInEyeFrame;


                                    // The new action runs at the timeline's current seconds per
                                    // scale.
                                    addedCharacter.boneAction.secondsPerTimeScale = this.timeScaler.secondsPerScale;

                                    

                                    // The shadow texture is looked up only when the character
                                    // carries a shadow texture GUID. FindTexturePack fills
                                    // shadowTexturePack, found and fromFile through its ref
                                    // arguments.
                                    if (addedCharacter.shadowTxCharacterGuid != null && addedCharacter.shadowTxCharacterGuid != string.Empty)
                                    {
                                        bForActionTexturePack = true;
                                        AnimationStorer.FindTexturePack(
                                                                            this,
                                                                            true,
                                                                            bForActionTexturePack,
                                                                            addedCharacter.shadowTxCharacterGuid,
                                                                            addedCharacter.shadowTxMeshGuid,
                                                                            -1,
                                                                            -1,
                                                                            ref
                                                                            addedCharacter.boneAction.shadowTexturePack,
                                                                            ref found,
                                                                            ref fromFile,
                                                                            null
                                                                        );
                                        // Only a pack loaded from file has its container added to
                                        // textureContainers.
                                        if (fromFile && addedCharacter.boneAction.shadowTexturePack != null)
                                        {
                                            this.textureContainers.Add(addedCharacter.boneAction.shadowTexturePack.container);
                                        }

                                        // The shadow scale, brightening and transparency are
                                        // copied into the action only when a shadow texture GUID
                                        // was present.
                                        addedCharacter.boneAction.shadowScale = addedCharacter.shadowScale;
                                        addedCharacter.boneAction.isBrightenShadow = addedCharacter.isBrightenShadow;
                                        addedCharacter.boneAction.shadowTransparency = addedCharacter.shadowTransparency;
                                    }
                                    // The GUIDs are cleared whether or not a pack was found, so
                                    // the lookup is not repeated for this character.
                                    addedCharacter.shadowTxCharacterGuid = null;
                                    addedCharacter.shadowTxMeshGuid = null;

                                    // The timeline is moved to scale 0 before any key is made, so
                                    // every initial key below lands at time 0.
                                    timeScaler.CurrentScaleNum = 0;

                                    // The character is placed on the ground at the origin.
                                    addedCharacter.SetOnGroundPosition(Vector3.Zero);  //initialized from add

                                    // The first action key uses the reset style.
                                    CreateActionKey(new KeyStruct(addedCharacter, BoneActionStep.Style.reset,
                                            true, false, null));

                                    // In embedded design, each frame stores its pivot length, the
                                    // length of the translation row (M41, M42, M43) of
                                    // TransformMatrixPrev. For example, a translation of (3, 4, 0)
                                    // gives a pivot length of 5.
                                    if (designModeForEmbeded)
                                    {
                                        Vector3 v;
                                        foreach (FrameDerived frame in addedCharacter.allFrames)
                                        {
                                            v = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42, frame.TransformMatrixPrev.M43);
                                            frame.designPurposeProperties.pivotLength = v.Length();
                                        }
                                    }

                                    //----------------------------------------
                                    ArrayList frames = new ArrayList();
                                    // Every frame that has a frame action gets a first key. The
                                    // keys of the hashtable are copied into a list because
                                    // CreateFramesActionKey takes an ArrayList.
                                    foreach (FrameDerived frame in addedCharacter.boneAction.frameActionsHashtable.Keys)
                                    {
                                        frames.Add(frame);
                                    }
                                    CreateFramesActionKey(frames, false);
                                    FrameDerived f;
                                    // For a frame not on its parent's X axis, the first step's
                                    // parent boundary angle is set to 0. This relies on
                                    // CreateFramesActionKey having made at least one step for each
                                    // action.
                                    foreach (FrameAction action in addedCharacter.boneAction.frameActionsHashtable.Values)
                                    {
                                        f = action.frame;
                                        if (!FrameDerived.IsOnParentXAxis(f))
                                        {
                                            ((FrameActionStep)action.steps[0]).boneActionSettings.parentBoundaryAngle = 0;
                                        }

                                    }
                                    //--------------------------------------------

                                    if (addedCharacter is BaseTweeningCharacter)
                                    {
                                        CreateTweenKey(addedCharacter,0);
                                    }
                                    else if (addedCharacter is BladeCharacter)
                                    {
                                        CreateBladeKey(addedCharacter, 0);
                                    }
                                    else if (addedCharacter is CameraCharacter)
                                    {
                                        CreateCameraKey(addedCharacter, 0);
                                    }
                                    else if (addedCharacter is LightCharacter)
                                    {
                                        CreateLightKey(addedCharacter, 0, false);
                                    }

                                    // Drawing data is built before the character joins the scene.
                                    addedCharacter.SetupAnimationDrawingData();

                                    
                                    
                                    AddCharacter(addedCharacter);

                                    // With only this character in the scene, the speed track bar
                                    // is reset. An undo record is made only when other characters
                                    // were already present; otherwise the animation name box is
                                    // cleared instead.
                                    if (containedCharacters.Count == 1)
                                    {
                                        operationManager.ReSetTrackBarSpeedValue();
                                    }

                                    if (containedCharacters.Count > 1)
                                    {
                                        ArrayList chrList = new ArrayList();
                                        chrList.Add(addedCharacter);

                                        undoRedoManager.CreateAddCharacterRecordForUndo(chrList, true);
                                    }
                                    else
                                    {
                                        ((AnimationDesignForm)mainForm).animationMainControl.txtAnimaionName.Text = string.Empty;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The full exception text is shown only in debug mode; the user
                                // always sees the short message.
                                if (this.Debuging)
                                {
                                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                                }

                                myMessageBox.Show(
                                      "" + "Failed to load the object.",
                                      "Adding Object To Scene",
                                       MessageBoxButtons.OK,
                                      MessageBoxIcon.Hand);

                                // Any character in the scene that was not in the copied list was
                                // added during this call and is disposed.
                                foreach (Character ch in containedCharacters)
                                {
                                    found = true;
                                    foreach (Character disposeCh in disposeCharacterList)
                                    {
                                       
                                        if (ch == disposeCh)
                                        {
                                            found = false;
                                        }
                                    }
                                    if (found && ch != null)
                                    {
                                        ch.Dispose();
                                    }
                                }
                                // The new character is disposed here too if it never reached the
                                // scene, before the scene is restored to the copied list.
                                if (!containedCharacters.Contains(addedCharacter))
                                {
                                    addedCharacter.Dispose();
                                }
                                ReplaceCharacters(disposeCharacterList);
                                return null;
                                
                            }

                            
                            
                        }
                        else
                        {
                            // Copy of the scene's character list used for rollback on the
                            // stored-action path.
                            ArrayList disposeCharacterList = new ArrayList();
                            foreach (Character ch in this.containedCharacters)
                            {
                                disposeCharacterList.Add(ch);
                            }

                            try
                            {
                                //add character name
                                if (characterName != null && characterName != string.Empty)
                                {
                                    addedCharacter.characterName = characterName;
                                }

                                //----------------------------------------------------
                                if (originalCharacter == null)
                                {
                                    foreach (FrameDerived frameOri in addedCharacter.allFrames)
                                    {
                                        foreach (System.Data.DataRow r in ds.Tables["FrameTable"].Rows)
                                        {
                                            if ((string)r["Name"] == frameOri.Name)
                                            {
                                                frameOri.freshScale = (float)r["Scale"];
                                                frameOri.freshScaleLength = (float)r["ScaleLength"];

                                                frameOri.designPurposeProperties.followParentRotateRate
                                                    = new Vector3((float)r["FPRRX"], (float)r["FPRRY"], (float)r["FPRRZ"]);

                                                frameOri.designPurposeProperties.followParentMoveRate
                                                    = new Vector3((float)r["FPMRX"], (float)r["FPMRY"], (float)r["FPMRZ"]);

                                            }
                                        }
                                    }
                                }

                                // Loads the stored action with this ID into the character from the
                                // same data set.
                                AnimationStorer.InitializeCharacterActionFromDataSet(null,
                                        ds, 
                                        addedCharacter, 
                                        actionID,
                                        this,
                                        this.soundManager,
                                        this.containedCharacters,
                                        true,
                                        false
                                    );

                                //--------------siginificant!!!!!!------------------
                                addedCharacter.SetupAnimationDrawingData();


                                // The character joins the scene before the name and action
                                // settings below, which read containedCharacters.
                                AddCharacter(addedCharacter);

                                // When other characters exist and the loaded action is a default
                                // action, the add is recorded for undo, and the new action takes
                                // the name and group name of the first scene character so the
                                // scene shares them. Otherwise the name box shows the loaded
                                // action's name.
                                if (this.containedCharacters.Count > 1 && addedCharacter.boneAction.type == BoneAction.Type.defaultAction)
                                {   ArrayList chrList = new ArrayList();
                                    chrList.Add(addedCharacter);

                                    undoRedoManager.CreateAddCharacterRecordForUndo(chrList, true);
                                    
                                    addedCharacter.boneAction.name =
                                            ((Character)containedCharacters[0]).boneAction.name;

                                    addedCharacter.boneAction.groupName =
                                            ((Character)containedCharacters[0]).boneAction.groupName;
                                }
                                else
                                {
                                    ((AnimationDesignForm)mainForm).animationMainControl.txtAnimaionName.Text
                                        = addedCharacter.boneAction.name;
                                }

                                // Characters set up by this call. For an engaged action it can
                                // gain partner characters; the flag and constraint steps at the
                                // end run over the whole list.
                                ArrayList characterListToBeSet = new ArrayList();
                                characterListToBeSet.Add(addedCharacter);

                                // For non-engaged actions the character is removed before
                                // SetCharacterName, so its own entry is not in the list it is
                                // checked against, and then added back. If the name changed, the
                                // sound manager is told the old name.
                                if (addedCharacter.boneAction.type != BoneAction.Type.engagedAction)
                                {
                                    string oldName = addedCharacter.characterName;

                                    this.RemoveCharacter(addedCharacter);
                                    AnimationStorer.SetCharacterName(addedCharacter, this.containedCharacters);
                                    this.AddCharacter(addedCharacter);

                                    if (oldName != addedCharacter.characterName)
                                    {
                                        ((SoundManager)this.soundManager).OnCharacterNameChanged(addedCharacter, oldName);
                                    }
                                    
                                }
                                else
                                {
                                    // An engaged action sets up its partner characters through
                                    // InitializeEngagedCharacters, which receives
                                    // characterListToBeSet.
                                    int engageID = addedCharacter.boneAction.engageID;
                                    System.Data.DataSet engageActionDS = AnimationStorer.GetEngageActionDataSet();

                                    AnimationStorer.InitializeEngagedCharacters(null, 
                                                addedCharacter, null, null, -1,
                                        characterListToBeSet, this, true);


                                    // The name box shows the Name of the EngageIDTable row whose
                                    // ID matches this engage ID. If no row matches, the box is
                                    // left unchanged.
                                    foreach (System.Data.DataRow r in engageActionDS.Tables["EngageIDTable"].Rows)
                                    {
                                        if (engageID == (int)r["ID"])
                                        {
                                            ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = (string)r["Name"];
                                            break;
                                        }
                                    }

                                    // Characters in the list that are not yet in the scene are
                                    // added, so each one is added only once.
                                    foreach (Character ch in characterListToBeSet)
                                    {
                                        found = false;
                                        foreach (Character cinscene in this.containedCharacters)
                                        {
                                            if (cinscene == ch)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (!found)
                                        {
                                            this.AddCharacter(ch);
                                        }
                                    }

                                    // A scene with more characters than the list means other
                                    // characters were there before. In that case the whole engaged
                                    // group is recorded as one undo step and takes the first scene
                                    // character's action name and group name.
                                    if (this.containedCharacters.Count > characterListToBeSet.Count)
                                    {
                                        ArrayList chrList = new ArrayList();
                                        foreach (Character ch in characterListToBeSet)
                                        {
                                            chrList.Add(ch);
                                        }

                                        undoRedoManager.CreateAddCharacterRecordForUndo(chrList, true);

                                        foreach (Character ch in characterListToBeSet)
                                        {
                                            ch.boneAction.name =
                                                ((Character)containedCharacters[0]).boneAction.name;

                                            ch.boneAction.groupName =
                                                    ((Character)containedCharacters[0]).boneAction.groupName;
                                        }

                                    }

                                    //-----------------add soundtrack
                                    ((SoundManager)this.soundManager).timeMarksBackGround.Clear();
                                    ((SoundManager)this.soundManager).effectInfosBackGround.Clear();

                                    // The volume stays 0 if no EngageIDTable row matches the
                                    // engage ID.
                                    int intVolume = 0;
                                    System.Data.DataSet soundDS = AnimationStorer.GetEngageActionSoundDataSet();
                                    if (soundDS != null)
                                    {
                                        try
                                        {
                                            // Volume, recording source and seconds per scale are
                                            // read from the engage action table, not the sound
                                            // data set.
                                            foreach (System.Data.DataRow r in engageActionDS.Tables["EngageIDTable"].Rows)
                                            {
                                                if ((int)r["ID"] == engageID)
                                                {
                                                    intVolume = (int)r["SoundVolume"];
                                                    ((SoundManager)this.soundManager).recordedFromFile =
                                                        (bool)r["RecordedFromFile"];
                                                    ((SoundManager)this.soundManager).secondsPerTimeScaleOnRecordingBackGround =
                                                        (float)r["SecondsPerTimeScaleOnSoundRecording"];
                                                    break;
                                                }
                                            }

                                            // A buffer is made only when the recording has a
                                            // positive seconds-per-scale value. Time marks and
                                            // effects are loaded only if the buffer was created.
                                            if (((SoundManager)this.soundManager).secondsPerTimeScaleOnRecordingBackGround > 0)
                                            {
                                                ((SoundManager)this.soundManager).CopySoundFileToSoundTempFolder(null, null, engageID, true);
                                                ((SoundManager)this.soundManager).secondaryBufferBackGround
                                                    = ((SoundManager)this.soundManager).CreateSoundBuffer(null,null);
                                                
                                                if (((SoundManager)this.soundManager).secondaryBufferBackGround != null)
                                                {
                                                    ((SoundManager)this.soundManager).secondaryBufferBackGround.Volume = intVolume;
                                                    ((SoundManager)this.soundManager).normalVolumeBackGround = intVolume;

                                                    // Only time marks whose ParentID equals the engage
                                                    // ID belong to this soundtrack.
                                                    foreach (System.Data.DataRow r in soundDS.Tables["SoundTimeMarkTable"].Rows)
                                                    {
                                                        if ((int)r["ParentID"] == engageID)
                                                        {
                                                            ((SoundManager)this.soundManager).timeMarksBackGround.Add(
                                                                    new TimeMark((float)r["TimeScaleReading"], (bool)r["On"])
                                                                );
                                                        }
                                                    }

                                                    SetSoundEffectFromDataSet(soundDS.Tables["SoundEffectTable"],
                                                            engageID,
                                                            true,
                                                            ((SoundManager)this.soundManager).secondaryBufferBackGround,
                                                            ((SoundManager)this.soundManager).effectInfosBackGround
                                                        );

                                                }

                                            }
                                        }
                                        catch
                                        {
                                            ((SoundManager)this.soundManager).timeMarksBackGround.Clear();
                                            ((SoundManager)this.soundManager).effectInfosBackGround.Clear();
                                        }
                                    }
                                    //-------------------------------------
                                }

                                // Flag characters get their facing direction built for scale 0.
                                foreach (Character ch in characterListToBeSet)
                                {
                                    if (ch is FlagCharacter)
                                    {
                                        ((FlagCharacter)ch).GenerateDirectionLooking(0);
                                    }
                                }
                                // Constraint targets are assigned over the whole list, which
                                // includes any engaged partners.
                                Character.AssignFrameConstraintTargets(characterListToBeSet);

                                // The timeline takes the loaded action's speed, and the speed
                                // track bar is set to match.
                                this.timeScaler.secondsPerScale = addedCharacter.boneAction.secondsPerTimeScale;
                                this.operationManager.SetTrackBarSpeedValue(this.timeScaler.secondsPerScale);
                            }
                            catch (Exception ex)
                            {
                                if (this.Debuging)
                                {
                                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                                }
                                myMessageBox.Show(
                                      "" + "Failed to load object with animation.",
                                      "Adding Object To Scene",
                                       MessageBoxButtons.OK,
                                      MessageBoxIcon.Hand);

                                // Rollback for the stored-action path: characters added during
                                // this call are disposed and the scene is restored to the copied
                                // list.
                                foreach (Character ch in this.containedCharacters)
                                {
                                    found = true;
                                    foreach(Character disposeCh in disposeCharacterList)
                                    {
                                        if (ch == disposeCh)
                                        {
                                            found = false;
                                        }
                                    }
                                    if (found && ch != null)
                                    {
                                        ch.Dispose();
                                    }
                                }
                                base.ReplaceCharacters(disposeCharacterList);
                                return null;
                            }

                            
                        }
                        // The name combo box, the selection and the time-scale range are refreshed
                        // only in default and curve-creation modes.
                        if (this.designMode == DesignMode.defaultMode
                                    || this.designMode == DesignMode.curveCharacterCreation)
                            {
                                this.ResetCharacterNameComboBox();
                            }

                            if (this.designMode == DesignMode.defaultMode || this.designMode == DesignMode.curveCharacterCreation)
                            {
                                // Default mode always selects the new character. Curve-creation
                                // mode selects it only when nothing is selected, or when it is a
                                // curve and the current selection is not.
                                if ((int)this.designMode == (int)DesignMode.defaultMode)
                                {
                                    this.SelectedCharacter = (Character)(addedCharacter);
                                }
                                else if (this.SelectedCharacter == null || (addedCharacter is CurveCharacter && !(this.SelectedCharacter is CurveCharacter)))
                                {
                                    this.SelectedCharacter = (Character)(addedCharacter);
                                }


                                // The range choice depends on the latest action key time across
                                // all scene characters. For example, if the keys reach 150, index
                                // 1 is chosen; if they reach 100 or less, index 0 is chosen.
                                int maxTime = 0;
                                foreach (Character ch in this.containedCharacters)
                                {
                                    if (maxTime < ch.boneAction.maxActionKeyTime)
                                    {
                                        maxTime = ch.boneAction.maxActionKeyTime;
                                    }
                                }

                                if (maxTime > 100)
                                {
                                    ((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex = 1;
                                }
                                else
                                {
                                    ((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex = 0;
                                }

                                // Step positions are set up for every character before the scene
                                // is run to scale 0.
                                this.DummyRunAllCharactersToSetStepPositionsFineTune();
                                if (currentScaleNum > 100)   //前面已经重设了时标范围cmbxTotalScaleNum，所以play from lasttimemark可能不需要，保留以防万一
                                {
                                    if (((AnimationDesignForm)this.mainForm).cmbxTotalScaleNum.SelectedIndex == 0)
                                    {
                                        currentScaleNum = 0;
                                    }
                                }
                                this.RunCharactersToTimeScaleReading(this.containedCharacters, 0);


                                //--------------------for embeded
                                if (this.DesignModeForEmbeded)
                                {
                                    // In embedded design, every frame in the new action's
                                    // animation is marked as a support bone; an action with no
                                    // frame list is skipped.
                                    if (addedCharacter.boneAction.framesInAnimation != null)
                                    {
                                        foreach (FrameDerived f in addedCharacter.boneAction.framesInAnimation)
                                        {
                                            f.designPurposeProperties.isSupportBone = true;
                                        }
                                    }
                                }
                                //--------------------
                            }
                    }
                    else
                    {
                        addedCharacter = null;
                    }
                    
                }
                        


            }
            catch (Exception e)
            {
                // If the character never reached the scene, null is returned. If it was already
                // added, it is returned even though an error occurred.
                myMessageBox.Show(
                    "Failed to add object to scene", 
                    "Adding object to scene",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
                if (addedCharacter != null && !containedCharacters.Contains(addedCharacter))
                {
                    addedCharacter = null;
                }
            }

            // The pending ID is cleared again here, which also covers an exception thrown before
            // it was first cleared.
            newAddedCharacterID = -1;
            return addedCharacter;
        }

        /// <summary>
        /// Same as the two-argument overload with canIniChPosition true, so the character is placed
        /// on the ground at the origin.
        /// </summary>
        public void InitializeCharacterBoneAction(Character character)
        {
            InitializeCharacterBoneAction(character, true);
        }

        /// <summary>
        /// Gives the character a fresh bone action with its initial keys at scale 0 and adds it to
        /// the scene. With canIniChPosition false, the character keeps its current position.
        /// </summary>
        public void InitializeCharacterBoneAction(Character character,bool canIniChPosition)
        {
            // Embedded design uses a short action and other modes use a default action; the
            // action's scale comes from the X component of VScale.
            character.boneAction = character.CreateNewBoneAction(
                              DesignModeForEmbeded ? BoneAction.Type.shortAction : BoneAction.Type.defaultAction,
                                                                    character.VScale.X
                                                                );
            character.boneAction.positionFrame = character.defaultPositionFrame;
            character.boneAction.positionFrameDirectionMain = character.defaultPositionFrameDirectionMain;
            
            character.boneAction.positionFrameDirectionSecond
                = character.defaultPositionFrameDirectionSecond;

            character.boneAction.eyeFrame = character.eyeFrame;
            character.boneAction.eyeDirInEyeFrame = character.eyeDirInEyeFrame;
            character.boneAction.eyeUpInEyeFrame = character.eyeUpInEyeFrame;
            character.boneAction.eyePosInEyeFrame = character.eyePosInEyeFrame;

            // The new action runs at the timeline's current seconds per scale.
            character.boneAction.secondsPerTimeScale = this.timeScaler.secondsPerScale;
            
            bool bForActionTexturePack, found = false, fromFile = false;
            // The shadow texture is looked up only when a shadow GUID is present. Only a pack
            // loaded from file has its container added to textureContainers.
            if (character.shadowTxCharacterGuid != null && character.shadowTxCharacterGuid != string.Empty)
            {
                bForActionTexturePack = true;
                AnimationStorer.FindTexturePack(
                                                    this,
                                                    true,
                                                    bForActionTexturePack,
                                                    character.shadowTxCharacterGuid,
                                                    character.shadowTxMeshGuid,
                                                    -1,
                                                    -1,
                                                    ref
                                                    character.boneAction.shadowTexturePack,
                                                    ref found,
                                                    ref fromFile,
                                                    null
                                                );
                if (fromFile && character.boneAction.shadowTexturePack != null)
                {
                    this.textureContainers.Add(
                        character.boneAction.shadowTexturePack.container
                        );
                }

                character.boneAction.shadowScale = character.shadowScale;
                character.boneAction.isBrightenShadow = character.isBrightenShadow;
                character.boneAction.shadowTransparency = character.shadowTransparency;
            }
            // The GUIDs are cleared whether or not a pack was found, so the lookup is not
            // repeated.
            character.shadowTxCharacterGuid = null;
            character.shadowTxMeshGuid = null;

            // The timeline is moved to scale 0 before keys are made, so every initial key lands at
            // time 0.
            timeScaler.CurrentScaleNum = 0;

            if (canIniChPosition)
            {
                character.SetOnGroundPosition(Vector3.Zero);  //initialized from add
            }

            CreateActionKey(new KeyStruct(character, BoneActionStep.Style.reset,
                true, false, null));

            // In embedded design, each frame's pivot length is the length of the translation row
            // of TransformMatrixPrev. For example, (3, 4, 0) gives 5.
            if (this.DesignModeForEmbeded)
            {
                Vector3 v;
                foreach (FrameDerived frame in character.allFrames)
                {
                    v = new Vector3(frame.TransformMatrixPrev.M41, frame.TransformMatrixPrev.M42, frame.TransformMatrixPrev.M43);
                    frame.designPurposeProperties.pivotLength = v.Length();
                }
            }

            //----------------------------------------
            ArrayList frames = new ArrayList();
            // Every frame that has a frame action gets a first key. Frames not on their parent's X
            // axis then have the first step's parent boundary angle set to 0.
            foreach (FrameDerived frame in character.boneAction.frameActionsHashtable.Keys)
            {
                frames.Add(frame);
            }
            CreateFramesActionKey(frames, false);
            FrameDerived f;
            foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values)
            {
                f = action.frame;
                if (!FrameDerived.IsOnParentXAxis(f))
                {
                    ((FrameActionStep)action.steps[0]).boneActionSettings.parentBoundaryAngle = 0;
                }

            }
            //--------------------------------------------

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

            
            

            AddCharacter(character);

            // With one character the speed track bar is reset and the name box cleared. With more,
            // the add is recorded for undo.
            if (containedCharacters.Count == 1)
            {
                operationManager.ReSetTrackBarSpeedValue();
            }

            if (containedCharacters.Count > 1)
            {
                ArrayList chrList = new ArrayList();
                chrList.Add(character);

                undoRedoManager.CreateAddCharacterRecordForUndo(chrList, true);
            }
            else
            {
                ((AnimationDesignForm)mainForm).animationMainControl.txtAnimaionName.Text = string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the character-name combo box from the scene's characters. Names are sorted, and
        /// a name is shown with a "* " prefix when a character with that name is hidden in design
        /// view. For example, "b" and a hidden "a" become "* a", "b".
        /// </summary>
        public void ResetCharacterNameComboBox()
        {   ArrayList names=new ArrayList();
                    foreach (Character ch in this.containedCharacters)
                    {
                        names.Add(ch.characterName);
                    }
                    if (names.Count > 1)
                    {
                        names.Sort();
                    }
                    {
                        string s;
                        for (int i = 0; i < names.Count; i++)
                        {
                            s =(string) names[i];
                            foreach (Character ch in this.containedCharacters)
                            {
                                // Every character is checked against each name, so if two
                                // characters share a name and either is hidden, every entry with
                                // that name gets the prefix.
                                if (s == ch.characterName && !ch.isDesignVisible)
                                {
                                    names[i] = "* " + s;
                                }
                            }
                        }

                        ComboBox cmbxCharacterName;
                        // Mesh-modify mode uses the combo box on the object modification bar;
                        // other modes use the main form's combo box.
                        if (this.designMode == DesignMode.meshModify)
                        {
                            cmbxCharacterName = ((AnimationDesignForm)this.mainForm).objectModificationBar.cmbxCharacterNameMeshModify;
                        }
                        else
                        {
                            cmbxCharacterName = ((AnimationDesignForm)this.mainForm).cmbxCharacterName;
                        }
                        cmbxCharacterName.Items.Clear();
                        foreach (string s2 in names)
                        {
                            cmbxCharacterName.Items.Add(s2);
                        }
                    }
        }

        private void SetSoundEffectFromDataSet(System.Data.DataTable table,
                                        int parentID,
                                        bool backGround,
                                        SlimDX.DirectSound.SecondarySoundBuffer secondaryBuffer,
                                        ArrayList arEffectInfos)
        {
        }

        #endregion


        /// <summary>
        /// Changes the selected character's constraint order only in default and curve-creation
        /// modes, and only when the value actually differs. The undo record is made before the
        /// change so undo restores the old order.
        /// </summary>
        public void ChangeCharacterConstraintOrder(bool applyNailingConstraintBeforeBindingConstraint)
        {
            if (designMode == DesignMode.defaultMode || designMode == DesignMode.curveCharacterCreation)
            {
                if (this.SelectedCharacter != null)
                {
                    if (this.SelectedCharacter.boneAction.nailingConstraintAppliedBeforeBindingConstriant
                            != applyNailingConstraintBeforeBindingConstraint
                        )
                    {
                        this.CreateKeyRecordForUndo(this.SelectedCharacter, "Change constraintOrder");

                        this.SelectedCharacter.boneAction.nailingConstraintAppliedBeforeBindingConstriant
                            = applyNailingConstraintBeforeBindingConstraint;

                        // Step positions of the characters attached to the selected one are
                        // recomputed at the current scale so the view shows the new order.
                        DummyRunToSetStepPositionsAllCharacterInAttaching(
                                this.SelectedCharacter,
                                this.timeScaler.currentScaleNum
                            );

                        this.UpdateView();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a pending skin change when either the pending character ID or mesh ID is set,
        /// then clears both IDs so it is applied once.
        /// </summary>
        private void ChangeCharacterSkin()
        {
            if (this.newSkinCharacterID != -1 || this.newSkinMeshID!=-1)
            {
                AnimationStorer.ChangeCharacterSkin(
                        this.newSkinCharacter,
                        this.newSkinCharacterID,
                        this.newSkinMeshID,
                        this.newSkinMeshPaletteEntriesModifier,
                        this,
                        true
                    );

                // A terrain change can affect every character, so all step positions are
                // recomputed. A curve change recomputes only the characters attached to it, from
                // scale 0.
                if ((object)this.newSkinCharacter is TerrainCharacter)
                {
                    this.DummyRunAllCharactersToSetStepPositions();
                }

                if ((object)this.newSkinCharacter is CurveCharacter)
                {
                    this.DummyRunToSetStepPositionsAllCharacterInAttaching(this.newSkinCharacter, 0);
                }

                newSkinCharacterID = -1;
                this.newSkinMeshID = -1;


            }
        }

        /// <summary>
        /// Copies the selected character only in default and curve-creation modes outside embedded
        /// design, and does nothing when no character is selected.
        /// </summary>
        private void CopySelectedCharacter()
        {
            if (designMode == DesignMode.defaultMode || designMode == DesignMode.curveCharacterCreation)
            {
                if (!this.DesignModeForEmbeded)
                {
                    Character characterToBeCopied = this.SelectedCharacter;
                    if (characterToBeCopied != null)
                    {
                        Character copied = CopyCharacter(characterToBeCopied);

                        // The copy is run to the current scale so its pose matches the timeline,
                        // then its bones are shown and the add is recorded for undo.
                        RunAnimationToTimeScale(copied, this.timeScaler.currentScaleNum);
                        copied.boneVisible = true;

                        ArrayList chrList = new ArrayList();
                        chrList.Add(copied);

                        undoRedoManager.CreateAddCharacterRecordForUndo(chrList, true);

                        ArrayList ar = new ArrayList();
                        // A move operation is started on the copy with an empty list, so the user
                        // can place it straight away.
                        operationManager.ActivateMoveObjectOperation(copied, ar);
                    }
                }
                
            }


        }

    }
}
