/*
 * Drives the characters of the animation design window through time. It switches the host form's
 * menus and control panels to match the design mode, and updates one character or many at a given
 * time scale reading. Its "dummy runs" step characters through every reading from 0 to the largest
 * bone action key time. At each reading they record the character's base matrix and root frame
 * matrix into a per-reading step position table. Runs of FreeFall position steps are then turned
 * into groups, given horizontal speed and gravity, and replayed. The window state these methods
 * share is containedCharacters, timeScaler, timeScaleReadingSaved and isUpdatingCharacters, which
 * every dummy run sets to true and UpdateCharacters resets to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using DevExpress.XtraBars;
using System.Drawing.Imaging;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
		{
            /// <summary>
            /// The cast of mainForm requires the window to be hosted by an AnimationDesignForm; any
            /// other host throws InvalidCastException here. Ghosting is cleared when entering
            /// meshModify or modelDesign and left alone in animation mode.
            /// </summary>
            private void SetMainFormInterFaceMode()
            {
                AnimationDesignForm animationDesignForm = (AnimationDesignForm)this.mainForm;
                switch(designMode)
                {
                    case DesignMode.meshModify:
                        ClearGhosting();
                        break;
                    case DesignMode.modelDesign:
                        ClearGhosting();
                        break;
                    case DesignMode.animtion:
                        break;
                }

                // These menu items are disabled in every design mode; nothing later in this method
                // re-enables them, except mnuSaveScene and mnuLoadScene, which also sit in the
                // modelling list below.
                ArrayList ctrlsCanNotBeUsed = new ArrayList();
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuGhostSetting);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuSound);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuCopyScenObjects);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuRefreshAnimation);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuRefreshAnimationWithRootBoneAdjustment);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuExtractAnimationFromMeshFile);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuObjectStartUpPose);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuObjAttachingDiagram);
                ctrlsCanNotBeUsed.Add(animationDesignForm.menuItemNonEmbededMode);
                ctrlsCanNotBeUsed.Add(animationDesignForm.menuItemEmbededMode);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuSaveScene);
                ctrlsCanNotBeUsed.Add(animationDesignForm.mnuLoadScene);

                // The foreach casts each ArrayList element to MenuItem, so every entry added above
                // must be a MenuItem or the loop throws InvalidCastException.
                foreach (MenuItem m in ctrlsCanNotBeUsed)
                {
                    m.Enabled = false;
                }

                // These three items are disabled here as well, whatever the mode.
                ArrayList ctrlsCanBeUsed = new ArrayList();

                ctrlsCanBeUsed.Add(animationDesignForm.mnuConvertRightHandedToLeftHanded);
                ctrlsCanBeUsed.Add(animationDesignForm.menuPersistObjectScale);
                ctrlsCanBeUsed.Add(animationDesignForm.mnuCopyObjectBoneNames);

                foreach (MenuItem m in ctrlsCanBeUsed)
                {
                    m.Enabled = false;
                }

                // All of these are disabled first and re-enabled further down only in modelDesign;
                // because this list is processed after the first one, mnuSaveScene and
                // mnuLoadScene end up enabled in modelDesign and disabled elsewhere.
                ArrayList ctrlsZeroOutInModellingMode = new ArrayList();
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuStreamEngineEnabled);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuStreamLineEngineOption);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuSymmetryAixs);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuSaveScene);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuLoadScene);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuShowEdgesOnUnselected);
                ctrlsZeroOutInModellingMode.Add(animationDesignForm.mnuShowEdgesOnFrozen);

                foreach (MenuItem m in ctrlsZeroOutInModellingMode)
                {
                    m.Enabled = false;
                }

                // Taken together the four tests are true exactly when designMode is modelDesign.
                if (designMode != DesignMode.meshModify && designMode != DesignMode.animtion
                    && designMode != DesignMode.curveCharacterCreation && designMode == DesignMode.modelDesign)
                {
                    animationDesignForm.SetRenderArea(1);
                    foreach (MenuItem m in ctrlsZeroOutInModellingMode)
                    {
                        m.Enabled = true;
                    }

                    animationDesignForm.menuItemModelDesign.Checked = true;
                    animationDesignForm.modellingControlTopBar.Visible = true;

                    // Every control in the bottom group box is disabled except the axis input, the
                    // single input, the angle snap combo box and its label, which are left in
                    // whatever state they already had.
                    foreach (Control c in animationDesignForm.gbxBottomControls.Controls)
                    {
                        if (c != animationDesignForm.axisInputControl
                            && c != animationDesignForm.singleInputControl
                            && c != animationDesignForm.cmbxAngleSnap
                            && c != animationDesignForm.lblAngleSnap)
                        {
                            c.Enabled = false;
                        }
                    }
                }


                // In full screen mode all UI is hidden, and the per-mode show/hide lists below are
                // not applied at all.
                if (isInFullScreenMode)
                {
                    HideAllUI();
                }
                else
                {
                    // ctrlsArrayList collects controls to show and ctrlsCanNotBeUsed1 controls to
                    // hide. Only modelDesign fills them; in animation and curveCharacterCreation
                    // both stay empty, so no control's visibility changes.
                    ArrayList ctrlsArrayList = new ArrayList();
                    ArrayList ctrlsCanNotBeUsed1 = new ArrayList();

                    switch(designMode)
                    {
                        case DesignMode.animtion:
                            break;
                        case DesignMode.modelDesign:
                            foreach (Control c in UIControlsAnimation)
                            {
                                ctrlsCanNotBeUsed1.Add(c);
                            }

                            foreach (Control c in UIControlsModification)
                            {
                                ctrlsCanNotBeUsed1.Add(c);
                            }

                            foreach (Control c in UIControlsModeling)
                            {
                                ctrlsArrayList.Add(c);
                            }
                            break;
                        case DesignMode.curveCharacterCreation:
                            break;
                    }

                    // ArrayList.Remove drops only the first matching occurrence, so calling it
                    // twice removes up to two copies of a modelling control that also appears in
                    // the animation and modification lists; such a control is shown rather than
                    // hidden.
                    foreach (Control c in ctrlsArrayList)
                    {
                        ctrlsCanNotBeUsed1.Remove(c);
                        ctrlsCanNotBeUsed1.Remove(c);
                    }

                    // Null entries in the UI control lists are skipped both when hiding and when
                    // showing.
                    foreach (Control c in ctrlsCanNotBeUsed1)
                    {
                        if (c != null)
                        {
                            c.Visible = false;
                        }
                    }

                    foreach (Control c in ctrlsArrayList)
                    {
                        if (c != null)
                        {
                            c.Visible = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Re-updates a character at the current time only when it is tied to the given curve
            /// character. That is the case if its current position step attaches to a curve, with
            /// curveCharacter null or equal to the step's attached frame's character, or if
            /// curveCharacter is among its string constraint partners at that time. A null
            /// character does nothing.
            /// </summary>
            private void UpdateCharacterIfAttachingToCurve(Character character, CurveCharacter curveCharacter)
            {
                if (character != null)
                {
                    BoneActionStep prevPositioinStep = null;
                    int endPositioinStepPrevNum;
                    BoneActionStep endPositioinStepCurrent = null;
                    int endPositioinStepCurrentNum;
                    BoneActionStep endPositioinStepNext = null;
                    int endPositioinStepNextNum;

                    // The previous and next steps are fetched with the current one, but only the
                    // current step decides the attachment test below.
                    character.boneAction.positionAction.GetPrevAndCurrentAndNextSteps(
                        timeScaler.currentScaleNum,
                        out prevPositioinStep, out endPositioinStepPrevNum,
                        out endPositioinStepCurrent, out endPositioinStepCurrentNum,
                        out endPositioinStepNext, out endPositioinStepNextNum);


                    bool isAttachingOrStringConstraint = false;
                    if (endPositioinStepCurrent != null)
                    {
                        // A step counts as attaching only when attachingToCurveFrames is non-null
                        // and has at least one element; an empty array is treated like null.
                        if (endPositioinStepCurrent.attachingToCurveFrames != null && endPositioinStepCurrent.attachingToCurveFrames.Length > 0)
                        {
                            if (curveCharacter == null || endPositioinStepCurrent.frameAttachTo.character == curveCharacter)
                            {
                                isAttachingOrStringConstraint = true;
                            }
                        }
                    }

                    if (!isAttachingOrStringConstraint)
                    {
                        // The string constraint check runs only when the curve attachment test
                        // failed; the partners found at the current reading are then read through
                        // character.stringConstraintCharacters.
                        Character.FindStringConstraintCharacters(character, timeScaler.currentScaleNum, this.containedCharacters);
                        if (character.stringConstraintCharacters != null)
                        {
                            foreach (Character partnerCharacter in character.stringConstraintCharacters)
                            {
                                if (partnerCharacter == curveCharacter)
                                {
                                    isAttachingOrStringConstraint = true;
                                }
                            }
                        }
                    }

                    if (isAttachingOrStringConstraint)
                    {
                        // The update neither stores step positions, refreshes the UI nor applies
                        // free fall, and passes updateItemsSorted false so the whole scene's
                        // update order is re-sorted first.
                        UpdateCharacter(character, timeScaler.currentScaleNum, false, false, false, false);
                    }
                }
            }


            /// <summary>
            /// Sorts the list in place with Character.SortUpdateItems for the given time, then
            /// splits it into terrain and non-terrain lists that both keep the sorted order; for
            /// example sorted [T1, A, T2, B] gives terrain [T1, T2] and in play [A, B]. The dummy
            /// runs update the terrain list before the other one at each reading.
            /// </summary>
            private void ReorderCharactersBeforeUpdate(ArrayList characters, float timePosition, 
                    out ArrayList terrainCharacters, out ArrayList charactersInPlay)
            {
                Character.SortUpdateItems(characters, timePosition);

                terrainCharacters = new ArrayList();
                foreach (Character character in characters)
                {
                    if (character is TerrainCharacter)
                    {
                        terrainCharacters.Add(character);
                    }
                }

                charactersInPlay = new ArrayList();
                foreach (Character character in characters)
                {
                    if (!(character is TerrainCharacter))
                    {
                        charactersInPlay.Add(character);
                    }
                }
            }


            /// <summary>
            /// Convenience overload that always passes isSettingFreeFall as false.
            /// </summary>
            private void UpdateCharacter(Character character, float timeScaleReading, 
                bool isUpdateStepPositionToo, 
                bool isUpdateUI, 
                bool withFreeFallEffect,
                bool updateItemsSorted)
            {
                UpdateCharacter(
                    character, timeScaleReading,
                    isUpdateStepPositionToo, isUpdateUI, withFreeFallEffect,
                    false,
                    updateItemsSorted);
            }

            /// <summary>
            /// Does nothing when the character has no bone action. Otherwise it sorts the scene's
            /// update order unless the caller says it is already sorted, and refreshes the string
            /// constraint partners for this time. It then delegates to Character.UpdateCharacter
            /// with the window's playing state, the time scaler position and isGoFreeAnimation.
            /// timeScaleReadingSaved is passed by reference, so the character's update may change
            /// it.
            /// </summary>
            private void UpdateCharacter(Character character, float timeScaleReading,
                bool isUpdateStepPositionToo,
                bool isUpdateUI,
                bool withFreeFallEffect,
                bool isSettingFreeFall,
                bool updateItemsSorted)
            {
                if (character.boneAction != null)
                {
                    if (!updateItemsSorted)
                    {
                        Character.SortUpdateItems(this.containedCharacters, timeScaleReading);
                    }

                    Character.FindStringConstraintCharacters(character, timeScaleReading, this.containedCharacters);

                    character.UpdateCharacter(
                            timeScaleReading, isUpdateStepPositionToo,
                            withFreeFallEffect,
                            IsPlayingAnimation, timeScaler.currentScaleNum,
                            ref timeScaleReadingSaved, isGoFreeAnimation,
                            isSettingFreeFall);

                    // In non-embedded animation mode the support frame selection is first called
                    // with null, then made again from the current step's first, second and third
                    // binding start frames. Each later frame is passed the earlier ones as its
                    // second argument.
                    if (designMode == DesignMode.animtion && !DesignModeForEmbeded && character.currentActionStep != null)
                    {
                        character.SelectSupportFrame(null, null);
                        character.SelectSupportFrame(character.currentActionStep.firstBindingStartFrame, null);
                        character.SelectSupportFrame(character.currentActionStep.secondBindingStartFrame, new FrameDerived[] { character.currentActionStep.firstBindingStartFrame });
                        character.SelectSupportFrame(character.currentActionStep.thirdBindingStartFrame, new FrameDerived[] { character.currentActionStep.firstBindingStartFrame, character.currentActionStep.secondBindingStartFrame });
                    }

    
                    // The bone action step style panel is refreshed only when requested, when a
                    // step is currently acting, and only for the selected character.
                    if (isUpdateUI && character.boneAction.currentActingStep != null && character == this.SelectedCharacter)
                    {
                        UpdateBoneActionStepStyleUI();
                    }
                } 
            }

            /// <summary>
            /// Moves the time scaler to the reading, clamped at 0, and runs every contained
            /// character there; clearing isUpdatingCharacters afterwards undoes the true that a
            /// preceding dummy run left set.
            /// </summary>
            public void UpdateCharacters(int timeScaleReading)
            {
                RunCharactersToTimeScaleReading(this.containedCharacters, timeScaleReading);
                this.isUpdatingCharacters = false;
            }

            /// <summary>
            /// DummyRunToSetStepPositions uses this test to choose the single-character path: a
            /// character counts as independent only when its attaching set has exactly one entry.
            /// </summary>
            private Boolean IsPureIndependent(Character character)
            {
                ArrayList allAttachingCharacters = Character.FindAllAttachingCharacters(character, this.containedCharacters);
                return allAttachingCharacters.Count == 1;
            }

            /// <summary>
            /// Defaults to running the whole attaching set from reading 0.
            /// </summary>
            public void DummyRunToSetStepPositions(Character character)
            {
                DummyRunToSetStepPositions(character, true);
            }

            /// <summary>
            /// Always runs the attaching set, passing the given start reading along.
            /// </summary>
            public void DummyRunToSetStepPositions(Character character, int startTimeScaleReading)
            {
                DummyRunToSetStepPositions(character, true, startTimeScaleReading);
            }

            /// <summary>
            /// Passes a start reading of 0.
            /// </summary>
            public void DummyRunToSetStepPositions(Character character, bool runAllAttachingCharacters)
            {
                DummyRunToSetStepPositions(character, runAllAttachingCharacters, 0);
            }

            /// <summary>
            /// A terrain character triggers a dummy run of every character in the scene instead of
            /// one limited to its attaching set. For other characters the free-fall groups are
            /// rebuilt from the current steps before running. The single-character path is taken
            /// only when the character is independent and the caller did not ask for the whole
            /// attaching set.
            /// </summary>
            public void DummyRunToSetStepPositions(Character character, bool runAllAttachingCharacters, int startTimeScaleReading)
            {
                if (character is TerrainCharacter)
                {
                    DummyRunAllCharactersToSetStepPositions();
                }
                else
                {

                    character.boneAction.positionAction.freeFallGroups = this.ContructFreeFallGroups(character);

                    if (IsPureIndependent(character) && !runAllAttachingCharacters)
                    {
                        DummyRunToSetStepPositionsOneCharacter(character);
                    }
                    else
                    {
                        DummyRunToSetStepPositionsAllCharacterInAttaching(character, startTimeScaleReading);
                    }
                }
            }

            /// <summary>
            /// Updates a character for a dummy run: step positions are always updated, the
            /// animation counts as not playing and not free, and withFreeFallEffect also serves as
            /// isSettingFreeFall. The time scaler's own position is passed alongside the reading
            /// being simulated, so the two can differ during a run.
            /// </summary>
            public void UpdateCharacterForDummyRun(
                Character character,
                float timeScaleReading,
                bool withFreeFallEffect)
            {
                character.UpdateCharacter(
                                        timeScaleReading, true,
                                        withFreeFallEffect,
                                        false, timeScaler.currentScaleNum,
                                        ref timeScaleReadingSaved, false,
                                        withFreeFallEffect); //the last one is for isSettingFreeFall
            }

            /// <summary>
            /// Re-records step positions for the character and everything attached to it. The run
            /// covers readings 0 through the largest maxBoneActionKeyTime in the set; with key
            /// times 40 and 65 it steps 0..65, 66 readings. Binding info is cleared before the
            /// initial run to 0 and again after it, so the stepped run starts without bindings left
            /// by that initial run. Step position tables are emptied in between.
            /// </summary>
            private void DummyRunToSetStepPositionsAllCharacterInAttaching(Character character, int startTimeScaleReading)
            {
                int endTimeScale = 0;

                ArrayList charactersToRun = Character.FindAllAttachingCharacters(character, this.containedCharacters);

                foreach (Character runCharacter in charactersToRun)
                {
                    runCharacter.ClearBindingInfo();
                    if (endTimeScale < runCharacter.boneAction.maxBoneActionKeyTime)
                    {
                        endTimeScale = runCharacter.boneAction.maxBoneActionKeyTime;
                    }
                }


                //for initialize
                RunCharactersToTimePosition(charactersToRun, 0);

                foreach (Character runCharacter in charactersToRun)
                {
                    runCharacter.boneAction.positionAction.stepPositionHashtable.Clear();
                }

                foreach (Character runCharacter in charactersToRun)
                {
                    runCharacter.ClearBindingInfo();
                }

                // Readings that CanSkipTime allows to skip get no entry in the step position
                // tables, so the tables hold only readings where some character is at a step or
                // moving between two Transition steps.
                for (int i = 0; i <= endTimeScale; i++)
                {
                    if (!CanSkipTime(charactersToRun, i))
                    {
                        // The update order is re-sorted at every reading because
                        // Character.SortUpdateItems takes the time as input.
                        Character.SortUpdateItems(charactersToRun, i);
                        foreach (Character runCharacter in charactersToRun)
                        {
                            UpdateCharacterForDummyRun(runCharacter, i, false);

                            // The stored matrices are taken right after the character's update at
                            // reading i; the Hashtable indexer adds the key or overwrites an
                            // existing one.
                            PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(
                                                                                runCharacter.BaseMatrix,
                                                                                runCharacter.frameRoot.TransformMatrixPrev);

                            runCharacter.boneAction.positionAction.stepPositionHashtable[i] = stepPosition;
                        }
                    }
                }

                foreach (Character runCharacter in charactersToRun)
                {
                    // SortFreeFallSteps returns true when the character has at least one free-fall
                    // group, and only then is it run a second time, so each character gets at most
                    // two passes.
                    if(SortFreeFallSteps(runCharacter, null))
                        SortFreeFallSteps(runCharacter, null);
                }

                // isUpdatingCharacters is set before UpdateView so the redraw sees it;
                // UpdateCharacters clears it again.
                this.isUpdatingCharacters = true;
                this.UpdateView();

            }

            /// <summary>
            /// Single-character dummy run: unlike the other runs it does not consult CanSkipTime,
            /// so every reading from 0 to the character's own maxBoneActionKeyTime gets an entry.
            /// The current position step at the time scaler's reading is looked up first so that
            /// only the free-fall group containing it is replayed at the end.
            /// </summary>
            private void DummyRunToSetStepPositionsOneCharacter(Character character)
            {
                int endTimeScale = character.boneAction.maxBoneActionKeyTime;

                BoneActionStep prevPositioinStep = null;
                BoneActionStep currentPositioinStep = null;
                BoneActionStep nextPositioinStep = null;

                int prevPositioinStepNum;
                int currentPositioinStepNum;
                int nextPositioinStepNum;

                character.boneAction.positionAction.GetPrevAndCurrentAndNextSteps(
                    this.timeScaler.currentScaleNum,
                    out prevPositioinStep, out prevPositioinStepNum,
                    out currentPositioinStep, out currentPositioinStepNum,
                    out nextPositioinStep, out nextPositioinStepNum);

                character.ClearBindingInfo();

                    ArrayList charactersToRun = new ArrayList();
                    charactersToRun.Add(character);
                    RunCharactersToTimePosition(charactersToRun, 0);

                character.ClearBindingInfo();

                // The whole scene is re-sorted at each reading, though only this character is
                // updated.
                for (int i = 0; i <= endTimeScale; i++)
                {
                    Character.SortUpdateItems(this.containedCharacters, i);
                    UpdateCharacterForDummyRun(character, i, false);
                    // The table is not emptied beforehand; each key in the range is replaced
                    // individually, and entries beyond endTimeScale stay as they were. The
                    // Hashtable indexer returns null for a missing key, so the Remove runs only
                    // for an existing entry before Add, which would throw on a duplicate key.
                    if (character.boneAction.positionAction.stepPositionHashtable[i] != null)
                    {
                        character.boneAction.positionAction.stepPositionHashtable.Remove(i);
                    }
                    character.boneAction.positionAction.stepPositionHashtable.Add(
                                                    i,
                                                    new PositionAction.StepPosition(character.BaseMatrix,
                                                                                    character.frameRoot.TransformMatrixPrev));
                }

                ArrayList freeFallGroups = new ArrayList();

                // freeFallGroups was rebuilt by DummyRunToSetStepPositions just before this call.
                // Only the first group whose start and end step numbers enclose the current step
                // is kept; when none does, the list stays empty.
                foreach (FreeFallGroup o in character.boneAction.positionAction.freeFallGroups)
                {
                    if (currentPositioinStepNum >= o.startStepNo && currentPositioinStepNum <= o.endStepNo)
                    {
                        freeFallGroups.Add(o);
                        break;
                    }
                }

                // With an empty list SortFreeFallSteps still recomputes speeds and gravity for all
                // of the character's groups but replays none of them.
                if (SortFreeFallSteps(character, freeFallGroups))
                    SortFreeFallSteps(character, freeFallGroups);
                // Unlike the other dummy runs, this path sets the flag without calling UpdateView.
                this.isUpdatingCharacters = true;
            }

            /// <summary>
            /// Whole-scene dummy run over readings 0 to the largest maxBoneActionKeyTime of all
            /// contained characters. Initialisation and clearing match the attaching-set run. At
            /// each non-skippable reading the terrain characters are updated before the characters
            /// in play, so terrain placement for that reading is in place when the others update.
            /// </summary>
            private void DummyRunAllCharactersToSetStepPositions()
            {
                int endTimeScale = 0;

                foreach (Character character in this.containedCharacters)
                {
                    if (endTimeScale < character.boneAction.maxBoneActionKeyTime)
                    {
                        endTimeScale = character.boneAction.maxBoneActionKeyTime;
                    }
                }

                //for initialize
                this.RunCharactersToTimePosition(this.containedCharacters, 0);

                foreach (Character character in this.containedCharacters)
                {
                    character.boneAction.positionAction.stepPositionHashtable.Clear();
                }

                foreach (Character character in this.containedCharacters)
                {
                    character.ClearBindingInfo();
                }

                for (int i = 0; i <= endTimeScale; i++)
                {
                    if (!CanSkipTime(this.containedCharacters, i))
                    {
                        ArrayList terrainCharacters;
                        ArrayList charactersInPlay;

                        this.ReorderCharactersBeforeUpdate(this.containedCharacters, (float)i, out terrainCharacters, out charactersInPlay);

                        // Pass j = 0 updates the terrain list and pass j = 1 the characters in
                        // play, each sorted again for this reading.
                        for (int j = 0; j < 2; j++)
                        {
                            ArrayList charactersToDummyRun;

                            if (j == 0)
                            {
                                charactersToDummyRun = terrainCharacters;
                            }
                            else
                            {
                                charactersToDummyRun = charactersInPlay;
                            }



                            Character.SortUpdateItems(charactersToDummyRun, (float)i);

                            foreach (Character character in charactersToDummyRun)
                            {
                                //search is required, because the cared steps will be moved later into
                                //the different time. search function should be called in advance.
                                UpdateCharacterForDummyRun(character, i, false);

                                BoneActionStep prevPositioinStep;
                                int prevPositioinStepNum;
                                BoneActionStep currentPositioinStep;
                                int currentPositioinStepNum;
                                BoneActionStep nextPositioinStep;
                                int nextPositioinStepNum;

                                this.GetPreviousAndCurrentAndNextActionSteps(
                                                                            this.timeScaler.currentScaleNum,
                                                                            character,
                                                                            out prevPositioinStep, out prevPositioinStepNum,
                                                                            out currentPositioinStep, out currentPositioinStepNum,
                                                                            out nextPositioinStep, out nextPositioinStepNum);

                                PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(
                                                                                        character.BaseMatrix,
                                                                                        character.frameRoot.TransformMatrixPrev);


                                //stepPositionHashtable contains matrixes with no further adjustment. easier to refer in functions checking
                                //whether they are out of place for adjusting.
                                character.boneAction.positionAction.stepPositionHashtable[i] = stepPosition;
                            }
                        }

                    }
                }

                foreach (Character character in this.containedCharacters)
                {
                    if (SortFreeFallSteps(character, null))
                        SortFreeFallSteps(character, null);
                }

                this.isUpdatingCharacters = true;
                this.UpdateView();
            }

            /// <summary>
            /// Runs the fine-tune pass without root frame adjustment.
            /// </summary>
            private void DummyRunAllCharactersToSetStepPositionsFineTune()
            {
                DummyRunAllCharactersToSetStepPositionsFineTune(false);
            }

            /// <summary>
            /// Same sequence as DummyRunAllCharactersToSetStepPositions, but every reading after 0
            /// is reached through ten intermediate times instead of one jump. Optionally, the
            /// selected character's root frame keys at Transition or End steps next to FreeFall or
            /// CheckPoint steps are overwritten with the pose the run produces. The wait cursor is
            /// shown for the duration and the previous cursor is put back at the end.
            /// </summary>
            private void DummyRunAllCharactersToSetStepPositionsFineTune(Boolean autoRootFrameAdjusting)
            {
                Cursor curCursorTmp = mainForm.Cursor;
                mainForm.Cursor = Cursors.WaitCursor;

                int endTimeScale = 0;

                foreach (Character character in this.containedCharacters)
                {
                    if (endTimeScale < character.boneAction.maxBoneActionKeyTime)
                    {
                        endTimeScale = character.boneAction.maxBoneActionKeyTime;
                    }
                }

                //for initialize
                this.RunCharactersToTimePosition(this.containedCharacters, 0);

                foreach (Character character in this.containedCharacters)
                {
                    character.boneAction.positionAction.stepPositionHashtable.Clear();
                }

                foreach (Character character in this.containedCharacters)
                {
                    character.ClearBindingInfo();
                }

                for (int i = 0; i <= endTimeScale; i++)
                {
                    if (!CanSkipTime(this.containedCharacters, i))
                    {
                        ArrayList terrainCharacters;
                        ArrayList charactersInPlay;

                        this.ReorderCharactersBeforeUpdate(this.containedCharacters, (float)i, out terrainCharacters, out charactersInPlay);

                        // Reading 0 is updated once and every later reading in ten substeps.
                        int fineTuneValue = 1;
                        if (i != 0)
                        {
                            fineTuneValue = 10;
                        }

                        for (int h = 0; h < fineTuneValue; h++)
                        {
                            // For i = 5, h = 0..8 give 4.1, 4.2 … 4.9, and the last substep is set
                            // to exactly 5. For i = 0 the formula gives 0 with its single substep.
                            // Substeps always start just after i - 1, even when earlier readings
                            // were skipped.
                            float tmpScale = i - 1 + (h + 1) / ((float)fineTuneValue);
                            if (h == fineTuneValue - 1)
                            {
                                tmpScale = (float)i;
                            }

                            for (int j = 0; j < 2; j++)
                            {
                                ArrayList charactersToDummyRun;

                                if (j == 0)
                                {
                                    charactersToDummyRun = terrainCharacters;
                                }
                                else
                                {
                                    charactersToDummyRun = charactersInPlay;
                                }



                                Character.SortUpdateItems(charactersToDummyRun, tmpScale);

                                foreach (Character character in charactersToDummyRun)
                                {
                                    //search is required, because the cared steps will be moved later into
                                    //the different time. search function should be called in advance.
                                    UpdateCharacterForDummyRun(character, tmpScale, false);

                                    // Only the final substep, at the integer reading, records a
                                    // step position; the intermediate substeps only advance the
                                    // characters.
                                    if (h == fineTuneValue - 1)
                                    {
                                        PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(
                                                                                                character.BaseMatrix,
                                                                                                character.frameRoot.TransformMatrixPrev);


                                        //stepPositionHashtable contains matrixes with no further adjustment. easier to refer in functions checking
                                        //whether they are out of place for adjusting.
                                        character.boneAction.positionAction.stepPositionHashtable[i] = stepPosition;
                                    }

                                    //start: adjusting root frame position for suitable fitting the origin
                                    if (autoRootFrameAdjusting && character == this.SelectedCharacter && tmpScale == i)
                                    {
                                        BoneActionStep prevPositioinStep;
                                        int prevPositioinStepNum;
                                        BoneActionStep currentPositioinStep;
                                        int currentPositioinStepNum;
                                        BoneActionStep nextPositioinStep;
                                        int nextPositioinStepNum;

                                        // The steps are looked up at reading i itself, unlike the
                                        // whole-scene run, which passes the time scaler's
                                        // position.
                                        this.GetPreviousAndCurrentAndNextActionSteps(
                                                                            i,
                                                                            character,
                                                                            out prevPositioinStep, out prevPositioinStepNum,
                                                                            out currentPositioinStep, out currentPositioinStepNum,
                                                                            out nextPositioinStep, out nextPositioinStepNum);

                                        // Adjustment applies only when the current position step
                                        // sits exactly at this reading and is a Transition or End
                                        // step.
                                        if (currentPositioinStep != null && currentPositioinStep.timeScaleReading == i)
                                        {
                                            if (currentPositioinStep.style == BoneActionStep.Style.Transition ||
                                                currentPositioinStep.style == BoneActionStep.Style.End)
                                            {
                                                Boolean isAdjustAction = false;

                                                // The adjustment is wanted when a neighbouring step
                                                // is FreeFall or CheckPoint: the previous step, or,
                                                // with no previous step, the second-to-last step (if
                                                // there are more than two steps and it is not the
                                                // current one), and failing that the next step.
                                                if (prevPositioinStep != null)
                                                {
                                                    isAdjustAction = (prevPositioinStep.style == BoneActionStep.Style.FreeFall
                                                                    || prevPositioinStep.style == BoneActionStep.Style.CheckPoint);
                                                }
                                                else
                                                {
                                                    if (character.boneAction.positionAction.steps.Count > 2)
                                                    {
                                                        BoneActionStep secondEnd = (BoneActionStep)character.boneAction.positionAction.steps[character.boneAction.positionAction.steps.Count - 2];

                                                        if (secondEnd != currentPositioinStep)
                                                        {
                                                            isAdjustAction = (secondEnd.style == BoneActionStep.Style.FreeFall
                                                                                    || secondEnd.style == BoneActionStep.Style.CheckPoint);
                                                        }
                                                    }
                                                }

                                                if (!isAdjustAction && nextPositioinStep != null)
                                                {
                                                    isAdjustAction = (nextPositioinStep.style == BoneActionStep.Style.FreeFall
                                                                                    || nextPositioinStep.style == BoneActionStep.Style.CheckPoint);
                                                }

                                                if (isAdjustAction)
                                                {
                                                    // The root frame's FrameAction is looked up in
                                                    // frameActionsHashtable by the root frame. Every one
                                                    // of its steps at reading i gets its matrix replaced
                                                    // by the root frame's transformPrev from this run,
                                                    // so the key matches the pose the dummy run reached.
                                                    FrameAction startFrameAction = (FrameAction)character.boneAction.frameActionsHashtable[character.frameRoot];
                                                    foreach (FrameActionStep step in startFrameAction.steps)
                                                    {
                                                        if (step.timeScaleReading == i)
                                                        {
                                                            step.boneActionSettings.matrix = character.frameRoot.transformPrev;
                                                        }
                                                    }

                                                }
                                            }
                                        }

                                    }
                                    //end: adjusting root frame position for suitable fitting the origin
                                }
                            }
                        }
                    }
                }

                foreach (Character character in this.containedCharacters)
                {
                    if (SortFreeFallSteps(character, null))
                        SortFreeFallSteps(character, null);
                }

                this.isUpdatingCharacters = true;
                this.UpdateView();

                mainForm.Cursor = curCursorTmp;
            }

            /// <summary>
            /// Returns true only if no character in the list has its current position step exactly
            /// at this reading, and none is between two consecutive Transition steps. An empty list
            /// returns true. Example: current End at 10, next Transition at 20, reading 15 is
            /// skippable for that character; with both steps Transition it is not. The current step
            /// is dereferenced without a null test, so every character needs a current step at this
            /// reading.
            /// </summary>
            private Boolean CanSkipTime(ArrayList charactersToRun, int timeScaleReading)
            {
                bool isSkipAvailable = true;
                BoneActionStep currentPositionStep;
                int currentPositionStepIndex;
                BoneActionStep nextPositionStep;
                int nextPositionStepNum;

                foreach (Character character in charactersToRun)
                {
                    currentPositionStep = null;
                    currentPositionStepIndex = 0;
                    nextPositionStep = null;
                    nextPositionStepNum = 0;

                    this.GetCurrentAndNextActionSteps(
                        timeScaleReading,
                        character,
                        out currentPositionStep, out currentPositionStepIndex,
                        out nextPositionStep, out nextPositionStepNum);

                    if (timeScaleReading == currentPositionStep.timeScaleReading)
                    {
                        isSkipAvailable = false;
                        break;
                    }

                    if (nextPositionStep != null)
                    {
                        Boolean hasMovement = (currentPositionStep.style == BoneActionStep.Style.Transition
                            && nextPositionStep.style == BoneActionStep.Style.Transition);

                        if (hasMovement)
                        {
                            isSkipAvailable = false;
                            break;
                        }
                    }
                }

                return isSkipAvailable;
            }

            /// <summary>
            /// Groups consecutive FreeFall steps. A group starts at the step before the run, or at
            /// 0 when the run begins at index 0. highestStepNo is the run step with the largest
            /// Position.Y, the first one on ties because the comparison is strict. The group ends
            /// at the first non-FreeFall step after the run, or at the last index when the run
            /// reaches the end. Example: styles [T, F, F, T, F] give groups (start 0, end 3) and
            /// (start 3, end 4). An empty step list gives no groups.
            /// </summary>
            private ArrayList ContructFreeFallGroups(Character character)
            {
                ArrayList freeFallGroups = new ArrayList();
                Boolean isIsolatedGroup = false;

                for (int i = 0; i < character.boneAction.positionAction.steps.Count; i++)
                {
                    BoneActionStep step = (BoneActionStep)character.boneAction.positionAction.steps[i];

                    if (step.style == BoneActionStep.Style.FreeFall)
                    {
                        if (!isIsolatedGroup)
                        {
                            isIsolatedGroup = true;
                            FreeFallGroup f = new FreeFallGroup();

                            if (i > 0)
                            {
                                f.startStepNo = i - 1;
                            }
                            else //i = 0
                            {
                                f.startStepNo = i;
                            }

                            // The highest step starts at the first FreeFall step of the run, not
                            // at the group's start step.
                            f.highestStepNo = i;

                            freeFallGroups.Add(f);
                        }
                        else
                        {
                            FreeFallGroup f = (FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1];
                            float currentHeight = ((BoneActionStep)(character.boneAction.positionAction.steps[f.highestStepNo])).Position.Y;

                            if (step.Position.Y > currentHeight)
                            {
                                ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).highestStepNo = i;
                            }
                        }
                    }
                    else
                    {
                        if (isIsolatedGroup)
                        {
                            isIsolatedGroup = false;
                            ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).endStepNo = i;
                        }
                    }

                    // Closes a run that reaches the last step; if the last step is not FreeFall
                    // the else branch above has already closed the group.
                    if (i == character.boneAction.positionAction.steps.Count - 1)
                    {
                        if (isIsolatedGroup)
                        {
                            isIsolatedGroup = false;
                            ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).endStepNo = i;
                        }
                    }
                }

                //remove isolated free-falls
                ArrayList cancelList = new ArrayList();

                // Groups with no step after their start are dropped; for example a list holding a
                // single FreeFall step gives start 0 and end 0.
                foreach (FreeFallGroup freeFallGroup in freeFallGroups)
                {
                    if (freeFallGroup.endStepNo <= freeFallGroup.startStepNo)
                    {
                        cancelList.Add(freeFallGroup);
                    }
                }

                foreach (FreeFallGroup freeFallGroup in cancelList)
                {
                    freeFallGroups.Remove(freeFallGroup);
                }

                return freeFallGroups;
            }

            /// <summary>
            /// Rebuilds the character's free-fall groups, then gives each group ballistic
            /// parameters: the rise from its start step to its highest step, and the fall from
            /// there to its end step. It then replays the groups in the given list, or in all
            /// groups when the list is null. It returns true when the rebuilt list is non-empty,
            /// even if the given list was empty.
            /// </summary>
            private Boolean SortFreeFallSteps(Character character, ArrayList freeFallGroups)
            {
                character.boneAction.positionAction.freeFallGroups = this.ContructFreeFallGroups(character);

                if (freeFallGroups == null)
                {
                    freeFallGroups = character.boneAction.positionAction.freeFallGroups;
                }

                if (character.boneAction.positionAction.freeFallGroups.Count > 0)
                {
                    foreach (FreeFallGroup freeFallGroup in character.boneAction.positionAction.freeFallGroups)
                    {
                        // Step indices come from ContructFreeFallGroups, so startStepNo,
                        // highestStepNo and endStepNo are valid indices into the position steps.
                        BoneActionStep startStep = (BoneActionStep)character.boneAction.positionAction.steps[freeFallGroup.startStepNo];
                        BoneActionStep midStep = (BoneActionStep)character.boneAction.positionAction.steps[freeFallGroup.highestStepNo];
                        BoneActionStep endStep = (BoneActionStep)character.boneAction.positionAction.steps[freeFallGroup.endStepNo];

                        // The rise is skipped when the highest step is the group's start, which
                        // happens when the run begins at index 0 and its first step is the
                        // highest.
                        if (freeFallGroup.startStepNo != freeFallGroup.highestStepNo)
                        {

                            // A step attached to a frame uses the origin transformed by its static
                            // base matrix times the attached frame's combined matrix instead of
                            // its Position.
                            Vector3 startPositionStep1 = startStep.Position;
                            if (startStep.frameAttachTo != null)
                            {
                                startPositionStep1 = Vector3.TransformCoordinate(Vector3.Zero,
                                                                                startStep.baseMatrixStatic * startStep.attachFrameCombinedMatrix.matrix);
                            }


                            Vector3 endPositionStep1 = midStep.Position;
                            if (midStep.frameAttachTo != null)
                            {
                                endPositionStep1 = Vector3.TransformCoordinate(Vector3.Zero,
                                                                                midStep.baseMatrixStatic * midStep.attachFrameCombinedMatrix.matrix);
                            }

                            // Example: start (0,0,0) at reading 10 and highest (6,8,0) at 14 give
                            // t = 4, speedH = (1.5,0,0), gravity = 2·8/16 = 1 and speedV =
                            // (0,4,0). These satisfy 8 = 4·4 − ½·1·4², and vertical speed reaches
                            // zero after t.
                            Vector3 dif = endPositionStep1 - startPositionStep1;
                            Vector3 difH = new Vector3(dif.X, 0, dif.Z);
                            Vector3 difV = new Vector3(0, dif.Y, 0);
                            float f1 = midStep.timeScaleReading - startStep.timeScaleReading;

                            Vector3 speedH = difH;
                            speedH.Normalize();
                            speedH *= difH.Length() / f1;
                            float gravity = Math.Sign(difV.Y) * 2 * difV.Length() / (f1 * f1);
                            Vector3 speedV = new Vector3(0, 1, 0);
                            speedV *= gravity * (f1);

                            startStep.speedH = speedH;
                            startStep.speedV = speedV;

                            startStep.gravity = gravity;
                        }

                        // The fall is skipped when the highest step is also the group's end step.
                        if (freeFallGroup.highestStepNo != freeFallGroup.endStepNo)
                        {
                            Vector3 startPositionStep1 = midStep.Position;
                            if (midStep.frameAttachTo != null)
                            {
                                startPositionStep1 = Vector3.TransformCoordinate(Vector3.Zero,
                                                                                midStep.baseMatrixStatic * midStep.attachFrameCombinedMatrix.matrix);
                            }


                            Vector3 endPositionStep1 = endStep.Position;
                            if (endStep.frameAttachTo != null)
                            {
                                endPositionStep1 = Vector3.TransformCoordinate(Vector3.Zero,
                                                                                endStep.baseMatrixStatic * endStep.attachFrameCombinedMatrix.matrix);
                            }

                            // Example: highest (6,8,0) at 14 and end (10,0,0) at 18 give t = 4,
                            // speedH = (1,0,0) and gravity = −(−1)·2·8/16 = 1. The highest step
                            // gets zero vertical speed, and −8 = 0·4 − ½·1·4² holds.
                            Vector3 dif = endPositionStep1 - startPositionStep1;
                            Vector3 difH = new Vector3(dif.X, 0, dif.Z);
                            Vector3 difV = new Vector3(0, dif.Y, 0);
                            float f1 = endStep.timeScaleReading - midStep.timeScaleReading;

                            Vector3 speedH = difH;
                            speedH.Normalize();
                            speedH *= difH.Length() / f1;
                            float gravity = -Math.Sign(difV.Y) * 2 * difV.Length() / (f1 * f1);

                            midStep.speedH = speedH;
                            midStep.speedV = Vector3.Zero;
                            midStep.gravity = gravity;
                        }
                    }

                    // Each chosen group is replayed from its start step's static base matrix. The
                    // steps from start to end index are visited in order at their own readings,
                    // with free fall applied and isSettingFreeFall set. isUpdatingFreeFallData is
                    // raised only around this replay.
                    foreach (FreeFallGroup freeFallGroup in freeFallGroups)
                    {
                        character.BaseMatrix = ((BoneActionStep)character.boneAction.positionAction.steps[freeFallGroup.startStepNo]).baseMatrixStatic;

                        ArrayList runningSteps = new ArrayList();

                        for (int i = 0; i < character.boneAction.positionAction.steps.Count; i++)
                        {
                            if (i >= freeFallGroup.startStepNo && i <= freeFallGroup.endStepNo)
                            {
                                runningSteps.Add(character.boneAction.positionAction.steps[i]);
                            }
                        }

                        character.isUpdatingFreeFallData = true;
                        for (int i = 0; i < runningSteps.Count; i++)
                        {
                            UpdateCharacterForDummyRun(character, ((BoneActionStep)runningSteps[i]).timeScaleReading, true);
                        }
                        character.isUpdatingFreeFallData = false;
                    }

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Negative readings are clamped, for example −3 becomes 0; the time scaler is moved
            /// through its CurrentScaleNum property before the characters are run there.
            /// </summary>
            void RunCharactersToTimeScaleReading(ArrayList charactersIn, int timeScaleReading)
            {
                if (timeScaleReading < 0)
                {
                    timeScaleReading = 0;
                }

                timeScaler.CurrentScaleNum = timeScaleReading;
                RunCharactersToTimePosition(charactersIn, timeScaleReading);
            }

            /// <summary>
            /// Runs only the character and its attaching set to the reading, and leaves the time
            /// scaler where it is.
            /// </summary>
            public void RunAnimationToTimeScale(Character character, int timeScaleReading)
            {
                ArrayList charactersToRun = Character.FindAllAttachingCharacters(character, this.containedCharacters);
                RunCharactersToTimePosition(charactersToRun, timeScaleReading);
            }
		}
}
