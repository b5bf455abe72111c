/*
 * Provides editing helpers for the animation design window: duplicating a character along with its
 * sound and effect data, turning certain character kinds on setup, picking bones and characters
 * under the mouse cursor, and computing and drawing grid-snapping markers. Both picking paths
 * start from one cursor ray in world space, taken from cursorClerk. Bone picking collects
 * candidate bones from visible characters that are not excluded, keeps the candidate nearest the
 * eye along the view direction, and shows its name in the main form's frame-name textbox.
 * calculateGridSnappingX moves the ray into the selected target's grid space, snaps it to a grid
 * node and to grid lines on a plane whose normal is X, and transforms the results back to world
 * space. It also sets gridPlaneNormalIndex to 0, and DrawGridSnapping uses that index to choose
 * how to draw the magenta and cyan markers from screenSnapInfo.gridSnapInfo.
 */
using SlimDX;
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region Character Management
        /// <summary>
        /// Builds an independent copy of sourceCharacter and registers it in this window, then
        /// copies rendering, sound and effect state across in a fixed order. Later steps depend on
        /// earlier ones: the sound buffer is created from the copy's freshly cloned boneAction, and
        /// effects are then attached to that buffer. Returns the registered copy.
        /// </summary>
        private Character CopyCharacterNotUsingDB(Character sourceCharacter)
        {
            Character copiedCharacter = sourceCharacter.Clone();

            // The name is chosen while containedCharacters still holds only the existing
            // characters, because the copy is added on the next line.
            AnimationStorer.SetCharacterName(copiedCharacter, this.containedCharacters);
            this.AddCharacter(copiedCharacter);

            // Runs after AddCharacter so that the rebuilt combo box can list the copy.
            this.ResetCharacterNameComboBox();

            // should start with original model
            copiedCharacter.SetupAnimationDrawingData();

            // ActionLevelScale should be copied after rendering data is allocated
            copiedCharacter.ActionLevelScale = sourceCharacter.ActionLevelScale;

            // Sound files are copied for the new character before boneAction is cloned, because
            // that clone is given the same soundManager.
            this.soundManager.CopySoundFileForNewCharacter(sourceCharacter, copiedCharacter);

            // copy the boneAction

            copiedCharacter.boneAction = sourceCharacter.boneAction.Clone(copiedCharacter, this.soundManager);
            // Needs the copied boneAction from the line above; creating the buffer from the
            // source's action would bind it to the wrong character.
            copiedCharacter.boneAction.secondaryBuffer = this.soundManager.CreateSoundBuffer(copiedCharacter, copiedCharacter.boneAction);

            // Receives the source and copy effect lists together with the copy's new secondary
            // buffer, so it has to run after that buffer exists.
            SoundManager.TransPlantEffect(sourceCharacter.boneAction.effectInfos, copiedCharacter.boneAction.effectInfos, copiedCharacter.boneAction.secondaryBuffer);

            // Reapplies the copy's own specular colour and power through the setter, after drawing
            // data has been set up on the copy.
            copiedCharacter.SetSpecularSetting(copiedCharacter.SpecularColor, copiedCharacter.SpecularPower);

            return copiedCharacter;
        }

        /// <summary>
        /// Only effect, billboard and flag characters are turned; every other kind is left
        /// unchanged. Each call adds another quarter turn, so calling it twice on one character
        /// gives a half turn.
        /// </summary>
        private void InitialiseCharacterPosition(Character character)
        {
            if (character is EffectCharacter || character is BillBoardCharacter || character is FlagCharacter)
            {
                // With SlimDX's row-vector convention, RotationZ * existing applies the quarter
                // turn about Z before the frame root's current transform, so the turn happens in
                // the root's local space.
                character.frameRoot.TransformMatrixPrev = Matrix.RotationZ(MathHelper.PiOver2) * character.frameRoot.TransformMatrixPrev;
                // Recomputes frame matrices so that the changed root transform reaches the child
                // frames.
                character.UpdateFrameMatrices();
            }
        }
        #endregion

        #region Finding Selecting Target
        /// <summary>
        /// Convenience overload that always excludes virtual bones.
        /// </summary>
        public LanlaNor.FrameDerived FindSelectedBoneUnderCursor(Character characterHint, params Character[] excludeCharacters)
        {
            return FindSelectedBoneUnderCursor(characterHint, true, excludeCharacters);
        }
        /// <summary>
        /// Returns the bone under the cursor that lies nearest the eye, or null if there is none.
        /// As a side effect it always updates the main form's frame-name textbox, showing either
        /// the picked bone or the current SelectedFrame when nothing is hit.
        /// </summary>
        public LanlaNor.FrameDerived FindSelectedBoneUnderCursor(Character characterHint, bool excludeVirtualBone, params Character[] excludeCharacters)
        {
            SlimDX.Vector3 vCursorPtInWorldPt;
            SlimDX.Vector3 vCursorDirInWorldDir;
            // Both outputs describe the cursor ray in world space, and they are passed unchanged
            // to every character's bone test below.
            this.cursorClerk.GetCursorPtAndDirInWorldSpace(out vCursorPtInWorldPt, out vCursorDirInWorldDir);

            // Only characters whose boneVisible flag is set can supply a candidate bone.
            ArrayList visibleCharacters = new ArrayList();
            foreach (LanlaNor.Character character in this.containedCharacters)
            {
                if (character.boneVisible == true)
                {
                    visibleCharacters.Add(character);
                }
            }

            ArrayList areaOfBoneUnderCursor = new ArrayList();
            // When no character has visible bones, the candidate list stays empty and the method
            // returns null after the textbox update.
            if (visibleCharacters.Count > 0)
            {
                foreach (Character character in visibleCharacters)
                {
                    // if found in the excludeCharacters group, should skip
                    bool found = false;
                    // A null excludeCharacters array is allowed here and simply excludes nothing.
                    if (excludeCharacters != null)
                    {
                        foreach (Character excludeCharacter in excludeCharacters)
                        {
                            if (character == excludeCharacter)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found == true)
                    {
                        continue;
                    }

                    // A character must also have isDesignVisible set. The two flags are checked
                    // separately, at different points.
                    if (character.isDesignVisible == true)
                    {
                        // With a hint, only the hint character is tested (using
                        // FindUnderCursorBone), and the loop stops once that character is reached.
                        // Without a hint, every remaining character is tested with
                        // FindUnderCursorBone2. A hint that is hidden or excluded therefore
                        // produces no candidates.
                        if (characterHint != null)
                        {
                            if (characterHint == character)
                            {
                                FrameDerived designPointUnderCursor = character.FindUnderCursorBone(vCursorPtInWorldPt, vCursorDirInWorldDir, excludeVirtualBone);
                                if (designPointUnderCursor != null)
                                {
                                    areaOfBoneUnderCursor.Add(designPointUnderCursor);
                                }
                                // Breaking here skips every character after the hint, whether or
                                // not a bone was found.
                                break;
                            }
                        }
                        else
                        {
                            FrameDerived designPointUnderCursor = character.FindUnderCursorBone2(vCursorPtInWorldPt, vCursorDirInWorldDir, excludeVirtualBone);
                            if (designPointUnderCursor != null)
                            {
                                areaOfBoneUnderCursor.Add(designPointUnderCursor);
                            }
                        }
                    }
                }
            }

            // Eye-to-look-at vector of the selected target. It is not normalised, but every
            // candidate is measured against this same vector, so their order does not change.
            SlimDX.Vector3 vCursorPtToEyePtDirInWorldDir = this.selectedPresentTarget.vEyeLookAtPt - this.selectedPresentTarget.vEyePt;
            float disOfSelectedBonePt = System.Single.MaxValue;
            FrameDerived characterSelectedBone = null;
            foreach (FrameDerived candidate in areaOfBoneUnderCursor)
            {
                if (candidate != null)
                {
                    // Projected depth of the bone centre along the view direction, scaled by the
                    // length of that vector. Example: eye (0,0,0) and look-at (0,0,2) give a
                    // centre at (1,0,3) a score of 6 and a centre at (0,0,1) a score of 2, so the
                    // second one wins.
                    float dot = SlimDX.Vector3.Dot(candidate.designPurposeProperties.BoneCenterPt - selectedPresentTarget.vEyePt, vCursorPtToEyePtDirInWorldDir);
                    // Candidates behind or level with the eye have a dot of zero or less and are
                    // never chosen.
                    if (dot > 0) // on the eye pt side
                    {
                        if (dot < disOfSelectedBonePt)
                        {
                            disOfSelectedBonePt = dot;
                            characterSelectedBone = candidate;
                        }
                    }
                }
            }

            // set frameName textbox
            AnimationDesignForm mainForm = (AnimationDesignForm)(this.mainForm);
            // With no hit, the textbox shows SelectedFrame's name, "Root_Bone" if that frame has
            // no name, or empty text if nothing is selected. With a hit, it shows the bone's name,
            // or "Root_Bone" when the name is null.
            if (characterSelectedBone == null)
            {
                if (this.SelectedFrame != null)
                {
                    if (this.SelectedFrame.Name != null)
                    {

                        // Each textbox assignment is made only when the text would actually
                        // change.
                        if (mainForm.txtFrameName.Text != this.SelectedFrame.Name)
                        {
                            mainForm.txtFrameName.Text = this.SelectedFrame.Name;
                        }
                    }
                    else
                    {
                        if (mainForm.txtFrameName.Text != "Root_Bone")
                        {
                            mainForm.txtFrameName.Text = "Root_Bone";
                        }
                    }
                }
                else
                {
                    if (mainForm.txtFrameName.Text != string.Empty)
                    {
                        mainForm.txtFrameName.Text = string.Empty;
                    }
                }
            }
            else
            {
                if (characterSelectedBone.Name != null)
                {
                    if (mainForm.txtFrameName.Text != characterSelectedBone.Name)
                    {
                        mainForm.txtFrameName.Text = characterSelectedBone.Name;
                    }
                }
                else
                {
                    if (mainForm.txtFrameName.Text != "Root_Bone")
                    {
                        mainForm.txtFrameName.Text = "Root_Bone";
                    }
                }
            }

            return characterSelectedBone;
        }

        /// <summary>
        /// Returns every contained character whose IsUnderCursor test passes for the current cursor
        /// ray, in container order. Unlike bone picking, this method applies no visibility filter.
        /// </summary>
        private ArrayList FindUnderCursorCharacters(float characterRadiusModifier)
        {
            SlimDX.Vector3 vCursorPtInWorldPt;
            SlimDX.Vector3 vCursorDirInWorldDir;
            cursorClerk.GetCursorPtAndDirInWorldSpace(out vCursorPtInWorldPt, out vCursorDirInWorldDir);

            ArrayList characters = new ArrayList();

            foreach (Character character in this.containedCharacters)
            {
                // characterRadiusModifier is forwarded unchanged to every character's hit test.
                if (character.IsUnderCursor(10000, vCursorPtInWorldPt, vCursorDirInWorldDir, characterRadiusModifier) == true)
                {
                    characters.Add(character);
                }
            }

            return characters;
        }

        /// <summary>
        /// Among the characters the ray hits, returns the one whose ObjectCenter is closest to the
        /// ray line. This is a perpendicular distance, not a depth. Returns null if no character is
        /// hit.
        /// </summary>
        public LanlaNor.Character FindUnderCursorCharacter(float characterRadiusModifier)
        {
            System.Collections.ArrayList charactersUnderCursor = FindUnderCursorCharacters(characterRadiusModifier);


            SlimDX.Vector3 vCursorPtInWorldPt;
            SlimDX.Vector3 vCursorDirInWorldDir;
            // Fetches the same cursor ray again, because the helper above keeps its copy local.
            cursorClerk.GetCursorPtAndDirInWorldSpace(out vCursorPtInWorldPt, out vCursorDirInWorldDir);

            float distance = float.MaxValue;
            Character foundCharacter = null;
            foreach (Character character in charactersUnderCursor)
            {
                // Despite its name, this vector points from the cursor point to the character's
                // centre.
                SlimDX.Vector3 vObjectCenterToEye = character.ObjectCenter - vCursorPtInWorldPt;

                // generate a vector that corrects the vEyePtToObjectCenter to on the line of CursorPtDir
                // use cos:  vObjectCenterToEye.Length() * cos = CursorDirLength * cos
                // cos = vObjectCenterToEye dot CursorDir  (normal vector) 
                // => vEyePtToObjectCenterOnCursorDir = vObjectCenterToEye dot CursorDir  (normal vector) * CursorDir
                float cos = SlimDX.Vector3.Dot(vObjectCenterToEye, vCursorDirInWorldDir);
                // The projection below assumes vCursorDirInWorldDir has unit length. Example: an
                // offset of (3,4,0) with direction (1,0,0) gives cos 3, projection (3,0,0),
                // off-line part (0,4,0) and a distance of 4.
                SlimDX.Vector3 vEyePtToObjectCenterOnCursorDir = cos * vCursorDirInWorldDir;
                SlimDX.Vector3 vObjectCenterOffLine = vObjectCenterToEye - vEyePtToObjectCenterOnCursorDir;
                float currentDistance = vObjectCenterOffLine.Length();

                // The strict comparison means that on a tie the first character in list order is
                // kept.
                if (currentDistance < distance)
                {
                    distance = currentDistance;
                    foundCharacter = character;
                }
            }

            return foundCharacter;
        }
        #endregion
        #region Drawing and Configuration
        /// <summary>
        /// Draws the snap marker only when point or line snapping is enabled and something is
        /// currently snapped. A magenta square is drawn in the grid plane at the snapped point,
        /// with two more squares in cube-face planes in some views, cyan lines along each snapped
        /// grid axis, and a magenta line along the plane normal. All of them are sized from a fixed
        /// pixel length.
        /// </summary>
        private void DrawGridSnapping()
        {
            if (this.screenSnapInfo.gridSnapInfo.snapToPoint || this.screenSnapInfo.gridSnapInfo.snapToLine)
            {
                if (this.screenSnapInfo.gridSnapInfo.pointSnapped || this.screenSnapInfo.gridSnapInfo.lineSnappedH || this.screenSnapInfo.gridSnapInfo.lineSnappedV)
                {
                    // Half-size of the marker, measured in screen pixels before conversion to
                    // world units.
                    float worldPixel = 5.0f; // 5 pixels

                    float fLengthGridDisp;
                    if (orthographicView)
                    {
                        // In an orthographic view a screen length maps to the same world length at
                        // every depth, so the 5-pixel vector can be converted directly.
                        fLengthGridDisp = cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new SlimDX.Vector2(worldPixel, 0.0f)).Length();
                    }
                    else
                    {
                        float fScreenCenterToWorldPtDistance = cursorClerk.GetScreenCenterPtToEyeLength();
                        float fWorldPtToScreenPtDistance = cursorClerk.GetWorldPtToEyeScreenDistance(this.screenSnapInfo.gridSnapInfo.snappedPoint);
                        // In perspective, the world length is scaled by the ratio of the snapped
                        // point's distance to the screen centre's distance, so the marker keeps a
                        // similar on-screen size. Example: a base length of 0.1 with distances of
                        // 20 and 10 gives 0.2.
                        fLengthGridDisp = cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new SlimDX.Vector2(worldPixel, 0.0f)).Length() * fWorldPtToScreenPtDistance / fScreenCenterToWorldPtDistance;
                    }
                    // zoom
                    fLengthGridDisp = viewPortFontScale * fLengthGridDisp;

                    int pointSnappedColor = System.Drawing.Color.Magenta.ToArgb();
                    int lineSnappedColor = System.Drawing.Color.Cyan.ToArgb();

                    // Default transform for drawing marker geometry given directly in world
                    // coordinates.
                    SlimDX.Matrix finalViewMatrix = (matView * matProj);
                    SlimDX.Vector3 snappedCoordinate_Current = this.screenSnapInfo.gridSnapInfo.snappedPoint;
                    // With an orthographic grid on the selected target, the marker is built in
                    // grid space. The snapped point is moved there with the inverse of
                    // directionalViewDefinitionMatrix, and the same matrix is prepended so the
                    // drawn lines land back in world space.
                    if (selectedPresentTarget.orthographicGridVisible)
                    {
                        finalViewMatrix = (this.CurrentPresentTarget.directionalViewDefinitionMatrix) * matView * matProj;
                        snappedCoordinate_Current = SlimDX.Vector3.TransformCoordinate(this.screenSnapInfo.gridSnapInfo.snappedPoint, SlimDX.Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));
                    }

                    // Every DrawTransformed call below must fall between this Begin and the End
                    // that follows.
                    line_WD1.Begin();

                    // 0: x is on the normal direction of y-z plane
                    if (this.screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 0)
                    {
                        // screen snapping
                        SlimDX.Vector3 vPoly1SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -fLengthGridDisp, -fLengthGridDisp);
                        SlimDX.Vector3 vPoly1SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, fLengthGridDisp, -fLengthGridDisp);
                        SlimDX.Vector3 vPoly1SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(0, fLengthGridDisp, fLengthGridDisp);
                        SlimDX.Vector3 vPoly1SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(0, -fLengthGridDisp, fLengthGridDisp);
                        // The first corner is repeated at the end so that the polyline closes the
                        // square. Each side is 2 * fLengthGridDisp long and lies in the Y-Z plane.
                        SlimDX.Vector3[] sPoly1Snapped = new SlimDX.Vector3[] { vPoly1SnappedPt1, vPoly1SnappedPt2, vPoly1SnappedPt3, vPoly1SnappedPt4, vPoly1SnappedPt1 };

                        line_WD1.DrawTransformed(sPoly1Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                        // other two polygons that represent faces of the cube

                        if (orthographicGridVisible && IsCurrentPresentTargetSelected == false)
                        {
                            // These two extra squares, in the X-Z and X-Y planes, are drawn only
                            // when the window-level orthographicGridVisible flag is set and the
                            // current target is not the selected one.
                            SlimDX.Vector3 vPoly2SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, 0, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, 0, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, 0, fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, 0, fLengthGridDisp);
                            SlimDX.Vector3[] sPoly2Snapped = new SlimDX.Vector3[] { vPoly2SnappedPt1, vPoly2SnappedPt2, vPoly2SnappedPt3, vPoly2SnappedPt4, vPoly2SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly2Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                            SlimDX.Vector3 vPoly3SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, -fLengthGridDisp, 0);
                            SlimDX.Vector3 vPoly3SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, -fLengthGridDisp, 0);
                            SlimDX.Vector3 vPoly3SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, fLengthGridDisp, 0);
                            SlimDX.Vector3 vPoly3SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, fLengthGridDisp, 0);
                            SlimDX.Vector3[] sPoly3Snapped = new SlimDX.Vector3[] { vPoly3SnappedPt1, vPoly3SnappedPt2, vPoly3SnappedPt3, vPoly3SnappedPt4, vPoly3SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly3Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));
                        }

                        // horizontal line snaping

                        SlimDX.Vector3[] sLineHSnapped = new SlimDX.Vector3[2];
                        // Index 0: the horizontal grid line runs along Z. It is drawn in cyan,
                        // three times the half-size each way, when that line or the point is
                        // snapped.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedH == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineH
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, -3 * fLengthGridDisp);
                            SlimDX.Vector3 vLineHSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, 3 * fLengthGridDisp);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                            line_WD1.DrawTransformed(sLineHSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, -1 * fLengthGridDisp);
                            SlimDX.Vector3 vLineHSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, 1 * fLengthGridDisp);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                        }


                        // vertical line snapping
                        SlimDX.Vector3[] sLineVSnapped = new SlimDX.Vector3[2];
                        // Index 0: the vertical grid line runs along Y and follows the same rule,
                        // with lineSnappedV in place of lineSnappedH.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedV == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineV
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -3 * fLengthGridDisp, 0);
                            SlimDX.Vector3 vLineVSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 3 * fLengthGridDisp, 0);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                            line_WD1.DrawTransformed(sLineVSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -1 * fLengthGridDisp, 0);
                            SlimDX.Vector3 vLineVSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 1 * fLengthGridDisp, 0);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                        }

                        // vertical line normal plane
                        SlimDX.Vector3[] sLineNormalPlaneSnapped = new SlimDX.Vector3[2];
                        // The normal line runs along X, two half-sizes each way, and is always
                        // drawn in magenta for this plane.
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-2 * fLengthGridDisp, 0, 0);
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(2 * fLengthGridDisp, 0, 0);
                        sLineNormalPlaneSnapped[0] = vLineNormalPlaneSnappedPt1;
                        sLineNormalPlaneSnapped[1] = vLineNormalPlaneSnappedPt2;
                        line_WD1.DrawTransformed(sLineNormalPlaneSnapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));
                    }

                    // 1: y is on the normal direction of x-z plane
                    else if (this.screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 1)
                    {
                        // Index 1 is the only branch that takes the work plane into account.
                        // Without it, the offsets below match the other branches, with the marker
                        // square in the X-Z plane.
                        SlimDX.Vector3 generatedWorkSpaceSnappedCoordinate_Current = snappedCoordinate_Current;
                        SlimDX.Vector3 generatedWorkSpaceUnitScalar = new SlimDX.Vector3(1, 1, 1);
                        // With work-plane snapping on, geometry is built in work-plane space: the
                        // point is moved there with the inverse of workplanePresentMatrix, which
                        // is prepended to the view-projection. The X and Z offsets are divided by
                        // the work plane's scale, so a vScale.X of 2 halves the X offset.
                        if (workPlaneSnapEnabled)
                        {
                            finalViewMatrix = workplanePresentMatrix * matView * matProj;
                            generatedWorkSpaceSnappedCoordinate_Current = SlimDX.Vector3.TransformCoordinate(generatedWorkSpaceSnappedCoordinate_Current, SlimDX.Matrix.Invert(workplanePresentMatrix));
                            generatedWorkSpaceUnitScalar = new SlimDX.Vector3(1f / workPlane.vScale.X, 1, 1f / workPlane.vScale.Z);
                            // A zero work-plane scale makes the reciprocal infinite; resetting it
                            // to 0 collapses the marker along that axis instead of producing
                            // infinite coordinates.
                            if (System.Single.IsInfinity(generatedWorkSpaceUnitScalar.X) || System.Single.IsNaN(generatedWorkSpaceUnitScalar.X))
                            {
                                generatedWorkSpaceUnitScalar.X = 0;
                            }
                            if (System.Single.IsInfinity(generatedWorkSpaceUnitScalar.Y) || System.Single.IsNaN(generatedWorkSpaceUnitScalar.Y))
                            {
                                generatedWorkSpaceUnitScalar.Y = 0;
                            }
                            if (System.Single.IsInfinity(generatedWorkSpaceUnitScalar.Z) || System.Single.IsNaN(generatedWorkSpaceUnitScalar.Z))
                            {
                                generatedWorkSpaceUnitScalar.Z = 0;
                            }
                        }

                        // Per-axis half-sizes. When there is no work plane, all three equal
                        // fLengthGridDisp.
                        float generatedWorkSpaceDistanceScalarX = fLengthGridDisp * generatedWorkSpaceUnitScalar.X;
                        float generatedWorkSpaceDistanceScalarY = fLengthGridDisp * generatedWorkSpaceUnitScalar.Y;
                        float generatedWorkSpaceDistanceScalarZ = fLengthGridDisp * generatedWorkSpaceUnitScalar.Z;

                        // screen snapping
                        SlimDX.Vector3 vPoly1SnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-generatedWorkSpaceDistanceScalarX, 0, -generatedWorkSpaceDistanceScalarZ);
                        SlimDX.Vector3 vPoly1SnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(generatedWorkSpaceDistanceScalarX, 0, -generatedWorkSpaceDistanceScalarZ);
                        SlimDX.Vector3 vPoly1SnappedPt3 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(generatedWorkSpaceDistanceScalarX, 0, generatedWorkSpaceDistanceScalarZ);
                        SlimDX.Vector3 vPoly1SnappedPt4 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-generatedWorkSpaceDistanceScalarX, 0, generatedWorkSpaceDistanceScalarZ);
                        SlimDX.Vector3[] sPoly1Snapped = new SlimDX.Vector3[] { vPoly1SnappedPt1, vPoly1SnappedPt2, vPoly1SnappedPt3, vPoly1SnappedPt4, vPoly1SnappedPt1 };

                        line_WD1.DrawTransformed(sPoly1Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                        // other two polygons that represent faces of the cube
                        if (orthographicGridVisible && IsCurrentPresentTargetSelected == false && workPlaneSnapEnabled == false)
                        {
                            // The cube-face squares are skipped whenever work-plane snapping is
                            // on, in addition to the conditions the other branches use.
                            SlimDX.Vector3 vPoly2SnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, -generatedWorkSpaceDistanceScalarY, -generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3 vPoly2SnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, generatedWorkSpaceDistanceScalarY, -generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3 vPoly2SnappedPt3 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, generatedWorkSpaceDistanceScalarY, generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3 vPoly2SnappedPt4 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, -generatedWorkSpaceDistanceScalarY, generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3[] sPoly2Snapped = new SlimDX.Vector3[] { vPoly2SnappedPt1, vPoly2SnappedPt2, vPoly2SnappedPt3, vPoly2SnappedPt4, vPoly2SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly2Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                            SlimDX.Vector3 vPoly3SnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-generatedWorkSpaceDistanceScalarX, -generatedWorkSpaceDistanceScalarY, 0);
                            SlimDX.Vector3 vPoly3SnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(generatedWorkSpaceDistanceScalarX, -generatedWorkSpaceDistanceScalarY, 0);
                            SlimDX.Vector3 vPoly3SnappedPt3 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(generatedWorkSpaceDistanceScalarX, generatedWorkSpaceDistanceScalarY, 0);
                            SlimDX.Vector3 vPoly3SnappedPt4 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-generatedWorkSpaceDistanceScalarX, generatedWorkSpaceDistanceScalarY, 0);
                            SlimDX.Vector3[] sPoly3Snapped = new SlimDX.Vector3[] { vPoly3SnappedPt1, vPoly3SnappedPt2, vPoly3SnappedPt3, vPoly3SnappedPt4, vPoly3SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly3Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));
                        }

                        // horizontal line snaping
                        SlimDX.Vector3[] sLineHSnapped = new SlimDX.Vector3[2];
                        // Index 1: the horizontal grid line runs along X, scaled by the work-plane
                        // X factor.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedH == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineH
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-3 * generatedWorkSpaceDistanceScalarX, 0, 0);
                            SlimDX.Vector3 vLineHSnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(3 * generatedWorkSpaceDistanceScalarX, 0, 0);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                            line_WD1.DrawTransformed(sLineHSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(-1 * generatedWorkSpaceDistanceScalarX, 0, 0);
                            SlimDX.Vector3 vLineHSnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(1 * generatedWorkSpaceDistanceScalarX, 0, 0);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                        }

                        // vertical line snapping
                        SlimDX.Vector3[] sLineVSnapped = new SlimDX.Vector3[2];
                        // Index 1: the vertical grid line runs along Z, scaled by the work-plane Z
                        // factor.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedV == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineV
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, 0, -3 * generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3 vLineVSnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, 0, 3 * generatedWorkSpaceDistanceScalarZ);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                            line_WD1.DrawTransformed(sLineVSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, 0, -1 * generatedWorkSpaceDistanceScalarZ);
                            SlimDX.Vector3 vLineVSnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, 0, 1 * generatedWorkSpaceDistanceScalarZ);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                        }

                        // vertical line normal plane
                        SlimDX.Vector3[] sLineNormalPlaneSnapped = new SlimDX.Vector3[2];
                        // The normal line for the X-Z plane runs along Y.
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt1 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, -2 * generatedWorkSpaceDistanceScalarY, 0);
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt2 = generatedWorkSpaceSnappedCoordinate_Current + new SlimDX.Vector3(0, 2 * generatedWorkSpaceDistanceScalarY, 0);
                        sLineNormalPlaneSnapped[0] = vLineNormalPlaneSnappedPt1;
                        sLineNormalPlaneSnapped[1] = vLineNormalPlaneSnappedPt2;
                        line_WD1.DrawTransformed(sLineNormalPlaneSnapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                    }
                    // 2: z is on the normal direction of x-y plane
                    else if (this.screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex == 2)
                    {
                        // screen snapping
                        SlimDX.Vector3 vPoly1SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, -fLengthGridDisp, 0);
                        // Index 2: the marker square lies in the X-Y plane, and the extra faces
                        // below lie in the X-Z and Y-Z planes.
                        SlimDX.Vector3 vPoly1SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, -fLengthGridDisp, 0);
                        SlimDX.Vector3 vPoly1SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, fLengthGridDisp, 0);
                        SlimDX.Vector3 vPoly1SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, fLengthGridDisp, 0);
                        SlimDX.Vector3[] sPoly1Snapped = new SlimDX.Vector3[] { vPoly1SnappedPt1, vPoly1SnappedPt2, vPoly1SnappedPt3, vPoly1SnappedPt4, vPoly1SnappedPt1 };

                        line_WD1.DrawTransformed(sPoly1Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                        // other two polygons that represent faces of the cube
                        if (orthographicGridVisible && IsCurrentPresentTargetSelected == false)
                        {
                            SlimDX.Vector3 vPoly2SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, 0, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, 0, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(fLengthGridDisp, 0, fLengthGridDisp);
                            SlimDX.Vector3 vPoly2SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(-fLengthGridDisp, 0, fLengthGridDisp);
                            SlimDX.Vector3[] sPoly2Snapped = new SlimDX.Vector3[] { vPoly2SnappedPt1, vPoly2SnappedPt2, vPoly2SnappedPt3, vPoly2SnappedPt4, vPoly2SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly2Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));

                            SlimDX.Vector3 vPoly3SnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -fLengthGridDisp, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly3SnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, fLengthGridDisp, -fLengthGridDisp);
                            SlimDX.Vector3 vPoly3SnappedPt3 = snappedCoordinate_Current + new SlimDX.Vector3(0, fLengthGridDisp, fLengthGridDisp);
                            SlimDX.Vector3 vPoly3SnappedPt4 = snappedCoordinate_Current + new SlimDX.Vector3(0, -fLengthGridDisp, fLengthGridDisp);
                            SlimDX.Vector3[] sPoly3Snapped = new SlimDX.Vector3[] { vPoly3SnappedPt1, vPoly3SnappedPt2, vPoly3SnappedPt3, vPoly3SnappedPt4, vPoly3SnappedPt1 };

                            line_WD1.DrawTransformed(sPoly3Snapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));
                        }

                        // horizontal line snaping
                        SlimDX.Vector3[] sLineHSnapped = new SlimDX.Vector3[2];
                        // Index 2: the horizontal grid line runs along X.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedH == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineH
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-3 * fLengthGridDisp, 0, 0);
                            SlimDX.Vector3 vLineHSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(3 * fLengthGridDisp, 0, 0);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                            line_WD1.DrawTransformed(sLineHSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineHSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(-1 * fLengthGridDisp, 0, 0);
                            SlimDX.Vector3 vLineHSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(1 * fLengthGridDisp, 0, 0);
                            sLineHSnapped[0] = vLineHSnappedPt1;
                            sLineHSnapped[1] = vLineHSnappedPt2;
                        }

                        // vertical line snapping
                        SlimDX.Vector3[] sLineVSnapped = new SlimDX.Vector3[2];
                        // Index 2: the vertical grid line runs along Y.
                        if (this.screenSnapInfo.gridSnapInfo.lineSnappedV == true || this.screenSnapInfo.gridSnapInfo.pointSnapped == true) // for the case pointSnapped == true, we should also bold the lineV
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -3 * fLengthGridDisp, 0);
                            SlimDX.Vector3 vLineVSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 3 * fLengthGridDisp, 0);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                            line_WD1.DrawTransformed(sLineVSnapped, finalViewMatrix, new SlimDX.Color4(lineSnappedColor));
                        }
                        else
                        {
                            SlimDX.Vector3 vLineVSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, -1 * fLengthGridDisp, 0);
                            SlimDX.Vector3 vLineVSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 1 * fLengthGridDisp, 0);
                            sLineVSnapped[0] = vLineVSnappedPt1;
                            sLineVSnapped[1] = vLineVSnappedPt2;
                        }

                        // vertical line normal plane
                        SlimDX.Vector3[] sLineNormalPlaneSnapped = new SlimDX.Vector3[2];
                        // The normal line for the X-Y plane runs along Z.
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt1 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, -2 * fLengthGridDisp);
                        SlimDX.Vector3 vLineNormalPlaneSnappedPt2 = snappedCoordinate_Current + new SlimDX.Vector3(0, 0, 2 * fLengthGridDisp);
                        sLineNormalPlaneSnapped[0] = vLineNormalPlaneSnappedPt1;
                        sLineNormalPlaneSnapped[1] = vLineNormalPlaneSnappedPt2;
                        line_WD1.DrawTransformed(sLineNormalPlaneSnapped, finalViewMatrix, new SlimDX.Color4(pointSnappedColor));
                    }

                    // Closes the line batch opened before the plane branches. It is reached even
                    // when gridPlaneNormalIndex matches none of them.
                    line_WD1.End();

                    // When the window may not refresh every view itself, it asks for all views to
                    // redraw so the marker appears in each of them.
                    if (canUpdateAllWindows == false)
                    {
                        this.UpdateAllViews();
                    }
                }
            }
        }

        /// <summary>
        /// Snaps a world-space cursor ray (projPt, projDir) to the grid of the selected target on a
        /// plane whose normal is X, and compares the nearest grid lines against the mouse position
        /// in pixels. snappedGridPt is the rounded grid node; linePtH and linePtV are the nearest
        /// points on the row and column lines; disH and disV are squared pixel distances; snappedH
        /// and snappedV report hits within ScreenSnapRange.
        /// </summary>
        private void calculateGridSnappingX(System.Int32 mouseX, System.Int32 mouseY, SlimDX.Vector3 projPt, SlimDX.Vector3 projDir, // in
                                            ref System.Boolean hasSnapping, out SlimDX.Vector3 snappedGridPt, // out
                                            out SlimDX.Vector3 linePtH, out float disH, out System.Boolean snappedH,
                                            out SlimDX.Vector3 linePtV, out float disV, out System.Boolean snappedV)
        {
            // convert view to the orthogonal view. 
            // then code below can use the original algorithm for snapping.
            PresentTarget presentTarget = this.SelectedPresentTarget;
            // Points are moved with TransformCoordinate, which applies translation, while the
            // direction uses TransformNormal, which ignores it. Both use the inverse matrix to go
            // from world space into grid space.
            projPt = SlimDX.Vector3.TransformCoordinate(projPt, SlimDX.Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
            projDir = SlimDX.Vector3.TransformNormal(projDir, SlimDX.Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));

            // Defaults returned if the ray misses the plane or falls outside the grid. Even these
            // are transformed at the end, so a zero point comes back as whatever translation
            // directionalViewDefinitionMatrix holds.
            snappedGridPt = SlimDX.Vector3.Zero;

            linePtH = SlimDX.Vector3.Zero;
            disH = System.Single.MaxValue;
            snappedH = false;

            linePtV = SlimDX.Vector3.Zero;
            disV = System.Single.MaxValue;
            snappedV = false;

            // Tells DrawGridSnapping to draw using the Y-Z plane layout.
            screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex = 0;

            // calculate the snapping plane that will be parallel to east-west direction
            SlimDX.Vector3 vNearestVerticalToCoordinatePoint = new SlimDX.Vector3(0, 0, 0);
            bool needToChangCoordinate = false;
            // Applies only to orthographic views that are not Custom. If the eye's position along
            // the view direction is beyond nearViewPlanePos, the snap plane is moved from X = 0 to
            // the look-at point's projection on the view direction. Example: direction (1,0,0),
            // eye (50,0,0) and near 1 give 1 - 50 = -49, which is below 0, so the plane passes
            // through (lookAt.X,0,0).
            if (presentTarget.orthographicView && presentTarget.viewType != AbstractGraphicWindow.ViewType.Custom)
            {
                // transform into workspace coordinate, projDir is already in workspace
                SlimDX.Vector3 temp_vEyePt = SlimDX.Vector3.TransformCoordinate(presentTarget.vEyePt, SlimDX.Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                SlimDX.Vector3 temp_vEyeLookAtPt = SlimDX.Vector3.TransformCoordinate(presentTarget.vEyeLookAtPt, SlimDX.Matrix.Invert(presentTarget.directionalViewDefinitionMatrix));
                SlimDX.Vector3 temp_vEyeDirZ = temp_vEyeLookAtPt - temp_vEyePt;
                temp_vEyeDirZ.Normalize();

                SlimDX.Vector3 vNearestVerticalToCoordinatePointToEyePtDir = SlimDX.Vector3.Zero + nearViewPlanePos * temp_vEyeDirZ - temp_vEyePt;
                if (SlimDX.Vector3.Dot(temp_vEyeDirZ, vNearestVerticalToCoordinatePointToEyePtDir) < 0)
                {
                    vNearestVerticalToCoordinatePoint = SlimDX.Vector3.Zero + SlimDX.Vector3.Dot(temp_vEyeLookAtPt, temp_vEyeDirZ) * temp_vEyeDirZ;
                    needToChangCoordinate = true;
                }
            }

            SlimDX.Vector3 vNormalX = new SlimDX.Vector3(1, 0, 0);
            SlimDX.Vector3 pSnappedGridX;
            // When the intersection call returns false, every output keeps its default apart from
            // the final world transform.
            if (My3DUtil.GetLineIntersectionPointOnPlane(projPt, projDir, vNearestVerticalToCoordinatePoint, vNormalX, out pSnappedGridX) == true)
            {
                int ScreenSnapRange = AnimationDesignGraphicWindow.ScreenSnapInfo.ScreenSnapRange;

                // Row index along Y, rounded to the nearest node by adding 0.5 and truncating.
                // Example: start 0, spacing 10 and y = 17 give 2.2, which becomes 2. Truncation
                // goes toward zero, so y = -7 gives -0.2, which becomes 0 rather than -1.
                float projIndeXNocavity = pSnappedGridX.Z - gridStartPt.Z;
                int projIndeY = (int)((pSnappedGridX.Y - gridStartPt.Y) / (float)gridSpaceV + 0.5f);

                // Column index along Z, rounded in the same way from the Z offset computed above.
                int projIndeYNocavity = (int)(projIndeXNocavity / (float)gridSpaceH + 0.5f);

                // The grid node is built in grid space; its X is then set to the snap plane's X.
                snappedGridPt = gridStartPt + new SlimDX.Vector3(0, (float)(projIndeY * gridSpaceV), (float)(projIndeYNocavity * gridSpaceH));
                if (needToChangCoordinate == false)
                {
                    snappedGridPt.X = 0;
                }
                else
                {
                    snappedGridPt.X = vNearestVerticalToCoordinatePoint.X;
                }

                // snaping on X axis-H or Y: A B C D E ... verical projects on AB C D E line H
                if (projIndeY > -1 && projIndeY <= numGridV && projIndeYNocavity > -1 && projIndeYNocavity <= numGridH)
                {
                    // Line tests run only when both indices lie from 0 to numGrid inclusive. The
                    // row line starts at the grid's Z origin and spans numGridH * gridSpaceH along
                    // Z.
                    SlimDX.Vector3 lineHPt1 = gridStartPt + new SlimDX.Vector3(0, (float)(projIndeY * gridSpaceV), 0);
                    SlimDX.Vector3 lineHPt2 = lineHPt1 + new SlimDX.Vector3(0,0,(float)(numGridH * gridSpaceH));

                    // linePtH is the nearest point to the plane hit on the line through the row's
                    // two end points.
                    if (My3DUtil.GetNeareastPointOnLine(pSnappedGridX, lineHPt1, lineHPt2, out linePtH) == true)
                    {
                        // The point is converted back to world space and then to screen pixels, so
                        // the snap test compares it with the mouse in screen coordinates.
                        SlimDX.Vector2 vpLinePtH = cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(linePtH, presentTarget.directionalViewDefinitionMatrix));
                        // Rounds half away from zero using the sign: 3.6 becomes 4.1 and truncates
                        // to 4, while -3.6 becomes -4.1 and truncates to -4.
                        int iVPXH = (int)(vpLinePtH.X + System.Math.Sign(vpLinePtH.X) * 0.5f);
                        int iVPYH = (int)(vpLinePtH.Y + System.Math.Sign(vpLinePtH.Y) * 0.5f);

                        // A square pixel test is applied first, then a circular one. If
                        // ScreenSnapRange were 8, an offset of (5,6) gives 61, whose square root
                        // of about 7.8 snaps, while (6,6) gives 72, about 8.49, which does not.
                        // disH keeps the squared value even when snapping fails.
                        if (System.Math.Abs(iVPXH - mouseX) <= ScreenSnapRange && System.Math.Abs(iVPYH - mouseY) <= ScreenSnapRange)
                        {
                            disH = (iVPXH - mouseX) * (iVPXH - mouseX) + (iVPYH - mouseY) * (iVPYH - mouseY);
                            if (System.Math.Sqrt(disH) < ScreenSnapRange)
                            {
                                snappedH = true;
                            }
                        }
                    }
                    // Pins the line point to the snap plane's X, the same way as snappedGridPt.
                    if (!needToChangCoordinate) { linePtH.X = 0; } else { linePtH.X = vNearestVerticalToCoordinatePoint.X; }

                    // snaping on X axis-V or Z: A B C D E ... verical projects on AB C D E line V
                    SlimDX.Vector3 lineVPt1 = gridStartPt + new SlimDX.Vector3(0, 0, (float)(projIndeYNocavity * gridSpaceH));
                    SlimDX.Vector3 lineVPt2 = lineVPt1 + new SlimDX.Vector3(0, (float)(numGridV * gridSpaceV), 0);
                    if (My3DUtil.GetNeareastPointOnLine(pSnappedGridX, lineVPt1, lineVPt2, out linePtV) == true)
                    {
                        SlimDX.Vector2 vpLinePtV = cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(linePtV, presentTarget.directionalViewDefinitionMatrix));
                        int iVPXV = (int)(vpLinePtV.X + System.Math.Sign(vpLinePtV.X) * 0.5f);
                        int iVPYV = (int)(vpLinePtV.Y + System.Math.Sign(vpLinePtV.Y) * 0.5f);

                        // Same square-then-circle pixel test as the row line, this time filling
                        // disV and snappedV.
                        if (System.Math.Abs(iVPXV - mouseX) <= ScreenSnapRange && System.Math.Abs(iVPYV - mouseY) <= ScreenSnapRange)
                        {
                            disV = (iVPXV - mouseX) * (iVPXV - mouseX) + (iVPYV - mouseY) * (iVPYV - mouseY);
                            if (System.Math.Sqrt(disV) < ScreenSnapRange)
                            {
                                snappedV = true;
                            }
                        }
                    }
                    // Pins the column line point to the snap plane's X.
                    if (!needToChangCoordinate) { linePtV.X = 0; } else { linePtV.X = vNearestVerticalToCoordinatePoint.X; }
                }
            }

            // should transform into world space because the return values stand for world coordinates.
            snappedGridPt = SlimDX.Vector3.TransformCoordinate(snappedGridPt, presentTarget.directionalViewDefinitionMatrix);
            linePtH = SlimDX.Vector3.TransformCoordinate(linePtH, presentTarget.directionalViewDefinitionMatrix);
            linePtV = SlimDX.Vector3.TransformCoordinate(linePtV, presentTarget.directionalViewDefinitionMatrix);
        }
        #endregion
    }
}
