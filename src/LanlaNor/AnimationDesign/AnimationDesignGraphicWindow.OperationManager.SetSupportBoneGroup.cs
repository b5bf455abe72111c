/*
 * Three nested operation classes of the operation manager handle mouse, selection and help-text
 * events while the user edits a character's bones. The mirror-swap operation takes two clicks: the
 * first stores a starting frame, and the second swaps mirrored matrices only if it hits a listed
 * sibling candidate. The support-group operation works in two modes. In the first, it keeps up to
 * three binding frames on the current action step. In the embedded mode, it keeps the array of
 * frames in the bone action. In both modes, mouse move previews the change through isSupportBone
 * flags, and left mouse down applies it to the hovered frame kept in prevSelectedFrame.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using WorkShop;

using Character = LanlaNor.Character;
using Timer = System.Timers.Timer;

using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
{
	public partial class OperationManager
	{
		private partial class SwapMirrorFramePositions : FramesSelector
		{
			/// <summary>
			/// Walks both parent chains one step at a time and returns the first ancestor the two
			/// chains share at the same distance. For example, if both frames have parent P, it
			/// returns P. It returns null when both arguments are the same frame or when either
			/// chain ends first.
			/// </summary>
			private FrameDerived FindParallelParentFrame
			(FrameDerived frameL, FrameDerived frameR)
			{
				FrameDerived frameParentParallel = null;
				if (frameL != frameR)
				{
					FrameDerived l = frameL.parentFrame;
					FrameDerived r = frameR.parentFrame;
					while (true)
					{
						// A chain that reaches the root before a match is found ends the search
						// with null.
						if (l == null || r == null)
						{
							break;
						}
						if (l == r)
						{
							frameParentParallel = l;
							break;
						}
						else
						{
							// Both sides advance together, so an ancestor is found only if it sits
							// at the same number of steps above each frame.
							l = l.parentFrame;
							r = r.parentFrame;
							continue;
						}
					}
					
				}
				return frameParentParallel;
			}

		
			
			/// <summary>
			/// Removing the selected character discards the pending start frame and any highlights
			/// through Reset.
			/// </summary>
			public override void OnSelectedCharacterRemoved
			(Character characerToRemove)
			{
				Reset();
			}

			/// <summary>
			/// SelfReflection is left to the base selector. For the other methods, the first
			/// non-null click only stores the starting frame. The second click acts only if it hits
			/// one of siblingMirrorFrames, whose entries pair by index with
			/// siblingMirrorFrameParents.
			/// </summary>
			public override void OnFrameSelected(FrameDerived frame)
			{
				if (frame != null)
				{
					if (symmetricMethod == SymmetricMethod.SelfReflection)
					{
						base.OnFrameSelected (frame);
						return;
					}

					if (mirrorStartingFrame == null)
					{ 					
						MirrorStartingFrame = frame;
						return;
					}

					FrameDerived parallelParent = null;
					// There is no break, so if a frame appears more than once, the parent paired
					// with its last occurrence is used.
					for (int i = 0;  i < siblingMirrorFrames.Count; i++)
					{
						FrameDerived f =
							(FrameDerived)siblingMirrorFrames[i];
						if (frame == f)
						{
							parallelParent =
								(FrameDerived)siblingMirrorFrameParents[i];
						}
					}

					// A click on a frame that is not a candidate does nothing, and the starting
					// frame stays set for another try.
					if (parallelParent != null)
					{ 
						
						// Every frame gets fresh mirroring properties before the swap, and all of
						// them are set back to null right after it, so these objects exist only
						// for the duration of the swap call.
						foreach (FrameDerived cf in
							operationManager.selectedCharacter.allFrames)
						{ 
							cf.designPurposeProperties.
								symmetricMirroringProperties = 
								new FrameDerived.DesignPurposeProperties.
								SymmetricMirroringProperties();
						}
						

						FrameDerived parentFrame = null;
						// The parent frame written by this call is passed as the parent argument
						// of the swap below.
						Character.GetDefaultParentSymmetricMatrix
							(mirrorStartingFrame, frame, out parentFrame);

						Character.SwapMirrorMatricesForSymmetricalFrames
							(mirrorStartingFrame, frame, centerPlaneMatrix,
							parentFrame, isSymmetric, swapScale);

						
						foreach (FrameDerived cf in
							operationManager.selectedCharacter.allFrames)
						{ 
							cf.designPurposeProperties.
								symmetricMirroringProperties = null;
						}

						// The key covers both swapped frames plus whatever GetContainingFrames
						// returns for each, so every frame the swap may have moved is recorded.
						ArrayList al =
							new ArrayList();
						al.Add (mirrorStartingFrame);
						al.Add (frame);
						al.AddRange(FrameDerived.GetContainingFrames(frame));
						al.AddRange
							(FrameDerived.GetContainingFrames
							(mirrorStartingFrame));

						// The key is created before the engaged characters' matrices are
						// recomputed for the selected character.
						operationManager.graphicWindow.CreateFramesActionKey(al);
						graphicWindow.UpdateEngagedCharactersMatrices
							(operationManager.SelectedCharacter);	
					}
				}
			}

			/// <summary>
			/// The center matrix is reset on every selection. Pick state is reset only when a
			/// starting frame exists and belongs to a different character.
			/// </summary>
			public override void OnCharacterSelected(Character character)
			{
				ResetCenterMatrix(character);
				if (mirrorStartingFrame != null &&
					character != mirrorStartingFrame.character)
				{
					Reset();
				}
			}

			/// <summary>
			/// Clears the scale highlight of the last hovered frame's character and drops the
			/// starting frame. It then deselects scale frames, clears the list and redraws the
			/// view.
			/// </summary>
			private void Reset()
			{
				if (prevSelectedFrame != null)
				{
					prevSelectedFrame.character.SelectScaleHighlightFrames(null);
				}

				if (mirrorStartingFrame != null)
				{
					MirrorStartingFrame = null;
				}

				// Only the character of the first selected frame is deselected from its root, so
				// this relies on all selected frames sharing that character.
				if (selectedFrames.Count > 0)
				{
					((FrameDerived)selectedFrames[0]).character.
						DeselecteScaleFrames(((FrameDerived)selectedFrames[0]).
							character.frameRoot, false);
				}
				selectedFrames.Clear();
				graphicWindow.UpdateView();
			}

			/// <summary>
			/// Uses the selected character's ObjectRadius, so a character must be selected before
			/// this is called.
			/// </summary>
			private Vector3 GetViewShiftedPos(Vector3 vPt)
			{
				return graphicWindow.GetViewShiftedPos
					(this.operationManager.selectedCharacter.ObjectRadius, vPt);
			}

			/// <summary>
			/// Moves a point toward the eye by an amount that grows as the point nears the eye.
			/// Near and far plane positions are divided by the cosine of the angle between the eye
			/// ray and the view axis, which gives distances along the ray. That angle must be in
			/// radians, because Math.Cos expects radians.
			/// </summary>
			public static Vector3 GetShiftedPoint(Vector3 vPt,
				BaseGraphicWindow graphicWindow, float objectRadius)
			{ 
				Vector3 vEyeToObj = graphicWindow.vEyePt - vPt;
				float eyeObjDistance = vEyeToObj.Length();
				Vector3 viewVector = -vEyeToObj;
				viewVector.Normalize();
				Vector3 viewCenterAxis
					= graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
				float angleBetweenViewVectors =
					My3DUtil.GetAngleBetweenTwoVectors(viewVector, viewCenterAxis);
				float farPlaneViewDistance = 
					graphicWindow.farViewPlanePos /
					(float)Math.Cos(angleBetweenViewVectors);
				float nearPlaneViewDistance = 
					graphicWindow.nearViewPlanePos /
					(float)Math.Cos(angleBetweenViewVectors);;
				float viewPlaneDistance = 
					farPlaneViewDistance - nearPlaneViewDistance;
				// Worked example: near 1, far 101, point straight ahead at distance 50, so cos is
				// 1. Then viewPlaneDistance is 100, this value is 50, factor is 0.5, and shift is
				// 8 × 0.25 × r / 100 = 0.02r. At distance 10, factor is 0.9 and the shift is
				// 0.0648r.
				float objToNearPlane =  viewPlaneDistance - eyeObjDistance;
				float factor = objToNearPlane / viewPlaneDistance; 
				float shiftDistance =
					8.0f * factor * factor * objectRadius / viewPlaneDistance;
				// viewVector points from the eye to the point, so negating it moves the point
				// toward the eye.
				Vector3 vPtShift = -viewVector * shiftDistance;
				return vPt + vPtShift;
			}


			/// <summary>
			/// No drawing of its own; everything comes from the base selector.
			/// </summary>
			public override void Render()
			{
				base.Render ();
			}
		

			/// <summary>
			/// Only instructionStringIndex is chosen here, and the base method turns it into the
			/// text. Partial and Identical share index 1 before a starting frame is chosen and
			/// index 2 after.
			/// </summary>
			public override void GetHelpString(int instructionIndexCurrent,
				out int instructionIndexNew, out string instructionString)
			{ 
				switch (symmetricMethod)
				{
					case SymmetricMethod.Whole:
						instructionStringIndex = 0;
						break;
					case SymmetricMethod.Partial:
						if (mirrorStartingFrame == null)
						{
							instructionStringIndex = 1;
						}
						else
						{
							instructionStringIndex = 2;
						}
						break;
					case SymmetricMethod.Identical:
						if (mirrorStartingFrame == null)
						{
							instructionStringIndex = 1;
						}
						else
						{
							instructionStringIndex = 2;
						}
						 break;
					case SymmetricMethod.SelfReflection:
						instructionStringIndex = 3;
						break;
				}
		
				base.GetHelpString (instructionIndexCurrent,
					out instructionIndexNew, out instructionString);
			}
		}

	
	
		private partial class SetSupportBoneGroup : LiveOnOperation
		{ 
			/// <summary>
			/// Set by OnFrameSelected when the binding group actually changes, and read and cleared
			/// on the next mouse up. It decides whether the base mouse-up handling runs outside the
			/// embedded mode.
			/// </summary>
			bool supportGroupChanged = false;
			private ArrayList containedFrames = new ArrayList();
			

			/// <summary>
			/// While Shift is held, a click toggles only the clicked frame instead of the frame
			/// together with its containing frames.
			/// </summary>
			protected bool selectOnIndividualBase
			{
				get
				{ 
					return
						operationManager.mainForm.Key_Shift_Down;
				}
			}

			public override bool CanSelectFrameFromTreeView
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// Instruction string 0 is for the embedded mode and string 1 for binding groups;
			/// GetHelpString chooses between them by the same mode check. The checkbox is taken
			/// from the main form's animation control.
			/// </summary>
			public SetSupportBoneGroup
				(AnimationDesignGraphicWindow graphicWindow,
				OperationManager operationManager)
				: base(graphicWindow, operationManager)
			{
				containedFrames = new ArrayList();
				helpKeyString =  
					"Topics/Animation Design/Key Level Setting/Object Position Control/SetSurfaceBindingBoneGroup.htm"; 
				instructionStrings = 
					new string[]{
                                    "Click on the desired bone to select/deselect bones. Or double right click to clear selections.",
									"Click on the desired bone to create/delete a ground surface binding bone group."};
				controlCheckBox =
					((AnimationDesignForm)
						this.graphicWindow.mainForm).animationMainControl.cbxSupportBoneGroup;
		 	}

			/// <summary>
			/// Image pair 17/18 and the embedded help topic go with the embedded mode, and pair 2/3
			/// with binding groups. In the embedded mode, every frame already in framesInAnimation
			/// is flagged, so the existing group is visible as soon as the operation starts.
			/// </summary>
			public override void Begin()
			{
				controlCheckBox.Checked = true;

				if (graphicWindow.DesignModeForEmbeded)
				{ 
					controlCbxCheckedImgIndex = 18;
					controlCbxUnCheckedImgIndex = 17;
					helpKeyString =
						"Topics/Animation Design/Key Level Setting/Object Position Control/SetEmbededAnimationEffectiveBones.htm";
				}	
				else
				{ 
					controlCbxCheckedImgIndex = 3;
					controlCbxUnCheckedImgIndex = 2;
					helpKeyString =  
						"Topics/Animation Design/Key Level Setting/Object Position Control/SetSurfaceBindingBoneGroup.htm";
				}
				controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

				if (graphicWindow.DesignModeForEmbeded &&
					operationManager.selectedCharacter != null &&
					operationManager.selectedCharacter.boneAction != null
					&& operationManager.selectedCharacter.boneAction.framesInAnimation != null)
				{ 
					foreach (FrameDerived f in operationManager.selectedCharacter.boneAction.framesInAnimation)
					{
						f.designPurposeProperties.isSupportBone = true;
					}
				}
                // Maps the checkbox image to the pair for the current mode: 2 becomes 17 and 3
                // becomes 18 in the embedded mode, and the reverse otherwise. Each test runs in
                // turn, and a value changed by the first test never matches the second.
                if (graphicWindow.DesignModeForEmbeded)
                {
                    if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 2)
                    {
                        operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 17;
                    }
                    if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 3)
                    {
                        operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 18;
                    }
                }
                else 
                {
                    if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 17)
                    {
                        operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 2;
                    }
                    if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 18)
                    {
                        operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 3;
                    }
                }
			}

			/// <summary>
			/// The hovered frame is dropped before base.Exit runs. Afterwards, the same image
			/// remapping as in Begin keeps the checkbox image in the pair for the current mode.
			/// </summary>
			public override void Exit ()
			{
				prevSelectedFrame = null;
				base.Exit ();
				if (graphicWindow.DesignModeForEmbeded)
				{
					if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 2)
					{
						operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 17;
					}
					if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 3)
					{
						operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 18;
					}
				}
				else {
					if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 17)
					{
						operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 2;
					}
					if (operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex == 18)
					{
						operationManager.mainForm.animationMainControl.cbxSupportBoneGroup.ImageIndex = 3;
					}
				}
            }
		
			/// <summary>
			/// Outside the embedded mode, the base handler runs only after a click that changed the
			/// binding group. Clearing the flag here means a later release without a change skips
			/// it.
			/// </summary>
			public override void OnMouseUp (object sender, MouseEventArgs e)
			{
				if (supportGroupChanged)
				{
					base.OnMouseUp (sender, e);
				}
                supportGroupChanged = false;
				if (graphicWindow.DesignModeForEmbeded)
				{ 
					base.OnMouseUp (sender, e);
				}
			}


			/// <summary>
			/// A left click applies the frame last found under the cursor by OnMouseMove.
			/// OnFrameSelected ends by enabling view adjustment, so the line after it leaves view
			/// adjustment off only when a bone was actually hit.
			/// </summary>
			public override void OnMouseDown (object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					OnFrameSelected(prevSelectedFrame);
					if (prevSelectedFrame != null)
					{ 
						graphicWindow.cursorClerk.canAdjustView = false;
					}
				}
		
				// A right double-click in the embedded mode empties the group: it sets the frame
				// array to zero length and clears every frame's flag. This needs the selected
				// character to have a boneAction.
				if (e.Button == MouseButtons.Right && operationManager.selectedCharacter != null && graphicWindow.DesignModeForEmbeded)
				{
					if (graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
					{
                        operationManager.selectedCharacter.boneAction.framesInAnimation = new FrameDerived[0];
                        foreach (FrameDerived f in operationManager.selectedCharacter.allFrames)
                        {
                            f.designPurposeProperties.isSupportBone = false;
                        }
						graphicWindow.UpdateView();
					}
				}


			}
		
			/// <summary>
			/// Runs only while no button is held and previews what a click would do by setting
			/// isSupportBone flags. Both modes use the same membership rules as OnFrameSelected,
			/// but nothing is stored on the action step or the bone action.
			/// </summary>
			public override void OnMouseMove(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.None)
				{
					FrameDerived frame =
						operationManager.FindSelectedBoneUnderCursor
						(operationManager.selectedCharacter == null
						? null:operationManager.selectedCharacter.frameRoot,
						new Character[0]);
					// Hovering over the same frame (including null after null) skips all
					// recalculation.
					if (frame == prevSelectedFrame)
					{
						return;
					}
					if (operationManager.selectedCharacter != null)
					{ 
						operationManager.selectedCharacter.
							SelectFrame(null, null);
						operationManager.selectedCharacter.
							SelectScaleHighlightFrames(null);
					}
					if (!graphicWindow.DesignModeForEmbeded)
					{ 
						// First, the previous hovered character's flags are rebuilt from its
						// current step's binding frames and their containing frames, which removes
						// any preview left on it.
						if (prevSelectedFrame != null)
						{ 
							foreach (FrameDerived f in
									prevSelectedFrame.character.allFrames)
							{ 
								f.designPurposeProperties.isSupportBone = false;
							}

							BoneActionStep boneActionStepCurrent = null;
							int actionIndexCurrent;

							// The step returned for the current scale number is used without a
							// null check, so a step must exist for this time.
							graphicWindow.GetCurrentActionStep
									(graphicWindow.timeScaler.currentScaleNum,
									prevSelectedFrame.character,
									out boneActionStepCurrent,
									out actionIndexCurrent);
							FrameDerived[] groupFrames =
								new FrameDerived[]{
														boneActionStepCurrent.firstBindingStartFrame,
														boneActionStepCurrent.secondBindingStartFrame,
														boneActionStepCurrent.thirdBindingStartFrame};
							for (int i = 0; i < 3; i++)
							{ 
								FrameDerived f = groupFrames[i];
								if (f != null)
								{ 
									f.designPurposeProperties.isSupportBone = true;
									foreach (FrameDerived cf in FrameDerived.GetContainingFrames(f))
									{
										cf.designPurposeProperties.isSupportBone = true;
									}
								}
							}
						}
				
						// Terrain characters never get a preview.
						if (frame != null && !(frame.character is TerrainCharacter))
						{
							{
								foreach (FrameDerived f in frame.character.allFrames)
								{ 
									f.designPurposeProperties.isSupportBone = false;
								}

								BoneActionStep boneActionStepCurrent = null;
								int actionIndexCurrent;

								graphicWindow.GetCurrentActionStep
									(graphicWindow.timeScaler.currentScaleNum,
									frame.character,
									out boneActionStepCurrent,
									out actionIndexCurrent);
								FrameDerived[] groupFrames =
									new FrameDerived[]{
															boneActionStepCurrent.firstBindingStartFrame,
															boneActionStepCurrent.secondBindingStartFrame,
															boneActionStepCurrent.thirdBindingStartFrame};
								// Index of the binding slot whose frame, or one of its containing
								// frames, is the hovered frame. That slot is left unflagged
								// because a click would remove it.
								int indexKept = -1;
								for (int i = 0; i < 3; i++)
								{ 
									FrameDerived f = groupFrames[i];
									if (f != null)
									{ 
										bool containingFramesContainedFrame = false;
										ArrayList containingFramesFramesPlus = 
											FrameDerived.GetContainingFrames(f);
										containingFramesFramesPlus.Add(f);
										foreach (FrameDerived cf in containingFramesFramesPlus)
										{
											if (cf == frame)
											{
												containingFramesContainedFrame = true;
												indexKept = i;
												break;
											}
										}
										if (!containingFramesContainedFrame)
										{
											f.designPurposeProperties.isSupportBone = true;
											foreach (FrameDerived
												cf in FrameDerived.GetContainingFrames(f))
											{ 
												cf.designPurposeProperties.isSupportBone = true;
											}
										}	
									}
								}
						
						
								// When no slot would be removed, the hovered frame is previewed as
								// added only if a slot is still free or if FrameDerived.Contains
								// matches it with an existing binding. These are the same two
								// conditions OnFrameSelected uses to add a frame.
								if (indexKept == -1)
								{ 
									if (boneActionStepCurrent.
										thirdBindingStartFrame == null)
									{ 
										frame.designPurposeProperties.
											isSupportBone = true;
										foreach (FrameDerived cf in FrameDerived.GetContainingFrames(frame))
										{
											cf.designPurposeProperties.isSupportBone = true;
										}
									}
									else
									if	(FrameDerived.Contains(frame,
										boneActionStepCurrent.
										firstBindingStartFrame)||
										FrameDerived.Contains(frame,
											boneActionStepCurrent.
											secondBindingStartFrame) ||
										FrameDerived.Contains(frame,
											boneActionStepCurrent.
											thirdBindingStartFrame))
									{ 
										frame.designPurposeProperties.
											isSupportBone = true;
										foreach (FrameDerived cf in
											FrameDerived.GetContainingFrames
												(frame))
										{
											cf.designPurposeProperties.
												isSupportBone = true;
										}
									}
								}
							}
						} 
					}
					else
					{
						// In the embedded mode, flags are reset, the stored group is flagged
						// again, and then the hovered frame's set is previewed as toggled.
						if (prevSelectedFrame != null)
						{ 
							foreach (FrameDerived f in
								prevSelectedFrame.character.allFrames)
							{ 
								f.designPurposeProperties.isSupportBone = false;
							}
						}

						
						Character character = operationManager.selectedCharacter;
						if (character != null)
						{
							if (character.boneAction.framesInAnimation != null)
							{
								foreach (FrameDerived f in
									character.boneAction.framesInAnimation)
								{
									f.designPurposeProperties.isSupportBone = true;
								}
							}
							if (frame != null)
							{
								bool isKept = false;
								if (character.boneAction.framesInAnimation != null)
								{
									foreach (FrameDerived f in
										character.boneAction.framesInAnimation)
									{
										if (f == frame)
										{
											isKept = true;
											break;
										}
									}
								}

								ArrayList framesToToggleBoneSetting = new ArrayList();
								framesToToggleBoneSetting.Add(frame);
								if (!selectOnIndividualBase)
								{ 
									foreach (FrameDerived containingFrame in FrameDerived.GetContainingFrames
										(frame))
									{ 
										framesToToggleBoneSetting.Add(containingFrame);
									}
								}

								// A hovered frame that is already a member previews its whole
								// toggle set as removed; otherwise, the set previews as added.
								if (isKept)
								{ 
									foreach (FrameDerived f in
										framesToToggleBoneSetting)
									{ 
										f.designPurposeProperties.isSupportBone = false;
									}
								}
								else
								{ 
									foreach (FrameDerived f in
										framesToToggleBoneSetting)
									{ 
										f.designPurposeProperties.isSupportBone =
											true;
									}
								}
							}
						}
					}
					// This frame is the one the next left click passes to OnFrameSelected.
					prevSelectedFrame = frame;
				}
			}

			/// <summary>
			/// On leaving the window, the last hovered character's support highlight is restored to
			/// its current step's three binding frames. The hovered frame is cleared so that a
			/// click made before the next move selects nothing.
			/// </summary>
			public override void OnMouseLeave (object sender, EventArgs e)
			{
				if (prevSelectedFrame != null)
				{
					BoneActionStep currAS= null;int i = 0;
					graphicWindow.GetCurrentActionStep
						(graphicWindow.timeScaler.currentScaleNum,
						prevSelectedFrame.character,
						out currAS, out i);
					prevSelectedFrame.character.SelectSupportFrame(null,
						 new FrameDerived[]{
						currAS.firstBindingStartFrame,
						currAS.secondBindingStartFrame,
						currAS.thirdBindingStartFrame});
					prevSelectedFrame = null;
				}
			}

			public override void OnSelectedCharacterRemoved(Character characerToRemove)
			{
			}

			/// <summary>
			/// Outside the embedded mode, this edits the three binding slots of the current action
			/// step. In the embedded mode, it toggles membership in framesInAnimation. Every call
			/// stores the frame as prevSelectedFrame and re-enables view adjustment, even for null.
			/// </summary>
			public override void OnFrameSelected(FrameDerived frameSelected)
			{
				prevSelectedFrame = frameSelected;
				if (frameSelected != null)
				{
					if (!graphicWindow.DesignModeForEmbeded)
					{ 
						if (!(frameSelected.character is TerrainCharacter))
						{ 
							BoneActionStep boneActionStepCurrent = null;
							int actionIndexCurrent;
							graphicWindow.GetCurrentActionStep
								(graphicWindow.timeScaler.currentScaleNum,
								frameSelected.character,
								out boneActionStepCurrent,
								out actionIndexCurrent);
							FrameDerived[] groupFrames =
								new FrameDerived[]{
														boneActionStepCurrent.firstBindingStartFrame,
														boneActionStepCurrent.secondBindingStartFrame,
														boneActionStepCurrent.thirdBindingStartFrame};
							// If a slot's frame, or one of its containing frames, is the selected
							// frame, that slot is removed instead of anything being added.
							int supportIndex = -1;
							for (int i = 0; i < 3; i++)
							{ 
								FrameDerived f = groupFrames[i];
								if (f != null)
								{ 
									ArrayList containingFramesFramesPlus = 
										FrameDerived.GetContainingFrames(f);
									containingFramesFramesPlus.Add(f);
									foreach (FrameDerived cf in containingFramesFramesPlus)
									{
										if (cf == frameSelected)
										{
											supportIndex = i;
											break;
										}
									}
								}
							}
							ArrayList framesChanged = new ArrayList();
							// Slots for which FrameDerived.Contains matches the selected frame are
							// dropped. The selected frame is added when the third slot is empty or
							// when any slot was dropped, so the list never holds more than three
							// frames.
							if (supportIndex == -1)
							{
								bool isKeyInBinding = false;
								for (int i = 0; i < 3; i++)
								{ 
									if (FrameDerived.Contains
										(frameSelected, groupFrames[i]))
									{ 
										groupFrames[i] = null;
										isKeyInBinding = true;
									}
								}
								if (boneActionStepCurrent.
									thirdBindingStartFrame == null
									|| isKeyInBinding)
								{
									framesChanged.Add(frameSelected);
								}
							}
							else
							{ 
								groupFrames[supportIndex] = null;
							}
							// The selected frame, if added, comes first, followed by the kept
							// slots in order. For example, slots [A, B, null] and a click on
							// unrelated C give [C, A, B], while a click on A gives [B, null,
							// null].
							foreach (FrameDerived f in groupFrames)
							{ 
								if (f != null) 
								{ 
									framesChanged.Add(f);
								}
							}

							// Move non-existing to the end 
							ArrayList currentBone_List = new ArrayList();
							// The list is padded with null to exactly three entries, which the
							// indexed reads below rely on.
							for (int i = 0; i < 3; i++)
							{
								if (i <= framesChanged.Count - 1)
								{ 
									currentBone_List.Add(framesChanged[i]);
								}
								else 
								{ 
									currentBone_List.Add(null);
								}
							}
							// With all three slots full and no match, nothing changes, the flag
							// stays false, and no key or undo record is made.
							supportGroupChanged = supportIndex != -1 ||
								framesChanged.Contains(frameSelected);
							if (supportGroupChanged)
							{ 
								operationManager.SelectedFrame = frameSelected;
							
								// A motion step keyed at this exact scale number gets a new action
								// key holding the list. Otherwise, an undo record is taken before
								// the slots are overwritten, and motion steps are re-run so their
								// step positions follow the new bindings.
								if (boneActionStepCurrent.timeScaleReading ==
									operationManager.graphicWindow.timeScaler.
									CurrentScaleNum
									&& (boneActionStepCurrent.style ==
										BoneActionStep.Style.Motion
										|| boneActionStepCurrent.style ==
										BoneActionStep.Style.MotionForInSplittedAction))
								{
									operationManager.graphicWindow.
									CreateActionKey(operationManager.SelectedCharacter,
										currentBone_List,
										"Set binding bones");
								}
								else
								{
									graphicWindow.CreateKeyRecordForUndo
										(frameSelected.character, "Set binding bone");
									boneActionStepCurrent.firstBindingStartFrame =
										(FrameDerived)currentBone_List[0];
									boneActionStepCurrent.secondBindingStartFrame =
										(FrameDerived)currentBone_List[1];
									boneActionStepCurrent.thirdBindingStartFrame =
										(FrameDerived)currentBone_List[2];
									if (boneActionStepCurrent.style ==
										BoneActionStep.Style.Motion
										|| boneActionStepCurrent.style ==
										BoneActionStep.Style.MotionForInSplittedAction)
									{ 
										operationManager.graphicWindow.
											DummyRunToSetStepPositions
											(operationManager.SelectedCharacter, true);
									}
								}
							}
						}
					}
					else
					{
					
						Character character = operationManager.selectedCharacter;
						if (character != null)
						{
							// Membership is tested only for the clicked frame, and that single
							// result decides whether its whole toggle set is removed or added.
							bool alreadyInGroup = false;
							if (character.boneAction.framesInAnimation != null)
							{ 
								foreach (FrameDerived f in
									character.boneAction.framesInAnimation)
								{
									if (f == frameSelected)
									{
										alreadyInGroup = true;
										break;
									}
								}
							}
							ArrayList framesToToggleBoneSetting = new ArrayList();
							framesToToggleBoneSetting.Add(frameSelected);
							if (!selectOnIndividualBase)
							{ 
								foreach (FrameDerived containingFrame in FrameDerived.GetContainingFrames
									(frameSelected))
								{ 
									framesToToggleBoneSetting.Add(containingFrame);
								}
							}

							ArrayList framesMembers = new ArrayList();
							if (character.boneAction.framesInAnimation != null)
							{ 
								foreach (FrameDerived f in character.boneAction.framesInAnimation)
								{ 
									framesMembers.Add(f);
								}
							}
							if (alreadyInGroup)
							{
								// The break right after Remove stops the inner enumeration before
								// the modified list is read again.
								foreach (FrameDerived f in framesToToggleBoneSetting)
								{ 
									foreach (FrameDerived fm in framesMembers)
									{ 
										if (fm == f)
										{ 
											framesMembers.Remove(fm);
											break;
										}
									}
								}
							}
							else
							{
								// Only frames not yet in the member list are collected, so adding
								// never creates duplicates.
								ArrayList framesSupposedToBeAdded = new ArrayList();
								foreach (FrameDerived f in framesToToggleBoneSetting)
								{
									bool isInMembers = false;
									foreach (FrameDerived fm in framesMembers)
									{
										if (fm == f)
										{
											isInMembers = true;
											break;
										}
									}
									if (!isInMembers)
									{
										framesSupposedToBeAdded.Add(f);
									}
								}
								foreach (FrameDerived f in framesSupposedToBeAdded)
								{
									framesMembers.Add(f);
								}
							}

							// A new array replaces the old one, with the existing members first
							// and any newly added frames at the end.
							character.boneAction.framesInAnimation =
								new FrameDerived[framesMembers.Count];
							for (int i = 0; i < framesMembers.Count; i++)
							{ 
								FrameDerived f = (FrameDerived)framesMembers[i];
								character.boneAction.framesInAnimation[i] = f;
							}
						}
					}
				}
				// This runs for every selection, including null. OnMouseDown turns adjustment off
				// again afterwards when a bone was hit.
				graphicWindow.cursorClerk.canAdjustView = true;
        	}

            /// <summary>
            /// Index 0 for the embedded mode and 1 otherwise, matching the two strings set in the
            /// constructor.
            /// </summary>
            public override void GetHelpString(int instructionIndexCurrent,
				out int instructionIndexNew, out string instructionString)
			{
				if (graphicWindow.DesignModeForEmbeded)
				{ 
					instructionStringIndex = 0;
				}
				else
				{ 
					instructionStringIndex = 1;
				}
				base.GetHelpString (instructionIndexCurrent,
					out instructionIndexNew, out instructionString);
			}
		}


		private partial class ScaleFrameMatrix : FramesSelector
		{
			/// <summary>
			/// The operation counts as in action while either trbSizeCaptured or trbLengthCaptured
			/// is set; otherwise, the base answer applies.
			/// </summary>
			public override bool InAction
			{
				get
				{
					if (trbSizeCaptured || trbLengthCaptured)
					{
						return true;
					}
					return base.InAction;
				}
			}

		}

	}
};
}
