/*
 * Two editing operations for the animation design window. In SwapMirrorFramePositions, the user
 * places a mirror plane (centerPlaneMatrix) with motion and rotation gizmos and hovers to
 * highlight frames according to the chosen SymmetricMethod. A first frame click stores
 * mirrorStartingFrame; a second click on one of the candidates held in the index-aligned
 * siblingMirrorFrames and siblingMirrorFrameParents lists swaps mirror matrices between the two
 * frames and keys them. SetSupportBoneGroup previews support-bone flags on hover and stores the
 * hovered frame in prevSelectedFrame, which a later mouse-down passes to OnFrameSelected.
 * Mouse-leave rebuilds the flags from the current action step's binding frames.
 */
namespace LanlaNor.AnimationDesign
{
    using System.Linq;
    using System.Collections.Generic;
    using System;
    using SlimDX;
    using System.Collections;
    using System.Windows.Forms;
    using LanlaNor.AnimationDesign;
    using SlimDX.Direct3D9;
    using System.Dynamic;

    public partial class AnimationDesignGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class SwapMirrorFramePositions : FramesSelector, IRotatable //simply swaps mirror frame
            {
                /// <summary>
                /// Selects both the hover behaviour in OnMouseMove and the help text index in
                /// GetHelpString; SelfReflection defers to the FramesSelector base, and the other
                /// three modes use the mirror-start workflow.
                /// </summary>
                enum SymmetricMethod { Whole, Partial, Identical, SelfReflection }

                /// <summary>
                /// A left-button drag on an active gizmo edits centerPlaneMatrix and returns.
                /// Otherwise the rotation axes are hit-tested first and the motion axes second, and
                /// frames are hover-highlighted only when neither gizmo has an axis under the
                /// cursor.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    // True when a drag on either gizmo is already in progress; any other button
                    // falls through to hit-testing below.
                    if (motionGismo.IsActing | rotationGismo.IsActing)
                        if (e.Button == MouseButtons.Left)
                        {
                            // With the plane hidden a drag changes nothing, and returning here
                            // also skips the hover highlighting.
                            if (!mirrorPlaneVisible)
                                return;

                            if (rotationGismo.IsActing)
                            {
                                // The angle comes from the cursor's screen delta since the last
                                // move and is applied about the gizmo's currently selected axis.
                                float angle =
                                    rotationGismo.OnGismoRotate(operationManager.graphicWindow.cursorClerk.GetCursorMovedScreenVector(), false);

                                RotateCenterPlane(rotationGismo.selectedAxisIndex, angle);
                            }
                            else if (motionGismo.IsActing)
                            {
                                Vector3 wordVectorMoved =
                                    motionGismo.OnGismoMove(operationManager.graphicWindow.cursorClerk.GetCursorMovedScreenVector());

                                // SlimDX uses row vectors, so post-multiplying applies the
                                // world-space translation after the plane's current rotation and
                                // position.
                                centerPlaneMatrix *= Matrix.Translation(wordVectorMoved);
                            }
                            // Returning keeps a drag from also changing frame highlighting in the
                            // same move.
                            return;
                        }
                    // Rotation is tested before motion, so where the two gizmos overlap, the
                    // rotation axis takes priority.
                    if (mirrorPlaneVisible)
                        rotationGismo.FindSelectedAxisToRotate(e.X, e.Y, false);
                    // An index of -1 means no rotation axis is under the cursor, so the motion
                    // gizmo gets its turn.
                    if (rotationGismo.selectedAxisIndex == -1)
                    {
                        if (mirrorPlaneVisible)
                            motionGismo.FindSelectedAxes(e.X, e.Y);

                        // No gizmo axis is hit, so the cursor is treated as pointing at the model.
                        if (motionGismo.selectedAxisIndex1 == -1)
                        {
                            switch (symmetricMethod)
                            {
                                case SymmetricMethod.SelfReflection://自反射对称
                                    base.OnMouseMove(sender, e);

                                    break;
                                case SymmetricMethod.Whole://整体镜像
                                    {
                                        // The hit test is scoped by mirrorStartingFrame, which may
                                        // be null, and the highlight covers every bone frame of
                                        // the hovered character rather than a single bone.
                                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(mirrorStartingFrame);

                                        if (prevSelectedFrame != null)//清除上次选择高亮显示
                                        {
                                            // The previous character is cleared only when the
                                            // cursor has left it or moved to another character, so
                                            // hovering within one character keeps its highlight
                                            // set.
                                            if (frame == null || prevSelectedFrame.character != frame.character)
                                                foreach (FrameDerived frame2 in prevSelectedFrame.character.allBoneFrames)
                                                    frame2.designPurposeProperties.isSelectedForScalingHighlight = false;
                                        }

                                        if (frame != null)
                                            foreach (FrameDerived frame2 in frame.character.allBoneFrames)
                                                frame2.designPurposeProperties.isSelectedForScalingHighlight = true;

                                        prevSelectedFrame = frame;
                                    }
                                    break;
                                case SymmetricMethod.Partial:
                                case SymmetricMethod.Identical:
                                    {
                                        // A button value of 0 means no mouse button is held, so
                                        // hover selection is only previewed while the mouse is
                                        // idle.
                                        if (e.Button == 0)//框内同级镜像
                                        {
                                            // Before a start frame is chosen, the hovered frame's
                                            // character highlights around that frame; when nothing
                                            // is hovered, the previous character gets the
                                            // parameterless call that Reset also uses.
                                            if (mirrorStartingFrame == null)
                                            {
                                                FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);

                                                if (frame == null) //使提起框外选取同级部分释放掉
                                                    if (prevSelectedFrame != null)
                                                        prevSelectedFrame.character.SelectScaleHighlightFrames();
                                                if (frame != null)
                                                    frame.character.SelectScaleHighlightFrames(frame);
                                                prevSelectedFrame = frame;
                                            }
                                            else
                                            {
                                                // After a start frame exists, the hit test is scoped
                                                // to it and the character's highlight is reset
                                                // first. Only a hovered frame found among the mirror
                                                // candidates is highlighted again.
                                                FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(mirrorStartingFrame);

                                                mirrorStartingFrame.character.SelectScaleHighlightFrames();

                                                if (frame != null)//框内有选择
                                                {
                                                    FrameDerived parent = null;
                                                    // siblingMirrorFrames and siblingMirrorFrameParents
                                                    // are parallel lists, and the loop takes the parent
                                                    // at the matching index. If a frame appeared twice,
                                                    // the last match would win, and a stored null parent
                                                    // counts as no match.
                                                    for (int i = 0; i < siblingMirrorFrames.Count; i++)
                                                    {
                                                        FrameDerived frame3 = (FrameDerived)siblingMirrorFrames[i];
                                                        if (frame == frame3)
                                                            parent = (FrameDerived)siblingMirrorFrameParents[i];
                                                    }

                                                    if (parent != null)//框内有选择，并且该选择在镜像框内
                                                        frame.character.SelectScaleHighlightFrames(frame);
                                                }
                                            }
                                        }
                                        // Runs in every Partial or Identical hover, so the
                                        // candidate siblings stay highlighted after the reset
                                        // above and the user can see which frames are valid second
                                        // clicks.
                                        foreach (FrameDerived frame in siblingMirrorFrames)
                                            frame.designPurposeProperties.isSelectedForScalingHighlight = true;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                        motionGismo.FindSelectedAxes(int.MaxValue, int.MaxValue);

                }


                /// <summary>
                /// Maps axis index 0, 1 and 2 to the unit X, Y and Z vectors and replaces
                /// centerPlaneMatrix with the rotated result. Any other index, or a hidden plane,
                /// leaves the matrix unchanged.
                /// </summary>
                private void RotateCenterPlane(int axisIndex, float rotatedAngle)
                {
                    if (mirrorPlaneVisible)
                        switch (axisIndex)
                        {
                            case 0:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix,
                                    new SlimDX.Vector3(1, 0, 0), true, rotatedAngle);
                                break;
                            case 1:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix,
                                    new SlimDX.Vector3(0, 1, 0), true, rotatedAngle);
                                break;
                            case 2:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix,
                                    new SlimDX.Vector3(0, 0, 1), true, rotatedAngle);
                                break;
                        }
                }
                /// <summary>
                /// The IRotatable entry points share RotateCenterPlane, so rotations typed in from
                /// outside obey the same visibility rule and axis mapping as gizmo drags.
                /// </summary>
                public void RotateX(float angle)
                {
                    RotateCenterPlane(0, angle);
                }

                public void RotateY(float angle)
                {
                    RotateCenterPlane(1, angle);
                }

                public void RotateZ(float angle)
                {
                    RotateCenterPlane(2, angle);
                }

                /// <summary>
                /// Always true, so the rotation control is offered for this operation whatever its
                /// state.
                /// </summary>
                public bool RotateControlVisible()
                {
                    return true;
                }

                /// <summary>
                /// Both IRotatable members are left as no-ops, so a matrix passed in neither
                /// updates the displayed angles nor changes the mirror plane.
                /// </summary>
                public void PresentMatrixAngles(Matrix matrix)
                {
                }
                public void SetMatrixRotateXYZ(Matrix matrix)
                {
                }


                /// <summary>
                /// Walks both ancestor chains in lockstep, one level per step, and returns the
                /// first ancestor reached by both at the same step. Example: if L and R both have
                /// parent P, the result is P; if L sits two levels below P and R one level, the
                /// steps compare (Q,P) and then (P, P's parent), so P is missed. The same frame
                /// passed twice, or chains that never meet at the same step, give null.
                /// </summary>
                private FrameDerived FindParallelParentFrame(FrameDerived frameL, FrameDerived frameR)
                {
                    FrameDerived parallelParent = null;
                    if (frameL != frameR)
                    {
                        FrameDerived parentL = frameL.parentFrame;
                        FrameDerived parentR = frameR.parentFrame;
                        while (parentL != null && parentR != null)
                        {
                            if (parentL == parentR)
                            {
                                parallelParent = parentL;
                                break;
                            }

                            parentL = parentL.parentFrame;
                            parentR = parentR.parentFrame;
                        }
                    }

                    return parallelParent;
                }

                /// <summary>
                /// Removing any character drops the mirror start, highlights and selection, so no
                /// stale frame references survive.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characerToRemove)
                {
                    Reset();
                }

                /// <summary>
                /// Null frames are ignored. In the mirror modes the first click becomes the start
                /// frame through the MirrorStartingFrame property rather than the field, and a
                /// later click only acts when it is one of the registered sibling candidates.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    if (frame != null)
                    {
                        if (symmetricMethod == SymmetricMethod.SelfReflection)//自反射对称
                        {
                            base.OnFrameSelected(frame);
                        }
                        else//镜像
                        {
                            if (mirrorStartingFrame == null)
                                MirrorStartingFrame = frame;
                            else
                            {
                                // Uses the same parallel-list lookup as OnMouseMove, so a frame
                                // that is highlighted as a candidate is exactly one that passes
                                // this check.
                                FrameDerived parentFrame = null;
                                for (int i = 0; i < siblingMirrorFrames.Count; i++)
                                {
                                    FrameDerived frame3 = (FrameDerived)siblingMirrorFrames[i];
                                    if (frame == frame3)
                                        parentFrame = (FrameDerived)siblingMirrorFrameParents[i];
                                }

                                if (parentFrame != null)//同一个动作指导
                                {
                                    //set symmetric properties
                                    foreach (FrameDerived frame2 in operationManager.selectedCharacter.allFrames)
                                        frame2.designPurposeProperties.symmetricMirroringProperties=
                                            new FrameDerived.DesignPurposeProperties.SymmetricMirroringProperties();

                                    FrameDerived defaultParentSymmetricByRightHandRule = null;
                                    // The out parameter supplies the parent frame that the swap
                                    // below uses together with the plane matrix, isSymmetric and
                                    // swapScale.
                                    Character.GetDefaultParentSymmetricMatrix(
                                        mirrorStartingFrame, frame, out defaultParentSymmetricByRightHandRule);
                                    Character.SwapMirrorMatricesForSymmetricalFrames(mirrorStartingFrame, frame,
                                        this.centerPlaneMatrix, defaultParentSymmetricByRightHandRule, isSymmetric,
                                            swapScale);

                                    //remove symmetric properties
                                    foreach (FrameDerived frame2 in operationManager.selectedCharacter.allFrames)
                                        frame2.designPurposeProperties.symmetricMirroringProperties = null;
                                    #region register

                                    // Both swapped frames go first and then the frames each one
                                    // contains, so the action key records the whole affected
                                    // hierarchy on both sides of the mirror.
                                    ArrayList framesForRegistration = new ArrayList();
                                    framesForRegistration.Add(mirrorStartingFrame);
                                    framesForRegistration.Add(frame);
                                    framesForRegistration.AddRange(FrameDerived.GetContainingFrames(frame));
                                    framesForRegistration.AddRange(FrameDerived.GetContainingFrames(mirrorStartingFrame));

                                    operationManager.graphicWindow.CreateFramesActionKey(framesForRegistration);

                                    #endregion

                                    // Matrices are rebuilt after keying so the view shows the
                                    // swapped pose for the selected character.
                                    graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// The plane is recentred on every character selection, and a start frame belonging
                /// to a different character is discarded so a mirror never spans two characters.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    ResetCenterMatrix(character);

                    if (mirrorStartingFrame != null)
                        if (character != mirrorStartingFrame.character)
                            Reset();

                }

                /// <summary>
                /// Clears the hover highlight, the start frame (through its property) and the scale
                /// selection. The deselect reads selectedFrames[0] to find the character root, so
                /// it must run before the list is cleared.
                /// </summary>
                private void Reset()
                {
                    if (prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectScaleHighlightFrames();
                    }
                    if (mirrorStartingFrame != null)
                    {
                        MirrorStartingFrame = null;
                    }
                    if (selectedFrames.Count > 0)
                    {
                        ((FrameDerived)selectedFrames[0]).character.DeselecteScaleFrames(((FrameDerived)selectedFrames[0]).character.frameRoot, false);
                    }

                    selectedFrames.Clear();
                    graphicWindow.UpdateView();
                }

                /// <summary>
                /// Uses the selected character's ObjectRadius, so it requires
                /// operationManager.selectedCharacter to be non-null.
                /// </summary>
                Vector3 GetViewShiftedPos(Vector3 vPt)
                {
                    return graphicWindow.GetViewShiftedPos(operationManager.selectedCharacter.ObjectRadius, vPt);
                }

                /// <summary>
                /// Hides the inherited static of the same name and moves vPt toward the eye along
                /// the eye-to-point ray by an amount that grows quadratically as the point nears
                /// the near plane.
                /// </summary>
                new public static Vector3 GetShiftedPoint(Vector3 vPt, BaseGraphicWindow graphicWindow, float objectRadius)
                {
                    //Return the hit point on a sphere whose center is an oppsite hit point on the same screen position.
                    // 计算近平面对模型的影响；
                    // 当眼睛靠近物体时，物体变得更大，这时让点选模型上的点向前平移一部分；否则点选的位置模型往往会被推到层外
                    //finding a hit point in a view port
                    Vector3 vEyeDirection = graphicWindow.vEyePt - vPt;
                    // focusLength is the eye-to-point distance, and vEyeDirectionNor is the unit
                    // direction from the eye toward the point.
                    float focusLength = vEyeDirection.Length();
                    Vector3 vEyeDirectionNor = -vEyeDirection;
                    vEyeDirectionNor.Normalize();
                    Vector3 vCenterDirection = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
                    float halfAngle = My3DUtil.GetAngleBetweenTwoVectors(vEyeDirectionNor, vCenterDirection);


                    // Dividing the plane positions by the cosine of the angle off the view centre
                    // turns them into distances along this off-centre ray.
                    float framePlanDistance = graphicWindow.farViewPlanePos / (float)Math.Cos(halfAngle);
                    float nearPlanDistance = graphicWindow.nearViewPlanePos / (float)Math.Cos(halfAngle); ;

                    // percentage is 0 at the far plane and 1 at the near plane. Example: near 1,
                    // far 101 and the point 51 away on the view axis give (101-51)/100 = 0.5.
                    float percentage = (framePlanDistance - focusLength) / (framePlanDistance - nearPlanDistance);

                    // Continuing the example with objectRadius 10 gives 8 * 0.25 * 10 / 100 = 0.2;
                    // a point at the far plane is not moved, and one at the near plane moves 8 *
                    // radius / (far - near).
                    float extRatio = 8.0f * percentage * percentage * objectRadius / (framePlanDistance - nearPlanDistance);

                    // Negating the eye-to-point direction makes the offset point back toward the
                    // eye.
                    Vector3 vMov = -vEyeDirectionNor * extRatio;

                    return vPt + vMov;
                }



                /// <summary>
                /// Adds nothing to the base drawing; the gizmos and highlights are drawn by the
                /// base class.
                /// </summary>
                public override void Render()
                {
                    base.Render();
                }

                /// <summary>
                /// Partial and Identical share index 1 before the start frame is picked and index 2
                /// after; Whole uses 0 and SelfReflection 3. The field is set before the base call,
                /// which fills the out parameters.
                /// </summary>
                public override void GetHelpString(int instructionIndexCurrent , out int  instructionIndexNew ,out string instructionString)
                {
                    switch (symmetricMethod)
                    {
                        case SymmetricMethod.Whole:
                            instructionStringIndex = 0;
                            break;
                        case SymmetricMethod.Partial:
                            if (mirrorStartingFrame == null)
                                instructionStringIndex = 1;
                            else
                                instructionStringIndex = 2;
                            break;
                        case SymmetricMethod.Identical:
                            if (mirrorStartingFrame == null)
                                instructionStringIndex = 1;
                            else
                                instructionStringIndex = 2;
                            break;
                        case SymmetricMethod.SelfReflection:
                            instructionStringIndex = 3;
                            break;
                    }
                    base.GetHelpString(instructionIndexCurrent, out instructionIndexNew , out instructionString);
                }
            }

            private partial class SetSupportBoneGroup : LiveOnOperation
            {
                /// <summary>
                /// When true, OnMouseUp forwards to the base handler; it is cleared after every
                /// mouse-up, so any request to forward lasts for one release only.
                /// </summary>
                bool supportGroupChanged = false;
                /// <summary>
                /// True while Shift is held; the hover preview then toggles only the bone itself,
                /// without the frames it contains.
                /// </summary>
                protected bool selectOnIndividualBase
                {
                    get
                    {
                        return operationManager.mainForm.Key_Shift_Down ? true : false;
                    }
                }

                /// <summary>
                /// Lets frames picked in the tree view reach this operation as well as those picked
                /// in the viewport.
                /// </summary>
                public override bool CanSelectFrameFromTreeView { get { return true; } }

                private ArrayList containedFrames = new ArrayList();

                /// <summary>
                /// Sets the default help topic and the two instruction strings, and binds
                /// controlCheckBox to the support bone group checkbox, which Begin and Exit update.
                /// </summary>
                public SetSupportBoneGroup(AnimationDesignGraphicWindow graphicWindow, AnimationDesignGraphicWindow.OperationManager operationManager)
                    : base((AnimationDesignGraphicWindow)graphicWindow, operationManager)
                {
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Position Control/SetSurfaceBindingBoneGroup.htm";

                    instructionStrings = new string[] { "Click on the desired bone to select/deselect bones. Or double right click to clear selections.",
                        "Click on the desired bone to create/delete a ground surface binding bone group." };
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxSupportBoneGroup;
                }

                /// <summary>
                /// Checks the control, then picks the checked/unchecked image pair and help topic
                /// by design mode; the pair is chosen before ImageIndex is assigned from it.
                /// </summary>
                public override void Begin()
                {
                    controlCheckBox.Checked = true;
                    if (graphicWindow.DesignModeForEmbeded)
                    {
                        controlCbxCheckedImgIndex = 18;
                        controlCbxUnCheckedImgIndex = 17;
                        helpKeyString = "Topics/Animation Design/Key Level Setting/Object Position Control/SetEmbededAnimationEffectiveBones.htm";
                    }
                    else
                    {
                        controlCbxCheckedImgIndex = 3;
                        controlCbxUnCheckedImgIndex = 2;
                        helpKeyString = "Topics/Animation Design/Key Level Setting/Object Position Control/SetSurfaceBindingBoneGroup.htm";
                    }

                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
                    // In embedded mode the flags are seeded from the selected character's
                    // framesInAnimation so the stored effective bones are visible at once; each
                    // link in the chain is null-checked first.
                    if (graphicWindow.DesignModeForEmbeded)
                        if (operationManager.selectedCharacter != null)
                            if (operationManager.selectedCharacter.boneAction != null)
                                if (operationManager.selectedCharacter.boneAction.framesInAnimation!=null )
                                    foreach (FrameDerived frame in operationManager.selectedCharacter.boneAction.framesInAnimation)
                                        frame.designPurposeProperties.isSupportBone = true;

                    // Remaps the icon between the two image pairs for the current mode: embedded
                    // maps 2 to 17 and 3 to 18, and the other mode maps back. The second test
                    // cannot undo the first, because the remapped value differs from the one it
                    // tests.
                    if (graphicWindow.DesignModeForEmbeded)
                    {
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 2)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 17;
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 3)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 18;
                    }
                    else
                    {
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 17)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 2;
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 18)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 3;
                    }
                }

                /// <summary>
                /// prevSelectedFrame is cleared before base.Exit, and the same icon remap as in
                /// Begin runs after it, so the icon follows the design mode once the operation
                /// ends.
                /// </summary>
                public override void Exit()
                {
                    prevSelectedFrame = null;
                    base.Exit();
                    if (graphicWindow.DesignModeForEmbeded)
                    {
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 2)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 17;
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 3)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 18;
                    }
                    else
                    {
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 17)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 2;
                        if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 18)
                            operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 3;
                    }
                }

                /// <summary>
                /// Forwards the release to the base class when a group change was flagged or in
                /// embedded mode, then clears the flag so the next release starts unflagged.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    if (supportGroupChanged)
                        base.OnMouseUp(sender, e);

                    supportGroupChanged = false;

                    if (graphicWindow.DesignModeForEmbeded)
                        base.OnMouseUp(sender, e);
                }

                /// <summary>
                /// A left press commits the bone stored by the last hover (null if none), and when
                /// a bone was hovered it turns off view adjustment so the click does not move the
                /// camera.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        OnFrameSelected(prevSelectedFrame);
                        if (prevSelectedFrame != null)
                            graphicWindow.cursorClerk.canAdjustView = false;
                    }

                    // A right double-click in embedded mode empties framesInAnimation and clears
                    // every frame's support flag, wiping all selections for the selected
                    // character.
                    if (e.Button == MouseButtons.Right)
                    {
                        if (operationManager.selectedCharacter != null && graphicWindow.DesignModeForEmbeded)
                            if (graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                            {
                                operationManager.selectedCharacter.boneAction.framesInAnimation = new FrameDerived[] {};
                                foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                                    frame.designPurposeProperties.isSupportBone = false;

                                graphicWindow.UpdateView();
                            }
                    }
                }

                /// <summary>
                /// Runs only with no button held. It hit-tests within the selected character's
                /// root, does nothing if the hovered frame is unchanged, and otherwise clears frame
                /// selection and scale highlight before rebuilding the support flags as a preview.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (e.Button == 0)
                    {
                        FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(
                            operationManager.selectedCharacter != null ? operationManager.selectedCharacter.frameRoot : null);

                        if (frame == prevSelectedFrame)
                            return;
                        if (operationManager.selectedCharacter != null)
                            operationManager.selectedCharacter.SelectFrame(null, null);

                        if (operationManager.selectedCharacter != null)
                            operationManager.selectedCharacter.SelectScaleHighlightFrames();

                        // Outside embedded mode the previous character's flags are rebuilt from
                        // the three binding start frames of the action step at the current time
                        // scale and the frames they contain, restoring the committed groups before
                        // any preview.
                        if (!graphicWindow.DesignModeForEmbeded)
                        {
                            if (prevSelectedFrame != null)
                            {
                                foreach (FrameDerived frame2 in prevSelectedFrame.character.allFrames)
                                    frame2.designPurposeProperties.isSupportBone = false;

                                BoneActionStep bingStep = null;
                                int bindingStepIndex = 0;
                                graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, prevSelectedFrame.character,
                                    out bingStep, out bindingStepIndex);

                                FrameDerived[] bindingFrames = new FrameDerived[3] {bingStep.firstBindingStartFrame, bingStep.secondBindingStartFrame,
                                    bingStep.thirdBindingStartFrame};
                                for (int i = 0; i < 3; i++)
                                {
                                    FrameDerived curBindingFrame = bindingFrames[i];
                                    if (curBindingFrame != null)
                                    {
                                        curBindingFrame.designPurposeProperties.isSupportBone = true;
                                        foreach (FrameDerived bindFrame in FrameDerived.GetContainingFrames(curBindingFrame))
                                            bindFrame.designPurposeProperties.isSupportBone = true;
                                    }
                                }
                            }
                            if (frame != null)
                            {
                                // Terrain characters are skipped, so hovering them leaves only the
                                // restored flags from above.
                                if (!(frame.character is TerrainCharacter))
                                {
                                    foreach (FrameDerived frame2 in frame.character.allFrames)
                                        frame2.designPurposeProperties.isSupportBone = false;

                                    BoneActionStep bingStep = null;
                                    int bindingStepIndex = 0;
                                    graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, frame.character,
                                        out bingStep, out bindingStepIndex);

                                    // Each binding slot may be null; an empty slot adds no flags
                                    // and cannot match the hovered frame.
                                    FrameDerived[] bindingFrames = new FrameDerived[3] {bingStep.firstBindingStartFrame, bingStep.secondBindingStartFrame,
                                    bingStep.thirdBindingStartFrame};

                                    int curBindingFrameIndex = -1;

                                    for (int i = 0; i < 3; i++)
                                    {
                                        FrameDerived curBindingFrame = bindingFrames[i];
                                        if (curBindingFrame != null)
                                        {
                                            // Adds the binding start frame to the list of frames
                                            // it contains, so a hover on the group's start frame
                                            // or on any frame inside it counts as a match.
                                            ArrayList originalAndBindFrame = FrameDerived.GetContainingFrames(curBindingFrame);
                                            originalAndBindFrame.Add(curBindingFrame);
                                            bool containFrame = false;
                                            foreach (FrameDerived frame2 in originalAndBindFrame)
                                                if (frame2 == frame)
                                                {
                                                    containFrame = true;
                                                    curBindingFrameIndex = i;
                                                    break;
                                                }
                                            // Groups without the hovered frame stay flagged, and
                                            // the hovered group is left unflagged to preview its
                                            // removal. Example: with first and second bindings set
                                            // and the cursor inside the second group, only the
                                            // first group is flagged and curBindingFrameIndex
                                            // becomes 1.
                                            if (!containFrame)
                                            {
                                                curBindingFrame.designPurposeProperties.isSupportBone = true;
                                                foreach (FrameDerived bindFrame in FrameDerived.GetContainingFrames(curBindingFrame))
                                                    bindFrame.designPurposeProperties.isSupportBone = true;
                                            }
                                        }
                                    }

                                    // The hovered frame is in no group, so it is previewed as an
                                    // addition: always when the third slot is free, and otherwise
                                    // only when FrameDerived.Contains relates it to one of the
                                    // three binding start frames.
                                    if (curBindingFrameIndex == -1)
                                    {
                                        if (bingStep.thirdBindingStartFrame == null)//不存在绑定旋转
                                        {
                                            frame.designPurposeProperties.isSupportBone = true;
                                            foreach (FrameDerived bindFrame in FrameDerived.GetContainingFrames(frame))
                                                bindFrame.designPurposeProperties.isSupportBone = true;
                                        }
                                        else if (FrameDerived.Contains(frame, bingStep.firstBindingStartFrame) ||
                                            FrameDerived.Contains(frame, bingStep.secondBindingStartFrame) ||
                                            FrameDerived.Contains(frame, bingStep.thirdBindingStartFrame))
                                        {
                                            frame.designPurposeProperties.isSupportBone = true;
                                            foreach (FrameDerived bindFrame in FrameDerived.GetContainingFrames(frame))
                                                bindFrame.designPurposeProperties.isSupportBone = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (prevSelectedFrame != null)
                                foreach (FrameDerived frame2 in prevSelectedFrame.character.allFrames)
                                    frame2.designPurposeProperties.isSupportBone = false;
                            if (operationManager.selectedCharacter != null)
                            {
                                Character selectedCharacter = operationManager.selectedCharacter;
                                if (selectedCharacter != null)
                                {
                                    if (selectedCharacter.boneAction.framesInAnimation!=null )
                                        foreach (FrameDerived frame2 in selectedCharacter.boneAction.framesInAnimation)
                                            frame2.designPurposeProperties.isSupportBone = true;
                                    if (frame != null)
                                    {
                                        // Only the hovered frame itself is looked up in
                                        // framesInAnimation; whether its contained frames are
                                        // stored does not affect the decision.
                                        bool selectedAlready = false;
                                        if (selectedCharacter.boneAction.framesInAnimation != null )
                                            foreach (FrameDerived frame2 in selectedCharacter.boneAction.framesInAnimation)
                                                if (frame2 == frame)
                                                {
                                                    selectedAlready = true;
                                                    break;
                                                }

                                        ArrayList framesAddedOrRemoved = new ArrayList();
                                        framesAddedOrRemoved.Add(frame);

                                        // Without Shift the toggle covers the hovered frame and
                                        // all frames it contains. Example: with Shift held over a
                                        // stored bone, only that bone loses its flag.
                                        if (!selectOnIndividualBase)
                                        {
                                            foreach (FrameDerived frame2 in FrameDerived.GetContainingFrames(frame))
                                                framesAddedOrRemoved.Add(frame2);
                                        }
                                        if (selectedAlready)
                                        {
                                            foreach (FrameDerived frame2 in framesAddedOrRemoved)
                                                frame2.designPurposeProperties.isSupportBone = false;
                                        }
                                        else
                                        {
                                            foreach (FrameDerived frame2 in framesAddedOrRemoved)
                                                frame2.designPurposeProperties.isSupportBone = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Stored last so the next move can skip an unchanged hover and the next
                        // left press commits this frame.
                        prevSelectedFrame = frame;
                    }
                }

                /// <summary>
                /// When the cursor leaves, the previous character's support display is rebuilt from
                /// the current step's three binding start frames, and the hover is forgotten so a
                /// later press commits null.
                /// </summary>
                public override void OnMouseLeave(object sender, EventArgs e)
                {
                    if (prevSelectedFrame != null)
                    {
                        BoneActionStep bindingStep = null;
                        int bindingStepIndex = 0;
                        graphicWindow.GetCurrentActionStep(graphicWindow.timeScaler.currentScaleNum, prevSelectedFrame.character,
                            out bindingStep, out bindingStepIndex);

                        prevSelectedFrame.character.SelectSupportFrame(null, new FrameDerived[] {bindingStep.firstBindingStartFrame, 
                        bindingStep.secondBindingStartFrame, bindingStep.thirdBindingStartFrame }
                        );
                        prevSelectedFrame = null;
                    }
                }

                /// <summary>
                /// Overridden with an empty body, so removing a character triggers no cleanup in
                /// this operation.
                /// </summary>
                public override void OnSelectedCharacterRemoved(Character characerToRemove)
                {
                    
                }
            }
        }
    }
}
