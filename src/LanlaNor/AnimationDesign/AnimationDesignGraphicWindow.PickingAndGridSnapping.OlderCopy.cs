/*
 * Handles three jobs for the design window: copying the selected character together with the
 * characters found attached to it, picking bones or characters under the mouse, and drawing the
 * grid-snap marker. Picking works from the world-space ray that cursorClerk builds from the
 * cursor. Bones are ranked by depth along the eye's look direction, and characters by their
 * distance from that ray. Copying builds every clone first and then points the clones' references
 * at each other. The new characters are put in an undo record, posed at the current time and
 * handed to the move operation. Snap drawing turns a fixed screen size into world units and draws
 * squares and axis lines around the snapped point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Runs only in modeling or curveCharacterCreation mode, only when DesignModeForEmbeded is
        /// false, and only when a character is selected; otherwise it does nothing. Each character
        /// in the attaching set is cloned. The clones' bone-action references that point into the
        /// original set are moved to the matching clone. An undo record is created, the clones are
        /// posed at the current time, and the selected clone is handed to the move operation with
        /// the other clones.
        /// </summary>
        private void CopySelectedCharacterAndAttatchingCharacters()
        {
            if (this.designMode == DesignMode.modeling || this.designMode == DesignMode.curveCharacterCreation)
            {
                if (!this.DesignModeForEmbeded)
                {
                    if (this.SelectedCharacter != null)
                    {
                        // The remapping below depends on list and list2 staying index-aligned:
                        // list2[i] is always the copy of list[i].
                        ArrayList list = Character.FindAllAttachingCharacters(this.SelectedCharacter, base.containedCharacters, -1);
                        ArrayList list2 = new ArrayList();
                        // Receives the copy of the selected character so it can lead the move
                        // operation. It stays null if list does not contain the selected
                        // character.
                        Character character = null;
                        foreach (Character character2 in list)
                        {
                            Character item = this.CopyCharacter(character2);
                            // Bone picking in FindSelectedBoneUnderCursor only looks at characters
                            // with boneVisible set, so the copies' bones can be picked straight
                            // away.
                            item.boneVisible = true;
                            list2.Add(item);
                            if (character2 == this.SelectedCharacter)
                            {
                                character = item;
                            }
                        }
                        // Second pass, run only after every copy exists, because a reference can
                        // point to a character that is copied later in the list. References to
                        // characters outside the copied set are left pointing at their original
                        // targets.
                        foreach (Character character2 in list2)
                        {
                            // Position steps whose frameAttachTo belongs to an original in list
                            // are moved to the frame with the same name on that original's copy.
                            foreach (BoneActionStep step in character2.boneAction.positionAction.steps)
                            {
                                if (step.frameAttachTo != null)
                                {
                                    for (int i = 0; i < list.Count; i++)
                                    {
                                        // Matching is by object identity against the originals.
                                        // For example, a step attached to a frame of list[2] is
                                        // given the frame of the same name from list2[2].
                                        if (((Character)list[i]) == step.frameAttachTo.character)
                                        {
                                            step.frameAttachTo = ((Character)list2[i]).GetFrame(step.frameAttachTo.Name);
                                            // Constraint frames are only remapped when the attach
                                            // target was remapped. They are looked up by name on
                                            // the same copy as the attach target, and a new array
                                            // replaces the old one.
                                            if (((step.stringConstraintFrames != null) && (step.stringConstraintFrames.Length > 0)))
                                            {
                                                FrameDerived[] stringConstraintFrames = new FrameDerived[step.stringConstraintFrames.Length];
                                                for (int j = 0; j < stringConstraintFrames.Length; j++)
                                                {
                                                    stringConstraintFrames[j] = ((Character)list2[i]).GetFrame(step.stringConstraintFrames[j].Name);
                                                }
                                                step.stringConstraintFrames = stringConstraintFrames;
                                            }
                                        }
                                    }
                                }
                            }
                            // Every frame action of the copy is walked so that its focusing frame
                            // and attaching target can be remapped in the same way.
                            foreach (FrameAction action in character2.boneAction.frameActionsHashtable.Values)
                            {
                                foreach (FrameActionStep step2 in action.steps)
                                {
                                    if (step2.focusingFrame != null)
                                    {
                                        // The focusing frame is swapped for the frame of the same
                                        // name on the copy whose original owns it.
                                        for (int k = 0; k < list.Count; k++)
                                        {
                                            if (((Character)list[k]) == step2.focusingFrame.character)
                                            {
                                                step2.focusingFrame = ((Character)list2[k]).GetFrame(step2.focusingFrame.Name);
                                            }
                                        }
                                    }
                                    if (step2.attachingInfo != null)
                                    {
                                        // An attaching frame takes priority. The curve-character
                                        // target is only looked at when there is no attaching
                                        // frame.
                                        if (step2.attachingInfo.attachingFrame != null)
                                        {
                                            for (int k = 0; k < list.Count; k++)
                                            {
                                                if (((Character)list[k]) == step2.attachingInfo.attachingFrame.character)
                                                {
                                                    step2.attachingInfo.attachingFrame = ((Character)list2[k]).GetFrame(step2.attachingInfo.attachingFrame.Name);
                                                }
                                            }
                                        }
                                        else if (step2.attachingInfo.attachingCurveCharacter != null)
                                        {
                                            for (int k = 0; k < list.Count; k++)
                                            {
                                                // Here the whole character is the target, so the
                                                // copy at the same index is taken directly instead
                                                // of a frame being looked up by name.
                                                if (((Character)list[k]) == step2.attachingInfo.attachingCurveCharacter)
                                                {
                                                    step2.attachingInfo.attachingCurveCharacter = (CurveCharacter)list2[k];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A separate list is taken because list2 is changed further down. The undo
                        // record therefore keeps every copy, including the selected one.
                        ArrayList arrayList2 = new ArrayList();
                        foreach (Character character3 in list2)
                        {
                            arrayList2.Add(character3);
                        }
                        // All copies are recorded as one add operation, so a single undo removes
                        // the whole group.
                        base.undoRedoManager.CreateAddCharacterRecordForUndo(arrayList2, true);
                        // Poses the copies at the timeline's current scale position before the
                        // user starts moving them.
                        this.RunCharactersToTimePosition(list2, this.timeScaler.currentScaleNum);
                        // After this removal, list2 holds only the companion copies, which move
                        // together with the selected copy.
                        list2.Remove(character);
                        base.operationManager.ActivateMoveObjectOperation(character, list2);
                    }
                }
            }
        }

        /// <summary>
        /// Every copy in this window goes through the clone-based path, not the database path.
        /// </summary>
        private Character CopyCharacter(Character sourceCharacter)
        {
            return this.CopyCharacterNotUsingDB(sourceCharacter);
        }

        /// <summary>
        /// Builds a new character through AddCharacterToScene. That call is fed by the
        /// newAddedCharacterID, newAddedMeshID and newAddedActionID fields, so those fields must be
        /// set first. The action ID is -1 because the action is cloned from the source further
        /// down. Render settings and per-frame scales are then copied over, and the sound data and
        /// bone action are copied in the same order as in the clone-based path.
        /// </summary>
        private Character CopyCharacterUsingDB(Character sourceCharacter)
        {
            base.newAddedCharacterID = sourceCharacter.characterID;
            base.newAddedMeshID = sourceCharacter.meshID;
            base.newAddedActionID = -1;
            Character fromChar = this.AddCharacterToScene();
            fromChar.SpecularColor = sourceCharacter.SpecularColor;
            fromChar.SpecularPower = sourceCharacter.SpecularPower;
            fromChar.LightingEnabled = sourceCharacter.LightingEnabled;
            fromChar.FaceCullMode = sourceCharacter.FaceCullMode;
            // Frames are matched by name. A frame of the new character that the source lacks keeps
            // its own freshScale.
            foreach (FrameDerived derived2 in fromChar.allFrames)
            {
                FrameDerived frame = sourceCharacter.GetFrame(derived2.Name);
                if (frame != null)
                {
                    derived2.freshScale = frame.freshScale;
                }
            }
            // Runs after the frame scales are copied and before the action-level scale is applied.
            fromChar.SetupAnimationDrawingData();
            fromChar.ActionLevelScale = sourceCharacter.ActionLevelScale;
            ((SoundManager)base.soundManager).CopySoundFileForNewCharacter(sourceCharacter, fromChar);
            // The action is cloned with the new character as its owner, after the sound file copy.
            fromChar.boneAction = sourceCharacter.boneAction.Clone(fromChar, base.soundManager);
            // The buffer is created for the new character and its cloned action. Effects are then
            // moved onto that buffer, so the buffer has to exist first.
            fromChar.boneAction.secondaryBuffer = ((SoundManager)base.soundManager).CreateSoundBuffer(fromChar, fromChar.boneAction);
            SoundManager.TransPlantEffect(sourceCharacter.boneAction.effectInfos, fromChar.boneAction.effectInfos, fromChar.boneAction.secondaryBuffer);
            fromChar.SetSpecularSetting(fromChar.SpecularColor, fromChar.SpecularPower);
            return fromChar;
        }

        /// <summary>
        /// Clones the source and gives the clone a name that is checked against the characters
        /// already in the window before it is added. The name combo box is then refreshed so the
        /// new name appears. After that, it rebuilds animation drawing data and replaces the
        /// clone's bone action with one bound to the new character and its own sound buffer.
        /// </summary>
        private Character CopyCharacterNotUsingDB(Character sourceCharacter)
        {
            Character newChar = sourceCharacter.Clone();
            AnimationStorer.SetCharacterName(newChar, base.containedCharacters);
            base.AddCharacter(newChar);
            this.ResetCharacterNameComboBox();

            newChar.SetupAnimationDrawingData();
            newChar.ActionLevelScale = sourceCharacter.ActionLevelScale;
            ((SoundManager)base.soundManager).CopySoundFileForNewCharacter(sourceCharacter, newChar);
            // Replaces whatever bone action Clone left on the new character with a clone bound to
            // newChar and the sound manager.
            newChar.boneAction = sourceCharacter.boneAction.Clone(newChar, base.soundManager);
            newChar.boneAction.secondaryBuffer = ((SoundManager)base.soundManager).CreateSoundBuffer(newChar, newChar.boneAction);
            // Effect settings from the source action are moved onto the new action's secondary
            // buffer, which must already have been created on the line before.
            SoundManager.TransPlantEffect(sourceCharacter.boneAction.effectInfos, newChar.boneAction.effectInfos, newChar.boneAction.secondaryBuffer);
            // Passes the copy's own specular values back through SetSpecularSetting so the setter
            // runs with them.
            newChar.SetSpecularSetting(newChar.SpecularColor, newChar.SpecularPower);
            return newChar;
        }

        /// <summary>
        /// For effect, billboard and flag characters only, the root frame's previous transform is
        /// pre-multiplied by a rotation of pi/2 radians about Z. The frame matrices are then
        /// updated so the child frames follow. Other character types are left unchanged. Calling it
        /// twice on the same character rotates it by a full 180 degrees.
        /// </summary>
        private void InitialiseCharacterPosition(Character character)
        {
            if (((character is EffectCharacter) || (character is BillBoardCharacter)) || (character is FlagCharacter))
            {
                character.frameRoot.TransformMatrixPrev = Matrix.RotationZ(1.5707964f) * character.frameRoot.TransformMatrixPrev;
                character.UpdateFrameMatrices();
            }
        }

        /// <summary>
        /// Convenience overload that always leaves virtual bones out of the search.
        /// </summary>
        public FrameDerived FindSelectedBoneUnderCursor(Character characterHint, params Character[] excludeCharacters)
        {
            return this.FindSelectedBoneUnderCursor(characterHint, true, excludeCharacters);
        }

        /// <summary>
        /// Returns the bone under the cursor that lies nearest in front of the eye, or null. It
        /// also updates the frame-name text box on the main form.
        /// </summary>
        public FrameDerived FindSelectedBoneUnderCursor(Character characterHint, bool excludeVirtualBone, params Character[] excludeCharacters)
        {
            Vector3 vPickRayOrig = new Vector3();
            Vector3 vPickRayDir = new Vector3();
            base.cursorClerk.GetCursorPtAndDirInWorldSpace(ref vPickRayOrig, ref vPickRayDir);

            ArrayList list = new ArrayList();
            // Only characters whose bones are shown take part. The copy routine sets boneVisible
            // on new copies so they qualify.
            foreach (Character character in base.containedCharacters)
            {
                if (character.boneVisible)
                {
                    list.Add(character);
                }
            }
            ArrayList list2 = new ArrayList();
            if (((float)list.Count) > 0f)
            {
                foreach (Character character2 in list)
                {
                    bool flag = false;
                    if (excludeCharacters != null)
                    {
                        // Characters in excludeCharacters are compared by reference and skipped.
                        foreach (Character character3 in excludeCharacters)
                        {
                            if (character2 == character3)
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    if (!flag && character2.isDesignVisible)
                    {
                        // With a hint, every character other than the hint is skipped. Only the
                        // hint is tested, with FindUnderCursorBone, and the loop then stops, so at
                        // most one candidate is collected.
                        if (characterHint != null)
                        {
                            if (characterHint != character2)
                            {
                                continue;
                            }
                            FrameDerived hintItem = character2.FindUnderCursorBone(vPickRayOrig, vPickRayDir, excludeVirtualBone);
                            if (hintItem != null)
                            {
                                list2.Add(hintItem);
                            }
                            // Stops even when the hint yields no bone, so no other character is
                            // tried.
                            break;
                        }
                        // Without a hint, every eligible character is tested with
                        // FindUnderCursorBone2, and each hit becomes a candidate.
                        FrameDerived item = character2.FindUnderCursorBone2(vPickRayOrig, vPickRayDir, excludeVirtualBone);
                        if (item != null)
                        {
                            list2.Add(item);
                        }
                    }
                }
            }

            // lookAtRay is not normalised. The dot products below are scaled by its length, but
            // their order, and so the nearest choice, stays the same.
            Vector3 lookAtRay = base.selectedPresentTarget.vEyeLookAtPt - base.selectedPresentTarget.vEyePt;
            float maxValue = float.MaxValue;
            FrameDerived selectedFrame = null;

            foreach (FrameDerived derived3 in list2)
            {
                if (derived3 != null)
                {
                    Vector3 rT = derived3.designPurposeProperties.BoneCenterPt - base.selectedPresentTarget.vEyePt;
                    float num = Vector3.Dot(rT, lookAtRay);
                    // Bones at or behind the eye give a dot product of zero or less and are
                    // rejected. For example, with the eye at the origin and lookAtRay (0,0,10), a
                    // bone centre at (1,0,5) gives 50 and one at (0,0,-3) gives -30. The smallest
                    // positive value wins.
                    if (num > 0f && num < maxValue)
                    {
                        maxValue = num;
                        selectedFrame = derived3;
                    }
                }
            }

            AnimationDesignForm animationDesignForm = (AnimationDesignForm)base.mainForm;

            // When nothing is picked, the box shows the currently selected frame instead, or is
            // cleared when there is none. A frame with a null name is shown as "Root_Bone". The
            // text is only written when it differs.
            if (selectedFrame == null)
            {
                if (SelectedFrame != null)
                {
                    if (SelectedFrame.Name != null)
                    {
                        if (animationDesignForm.txtFrameName.Text != SelectedFrame.Name)
                        {
                            animationDesignForm.txtFrameName.Text = SelectedFrame.Name;
                        }
                    }
                    else if (animationDesignForm.txtFrameName.Text != "Root_Bone")
                    {
                        animationDesignForm.txtFrameName.Text = "Root_Bone";
                    }
                }
                else if (animationDesignForm.txtFrameName.Text != string.Empty)
                {
                    animationDesignForm.txtFrameName.Text = string.Empty;
                }
            }
            else
            {
                // A picked frame's name goes into the box, and "Root_Bone" is used when the name
                // is null. Again the text is only written on a change.
                if (selectedFrame.Name != null)
                {
                    if (animationDesignForm.txtFrameName.Text != selectedFrame.Name)
                    {
                        animationDesignForm.txtFrameName.Text = selectedFrame.Name;
                    }
                }
                else if (animationDesignForm.txtFrameName.Text != "Root_Bone")
                {
                    animationDesignForm.txtFrameName.Text = "Root_Bone";
                }
            }

            return selectedFrame;
        }

        /// <summary>
        /// Collects, in containment order, every character whose IsUnderCursor test passes for the
        /// cursor ray with a range of 10000 and the given radius modifier.
        /// </summary>
        private ArrayList FindUnderCursorCharacters(float characterRadiusModifier)
        {
            Vector3 rayOrigin = new Vector3();
            Vector3 rayDirection = new Vector3();
            base.cursorClerk.GetCursorPtAndDirInWorldSpace(ref rayOrigin, ref rayDirection);
            ArrayList list = new ArrayList();
            foreach (Character character in base.containedCharacters)
            {
                if (character.IsUnderCursor(10000f, rayOrigin, rayDirection, characterRadiusModifier))
                {
                    list.Add(character);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the hit character whose ObjectCenter is closest to the cursor ray, or null when
        /// nothing is hit.
        /// </summary>
        public Character FindUnderCursorCharacter(float characterRadiusModifier)
        {
            ArrayList list = this.FindUnderCursorCharacters(characterRadiusModifier);
            Vector3 vPickRayOrig = new Vector3();
            Vector3 vPickRayDir = new Vector3();
            base.cursorClerk.GetCursorPtAndDirInWorldSpace(ref vPickRayOrig, ref vPickRayDir);

            Character character = null;
            float maxValue = float.MaxValue;
            foreach (Character character2 in list)
            {
                // The part of v along the ray is removed, and what is left is the perpendicular
                // offset when vPickRayDir has unit length. For example, origin (0,0,0), direction
                // (0,0,1) and centre (3,4,10) give a projection of (0,0,10), a remainder of
                // (3,4,0) and a distance of 5.
                Vector3 v = character2.ObjectCenter - vPickRayOrig;
                Vector3 vector3 = Vector3.Dot(v, vPickRayDir) * vPickRayDir;
                Vector3 vector4 = v - vector3;
                float single = vector4.Length();
                if (single < maxValue)
                {
                    maxValue = single;
                    character = character2;
                }
            }

            return character;
        }

        /// <summary>
        /// Draws nothing unless point or line snapping is enabled and a point or a horizontal or
        /// vertical line has actually snapped. It draws a square in the grid plane around the
        /// snapped point, a longer line along the plane normal, and longer lines along each snapped
        /// direction.
        /// </summary>
        private void DrawGridSnapping()
        {
            if (screenSnapInfo.gridSnapInfo.snapToPoint || screenSnapInfo.gridSnapInfo.snapToLine)
            {
                if (((screenSnapInfo.gridSnapInfo.pointSnapped || screenSnapInfo.gridSnapInfo.lineSnappedH) || 
                    screenSnapInfo.gridSnapInfo.lineSnappedV))
                {
                    // The marker half-size is fixed at 5 screen units and converted to world units
                    // here, so it keeps its size on screen at any zoom.
                    float size = 5f;
                    float num2;
                    if (base.orthographicView)
                    {
                        Vector3 vector = base.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(size, 0f));
                        num2 = vector.Length();
                    }
                    else
                    {
                        // In perspective the screen-to-world length is scaled by how far the
                        // snapped point is compared with the screen centre. For example, num5 =
                        // 0.1 with distances 20 and 10 gives num2 = 0.2, so farther points get
                        // larger world markers.
                        float screenCenterPtToEyeLength = base.cursorClerk.GetScreenCenterPtToEyeLength();
                        float worldPtToEyeScreenDistance = base.cursorClerk.GetWorldPtToEyeScreenDistance(screenSnapInfo.gridSnapInfo.snappedPoint);
                        float num5 = base.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(size, 0f)).Length();
                        num2 = (num5 * worldPtToEyeScreenDistance) / screenCenterPtToEyeLength;
                    }
                    float num6 = base.viewPortFontScale * num2;
                    // Whatever the variable names say, blue holds magenta, which is used for
                    // squares and normal lines, and green holds cyan, which is used for
                    // snapped-direction lines.
                    int blue = Color.Magenta.ToArgb();
                    int green = Color.Cyan.ToArgb();
                    Matrix viewProjection = base.matView * base.matProj;
                    Vector3 snappedPoint = screenSnapInfo.gridSnapInfo.snappedPoint;
                    // When the orthographic grid is shown, drawing happens in the directional
                    // view's frame. The point is moved by the inverse of that matrix, and the same
                    // matrix is placed in front of view-projection, so the point still lands at
                    // its world position on screen.
                    if (base.selectedPresentTarget.orthographicGridVisible)
                    {
                        viewProjection = ((base.CurrentPresentTarget.directionalViewDefinitionMatrix * base.matView) * base.matProj);
                        snappedPoint = Vector3.TransformCoordinate(screenSnapInfo.gridSnapInfo.snappedPoint, Matrix.Invert(base.CurrentPresentTarget.directionalViewDefinitionMatrix));
                    }

                    // All line draws for the marker happen between Begin and End on line_WD1.
                    base.line_WD1.Begin();
                    // Index 0 is the X-normal grid, so the main square lies in the YZ plane. Each
                    // square has five points, the last repeating the first to close the outline.
                    if (screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 0)
                    {
                        Vector3[] vectorArray = new Vector3[5];
                        vectorArray[0] = snappedPoint + new Vector3(0f, -num6, -num6);
                        vectorArray[1] = snappedPoint + new Vector3(0f, num6, -num6);
                        vectorArray[2] = snappedPoint + new Vector3(0f, num6, num6);
                        vectorArray[3] = snappedPoint + new Vector3(0f, -num6, num6);
                        vectorArray[4] = vectorArray[0];
                        base.line_WD1.DrawTransformed(vectorArray, viewProjection, new Color4(blue));
                        // When the orthographic grid is visible and the current present target is
                        // not the selected one, the two other axis-aligned squares are added, so
                        // the point is marked in all three planes.
                        if (base.orthographicGridVisible && !base.IsCurrentPresentTargetSelected)
                        {
                            Vector3[] vectorArray2 = new Vector3[5];
                            vectorArray2[0] = snappedPoint + new Vector3(-num6, 0f, -num6);
                            vectorArray2[1] = snappedPoint + new Vector3(num6, 0f, -num6);
                            vectorArray2[2] = snappedPoint + new Vector3(num6, 0f, num6);
                            vectorArray2[3] = snappedPoint + new Vector3(-num6, 0f, num6);
                            vectorArray2[4] = vectorArray2[0];
                            base.line_WD1.DrawTransformed(vectorArray2, viewProjection, new Color4(blue));
                            Vector3[] vectorArray3 = new Vector3[5];
                            vectorArray3[0] = snappedPoint + new Vector3(-num6, -num6, 0f);
                            vectorArray3[1] = snappedPoint + new Vector3(num6, -num6, 0f);
                            vectorArray3[2] = snappedPoint + new Vector3(num6, num6, 0f);
                            vectorArray3[3] = snappedPoint + new Vector3(-num6, num6, 0f);
                            vectorArray3[4] = vectorArray3[0];
                            base.line_WD1.DrawTransformed(vectorArray3, viewProjection, new Color4(blue));
                        }
                        Vector3[] vectorArray4 = new Vector3[2];
                        // A horizontal snap or a point snap draws a cyan Z line with a half-length
                        // of three marker sizes.
                        if (screenSnapInfo.gridSnapInfo.lineSnappedH || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray4[0] = snappedPoint + new Vector3(0f, 0f, -3f * num6);
                            vectorArray4[1] = snappedPoint + new Vector3(0f, 0f, 3f * num6);
                            base.line_WD1.DrawTransformed(vectorArray4, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray4[0] = snappedPoint + new Vector3(0f, 0f, -1f * num6);
                            vectorArray4[1] = snappedPoint + new Vector3(0f, 0f, 1f * num6);
                        }

                        Vector3[] vectorArray5 = new Vector3[2];
                        // A vertical snap or a point snap draws a cyan Y line of the same length.
                        if (screenSnapInfo.gridSnapInfo.lineSnappedV || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray5[0] = snappedPoint + new Vector3(0f, -3f * num6, 0f);
                            vectorArray5[1] = snappedPoint + new Vector3(0f, 3f * num6, 0f);
                            base.line_WD1.DrawTransformed(vectorArray5, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray5[0] = snappedPoint + new Vector3(0f, -1f * num6, 0f);
                            vectorArray5[1] = snappedPoint + new Vector3(0f, 1f * num6, 0f);
                        }

                        // The plane-normal X line is always drawn in magenta with a half-length of
                        // twice the marker size.
                        Vector3[] vectorArray6 = new Vector3[2];
                        vectorArray6[0] = snappedPoint + new Vector3(-2f * num6, 0f, 0f);
                        vectorArray6[1] = snappedPoint + new Vector3(2f * num6, 0f, 0f);
                        base.line_WD1.DrawTransformed(vectorArray6, viewProjection, new Color4(blue));
                    }
                    else if (screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 1)
                    {
                        // Index 1 is the Y-normal grid, so the square lies in the XZ plane.
                        // vector4 scales the marker per axis and is 1 on every axis unless
                        // work-plane snapping changes it.
                        Vector3 vector3 = snappedPoint;
                        Vector3 vector4 = new Vector3(1f, 1f, 1f);
                        // With work-plane snapping, drawing uses the work plane's present matrix.
                        // The point is moved into that plane's local frame, and the X and Z marker
                        // sizes are divided by the work plane's scale. For example, vScale.X = 2
                        // halves num7.
                        if (workPlaneSnapEnabled)
                        {
                            viewProjection = (workplanePresentMatrix * base.matView) * base.matProj;
                            vector3 = Vector3.TransformCoordinate(vector3, Matrix.Invert(workplanePresentMatrix));
                            vector4 = new Vector3(1f / base.workPlane.vScale.X, 1f, 1f / base.workPlane.vScale.Z);
                            // A zero scale makes the reciprocal infinite. The factor is then set
                            // to 0, which flattens the marker along that axis instead of drawing
                            // with an infinite coordinate.
                            if (float.IsInfinity(vector4.X) || float.IsNaN(vector4.X))
                            {
                                vector4.X = 0f;
                            }
                            if (float.IsInfinity(vector4.Y) || float.IsNaN(vector4.Y))
                            {
                                vector4.Y = 0f;
                            }
                            if (float.IsInfinity(vector4.Z) || float.IsNaN(vector4.Z))
                            {
                                vector4.Z = 0f;
                            }
                        }
                        float num7 = num6 * vector4.X;
                        float num8 = num6 * vector4.Y;
                        float num9 = num6 * vector4.Z;
                        Vector3[] vectorArray7 = new Vector3[5];
                        vectorArray7[0] = vector3 + new Vector3(-num7, 0f, -num9);
                        vectorArray7[1] = vector3 + new Vector3(num7, 0f, -num9);
                        vectorArray7[2] = vector3 + new Vector3(num7, 0f, num9);
                        vectorArray7[3] = vector3 + new Vector3(-num7, 0f, num9);
                        vectorArray7[4] = vectorArray7[0];
                        base.line_WD1.DrawTransformed(vectorArray7, viewProjection, new Color4(blue));
                        // The extra orthogonal squares are left out when work-plane snapping is
                        // on, as well as under the conditions used for index 0.
                        if (base.orthographicGridVisible && (!base.IsCurrentPresentTargetSelected && !workPlaneSnapEnabled))
                        {
                            Vector3[] vectorArray8 = new Vector3[5];
                            vectorArray8[0] = vector3 + new Vector3(0f, -num8, -num9);
                            vectorArray8[1] = vector3 + new Vector3(0f, num8, -num9);
                            vectorArray8[2] = vector3 + new Vector3(0f, num8, num9);
                            vectorArray8[3] = vector3 + new Vector3(0f, -num8, num9);
                            vectorArray8[4] = vectorArray8[0];
                            base.line_WD1.DrawTransformed(vectorArray8, viewProjection, new Color4(blue));
                            Vector3[] vectorArray9 = new Vector3[5];
                            vectorArray9[0] = vector3 + new Vector3(-num7, -num8, 0f);
                            vectorArray9[1] = vector3 + new Vector3(num7, -num8, 0f);
                            vectorArray9[2] = vector3 + new Vector3(num7, num8, 0f);
                            vectorArray9[3] = vector3 + new Vector3(-num7, num8, 0f);
                            vectorArray9[4] = vectorArray9[0];
                            base.line_WD1.DrawTransformed(vectorArray9, viewProjection, new Color4(blue));
                        }
                        Vector3[] vectorArray10 = new Vector3[2];
                        // On this plane a horizontal or point snap is drawn along X and a vertical
                        // or point snap along Z, both cyan and three times as long.
                        if (screenSnapInfo.gridSnapInfo.lineSnappedH || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray10[0] = vector3 + new Vector3(-3f * num7, 0f, 0f);
                            vectorArray10[1] = vector3 + new Vector3(3f * num7, 0f, 0f);
                            base.line_WD1.DrawTransformed(vectorArray10, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray10[0] = vector3 + new Vector3(-1f * num7, 0f, 0f);
                            vectorArray10[1] = vector3 + new Vector3(1f * num7, 0f, 0f);
                        }
                        Vector3[] vectorArray11 = new Vector3[2];
                        if (screenSnapInfo.gridSnapInfo.lineSnappedV || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray11[0] = vector3 + new Vector3(0f, 0f, -3f * num9);
                            vectorArray11[1] = vector3 + new Vector3(0f, 0f, 3f * num9);
                            base.line_WD1.DrawTransformed(vectorArray11, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray11[0] = vector3 + new Vector3(0f, 0f, -1f * num9);
                            vectorArray11[1] = vector3 + new Vector3(0f, 0f, 1f * num9);
                        }

                        // The Y normal line is always drawn in magenta at twice the per-axis
                        // marker size.
                        Vector3[] vectorArray12 = new Vector3[2];
                        vectorArray12[0] = vector3 + new Vector3(0f, -2f * num8, 0f);
                        vectorArray12[1] = vector3 + new Vector3(0f, 2f * num8, 0f);
                        base.line_WD1.DrawTransformed(vectorArray12, viewProjection, new Color4(blue));
                    }
                    else if (screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 2)
                    {
                        Vector3[] vectorArray13 = new Vector3[5];
                        vectorArray13[0] = snappedPoint + new Vector3(-num6, -num6, 0f);
                        vectorArray13[1] = snappedPoint + new Vector3(num6, -num6, 0f);
                        vectorArray13[2] = snappedPoint + new Vector3(num6, num6, 0f);
                        vectorArray13[3] = snappedPoint + new Vector3(-num6, num6, 0f);
                        vectorArray13[4] = vectorArray13[0];
                        base.line_WD1.DrawTransformed(vectorArray13, viewProjection, new Color4(blue));
                        if (base.orthographicGridVisible && !base.IsCurrentPresentTargetSelected)
                        {
                            Vector3[] vectorArray14 = new Vector3[5];
                            vectorArray14[0] = snappedPoint + new Vector3(-num6, 0f, -num6);
                            vectorArray14[1] = snappedPoint + new Vector3(num6, 0f, -num6);
                            vectorArray14[2] = snappedPoint + new Vector3(num6, 0f, num6);
                            vectorArray14[3] = snappedPoint + new Vector3(-num6, 0f, num6);
                            vectorArray14[4] = vectorArray14[0];
                            base.line_WD1.DrawTransformed(vectorArray14, viewProjection, new Color4(blue));
                            Vector3[] vectorArray15 = new Vector3[5];
                            vectorArray15[0] = snappedPoint + new Vector3(0f, -num6, -num6);
                            vectorArray15[1] = snappedPoint + new Vector3(0f, num6, -num6);
                            vectorArray15[2] = snappedPoint + new Vector3(0f, num6, num6);
                            vectorArray15[3] = snappedPoint + new Vector3(0f, -num6, num6);
                            vectorArray15[4] = vectorArray15[0];
                            base.line_WD1.DrawTransformed(vectorArray15, viewProjection, new Color4(blue));
                        }
                        Vector3[] vectorArray16 = new Vector3[2];
                        if (screenSnapInfo.gridSnapInfo.lineSnappedH || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray16[0] = snappedPoint + new Vector3(-3f * num6, 0f, 0f);
                            vectorArray16[1] = snappedPoint + new Vector3(3f * num6, 0f, 0f);
                            base.line_WD1.DrawTransformed(vectorArray16, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray16[0] = snappedPoint + new Vector3(-1f * num6, 0f, 0f);
                            vectorArray16[1] = snappedPoint + new Vector3(1f * num6, 0f, 0f);
                        }

                        Vector3[] vectorArray17 = new Vector3[2];
                        if (screenSnapInfo.gridSnapInfo.lineSnappedV || screenSnapInfo.gridSnapInfo.pointSnapped)
                        {
                            vectorArray17[0] = snappedPoint + new Vector3(0f, -3f * num6, 0f);
                            vectorArray17[1] = snappedPoint + new Vector3(0f, 3f * num6, 0f);
                            base.line_WD1.DrawTransformed(vectorArray17, viewProjection, new Color4(green));
                        }
                        else
                        {
                            vectorArray17[0] = snappedPoint + new Vector3(0f, -1f * num6, 0f);
                            vectorArray17[1] = snappedPoint + new Vector3(0f, 1f * num6, 0f);
                        }

                        Vector3[] vectorArray18 = new Vector3[2];
                        vectorArray18[0] = snappedPoint + new Vector3(0f, 0f, -2f * num6);
                        vectorArray18[1] = snappedPoint + new Vector3(0f, 0f, 2f * num6);
                        base.line_WD1.DrawTransformed(vectorArray18, viewProjection, new Color4(blue));
                    }

                    // When canUpdateAllWindows is false, UpdateAllViews is called once the marker
                    // has been drawn.
                    base.line_WD1.End();
                    if (!base.canUpdateAllWindows)
                    {
                        this.UpdateAllViews();

                    }
                }
            }
        }

    }
}
