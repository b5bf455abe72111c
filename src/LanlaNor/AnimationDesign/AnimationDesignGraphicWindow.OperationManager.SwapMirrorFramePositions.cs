/*
 * Implements a symmetry tool for the animation design window. The tool is a bone-selection mode
 * that mirrors or swaps a character's bone poses across a movable mirror plane. It builds on a
 * frame selector that keeps the selected frames and their scaling flags to one character. The mode
 * read from the symmetry control picks the path: Whole swaps the full body on a click,
 * SelfReflection mirrors a clicked selection when Return is pressed, and Partial or Identical
 * start from one bone and gather its parallel siblings. All paths share centerPlaneMatrix, which
 * ResetCenterMatrix builds and which gizmo drags or a Shift-click then move. Begin prepares the
 * tool and Exit removes the marks and selection it left.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region Operations Implementation
        public partial class OperationManager
        {
          
        
           
            #region Frame/Character Selection
           

            private partial class FramesSelector : LiveOnOperation
            {
                /// <summary>
                /// On leaving the view, clears the scaling flag on every frame of the hovered
                /// frame's character. That wipes the selection's own marks too, so each selected
                /// frame is flagged again afterwards before redrawing.
                /// </summary>
                public override void OnMouseLeave(object sender, EventArgs e)
                {
                    if (highlightedFrame != null)
                    {
                        foreach (FrameDerived frame in highlightedFrame.character.allFrames)
                        {
                            frame.designPurposeProperties.isSelectedForScaling = false;
                        }
                        highlightedFrame = null;
                    }

                    //recover scaling bones highlight
                    foreach (FrameDerived frame in selectedFrames)
                    {
                        frame.designPurposeProperties.isSelectedForScaling = true;
                    }

                    graphicWindow.UpdateView();
                }
                #region OnFrameSelected
                /// <summary>
                /// Toggles a clicked frame in the selection. A frame that is already selected is
                /// removed along with its group. Otherwise it and its group are added, after any
                /// selection belonging to another character is dropped. The clicked frame also
                /// becomes the hover target, and its character becomes the selected character.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    highlightedFrame = frame;
                    if (frame != null)
                    {
                        // Linear scan by reference; a null selection list leaves the frame counted
                        // as unselected.
                        bool isSelected = false;
                        if (selectedFrames != null)
                        {
                            foreach (FrameDerived s in selectedFrames)
                            {
                                if (s == frame)
                                {
                                    isSelected = true;
                                    break;
                                }
                            }
                        }

                        // The clicked frame always comes first. With group selection on, the
                        // frames from GetContainingFrames follow, so one click acts on the whole
                        // group.
                        ArrayList sameFrames = new ArrayList();
                        sameFrames.Add(frame);

                            if (!selectOnIndividualBase)
                            {
                                //in key animation, select all of the group.
                                foreach (FrameDerived fr in FrameDerived.GetContainingFrames(frame))
                                {
                                    sameFrames.Add(fr);
                                }
                            }

                        if (isSelected)
                        {
                            foreach (FrameDerived fr in sameFrames)
                            {
                                fr.designPurposeProperties.isSelectedForScaling = false;
                                // Stops at the first match, so each frame is removed at most once,
                                // and enumeration of selectedFrames ends before stepping over a
                                // list the removal may have changed.
                                foreach (FrameDerived s in selectedFrames)
                                {
                                    if (s == fr)
                                    {
                                        RemoveFrameFromSelection(s);
                                        break;
                                    }
                                }
                            }
                        }
                        else //if not selected
                        {
                            // Selection is kept to one character. If the first selected frame
                            // belongs to another character, the whole old selection is unflagged
                            // and cleared before anything is added.
                            if (selectedFrames.Count > 0)
                            {
                                if (((FrameDerived)selectedFrames[0]).character != frame.character)
                                {
                                    foreach (FrameDerived sf in selectedFrames)
                                    {
                                        sf.designPurposeProperties.isSelectedForScaling = false;
                                    }
                                    ClearFrameSelection();
                                }
                            }//end if (selectedFrames.Count > 0)


                            // Frames already selected are filtered out first and added afterwards,
                            // so each candidate is checked against the selection as it stood
                            // before this click.
                            ArrayList allAddingFrames = new ArrayList();
                            foreach (FrameDerived sf in sameFrames)
                            {
                                bool isFrameRepeated = false;
                                foreach (FrameDerived ssf in selectedFrames)
                                {
                                    if (ssf == sf)
                                    {
                                        isFrameRepeated = true;
                                        break;
                                    }
                                }

                                if (!isFrameRepeated)
                                {
                                    allAddingFrames.Add(sf);
                                }
                            }

                            foreach (FrameDerived sf in allAddingFrames)
                            {
                                AddFrameToSelection(sf);
                            }
                        }//end if/else (isSelected)
                  

                        // Runs on both the add and the remove path, so the clicked frame's
                        // character becomes current even when the click deselected it.
                        operationManager.SelectedCharacter = frame.character;
                    }//end if (frame != null)
                }
                #endregion

                /// <summary>
                /// Picking a different character while another character's frames are selected
                /// unflags every frame of the old character and empties the selection before the
                /// base handling runs. A same-character pick or an empty selection goes straight to
                /// the base.
                /// </summary>
                public override void OnCharacterSelected(Character character)
                {
                    if (selectedFrames != null && selectedFrames.Count > 0)
                    {
                        Character selectedCharacter = ((FrameDerived)selectedFrames[0]).character;
                        if (selectedCharacter != character)
                        {
                            //only one character's bones can be selected
                            foreach (FrameDerived fr in selectedCharacter.allFrames)
                            {
                                fr.designPurposeProperties.isSelectedForScaling = false;
                            }

                            ClearFrameSelection();
                        }
                    }

                    base.OnCharacterSelected(character);
                }
            }//end of class private FramesSelector : LiveOnOperation
            #endregion


            #region SwapMirrorFramePositions
            private partial class SwapMirrorFramePositions : FramesSelector
            {
                #region properties
                /// <summary>
                /// Plane editing and the gizmos are live only when the control shows the plane and
                /// the plane applies. That is always true in Whole and SelfReflection. In Partial
                /// or Identical it holds only after a starting bone has found mirror siblings.
                /// </summary>
                bool mirrorPlaneVisible
                {
                    get
                    {
                        return operationManager.mainForm.symmetryBoneSwapControl.PlaneVisible
                            && (symmetricMethod == SymmetricMethod.Whole
                            || symmetricMethod == SymmetricMethod.SelfReflection
                            || hasValidSymmetricFrames);
                    }
                }
                /// <summary>
                /// Read from the control on each use and passed to the whole-body swap.
                /// </summary>
                bool swapScale
                {
                    get
                    {
                        return operationManager.mainForm.symmetryBoneSwapControl.SwapScale;
                    }
                }

                enum SymmetricMethod { Whole, Partial, Identical, SelfReflection };
                /// <summary>
                /// Reads the control's choices in fixed priority: SwapWhole, then SwapPartial, then
                /// Mirror, falling back to SelfReflection. Every read also stores the result in
                /// symmetricMethodSave, so that field holds the mode seen by the latest read.
                /// SymmetricMethodChanged relies on reading the field before calling this getter.
                /// </summary>
                SymmetricMethod symmetricMethod
                {
                    get
                    {
                        SymmetricMethod symmetricMethodTmp = SymmetricMethod.SelfReflection;
                        if (operationManager.mainForm.symmetryBoneSwapControl.SwapWhole)
                        {
                            symmetricMethodTmp = SymmetricMethod.Whole;
                        }
                        else if (operationManager.mainForm.symmetryBoneSwapControl.SwapPartial)
                        {
                            symmetricMethodTmp = SymmetricMethod.Partial;
                        }
                        else if (operationManager.mainForm.symmetryBoneSwapControl.Mirror)
                        {
                            symmetricMethodTmp = SymmetricMethod.Identical;
                        }
                        else
                        {
                            symmetricMethodTmp = SymmetricMethod.SelfReflection;
                        }

                        symmetricMethodSave = symmetricMethodTmp;
                        return symmetricMethodTmp;
                    }
                }
                /// <summary>
                /// True only in the Identical mode chosen by the control's Mirror option.
                /// </summary>
                bool isSymmetric
                {
                    get
                    {
                        return (symmetricMethod == SymmetricMethod.Identical);
                    }
                }
                /// <summary>
                /// Setting a bone rebuilds two parallel lists, where entry i of
                /// siblingMirrorFrameParents is the parent found for entry i of
                /// siblingMirrorFrames. It then replaces the scale selection with the new bone and
                /// highlights its siblings. Setting null clears both lists and every selection mark
                /// on the selected character. In both cases the plane is recomputed last, because
                /// defaultSymmetricCenterMatrix reads the freshly built lists.
                /// </summary>
                FrameDerived MirrorStartingFrame
                {
                    set
                    {
                        mirrorStartingFrame = value;
                        //set the SelectedFrame which means we would like to show it in the nearby combo box.
                        operationManager.SelectedFrame = value;

                        //set selection scale
                        if (value != null)
                        {
                            siblingMirrorFrames.Clear();
                            siblingMirrorFrameParents.Clear();
                            foreach (FrameDerived frame in mirrorStartingFrame.character.allFrames)
                            {
                                // A frame joins the siblings only when FindParallelParentFrame
                                // returns a parent for it against the starting bone. The two Add
                                // calls must stay paired to keep the indexes aligned.
                                FrameDerived parentFrame = FindParallelParentFrame(mirrorStartingFrame, frame);
                                if (parentFrame != null)
                                {
                                    siblingMirrorFrames.Add(frame);
                                    siblingMirrorFrameParents.Add(parentFrame);
                                }
                            }


                            // Hover highlights and all scale marks from the root down are cleared
                            // before selecting from the new bone, so marks from an earlier start
                            // do not linger.
                            value.character.SelectScaleHighlightFrames(null);
                            value.character.DeselecteScaleFrames(value.character.frameRoot, false);

                            value.character.SelecteScaleFrames(value, false);
                            foreach (FrameDerived frame in siblingMirrorFrames)
                            {
                                // Siblings are flagged directly; OnMouseMove sets the same flag
                                // again after each hover update.
                                frame.designPurposeProperties.isSelectedForScalingHighlight = true;
                            }
                        }
                        else
                        {
                            siblingMirrorFrames.Clear();
                            siblingMirrorFrameParents.Clear();
                            if (operationManager.selectedCharacter != null)
                            {
                                // With no starting bone, the selected character's rotation
                                // selection, hover highlights and scale marks are all removed.
                                operationManager.selectedCharacter.SelectFrame(null, null); //remove selected for rotation frame(s)
                                operationManager.SelectedCharacter.SelectScaleHighlightFrames(null);
                                operationManager.SelectedCharacter.SelectScaleHighlightFrames(null);
                                operationManager.SelectedCharacter.DeselecteScaleFrames(operationManager.SelectedCharacter.frameRoot, false);
                            }
                        }

                        // Runs for both branches; with no selected character the plane becomes
                        // identity.
                        ResetCenterMatrix(operationManager.selectedCharacter);
                    }
                }


                /// <summary>
                /// Both lists are filled together. If any of the three checks fails, the plane
                /// falls back to identity and plane editing is off in Partial and Identical modes.
                /// </summary>
                bool hasValidSymmetricFrames
                {
                    get
                    {
                        return mirrorStartingFrame != null
                            && siblingMirrorFrames.Count > 0
                            && siblingMirrorFrameParents.Count > 0;
                    }
                }
                /// <summary>
                /// Derives the plane for Partial and Identical modes. With exactly one sibling, or
                /// in Partial mode with a counterpart recorded on the starting bone,
                /// Character.GetDefaultParentSymmetricMatrix builds it for that pair. Otherwise it
                /// is built from the shallowest sibling parent. Without valid siblings it is
                /// identity.
                /// </summary>
                SlimDX.Matrix defaultSymmetricCenterMatrix
                {
                    get
                    {
                        if (hasValidSymmetricFrames)
                        {
                            if (siblingMirrorFrames.Count == 1 || (symmetricMethod == SymmetricMethod.Partial && mirrorStartingFrame.designPurposeProperties.symmetryCounterPartFrame != null))
                            {
                                FrameDerived counterFrame;
                                if (siblingMirrorFrames.Count == 1)
                                {
                                    return Character.GetDefaultParentSymmetricMatrix(mirrorStartingFrame, (FrameDerived)siblingMirrorFrames[0], out counterFrame);
                                }
                                else
                                {
                                    return Character.GetDefaultParentSymmetricMatrix(mirrorStartingFrame, mirrorStartingFrame.designPurposeProperties.symmetryCounterPartFrame, out counterFrame);
                                }
                            }

                            FrameDerived parentFrame = null;
                            int minFrameLevel = Int32.MaxValue;
                            // Strict less-than keeps the first parent found when two share the
                            // lowest frameLevel.
                            foreach (FrameDerived frm in siblingMirrorFrameParents)
                            {
                                if (frm.frameLevel < minFrameLevel)
                                {
                                    parentFrame = frm;
                                    minFrameLevel = frm.frameLevel;
                                }
                            }

                            if (parentFrame != null)
                            {
                                // Rows one and two give the parent's x and y axes. z is their
                                // cross product, and y is recomputed as z cross x, so the three
                                // rows are orthogonal even if the parent's axes are skewed. Row
                                // one and the translation row stay as the parent's.
                                SlimDX.Matrix centerMatrix = parentFrame.CombinedTransformationMatrix;
                                SlimDX.Vector3 xAxis = new SlimDX.Vector3(centerMatrix.M11, centerMatrix.M12, centerMatrix.M13);
                                SlimDX.Vector3 yAxis = new SlimDX.Vector3(centerMatrix.M21, centerMatrix.M22, centerMatrix.M23);
                                SlimDX.Vector3 zAxis = SlimDX.Vector3.Cross(xAxis, yAxis);
                                yAxis = SlimDX.Vector3.Cross(zAxis, xAxis);

                                centerMatrix.M21 = yAxis.X;
                                centerMatrix.M22 = yAxis.Y;
                                centerMatrix.M23 = yAxis.Z;
                                centerMatrix.M31 = zAxis.X;
                                centerMatrix.M32 = zAxis.Y;
                                centerMatrix.M33 = zAxis.Z;

                                // If y points more vertically than z, rows two and three turn a
                                // quarter about x, with (y, z) becoming (z, -y), which keeps the
                                // handedness. Example: x=(1,0,0) and y=(0,1,0) give z=(0,0,1);
                                // since 1 > 0, row two becomes (0,0,1) and row three becomes
                                // (0,-1,0).
                                if (Math.Abs(yAxis.Y) > Math.Abs(zAxis.Y))
                                {
                                    SlimDX.Matrix tmpMatrix = centerMatrix;
                                    centerMatrix.M21 = tmpMatrix.M31;
                                    centerMatrix.M22 = tmpMatrix.M32;
                                    centerMatrix.M23 = tmpMatrix.M33;
                                    centerMatrix.M31 = -tmpMatrix.M21;
                                    centerMatrix.M32 = -tmpMatrix.M22;
                                    centerMatrix.M33 = -tmpMatrix.M23;
                                }

                                centerMatrix = My3DUtil.NormalizeMatrix(centerMatrix);

                                return centerMatrix;
                            }
                        }
                        return Matrix.Identity;
                    }
                }

                public override bool CanSelectFrameFromTreeView
                {
                    get
                    {
                        return true;
                    }
                }


                #endregion

                /// <summary>
                /// Starts with empty sibling lists and an identity plane. Binds the tool to the
                /// symmetry control group box and the position-swap checkbox with its image
                /// indexes, and creates both gizmos. Subscribes to the control's mode-change and
                /// reset-plane events and to the main form's KeyDown. Device resources come later,
                /// in InitializeDeviceObjects.
                /// </summary>
                public SwapMirrorFramePositions(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    siblingMirrorFrames = new ArrayList();
                    siblingMirrorFrameParents = new ArrayList();

                    centerPlaneMatrix = Matrix.Identity;
                    //SymmetricBoneOperation
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/SymmetricBoneOperation.htm";
                    instructionStrings = new string[]
			        {
			            "Click on any bone of the object to perform symmetry operation.",
			            "Click on the desired bone to create the first symmetric group.",
			            "Click on the matched bone to perform symmetry operation. Or double click mouse right button to clear selection.",
			            "Click on the desired bone to select/deselect bones. press return key to perform symmetry operation. Or double click mouse right button to clear selection."
			        };

                    ControlGroupBox = this.operationManager.mainForm.symmetryBoneSwapControl;
                    controlCheckBox = ((AnimationDesignForm)(this.graphicWindow.mainForm)).animationMainControl.cbxPosSwap;
                    controlCbxCheckedImgIndex = 5;
                    controlCbxUnCheckedImgIndex = 4;
                    rotationGismo = new RotationGismo(this.operationManager.graphicWindow);
                    motionGismo = new MotionGismo(this.operationManager.graphicWindow);

                    this.operationManager.mainForm.symmetryBoneSwapControl.onSymmetryMethodChanged += new SymmetryBoneSwapControl.OnSymmetryMethodChanged(SymmetricMethodChanged);
                    this.operationManager.mainForm.symmetryBoneSwapControl.resetPlane += new SymmetryBoneSwapControl.ResetPlane(btnResetSymmetricPlane_Click);
                    this.operationManager.mainForm.KeyDown += new KeyEventHandler(mainForm_KeyDown);
                }

                #region DeviceResources

                Line line;
                /// <summary>
                /// The line and gizmo device objects are made here, not in the constructor, because
                /// they need the Direct3D device. The base class then creates its own resources.
                /// </summary>
                public override void InitializeDeviceObjects(Device device)
                {
                    line = new Line(device);
                    line.Width = 1.0f;
                    rotationGismo.InitializeDeviceObjects(device);
                    motionGismo.InitializeDeviceObjects(device);
                    base.InitializeDeviceObjects(device);
                }
                #endregion

                #region Events

                /// <summary>
                /// Return applies the mirror to the current selection only in SelfReflection mode;
                /// the other modes act on mouse clicks.
                /// </summary>
                private void mainForm_KeyDown(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return && symmetricMethod == SymmetricMethod.SelfReflection)
                    {
                        SelfReflectOnSelectedFrames();
                    }
                }

                /// <summary>
                /// Rebuilds the plane for the selected character in the current mode, discarding
                /// gizmo rotation, drags and Shift-click moves, then redraws.
                /// </summary>
                void btnResetSymmetricPlane_Click()
                {
                    ResetCenterMatrix(operationManager.selectedCharacter);
                    graphicWindow.UpdateView();
                }
                /// <summary>
                /// symmetricMethodSave is read before the getter runs, because the getter
                /// overwrites it, so it holds the mode from the previous read. Only a move from
                /// Partial or Identical to Whole or SelfReflection rebuilds the plane from the
                /// object matrix. The tool is reset in every case.
                /// </summary>
                void SymmetricMethodChanged()
                {
                    SymmetricMethod lastSymmetricType = symmetricMethodSave;
                    if (lastSymmetricType != this.symmetricMethod)
                    {
                        if (lastSymmetricType == SymmetricMethod.Partial || lastSymmetricType == SymmetricMethod.Identical)
                        {
                            if (symmetricMethod == SymmetricMethod.Whole || symmetricMethod == SymmetricMethod.SelfReflection)
                            {
                                ResetCenterMatrix(operationManager.selectedCharacter);
                            }
                        }
                    }

                    Reset();
                }
                /// <summary>
                /// Acts only while this tool is the current operation.
                /// </summary>
                private void cbxPosSwap_MouseUp(object sender, MouseEventArgs e)
                {
                    if (operationManager.liveOnOperationCurrent == this)
                    {
                        ChooseMethod();
                    }
                }

                #endregion


                public void ChooseMethod()
                {
                    Reset();
                }
                #region Workflow


                /// <summary>
                /// Assigning through the property rather than the field clears the sibling lists
                /// and the selected character's marks and recomputes the plane. ResetCenterMatrix
                /// runs once more after the checkbox is set.
                /// </summary>
                public override void Begin()
                {
                    controlGroupBox.Visible = true;
                    MirrorStartingFrame = null;
                    controlCheckBox.Checked = true;
                    controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

                    ResetCenterMatrix(operationManager.selectedCharacter);
                }
                /// <summary>
                /// Hides the control, removes the hover and scale marks this tool set, empties the
                /// selection and disarms both gizmos. The starting bone is cleared through the
                /// field, so the sibling lists and operationManager.SelectedFrame keep their values
                /// until the next Begin.
                /// </summary>
                public override void Exit()
                {
                    controlGroupBox.Visible = false;


                    if(prevSelectedFrame != null)
                    {
                        prevSelectedFrame.character.SelectScaleHighlightFrames(null);
                    }

                    if (mirrorStartingFrame != null)
                    {
                        mirrorStartingFrame.character.DeselecteScaleFrames(mirrorStartingFrame.character.frameRoot, false);
                    }
                    mirrorStartingFrame = null;

                    // Only the first selected frame's character is cleared, which relies on the
                    // selector's one-character rule.
                    if (selectedFrames.Count > 0)
                    {
                        ((FrameDerived)selectedFrames[0]).character.DeselecteScaleFrames(((FrameDerived)selectedFrames[0]).character.frameRoot, false);
                    }
                    selectedFrames.Clear();

                    // Both gizmos are disarmed so a later session does not resume a drag.
                    rotationGismo.canUpdate = false;
                    rotationGismo.IsActing = false;
                    motionGismo.canUpdate = false;
                    motionGismo.IsActing = false;

                    base.Exit();
                }

                #endregion

                #region rotation/plane
                /// <summary>
                /// Rebuilds centerPlaneMatrix. With no character it is identity. In Whole and
                /// SelfReflection it is the object matrix with its rotation rows replaced. In
                /// Partial and Identical it comes from defaultSymmetricCenterMatrix.
                /// </summary>
                void ResetCenterMatrix(Character character)
                {
                    Matrix centerMatrix = Matrix.Identity;

                    if (character != null)
                    {
                        if (symmetricMethod == SymmetricMethod.Whole || symmetricMethod == SymmetricMethod.SelfReflection)
                        {
                            Vector3 backVectorMtrix = Vector3.Zero;
                            // Starting from ObjectMatrix keeps the object's translation row, so
                            // the plane passes through the object's origin.
                            centerMatrix = character.ObjectMatrix;
                            // The object's local -Z in world space, crossed with world up, gives a
                            // horizontal right vector. Example: for an identity object matrix,
                            // back=(0,0,-1), right=(1,0,0) and up2=(0,1,0)×(1,0,0)=(0,0,-1), so
                            // rows one to three become (0,1,0), (1,0,0) and (0,0,-1).
                            backVectorMtrix = Vector3.TransformNormal(new Vector3(0, 0, -1), character.ObjectMatrix);
                            Vector3 upVec = new Vector3(0, 1, 0);

                            Vector3 rightVec = Vector3.Cross(backVectorMtrix, upVec);
                            // A back vector parallel to world up gives a zero cross product; the
                            // object's own rotation rows then stay in place.
                            if (rightVec != Vector3.Zero)
                            {
                                rightVec.Normalize();
                                Vector3 upVec2 = Vector3.Cross(upVec, rightVec);
                                upVec2.Normalize();
                                // Row one is world up rather than the object's up; row two is the
                                // right vector and row three the axis perpendicular to both.
                                centerMatrix.M11 = upVec.X;
                                centerMatrix.M12 = upVec.Y;
                                centerMatrix.M13 = upVec.Z;

                                centerMatrix.M21 = rightVec.X;
                                centerMatrix.M22 = rightVec.Y;
                                centerMatrix.M23 = rightVec.Z;

                                centerMatrix.M31 = upVec2.X;
                                centerMatrix.M32 = upVec2.Y;
                                centerMatrix.M33 = upVec2.Z;
                            }
                        }
                        else
                        {
                            centerMatrix = defaultSymmetricCenterMatrix;
                        }
                    }



                    centerPlaneMatrix = centerMatrix;
                }
                /// <summary>
                /// Moves the plane onto a bone by copying only the translation row of the bone's
                /// combined transform; the plane's orientation is kept.
                /// </summary>
                void SetCenterPlanePosition(FrameDerived frame)
                {
                    centerPlaneMatrix.M41 = frame.CombinedTransformationMatrix.M41;
                    centerPlaneMatrix.M42 = frame.CombinedTransformationMatrix.M42;
                    centerPlaneMatrix.M43 = frame.CombinedTransformationMatrix.M43;
                    graphicWindow.UpdateView();
                }
                /// <summary>
                /// Mirrors the selected frames across the plane and keys them; an empty selection
                /// does nothing. Each selected frame first stores pivotLength. Fresh
                /// SymmetricMirroringProperties are then given to every frame of the character for
                /// the mirror call and set back to null before keying, so they exist only during
                /// that call.
                /// </summary>
                void SelfReflectOnSelectedFrames()
                {
                    if (selectedFrames.Count > 0)
                    {
                        //remember offset position
                        foreach (FrameDerived frame in selectedFrames)
                        {
                            // Transforming the origin by TransformMatrixPrev yields its
                            // translation, and pivotLength is that vector's length; a translation
                            // of (3,4,0) gives 5.
                            SlimDX.Vector3 rotationCenter = Vector3.TransformCoordinate(Vector3.Zero, frame.TransformMatrixPrev);
                            frame.designPurposeProperties.pivotLength = rotationCenter.Length();
                        }

                        foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                        {
                            frame.designPurposeProperties.symmetricMirroringProperties = new FrameDerived.DesignPurposeProperties.SymmetricMirroringProperties();
                        }

                        // The mirror uses the first selected frame's character, while the scratch
                        // properties use operationManager.selectedCharacter. OnFrameSelected sets
                        // the latter to the clicked frame's character, which keeps the two in
                        // step.
                        Character.MirrorSwapSelectedFramesForCenterBones(((FrameDerived)selectedFrames[0]).character, selectedFrames, centerPlaneMatrix);

                        foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                        {
                            frame.designPurposeProperties.symmetricMirroringProperties = null;
                        }
                        operationManager.graphicWindow.CreateFramesActionKey(selectedFrames);
                        graphicWindow.UpdateView();
                    }
                }

                /// <summary>
                /// Swaps every frame of the selected character across the plane, swapping scale
                /// when the control's SwapScale is set, then keys all bone frames. Symmetry-center
                /// bones also get pivotLength from their previous translation. The scratch
                /// mirroring properties are removed only after keying and redrawing.
                /// </summary>
                void SwapTheWholeBody()
                {
                    if (operationManager.selectedCharacter != null)
                    {
                        foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                        {
                            frame.designPurposeProperties.symmetricMirroringProperties = new FrameDerived.DesignPurposeProperties.SymmetricMirroringProperties();
                        }

                        Character.MirrorSwapFrameMatrixForWholeBody(operationManager.selectedCharacter, centerPlaneMatrix, swapScale);
                        
                        ArrayList allBonFrames = new ArrayList();
                        foreach (FrameDerived frame in operationManager.selectedCharacter.allBoneFrames)
                        {
                            if (frame.designPurposeProperties.isSymmetryCenterFrame)
                            {
                                SlimDX.Vector3 rotationCenter = Vector3.TransformCoordinate(Vector3.Zero, frame.TransformMatrixPrev);
                                frame.designPurposeProperties.pivotLength = rotationCenter.Length();
                            }
                            allBonFrames.Add(frame);
                        }
                        operationManager.graphicWindow.CreateFramesActionKey(allBonFrames);
                        graphicWindow.UpdateView();
                        foreach (FrameDerived frame in operationManager.selectedCharacter.allFrames)
                        {
                            frame.designPurposeProperties.symmetricMirroringProperties = null;
                        }
                    }
                }

                #endregion

                #region MouseEvents

                /// <summary>
                /// Releasing the left button ends any gizmo drag; every button still reaches the
                /// base handler.
                /// </summary>
                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        rotationGismo.canUpdate = false;
                        rotationGismo.IsActing = false;
                        motionGismo.canUpdate = false;
                        motionGismo.IsActing = false;
                    }
                    base.OnMouseUp(sender, e);
                }

                /// <summary>
                /// On a left click, Shift moves the plane to a bone first. Failing that, a hovered
                /// gizmo axis starts a rotate or a move. Next, SelfReflection uses the selector's
                /// click handling. Otherwise the click acts on the bone under the cursor. A
                /// right-button double click resets the tool.
                /// </summary>
                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        //if switching center position
                        if (operationManager.mainForm.Key_Shift_Down)
                        {
                            if (operationManager.selectedCharacter != null)
                            {
                                FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                                // Only a bone of the currently selected character can carry the
                                // plane.
                                if (frame != null && frame.character == operationManager.selectedCharacter)
                                {
                                    SetCenterPlanePosition(frame);
                                }
                            }

                        }
                        //if switching rotation plane is active
                        else if (mirrorPlaneVisible && (rotationGismo.selectedAxisIndex != -1 || motionGismo.selectedAxisIndex1 != -1))
                        {
                            //if is rotating axes
                            if (rotationGismo.selectedAxisIndex != -1)
                            {
                                // The axis index was set by the hover hit-test in OnMouseMove; the
                                // rotation gizmo is anchored at the current plane.
                                rotationGismo.Activate(centerPlaneMatrix);
                                //remember to constrain view adjustment in cursorClerk
                                operationManager.graphicWindow.cursorClerk.canAdjustView = false;
                            }
                            else if (motionGismo.selectedAxisIndex1 != -1)
                            {
                                // View adjustment is locked the same way as for rotation, so the
                                // drag moves only the plane.
                                motionGismo.IsActing = true;
                                //remember to constrain view adjustment in cursorClerk
                                operationManager.graphicWindow.cursorClerk.canAdjustView = false;
                            }
                            
                        }
                        #region handler in FrameSelector
                        else if (symmetricMethod == SymmetricMethod.SelfReflection)
                        {
                            // In SelfReflection, clicks build the selection here, and Return
                            // applies it.
                            base.OnMouseDown(sender, e);
                        }
                        #endregion
                        else
                        {
                            FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                            if (frame != null)
                            {

                                //remember to constrain view adjustment in cursorClerk
                                operationManager.graphicWindow.cursorClerk.canAdjustView = false;

                                // Whole mode takes two clicks: the first, on another character,
                                // makes it the selected character, and a click on a bone of that
                                // character then swaps its whole body.
                                if (symmetricMethod == SymmetricMethod.Whole)
                                {
                                    if (operationManager.selectedCharacter != frame.character)
                                    {
                                        operationManager.SelectedCharacter = frame.character;
                                    }
                                    else
                                    {
                                        SwapTheWholeBody();
                                    }

                                }
                                else
                                {
                                    // Partial and Identical clicks go through the selector's frame
                                    // toggling.
                                    OnFrameSelected(frame);
                                }
                            }
                        }
                    }
                    //clear selection
                    else if (e.Button == MouseButtons.Right && this.graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
                    {
                        Reset();
                    }
                }
                FrameDerived lastContainerFrame;

                /// <summary>
                /// With a gizmo active and the left button held, cursor motion edits the plane.
                /// Otherwise the cursor is tested against the rotation gizmo, then the motion
                /// gizmo. Bone hover highlighting for the current mode runs only when neither gizmo
                /// has an axis under the cursor.
                /// </summary>
                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if ((motionGismo.IsActing || rotationGismo.IsActing) && e.Button == MouseButtons.Left)
                    {
                        if (mirrorPlaneVisible)
                        {
                                if (rotationGismo.IsActing)
                                {
                                    // The angle is derived from the cursor's screen movement and
                                    // applied about the selected gizmo axis.
                                    float rotatedAngle = rotationGismo.OnGismoRotate(this.graphicWindow.cursorClerk.GetCursorMovedScreenVector(), false);
                                    RotateCenterPlane(rotationGismo.selectedAxisIndex, rotatedAngle);
                                }
                                else if (motionGismo.IsActing)
                                {
                                    Vector3 delta = motionGismo.OnGismoMove(this.graphicWindow.cursorClerk.GetCursorMovedScreenVector());
                                    // Post-multiplying by a translation adds delta to the plane's
                                    // translation row, which moves it in world space without
                                    // turning it.
                                    centerPlaneMatrix = centerPlaneMatrix * Matrix.Translation(delta);
                                }
                        }
                    }
                    else
                    {
                        if (mirrorPlaneVisible)
                        {
                            rotationGismo.FindSelectedAxisToRotate(e.X, e.Y, false, new int[0] { });
                        }

                        if (rotationGismo.selectedAxisIndex == -1)
                        {
                            if (mirrorPlaneVisible)
                            {
                                motionGismo.FindSelectedAxes(e.X, e.Y);
                            }

                            if (motionGismo.selectedAxisIndex1 == -1)
                            {
                                if (symmetricMethod == SymmetricMethod.SelfReflection)
                                {
                                    base.OnMouseMove(sender, e);
                                }
                                else if (symmetricMethod == SymmetricMethod.Whole)
                                {
                                    // Whole mode highlights every bone of the character under the
                                    // cursor. The previous character's bones lose the highlight
                                    // when the cursor leaves it or moves onto another character.
                                    // prevSelectedFrame remembers the last hit.
                                    FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(mirrorStartingFrame);
                                    if (prevSelectedFrame != null)
                                    {
                                        if (frame == null || prevSelectedFrame.character != frame.character)
                                        {
                                            foreach (FrameDerived frm in prevSelectedFrame.character.allBoneFrames)
                                            {
                                                frm.designPurposeProperties.isSelectedForScalingHighlight = false;
                                            }
                                        }
                                    }
                                    if (frame != null)
                                    {
                                        foreach (FrameDerived frm in frame.character.allBoneFrames)
                                        {
                                            frm.designPurposeProperties.isSelectedForScalingHighlight = true;
                                        }
                                    }
                                    prevSelectedFrame = frame;
                                }
                                else
                                {
                                    // Partial and Identical hover updates happen only with no
                                    // button held. Before a starting bone exists, the bone under
                                    // the cursor gets the hover highlight. After that, the
                                    // highlight is cleared and set again only on a hovered bone
                                    // that is one of the starting bone's siblings.
                                    if (e.Button == MouseButtons.None)
                                    {
                                        if (mirrorStartingFrame == null)
                                        {
                                            FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                                            if (frame == null && prevSelectedFrame != null)
                                            {
                                                prevSelectedFrame.character.SelectScaleHighlightFrames(null);
                                            }

                                            if (frame != null)
                                            {
                                                frame.character.SelectScaleHighlightFrames(frame);
                                            }

                                            prevSelectedFrame = frame;
                                        }
                                        else
                                        {
                                            FrameDerived frmLooking = operationManager.FindSelectedBoneUnderCursor(mirrorStartingFrame);
                                            mirrorStartingFrame.character.SelectScaleHighlightFrames(null);
                                            if (frmLooking != null)
                                            {
                                                FrameDerived parentFrame = null;
                                                // The loop keeps the parent from the last matching
                                                // index, and a non-null parent marks the hovered
                                                // bone as a valid sibling.
                                                for (int i = 0; i < siblingMirrorFrames.Count; i++)
                                                {
                                                    FrameDerived frame = (FrameDerived)siblingMirrorFrames[i];
                                                    if (frmLooking == frame)
                                                    {
                                                        parentFrame = (FrameDerived)siblingMirrorFrameParents[i];
                                                    }
                                                }


                                                if (parentFrame != null)
                                                {
                                                    frmLooking.character.SelectScaleHighlightFrames(frmLooking);
                                                }
                                            }
                                        }

                                    }


                                    // Runs on every move in these modes, so the siblings stay
                                    // highlighted after the clears above.
                                    foreach (FrameDerived frame in siblingMirrorFrames)
                                    {
                                        frame.designPurposeProperties.isSelectedForScalingHighlight = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a rotation axis hovered, the motion gizmo is tested at
                            // coordinates far off screen, so it does not keep an axis from an
                            // earlier hover.
                            motionGismo.FindSelectedAxes(Int32.MaxValue, Int32.MaxValue);
                        }
                    }
                }
                #endregion
                /// <summary>
                /// Turns the plane about axis 0, 1 or 2 (X, Y or Z) by the given angle through
                /// My3DUtil.GetRotatedMatrix. Any other index, such as -1 for no axis, or a hidden
                /// plane leaves the plane unchanged.
                /// </summary>
                void RotateCenterPlane(int axisIndex, float rotatedAngle)
                {
                    if (mirrorPlaneVisible)
                    {
                        switch (axisIndex)
                        {
                            case 0:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix, new SlimDX.Vector3(1, 0, 0), true, rotatedAngle);
                                break;
                            case 1:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix, new SlimDX.Vector3(0, 1, 0), true, rotatedAngle);
                                break;
                            case 2:
                                centerPlaneMatrix = My3DUtil.GetRotatedMatrix(centerPlaneMatrix, new SlimDX.Vector3(0, 0, 1), true, rotatedAngle);
                                break;
                            default:
                                break;
                        }
                    }
                }
                #region Plane Rotation

                /// <summary>
                /// RotateX, RotateY and RotateZ are public entry points to the same plane rotation,
                /// for axis indexes 0, 1 and 2.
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

                public bool RotateControlVisible()
                {
                    return true;
                }

                public void PresentMatrixAngles(Matrix matrix)
                {
                }

                public void SetMatrixRotateXYZ(Matrix matrix)
                {
                }

                #endregion

            }//end private class SwapMirrorFramePositions : FramesSelector
            #endregion
        }
        #endregion
    }
}
