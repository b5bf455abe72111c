/*
 * Moves the animation designer's characters through the timeline and sets which menus and controls
 * the main form shows for the current design mode. A "dummy run" resets the chosen characters to
 * time 0 and clears their recorded step positions and binding info. It then steps through integer
 * time readings up to the largest key time, updating each character and storing its base matrix
 * and root-frame previous transform in stepPositionHashtable under that reading. After the run,
 * free-fall groups are rebuilt and their launch and landing parameters recomputed,
 * isUpdatingCharacters is set to true and, for most runs, the view is redrawn. The runs share the
 * window's containedCharacters, timeScaler and timeScaleReadingSaved, and they change the order of
 * containedCharacters as they sort it for each time.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Windows.Forms;


    using DevExpress.XtraEditors;
    using SlimDX;
    using SlimDX.Direct3D9;
    using SlimDX.DirectInput;

    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Clears ghosting when entering meshModify or modelDesign, then disables a fixed set of
        /// menu items. Only in modelDesign does it re-enable the model-design items and set up the
        /// modeling bar. Last, it either hides all UI for full screen or changes which control
        /// groups are visible.
        /// </summary>
        private void SetMainFormInterFaceMode()
        {
            
            AnimationDesignForm animaitionMainForm = (AnimationDesignForm)base.mainForm;

            switch (designMode)
            {
                case AnimationDesignGraphicWindow.DesignMode.meshModify:
                    ClearGhosting();
                    break;

                case AnimationDesignGraphicWindow.DesignMode.modelDesign:
                    ClearGhosting();
                    break;

                case AnimationDesignGraphicWindow.DesignMode.animtion:
                    break;
            }

            // These twelve items are disabled in every mode. Of them, only mnuSaveScene and
            // mnuLoadScene can be turned back on below, because they are also in the model-design
            // list.
            foreach (MenuItem item in new ArrayList { animaitionMainForm.mnuGhostSetting, animaitionMainForm.mnuSound, animaitionMainForm.mnuCopyScenObjects, animaitionMainForm.mnuRefreshAnimation, animaitionMainForm.mnuRefreshAnimationWithRootBoneAdjustment, animaitionMainForm.mnuExtractAnimationFromMeshFile, animaitionMainForm.mnuObjectStartUpPose, animaitionMainForm.mnuObjAttachingDiagram, animaitionMainForm.menuItemNonEmbededMode, animaitionMainForm.menuItemEmbededMode, animaitionMainForm.mnuSaveScene, animaitionMainForm.mnuLoadScene })
            {
                item.Enabled = false;
            }

            foreach (MenuItem item in new ArrayList { animaitionMainForm.mnuConvertRightHandedToLeftHanded, animaitionMainForm.menuPersistObjectScale, animaitionMainForm.mnuCopyObjectBoneNames })
            {
                item.Enabled = false;
            }
    
            // The same list is disabled here and re-enabled below only in modelDesign, so adding
            // an item to it makes that item available in model design alone.
            ArrayList uiControlsModelDesign = new ArrayList();
            uiControlsModelDesign.Add(animaitionMainForm.mnuStreamEngineEnabled);

            uiControlsModelDesign.Add(animaitionMainForm.mnuStreamLineEngineOption);
            uiControlsModelDesign.Add(animaitionMainForm.mnuSymmetryAixs);
      
            uiControlsModelDesign.Add(animaitionMainForm.mnuSaveScene);
            uiControlsModelDesign.Add(animaitionMainForm.mnuLoadScene);

            uiControlsModelDesign.Add(animaitionMainForm.mnuShowEdgesOnUnselected);
            uiControlsModelDesign.Add(animaitionMainForm.mnuShowEdgesOnFrozen);

            

            foreach (MenuItem item in uiControlsModelDesign)
            {
                item.Enabled = false;
            }

            // The nested tests reduce to one case: the body runs only when designMode is
            // modelDesign. In meshModify, animtion, curveCharacterCreation or any other mode, the
            // model-design items stay disabled.
            if (designMode != AnimationDesignGraphicWindow.DesignMode.meshModify)
            {
                if(designMode == AnimationDesignGraphicWindow.DesignMode.animtion)
                {
                }
                else
                {
                    if (designMode != AnimationDesignGraphicWindow.DesignMode.curveCharacterCreation)
                    {
                        if (designMode == AnimationDesignGraphicWindow.DesignMode.modelDesign)
                        {
                            animaitionMainForm.SetRenderArea(1);

                            foreach (MenuItem item in uiControlsModelDesign)
                            {
                                item.Enabled = true;
                            }

                            animaitionMainForm.menuItemModelDesign.Checked = true;

                            animaitionMainForm.modellingControlTopBar.Visible = true;

                            // Every bottom-bar control is disabled except the axis input, the
                            // single input, the angle-snap combo and its label. Those four keep
                            // their current Enabled state; they are not forced on.
                            foreach (System.Windows.Forms.Control control in animaitionMainForm.gbxBottomControls.Controls)
                            {
                                if ((control != animaitionMainForm.axisInputControl) && (control != animaitionMainForm.singleInputControl) && (control != animaitionMainForm.cmbxAngleSnap) && (control != animaitionMainForm.lblAngleSnap))
                                {
                                    control.Enabled = false;
                                }
                            }
                        }
                    }
                }
            }

            // Full screen hides everything and skips the per-mode visibility changes below.
            if (isInFullScreenMode)
            {
                this.HideAllUI();
            }
            else
            {
                // allControls gathers the controls to hide and modelDesignControls the ones to
                // show. Only the modelDesign case fills them, so in any other mode both stay empty
                // and no visibility changes.
                ArrayList allControls = new ArrayList();
                ArrayList modelDesignControls = new ArrayList();
                switch (designMode)
                {
                    case AnimationDesignGraphicWindow.DesignMode.modelDesign:
                        foreach (System.Windows.Forms.Control control in UIControlsAnimation)
                        {
                            allControls.Add(control);

                        }

                        foreach (System.Windows.Forms.Control control in UIControlsModification)
                        {
                            allControls.Add(control);

                        }

                        foreach (System.Windows.Forms.Control control in UIControlsModeling)
                        {
                            modelDesignControls.Add(control);
                        }

                        break;
                }

                // Taking the modeling controls out of the hide list keeps a control that also
                // belongs to the animation or modification groups from being hidden before it is
                // shown.
                foreach (System.Windows.Forms.Control control in modelDesignControls)
                {
                    allControls.Remove(control);
                    allControls.Remove(control);
                }
                foreach (System.Windows.Forms.Control control in allControls)
                {
                    if (control != null)
                    {
                        control.Visible = false;
                    }
                }

                foreach (System.Windows.Forms.Control control in modelDesignControls)
                {
                    if (control != null)
                    {
                        control.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates the character at the time scaler's current number only when it depends on
        /// the curve character. That is the case when its current position step has
        /// curve-attachment frames and is attached to that curve character, or when the curve
        /// character appears among its string-constraint characters. A null curveCharacter makes
        /// the first test accept any curve attachment.
        /// </summary>
        private void UpdateCharacterIfAttachingToCurve(Character character, CurveCharacter curveCharacter)
        {
            if (character != null)
            {
                BoneActionStep prevStep;
                int constraintFrontStepNo;
                BoneActionStep currentStep;
                int currentStepNo;
                BoneActionStep nextStep;
                int nextStepNo;
                // Only currentStep is used here; the other out values are required by the call.
                character.boneAction.positionAction.GetPrevAndCurrentAndNextSteps(timeScaler.currentScaleNum, out prevStep, out constraintFrontStepNo, out currentStep, out currentStepNo, out nextStep, out nextStepNo);

                bool isAttachingToCurveCharacter = false;
                if ((currentStep != null) && (currentStep.attachingToCurveFrames != null) && (currentStep.attachingToCurveFrames.Length > 0))
                {
                    if(curveCharacter == null || currentStep.frameAttachTo.character == curveCharacter)
                    isAttachingToCurveCharacter = true;
                }

                if (!isAttachingToCurveCharacter)
                {
                    // The string-constraint list is read right after this call for the current
                    // time number, so the check below uses whatever the call leaves in
                    // character.stringConstraintCharacters.
                    Character.FindStringConstraintCharacters(character, timeScaler.currentScaleNum, containedCharacters);
                    if (character.stringConstraintCharacters != null)
                    {
                        foreach (object obj2 in character.stringConstraintCharacters)
                        {
                            if (((Character)obj2) == curveCharacter)
                            {
                                isAttachingToCurveCharacter = true;
                            }
                        }
                    }
                }

                if (isAttachingToCurveCharacter)
                {
                    // Passing false for updateItemsSorted makes UpdateCharacter re-sort
                    // containedCharacters before updating.
                    UpdateCharacter(character, timeScaler.currentScaleNum, false, false, false, false);
                }
            }
        }

        /// <summary>
        /// Sorts the given list in place with SortUpdateItems for timePosition, then splits it into
        /// two new lists in that sorted order: terrain characters and all others. For example, if
        /// the list sorts to [A, T, B] with T a terrain character, the result is terrain [T] and in
        /// play [A, B]. Callers update the terrain list first.
        /// </summary>
        private void ReorderCharactersBeforeUpdate(ArrayList characters, float timePosition, out ArrayList terrainCharacters, out ArrayList charactersInPlay)
        {
            Character.SortUpdateItems(characters, timePosition);
            terrainCharacters = new ArrayList();
            foreach (Character item in characters)
            {
                if (item is TerrainCharacter)
                {
                    terrainCharacters.Add(item);
                }
            }

            charactersInPlay = new ArrayList();
            foreach (Character item in characters)
            {
                if (!(item is TerrainCharacter))
                {
                    charactersInPlay.Add(item);
                }
            }
        }

        /// <summary>
        /// Same as the longer overload with isSettingFreeFall set to false.
        /// </summary>
        private void UpdateCharacter(Character character, float timeScaleReading, bool isUpdateStepPositionToo, bool isUpdateUI, bool withFreeFallEffect, bool updateItemsSorted)
        {
            this.UpdateCharacter(character, timeScaleReading, isUpdateStepPositionToo, isUpdateUI, withFreeFallEffect, false, updateItemsSorted);
        }

        /// <summary>
        /// Does nothing for a character without a bone action. Callers that have already sorted
        /// containedCharacters for this time pass updateItemsSorted as true, so the list is not
        /// re-sorted for every character in a loop.
        /// </summary>
        private void UpdateCharacter(Character character, float timeScaleReading, bool isUpdateStepPositionToo, bool isUpdateUI, bool withFreeFallEffect, bool isSettingFreeFall, bool updateItemsSorted)
        {
            if (character.boneAction != null)
            {

                if (!updateItemsSorted)
                {
                    Character.SortUpdateItems(containedCharacters, timeScaleReading);
                }

                Character.FindStringConstraintCharacters(character, timeScaleReading, containedCharacters);

                // The time to evaluate and the time scaler's current number are passed separately.
                // timeScaleReadingSaved goes by ref, so the character's update can change the
                // window's saved reading.
                character.UpdateCharacter(timeScaleReading, isUpdateStepPositionToo, withFreeFallEffect, IsPlayingAnimation, timeScaler.currentScaleNum, ref this.timeScaleReadingSaved, this.isGoFreeAnimation, isSettingFreeFall);

                // In animation mode outside embedded design, support-frame selection is first
                // reset with nulls. It is then rebuilt from the current step's three binding start
                // frames, each later frame receiving the earlier ones as its array argument.
                if (this.designMode == DesignMode.animtion && (DesignModeForEmbeded == false)&&(character.currentActionStep != null))
                {
                    character.SelectSupportFrame(null, null);
                    character.SelectSupportFrame(character.currentActionStep.firstBindingStartFrame, null);
                    character.SelectSupportFrame(character.currentActionStep.secondBindingStartFrame, new FrameDerived[] { character.currentActionStep.firstBindingStartFrame });
                    character.SelectSupportFrame(character.currentActionStep.thirdBindingStartFrame, new FrameDerived[] { character.currentActionStep.firstBindingStartFrame, character.currentActionStep.secondBindingStartFrame });
                }

                // The step-style UI is refreshed only when asked, only when an acting step exists,
                // and only for the selected character.
                if ((isUpdateUI && (character.boneAction.currentActingStep != null)) && (character == this.SelectedCharacter))
                {
                    this.UpdateBoneActionStepStyleUI();
                }

            }
        }

       
        /// <summary>
        /// Moves every contained character to the given reading, with a negative reading clamped to
        /// 0. It then clears isUpdatingCharacters, which each dummy run sets to true.
        /// </summary>
        public void UpdateCharacters(int timeScaleReading)
        {
            RunCharactersToTimeScaleReading(this.containedCharacters, timeScaleReading);
           
            isUpdatingCharacters = false;
        }

        /// <summary>
        /// True when FindAllAttachingCharacters returns exactly one entry for this character among
        /// containedCharacters.
        /// </summary>
        private bool IsPureIndependent(Character character)
        {
            
             return Character.FindAllAttachingCharacters(character, this.containedCharacters, -1).Count == 1;
            
        }

        /// <summary>
        /// The overloads chain with defaults: runAllAttachingCharacters is true and the start
        /// reading is 0. For example, DummyRunToSetStepPositions(c) becomes (c, true) and then (c,
        /// true, 0).
        /// </summary>
        public void DummyRunToSetStepPositions(Character character)
        {
            this.DummyRunToSetStepPositions(character, true);
        }

        public void DummyRunToSetStepPositions(Character character, int startTimeScaleReading)
        {
            this.DummyRunToSetStepPositions(character, true, startTimeScaleReading);
        }

        public void DummyRunToSetStepPositions(Character character, bool runAllAttachingCharacters)
        {
            this.DummyRunToSetStepPositions(character, runAllAttachingCharacters, 0);
        }

        /// <summary>
        /// A terrain character triggers the full run over every contained character. Any other
        /// character gets its free-fall groups rebuilt first. It is then run alone only when it is
        /// purely independent and the caller passed false for runAllAttachingCharacters; otherwise
        /// its whole attaching group is run.
        /// </summary>
        public void DummyRunToSetStepPositions(Character character, bool runAllAttachingCharacters, int startTimeScaleReading)
        {
            if (character is TerrainCharacter)
            {
                this.DummyRunAllCharactersToSetStepPositions();
            }
            else
            {

                // The groups are rebuilt before either run; the one-character run uses them to
                // find the group around its current step.
                character.boneAction.positionAction.freeFallGroups = this.ContructFreeFallGroups(character);

                if (IsPureIndependent(character) && !runAllAttachingCharacters)
              {
                this.DummyRunToSetStepPositionsOneCharacter(character);
              }
              else
              {

                this.DummyRunToSetStepPositionsAllCharacterInAttaching(character, startTimeScaleReading);
              }
            }
        }

        /// <summary>
        /// Always updates step positions, and never as playing or go-free animation.
        /// withFreeFallEffect is passed for both free-fall arguments, so it also sets
        /// isSettingFreeFall.
        /// </summary>
        public void UpdateCharacterForDummyRun(Character character, float timeScaleReading, bool withFreeFallEffect)
        {
            character.UpdateCharacter(timeScaleReading, true, withFreeFallEffect, false, this.timeScaler.currentScaleNum, ref this.timeScaleReadingSaved, false, withFreeFallEffect);
        }

        /// <summary>
        /// Runs the whole group of characters attached to this one. It first takes the largest key
        /// time in the group, then resets the group to time 0 and clears recorded positions and
        /// bindings. Next it steps integer times from 0 to that maximum, and finally recomputes
        /// free fall per character and redraws.
        /// </summary>
        private void DummyRunToSetStepPositionsAllCharacterInAttaching(Character character, int startTimeScaleReading)
        {
            ArrayList characters = Character.FindAllAttachingCharacters(character, this.containedCharacters, -1);

            int maxTime = 0;
            foreach (Character orderChar in characters)
            {
                orderChar.ClearBindingInfo();
                if (maxTime < orderChar.boneAction.maxBoneActionKeyTime)
                {
                    maxTime = orderChar.boneAction.maxBoneActionKeyTime;
                }
            }

          
            // Clearing the tables and bindings comes after this reset, so anything the reset
            // leaves behind is discarded before recording starts.
            RunCharactersToTimePosition(characters, 0);


            foreach (Character orderChar in characters)
            {
                orderChar.boneAction.positionAction.stepPositionHashtable.Clear();
            }

            foreach (Character orderChar in characters)
            {
                orderChar.ClearBindingInfo();
            }
       
            // Inclusive bound: a maximum key time of 30 gives 31 readings, 0 through 30.
            for (int time = 0; time <= maxTime; time++)
            {
                // Skipped readings get no hashtable entry, so only key readings and
                // hibernation-to-hibernation spans are recorded.
                if (!this.CanSkipTime(characters, time))
                {
                    Character.SortUpdateItems(characters, time);
                    foreach (Character orderChar in characters)
                    {
                        this.UpdateCharacterForDummyRun(orderChar, time, false);
                        // The snapshot is taken after the update, and the indexer assignment
                        // replaces any entry already stored for this time.
                        PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(orderChar.BaseMatrix, orderChar.frameRoot.TransformMatrixPrev);
                        orderChar.boneAction.positionAction.stepPositionHashtable[time] = stepPosition;
                    }
                }
            }
            foreach (Character orderChar in characters)
            {
                if (this.SortFreeFallSteps(orderChar, null))
                {
                    this.SortFreeFallSteps(orderChar, null);
                }
            }
            this.isUpdatingCharacters = true;

            UpdateView();
        }

        /// <summary>
        /// Runs one character alone. It uses its own maximum key time and records every integer
        /// reading without CanSkipTime, but sorts the whole containedCharacters list at each
        /// reading. Free fall is recomputed with only the group around the current step replayed,
        /// and the view is not redrawn here.
        /// </summary>
        private void DummyRunToSetStepPositionsOneCharacter(Character character)
        {
           
            int maxTime = character.boneAction.maxBoneActionKeyTime;

            BoneActionStep prevStep;
            int constraintFrontStepNo;
            BoneActionStep currentStep;
            int currentStepNo;
            BoneActionStep nextStep;
            int nextStepNo;
            // Only currentStepNo is used later, taken at the time scaler's position before the run
            // moves the character.
            character.boneAction.positionAction.GetPrevAndCurrentAndNextSteps(timeScaler.currentScaleNum, out prevStep, out constraintFrontStepNo, out currentStep, out currentStepNo, out nextStep, out nextStepNo);
           
            character.ClearBindingInfo();
       
            ArrayList characters = new ArrayList();

            characters.Add(character);
            RunCharactersToTimePosition(characters, 0);
            character.ClearBindingInfo();

            for (int time = 0; time <= maxTime; time++)
            {

                Character.SortUpdateItems(this.containedCharacters, time);
                this.UpdateCharacterForDummyRun(character, time, false);

                // An existing entry is removed first because Hashtable.Add rejects a key that is
                // already present.
                if (character.boneAction.positionAction.stepPositionHashtable[time] != null)
                {
                    character.boneAction.positionAction.stepPositionHashtable.Remove(time);
                }

                PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(character.BaseMatrix, character.frameRoot.TransformMatrixPrev);
                character.boneAction.positionAction.stepPositionHashtable.Add(time, stepPosition);
            }

            // Picks the first group whose start-to-end step range contains currentStepNo; for
            // example, a current step 5 matches a group spanning steps 3 to 6. If none matches,
            // the list stays empty, and SortFreeFallSteps still recomputes speeds for every group
            // but replays none.
            ArrayList freeFallGroupsSortMe = new ArrayList();
            foreach (FreeFallGroup group in character.boneAction.positionAction.freeFallGroups)
            {
                if (((currentStepNo) >= group.startStepNo) && ((currentStepNo) <= group.endStepNo))
                {
                    freeFallGroupsSortMe.Add(group);
                    break;
                }
            }

            if (this.SortFreeFallSteps(character, freeFallGroupsSortMe))
            {
                this.SortFreeFallSteps(character, freeFallGroupsSortMe);
            }
            this.isUpdatingCharacters = true;
        }

        /// <summary>
        /// Runs every contained character. The largest key time over all of them sets the last
        /// reading. At each reading that cannot be skipped, terrain characters are updated before
        /// all others, and every updated character's position is recorded.
        /// </summary>
        private void DummyRunAllCharactersToSetStepPositions()
        {
            int maxTime = 0;
            foreach (Character character in this.containedCharacters)
            {
                if (maxTime < character.boneAction.maxBoneActionKeyTime)
                {
                    maxTime = character.boneAction.maxBoneActionKeyTime;
                }
            }
            this.RunCharactersToTimePosition(this.containedCharacters, 0);
            foreach (Character item in this.containedCharacters)
            {
                item.boneAction.positionAction.stepPositionHashtable.Clear();
            }
            foreach (Character item in this.containedCharacters)
            {
                item.ClearBindingInfo();
            }
            for (int timeScaleReading = 0; timeScaleReading <= maxTime; timeScaleReading++)
            {
                if (!this.CanSkipTime(this.containedCharacters, timeScaleReading))
                {
                    ArrayList terrainCharacters;
                    ArrayList charactersInPlay;
                    this.ReorderCharactersBeforeUpdate(this.containedCharacters, timeScaleReading, out terrainCharacters, out charactersInPlay);
                    ArrayList items;
                    // Pass k = 0 handles the terrain characters and k = 1 the rest; each sublist
                    // is sorted again for this reading.
                    for (int k = 0; k < 2; k = k + 1)
                    {
                        if (k == 0)
                        {
                            items = terrainCharacters;
                        }
                        else
                        {
                            items = charactersInPlay;
                        }
                        Character.SortUpdateItems(items, timeScaleReading);
                        foreach (Character item in items)
                        {
                            this.UpdateCharacterForDummyRun(item, timeScaleReading, false);

                            BoneActionStep prevStep;
                            int constraintFrontStepNo;
                            BoneActionStep currentStep;
                            int currentStepNo;
                            BoneActionStep nextStep;
                            int nextStepNo;
                            // Called for every character in both passes; none of the step values
                            // it returns is read afterwards.
                            this.GetPreviousAndCurrentAndNextActionSteps(timeScaler.currentScaleNum, item, out prevStep, out constraintFrontStepNo, out currentStep, out currentStepNo, out nextStep, out nextStepNo);
                            PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(item.BaseMatrix, item.frameRoot.TransformMatrixPrev);
                            item.boneAction.positionAction.stepPositionHashtable[timeScaleReading] = stepPosition;
                        }
                    }
                }
            }
            foreach (Character orderChar in this.containedCharacters)
            {
                if (this.SortFreeFallSteps(orderChar, null))
                {
                    this.SortFreeFallSteps(orderChar, null);
                }
            }
            this.isUpdatingCharacters = true;

            UpdateView();
        }

        /// <summary>
        /// Runs the fine-tune pass with root-frame adjusting off.
        /// </summary>
        private void DummyRunAllCharactersToSetStepPositionsFineTune()
        {
         
            this.DummyRunAllCharactersToSetStepPositionsFineTune(false);
        }
        /// <summary>
        /// Like the full run, except that each step from one integer reading to the next is split
        /// into segmentCount sub-steps. A position is recorded only at the integer reading. With
        /// autoRootFrameAdjusting, the selected character's root-frame keys beside a moving step
        /// take the pose the run produces.
        /// </summary>
        private void DummyRunAllCharactersToSetStepPositionsFineTune(bool autoRootFrameAdjusting)
        {
            // The wait cursor is shown during the run, and the saved cursor is put back at the
            // end.
            Cursor originalCursor = mainForm.Cursor;  //set cursor to waitCursor.
            mainForm.Cursor = Cursors.WaitCursor;

            int maxTime = 0;
            foreach (Character character in containedCharacters)
            {
                if (maxTime < character.boneAction.maxBoneActionKeyTime)
                {
                    maxTime = character.boneAction.maxBoneActionKeyTime;
                }
            }
            RunCharactersToTimePosition(this.containedCharacters, 0);
            foreach (Character item in containedCharacters)
            {
                item.boneAction.positionAction.stepPositionHashtable.Clear();
            }
            foreach (Character item in containedCharacters)
            {
                item.ClearBindingInfo();
            }

            // Number of sub-steps per unit of time reading.
            int segmentCount = 10;

            for (int initialTimeScaleReading = 0; initialTimeScaleReading <= maxTime; initialTimeScaleReading++)
            {
                if (!this.CanSkipTime(containedCharacters, initialTimeScaleReading))
                {
                    ArrayList terrainCharacters;
                    ArrayList charactersInPlay;

                    ReorderCharactersBeforeUpdate(containedCharacters, initialTimeScaleReading, out terrainCharacters, out charactersInPlay);



                    // Reading 0 gets one pass because there is no earlier interval. Every later
                    // reading gets segmentCount passes over the interval just before it.
                    int timePositionNum = 1;
                    if(initialTimeScaleReading != 0)
                    timePositionNum = segmentCount;

                    for (int timePositionNo = 0; timePositionNo < timePositionNum; timePositionNo++)
                    {


                        // For a reading of 5, sub-steps 0 to 8 give 4.1, 4.2 … 4.9, and sub-step 9
                        // is set to exactly 5 below. For reading 0 the formula gives -0.9, but the
                        // single pass is also the last one, so it becomes 0.
                        float currentTimeScaleReading = (float)(initialTimeScaleReading - 1 + (float)(timePositionNo + 1) / (float)segmentCount);

                        // Forcing the exact integer on the last sub-step makes the equality test
                        // with initialTimeScaleReading below hold whatever the float rounding.
                        if (timePositionNo == (timePositionNum -1))
                        {
                            currentTimeScaleReading = initialTimeScaleReading;
                        }

                            for (int charNo = 0; charNo < 2; charNo++)
                            {
                            ArrayList characterArray;
                            if (charNo == 0)
                            {
                                characterArray = terrainCharacters;
                            }
                            else
                            {
                                characterArray = charactersInPlay;
                            }
                            Character.SortUpdateItems(characterArray, currentTimeScaleReading);
                            foreach (Character character in characterArray)
                            {
                                this.UpdateCharacterForDummyRun(character, currentTimeScaleReading, false);

                                

                                // Only the final sub-step records, and the key is the integer
                                // reading.
                                if (timePositionNo == (timePositionNum - 1))
                                {
                                    PositionAction.StepPosition stepPosition = new PositionAction.StepPosition(character.BaseMatrix, character.frameRoot.TransformMatrixPrev);
                                    character.boneAction.positionAction.stepPositionHashtable[initialTimeScaleReading] = stepPosition;
                                }

                                // Root-frame adjusting applies only to the selected character and
                                // only at the integer reading, not at the sub-steps.
                                if (autoRootFrameAdjusting && (character == SelectedCharacter)&& (currentTimeScaleReading == initialTimeScaleReading))
                                {
                                    BoneActionStep prevStep;
                                    int constraintFrontStepNo;
                                    BoneActionStep currentStep;
                                    int currentStepNo;
                                    BoneActionStep nextStep;
                                    int nextStepNo;
                                    this.GetPreviousAndCurrentAndNextActionSteps(initialTimeScaleReading, character, out prevStep, out constraintFrontStepNo, out currentStep, out currentStepNo, out nextStep, out nextStepNo);
                                    // Adjusts only when the current step is keyed exactly at this
                                    // reading and its style is hibernation or standing.
                                    if ((currentStep != null) && (currentStep.timeScaleReading == initialTimeScaleReading))
                                    {
                                        if ((currentStep.style == BoneActionStep.Style.INDEPENDENT_HIBERNATION) || (currentStep.style == BoneActionStep.Style.STANDING))
                                        {
                                            bool isNextToMovingStep = false;
                                            // A neighbour counts as moving when its style is
                                            // linearMove or INDEPENDENT_FREE_FLY. With no previous
                                            // step and more than two steps, the second-to-last
                                            // step in the list is tested instead, unless it is the
                                            // current step. The next step is tested only when the
                                            // earlier test found no moving neighbour.
                                            if (prevStep != null)
                                            {
                                                isNextToMovingStep = (prevStep.style == BoneActionStep.Style.linearMove) || (prevStep.style == BoneActionStep.Style.INDEPENDENT_FREE_FLY);
                                            }
                                            else if (character.boneAction.positionAction.steps.Count > 2)
                                            {
                                                BoneActionStep prevStepTmp = (BoneActionStep)character.boneAction.positionAction.steps[character.boneAction.positionAction.steps.Count - 2];
                                                if (prevStepTmp != currentStep)
                                                {
                                                    isNextToMovingStep = (prevStepTmp.style == BoneActionStep.Style.linearMove) || (prevStepTmp.style == BoneActionStep.Style.INDEPENDENT_FREE_FLY);
                                                }
                                            }
                                            if (!isNextToMovingStep)
                                            {
                                                if (nextStep != null)
                                                {
                                                    isNextToMovingStep = (nextStep.style == BoneActionStep.Style.linearMove)
                                                        || (nextStep.style == BoneActionStep.Style.INDEPENDENT_FREE_FLY);
                                                }
                                            }
                                            if (isNextToMovingStep)
                                            {
                                                // Every root-frame action step keyed at this reading
                                                // takes the root frame's transformPrev, the pose the
                                                // run has just produced.
                                                foreach (FrameActionStep frameActionStep2 in ((FrameAction)character.boneAction.frameActionsHashtable[character.frameRoot]).steps)
                                                {
                                                    if (frameActionStep2.timeScaleReading == initialTimeScaleReading)
                                                    {
                                                        frameActionStep2.boneActionSettings.matrix = character.frameRoot.transformPrev;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            foreach (Character orderChar in containedCharacters)
            {
                if (this.SortFreeFallSteps(orderChar, null))
                {
                    this.SortFreeFallSteps(orderChar, null);
                }
            }
            this.isUpdatingCharacters = true;
            UpdateView();
            mainForm.Cursor = originalCursor; //set cursor back.

        }

        /// <summary>
        /// Returns false as soon as any character has a step keyed exactly at this reading, or sits
        /// in a hibernation step followed by another hibernation step. It returns true only when no
        /// character meets either test, and it returns true for an empty list. For example, with
        /// steps keyed at 0 and 10 and no hibernation, reading 10 is run and reading 5 is skipped.
        /// </summary>
        private bool CanSkipTime(ArrayList charactersToRun, int timeScaleReading)
        {
            bool canSkip = true;
            foreach (Character character in charactersToRun)
            {
                BoneActionStep currentStep;
                int currentStepNo;
                BoneActionStep nextStep;
                int nextStepNo;
                this.GetCurrentAndNextActionSteps(timeScaleReading, character, out currentStep, out currentStepNo, out nextStep, out nextStepNo);
                if (timeScaleReading == currentStep.timeScaleReading)
                {
                    canSkip = false;
                    break;
                }
                else if ((nextStep != null) && (currentStep.style == BoneActionStep.Style.INDEPENDENT_HIBERNATION) && (nextStep.style == BoneActionStep.Style.INDEPENDENT_HIBERNATION))
                {
                    canSkip = false;
                    break;
                }
            }
            return canSkip;
        }

        /// <summary>
        /// Each unbroken run of INDEPENDENT_FREE_FLY position steps becomes one group. The start is
        /// the step just before the run, or step 0 if the run begins there. The highest is the
        /// run's step with the greatest Position.Y; the first one wins ties, because the test is
        /// strict. The end is the first step after the run, or the last step if the run reaches the
        /// end. For example, styles [S, F, F, S] with Y values 3 and 5 on steps 1 and 2 give start
        /// 0, highest 2 and end 3.
        /// </summary>
        private ArrayList ContructFreeFallGroups(Character character)
        {
            ArrayList freeFallGroups = new ArrayList();
            bool onFreeFall = false;
            for (int i = 0; i < character.boneAction.positionAction.steps.Count; i++)
            {
                BoneActionStep step = (BoneActionStep)character.boneAction.positionAction.steps[i];

                if (step.style == BoneActionStep.Style.INDEPENDENT_FREE_FLY)
                {
                    if (!onFreeFall)
                    {
                        onFreeFall = true;
                        FreeFallGroup group = new FreeFallGroup();
                        if (i > 0)
                        {
                            group.startStepNo = i - 1;
                        }
                        else
                        {
                            group.startStepNo = i;
                        }
                        group.highestStepNo = i;
                        freeFallGroups.Add(group);
                    }
                    else
                    {
                        FreeFallGroup group = (FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1];
                        float maxY = ((BoneActionStep)character.boneAction.positionAction.steps[group.highestStepNo]).Position.Y;
                        if (step.Position.Y > maxY)
                        {
                            ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).highestStepNo = i;
                        }
                    }
                }
                else if (onFreeFall)
                {
                    onFreeFall = false;
                    ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).endStepNo = i;
                }

                // A run that reaches the last step is closed at that index, so the final free-fly
                // step is both in the run and its end.
                if ((i == character.boneAction.positionAction.steps.Count - 1) && (onFreeFall))
                {
                    onFreeFall = false;
                    ((FreeFallGroup)freeFallGroups[freeFallGroups.Count - 1]).endStepNo = i;
                }
            }


            // Groups with end at or before start are dropped; a single [F] step gives start 0 and
            // end 0 and is removed. Removal is done from a second list because an ArrayList cannot
            // be changed while it is being enumerated.
            ArrayList freeFallGroupsToRemove = new ArrayList();
            foreach (FreeFallGroup group in freeFallGroups)
            {
                if (group.endStepNo <= group.startStepNo)
                {
                    freeFallGroupsToRemove.Add(group);
                }
            }
            foreach (FreeFallGroup group in freeFallGroupsToRemove)
            {
                freeFallGroups.Remove(group);
            }
            return freeFallGroups;
        }

        /// <summary>
        /// Rebuilds the character's stored free-fall groups from its current steps and sets rise
        /// parameters on each group's start step and fall parameters on its highest step. It then
        /// replays the chosen groups with free-fall effect. A null argument replays every rebuilt
        /// group, and a non-null list is replayed as given. It returns false with nothing else done
        /// when the character has no groups, and true otherwise.
        /// </summary>
        private bool SortFreeFallSteps(Character character, ArrayList freeFallGroups)
        {
            character.boneAction.positionAction.freeFallGroups = this.ContructFreeFallGroups(character);

            if (freeFallGroups == null)
            {
                freeFallGroups = character.boneAction.positionAction.freeFallGroups;
            }

            if (character.boneAction.positionAction.freeFallGroups.Count > 0)
            {
                foreach (FreeFallGroup group in character.boneAction.positionAction.freeFallGroups)
                {
                    BoneActionStep startStep = (BoneActionStep)character.boneAction.positionAction.steps[group.startStepNo];
                    BoneActionStep heightestStep = (BoneActionStep)character.boneAction.positionAction.steps[group.highestStepNo];
                    BoneActionStep endStep = (BoneActionStep)character.boneAction.positionAction.steps[group.endStepNo];
                    if (group.startStepNo != group.highestStepNo)
                    {
                        // For a step attached to a frame, the point used is the origin transformed
                        // by the step's static base matrix times the attach frame's combined
                        // matrix, which places it in the attached frame.
                        Vector3 startPoint = startStep.Position;
                        if (startStep.frameAttachTo != null)
                        {
                            startPoint = Vector3.TransformCoordinate(Vector3.Zero, startStep.baseMatrixStatic * startStep.attachFrameCombinedMatrix.matrix);
                        }
                        Vector3 heightestPoint = heightestStep.Position;
                        if (heightestStep.frameAttachTo != null)
                        {
                            heightestPoint = Vector3.TransformCoordinate(Vector3.Zero, heightestStep.baseMatrixStatic * heightestStep.attachFrameCombinedMatrix.matrix);
                        }

                        // Rise phase: with t readings and vertical change dy, the horizontal speed
                        // is the horizontal distance over t, gravity is sign(dy)·2|dy|/t², and the
                        // upward speed is gravity·t. These values satisfy dy = speedV·t −
                        // gravity·t²/2, with vertical speed zero at t. For example, dy = 8, t = 4
                        // and a horizontal distance of 12 give gravity 1, speedV 4 and a speedH
                        // length of 3.
                        Vector3 vector = heightestPoint - startPoint;
                        Vector3 horizonMove = new Vector3(vector.X, 0, vector.Z);
                        Vector3 verticalMove = new Vector3(0, vector.Y, 0);
                        float stepNum = heightestStep.timeScaleReading - startStep.timeScaleReading;

                        Vector3 speedH = horizonMove;
                        speedH.Normalize();
                        speedH = speedH * horizonMove.Length() / stepNum;

                        float gravity = System.Math.Sign(verticalMove.Y) * 2 * verticalMove.Length() / (stepNum * stepNum);

                        Vector3 speedY = new Vector3(0, 1, 0);


                        speedY = speedY * gravity * stepNum;

                        startStep.speedH = speedH;
                        startStep.speedV = speedY;
                        startStep.gravity = gravity;
                    }

                    if (group.highestStepNo != group.endStepNo)
                    {
                        Vector3 startPoint = heightestStep.Position;
                        if (heightestStep.frameAttachTo != null)
                        {
                            startPoint = Vector3.TransformCoordinate(Vector3.Zero, heightestStep.baseMatrixStatic * heightestStep.attachFrameCombinedMatrix.matrix);
                        }
                        Vector3 endPoint = endStep.Position;
                        if (endStep.frameAttachTo != null)
                        {
                            endPoint = Vector3.TransformCoordinate(Vector3.Zero, endStep.baseMatrixStatic * endStep.attachFrameCombinedMatrix.matrix);
                        }
                        Vector3 vector = endPoint - startPoint;
                        Vector3 horizonMove = new Vector3(vector.X, 0, vector.Z);
                        Vector3 verticalMove = new Vector3(0, vector.Y, 0);
                        float stepNum = endStep.timeScaleReading - heightestStep.timeScaleReading;

                        Vector3 speedH = horizonMove;
                        speedH.Normalize();
                        speedH = speedH * horizonMove.Length() / stepNum;

                        // Fall phase: the motion starts at rest, and the negated sign makes a drop
                        // give positive gravity. For example, dy = −8 over t = 4 gives gravity 1,
                        // and g·t²/2 = 8 matches the drop.
                        float gravity = -System.Math.Sign(verticalMove.Y) * 2 * verticalMove.Length() / (stepNum * stepNum);
                        heightestStep.speedH = speedH;
                        heightestStep.speedV = Vector3.Zero;
                        heightestStep.gravity = gravity;
                    }
                }

                foreach (FreeFallGroup group in freeFallGroups)
                {
                    // Each replay starts from the group's start step, so BaseMatrix is first set
                    // to that step's static base matrix.
                    character.BaseMatrix = ((BoneActionStep)character.boneAction.positionAction.steps[group.startStepNo]).baseMatrixStatic;
                    ArrayList steps = new ArrayList();
                    // Steps from start to end inclusive are replayed, each at its own
                    // timeScaleReading rather than at every integer time. isUpdatingFreeFallData
                    // is true only during this replay.
                    for (int i = 0; i < character.boneAction.positionAction.steps.Count; i++)
                    {
                        if ((i >= group.startStepNo) && (i <= group.endStepNo))
                        {
                            steps.Add(character.boneAction.positionAction.steps[i]);
                        }
                    }
                    character.isUpdatingFreeFallData = true;
                    for (int i = 0; i < steps.Count; i++)
                    {

                        this.UpdateCharacterForDummyRun(character, ((BoneActionStep)steps[i]).timeScaleReading, true);
                    }
                    character.isUpdatingFreeFallData = false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clamps a negative reading to 0 and sets the time scaler's CurrentScaleNum to it before
        /// running the characters to that position.
        /// </summary>
        private void RunCharactersToTimeScaleReading(ArrayList charactersIn, int timeScaleReading)
        {
            if (timeScaleReading < 0)
            {
                timeScaleReading = 0;
            }
            timeScaler.CurrentScaleNum = timeScaleReading;

            RunCharactersToTimePosition(charactersIn, timeScaleReading);
        }
    }
}
