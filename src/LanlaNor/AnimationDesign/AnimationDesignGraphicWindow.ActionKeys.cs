/*
 * Creates, moves and deletes position keys on a character's bone action at the time scaler's
 * current position, handles attaching to frames, curves and string constraints, and prepares and
 * saves the finished animation. The overloads pack their arguments into a KeyStruct and hand it to
 * CreateActionKey(KeyStruct). That method clones the step in effect, applies the requested
 * options, replaces any step at the same time reading and adds the new step. Outside embedded
 * mode, SetStepPositionSetting and TransformCharacterBaseMatrixFromCurrentStepToNewStep then
 * re-base the character's matrix before a dummy run recomputes the step positions. The methods
 * share timeScaler.currentScaleNum, the playing flags and the embedded design flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Data.OleDb;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
	{
		#region key operation

		/// <summary>
		/// Builds one position step at the time scaler's current position from the KeyStruct
		/// settings. An attach that creates a circular loop is rolled back through undo.
		/// </summary>
		private void CreateActionKey(KeyStruct keyStruct)
		{
			if(this.isPlayingAnimation)
				return;
			
			// In embedded design mode only the first position step can be created; once any step
			// exists, the call does nothing.
			if(this.DesignModeForEmbeded && keyStruct.character.boneAction.positionAction.steps.Count>0)
			{
				return;
			}

			keyStruct.character.ResetFrameSettingStep();

			// The undo record is taken before any step is touched, and only when the caller asks
			// for it.
			if(keyStruct.recordKeyNeeded)
				CreateKeyRecordForUndo(keyStruct.character,keyStruct.description);

			Character character = keyStruct.character;
			Vector3 positionIncreament = keyStruct.positionIncreament;
			bool affectFollowingStepsPos = keyStruct.affectFollowingStepsPos;
			BoneActionStep.Style style = keyStruct.style;
			bool isStyleIn = keyStruct.isStyleIn;
			FrameDerived frameAttachTo = keyStruct.frameAttachTo;
			bool isCancelAttaching = keyStruct.isCancelAttaching;
			bool useParentScale = keyStruct.useParentScale;

			// If the animation is playing, this call only stops playback and creates no key.
			if (this.IsPlayingAnimation)
			{
				this.IsPlayingAnimation = false;
				return;
			}

			if (character != null)
			{
				// get the previous, current and the next action step
				BoneActionStep prevStep;
				int prevStepSequenceNo;
				BoneActionStep currentStep;
				int currentStepSequenceNo;
				BoneActionStep nextStep;
				int nextStepSequenceNo;
				// Finds the steps before, at and after the current scale position; prev, current
				// and next drive cloning, attach inheritance and the following-steps shift below.
				this.GetPreviousAndCurrentAndNextActionSteps(this.timeScaler.currentScaleNum, character, out prevStep, out prevStepSequenceNo, out currentStep, out currentStepSequenceNo, out nextStep, out nextStepSequenceNo);

				BoneActionStep newStep;
				// Cloning the step in effect makes the new key inherit its settings. With no step
				// yet, a fresh step at reading 0 is used instead.
				if (currentStep != null)
					newStep = (BoneActionStep)currentStep.Clone(this.timeScaler.currentScaleNum);
				else
				{
					newStep = new BoneActionStep();
					newStep.timeScaleReading = 0;
				}
				newStep.parent = character.boneAction.positionAction;
				newStep.bodyScale = character.StepLevelScale;
				// Style starts as free; outside embedded mode SetStepPositionSetting later
				// replaces it with the current step's style or the requested one.
				newStep.style = BoneActionStep.Style.free;
				if (this.designModeForEmbeded)
				{
					newStep.style = BoneActionStep.Style.free;
				}

				// add bind
				if (keyStruct.bindingFrames != null)
				{
					// Binding frames go onto the existing step when there is one, else onto the
					// new step. Indexes 0 to 2 are read, so the list must hold at least three
					// entries.
					BoneActionStep bindingStep = (currentStep != null) ? currentStep : newStep;
					bindingStep.firstBindingStartFrame = (FrameDerived)keyStruct.bindingFrames[0];
					bindingStep.secondBindingStartFrame = (FrameDerived)keyStruct.bindingFrames[1];
					bindingStep.thirdBindingStartFrame = (FrameDerived)keyStruct.bindingFrames[2];
				}

				// attaching
				newStep.frameAttachTo = frameAttachTo;
				newStep.canInheritParentScale = useParentScale;
				if (keyStruct.attachingToCurveFrames != null && keyStruct.attachingToCurveFrames.Length > 0)
				{
					newStep.attachingToCurveFrames = keyStruct.attachingToCurveFrames;
					// The reverse-direction flag of the whole bone action is set only when no step
					// at another time reading already carries curve frames, so the earliest curve
					// attachment decides it.
					bool attachingHasChanged = false;
					foreach (BoneActionStep bas in keyStruct.character.boneAction.positionAction.steps)
					{
						if (bas.attachingToCurveFrames != null && bas.attachingToCurveFrames.Length > 0 && bas.timeScaleReading != newStep.timeScaleReading)
						{
							attachingHasChanged = true;
							break;
						}
					}
					if (attachingHasChanged == false)
					{
						keyStruct.character.boneAction.reverseAttachingToCurve = keyStruct.reverseCurveAttaching;
					}
				}
				else if(frameAttachTo!=null)
				{
					// Attaching to a plain frame drops any curve frames inherited from the cloned
					// step.
					newStep.attachingToCurveFrames = null;
				}

				if (keyStruct.stringConstraintFrames != null && keyStruct.stringConstraintFrames.Length > 0)
				{
					newStep.stringConstraintFrames = keyStruct.stringConstraintFrames;
				}


				// curve attaching
				if (!float.IsNaN(keyStruct.curveAttachingPos))
				{
					newStep.curveAttachingPos = keyStruct.curveAttachingPos;
				}
				else
				{
					// A NaN curve position means the caller gave none. If no curve frames were
					// given either, the character's existing attachment to a curve character at
					// this time is looked up, and its frames and first frame's position are
					// copied.
					if (keyStruct.attachingToCurveFrames == null)
					{
						CurveCharacter specifiedCurveCharacter;
						FrameDerived[] attachingFrameDereived;
						if (BoneAction.IsAttachingToCurveCharacter(keyStruct.character, this.timeScaler.currentScaleNum, out specifiedCurveCharacter, out attachingFrameDereived))
						{
							newStep.attachingToCurveFrames = attachingFrameDereived;
							newStep.curveAttachingPos = attachingFrameDereived[0].curveAttachingPosition;
						}
						else
						{
							newStep.attachingToCurveFrames = null;
						}

					}
				}

				// keep the attaching of the current step, or cancel it
				if (currentStep != null)
				{
					// With no new attach target given, the current step's target and parent-scale
					// choice carry over; isCancelAttaching then clears both target and curve
					// frames regardless.
					if (currentStep.frameAttachTo != null && frameAttachTo == null)
					{
						newStep.frameAttachTo = currentStep.frameAttachTo;
						newStep.canInheritParentScale = currentStep.canInheritParentScale;
					}
					if (isCancelAttaching)
					{
						newStep.frameAttachTo = null;
						newStep.attachingToCurveFrames = null;
					}
				}

				// explosion
				if (keyStruct.meshExplosionSettingSet != null)
				{
					// Explosion size, swirl and gravity are copied only when a setting set is
					// supplied; otherwise the cloned values stay.
					newStep.explosionSize = keyStruct.meshExplosionSettingSet.explosionSize;
					newStep.isSwirling = keyStruct.meshExplosionSettingSet.isSwirling;
					newStep.explosionGravity = keyStruct.meshExplosionSettingSet.explosionGravity;
				}



				#region step adjustment

				// remove currentStep if it's key matches the current scale position
				if (currentStep!=null && currentStep.timeScaleReading == this.timeScaler.currentScaleNum)
					character.boneAction.positionAction.steps.Remove(currentStep);
				

				// check attach curve or not before add it
				if (newStep.frameAttachTo == null || !(newStep.frameAttachTo.character is CurveCharacter))
					newStep.attachingToCurveFrames = null;
				// String constraint frames only make sense on an attached step, and are also
				// dropped when the caller is cancelling the constraint.
				if (newStep.frameAttachTo == null || keyStruct.isCancellingStringConstraint)
					newStep.stringConstraintFrames = null;

				// add new step
				newStep.Add();

				// Outside embedded mode the character's base matrix and all frame matrices are
				// recomputed; embedded mode only stores a static base matrix.
				if (!this.designModeForEmbeded)
				{
					// this step should be done prior to the Frame position adjustment
					SetStepPositionSetting(character, style, isStyleIn, positionIncreament, newStep, prevStep, currentStep, nextStep);

					// all the Frame's adjustment should be done after with the above sets
					this.DummyRunToSetStepPositions(character, true);

					// move following steps
					if (affectFollowingStepsPos && currentStep != null && nextStep != null && positionIncreament != Vector3.Zero && currentStep.timeScaleReading == this.timeScaler.currentScaleNum)
					{
						// The shift is the new step's position minus the replaced step's, applied
						// to every later step attached to the same frame. For example, a key moved
						// from (0,0,0) to (2,0,0) moves a later step at (5,1,0) to (7,1,0).
						Vector3 movement = newStep.Position - currentStep.Position;
						foreach (BoneActionStep bas in character.boneAction.positionAction.steps)
						{
							if (bas.timeScaleReading > newStep.timeScaleReading && bas.frameAttachTo == newStep.frameAttachTo)
							{
								bas.Position += movement;
								bas.PositionStatic = bas.Position;
							}
						}
						// A second dummy run is needed because the shifted steps change the
						// positions computed by the first.
						this.DummyRunToSetStepPositions(character, true);
					}
				}
				else
				{	// for embeded animations
					// The base matrix is the object matrix with the inverse of the character's
					// VScale scaling multiplied in front, so the stored matrix excludes that
					// scale.
					newStep.BaseMatrixStatic = Matrix.Invert(Matrix.Scaling(character.VScale)) * character.ObjectMatrix;
				}
				#endregion

				// Key marks on the time scaler are refreshed only for calls without an explicit
				// curve position and with a character selected.
				if(float.IsNaN(keyStruct.curveAttachingPos)
					&&this.SelectedCharacter!=null)
					this.timeScaler.SetKeys();


				this.operationManager.UpdateUnconditional();

				// finally
				this.UpdateView();

				if (this.DesignModeForEmbeded)
				{
					// make sure all the anim bones are in 'for scale' list
					character.SelectScaleHighlightFrames(null);
					// After deselecting every frame from the root, each frame listed in
					// framesInAnimation is marked for scaling again.
					character.DeselecteScaleFrames(character.frameRoot, false);
					if (character.boneAction.framesInAnimation != null)
					{
						foreach (FrameDerived frame in character.boneAction.framesInAnimation)
						{
							frame.designPurposeProperties.isSelectedForScaling = true;
						}
					}
				}

				// The loop check runs only for attached steps; on a loop, the undo restores the
				// state from before this key.
				if (newStep.frameAttachTo!=null && CheckCircularAttachingLooping() == true)
				{
					this.UndoAnimationDesign();
				}
			}
		}

		/// <summary>
		/// Steps through every integer time position up to the latest key time of any contained
		/// character and asks Character.SortUpdateItems to order the characters there. It stops at
		/// the first position where a character is reported, shows which one, and returns true.
		/// </summary>
		public bool CheckCircularAttachingLooping()
		{
			Character wrongCharacter = null;

			// Starts at 0, so the scan covers at least position 0 even when every character's
			// maxBoneActionKeyTime is negative or there are no characters.
			int lastPossblePosition = 0;
			foreach (Character cchar in this.containedCharacters)
			{
				if (lastPossblePosition < cchar.boneAction.maxBoneActionKeyTime)
					lastPossblePosition = cchar.boneAction.maxBoneActionKeyTime;
			}

			// The increment includes the last key time itself. For example, maximum key times 3
			// and 7 give positions 0 to 7, eight sorts.
			lastPossblePosition++;

			// this is time-consuming, but is necessary
			for (int i = 0; i < lastPossblePosition; i++)
			{
				Character.SortUpdateItems(this.containedCharacters, i, ref wrongCharacter);
				if (wrongCharacter != null)
				{
					this.myMessageBox.Show("Current operation failed to proceed, because it will create circular attaching loop \r\nat time frame position    " + i.ToString() +" \r\nfor object                       " + wrongCharacter.characterName, "Object key operation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					// The view is made adjustable again after the blocking message box.
					this.cursorClerk.canAdjustView = true;
					break;
				}
			}

			return wrongCharacter != null;
		}

		/// <summary>
		/// Packs the given settings into a KeyStruct; recordKeyNeeded and the other fields not set
		/// here keep the values KeyStruct's constructor gives them.
		/// </summary>
		private void CreateActionKey(Character character, Vector3 positionIncreament, bool affectFollowingStepsPos, BoneActionStep.Style style, bool isStyleIn, FrameDerived frameAttachTo, bool isCancelAttaching, bool useParentScale, string description)
		{
			KeyStruct ks = new KeyStruct(description);
			ks.character = character;
			ks.positionIncreament = positionIncreament;
			ks.affectFollowingStepsPos = affectFollowingStepsPos;
			ks.style = style;
			ks.isStyleIn = isStyleIn;
			ks.frameAttachTo = frameAttachTo;
			ks.isCancelAttaching = isCancelAttaching;
			ks.useParentScale = useParentScale;
			CreateActionKey(ks);
		}

		private void CreateActionKey(Character character, Vector3 positionIncreament, BoneActionStep.Style style, bool isStyleIn, string description)
		{
			// Plain style key: no following-step shift, no attach target, no cancel and no parent
			// scale.
			this.CreateActionKey(character, positionIncreament, false, style, isStyleIn, null, false, false, description);
		}



		/// <summary>
		/// Moves the key at the current position by positionIncreament, optionally shifting later
		/// steps with the same attach target by the same amount.
		/// </summary>
		private void CreateMovedActionKey(Character character, Vector3 positionIncreament, bool affectFollowingStepsPos, bool recordKeyNeeded, string description)
		{
			KeyStruct ks = new KeyStruct(description);
			ks.character = character;
			ks.positionIncreament = positionIncreament;
			ks.affectFollowingStepsPos = affectFollowingStepsPos;
			ks.recordKeyNeeded = recordKeyNeeded;
			CreateActionKey(ks);
		}

		private void CreateActionKey(Character character, Vector3 positionIncreament, string description)
		{
			// Move without shifting later steps and without an undo record.
			CreateMovedActionKey(character, positionIncreament, false, false, description);
		}

		private void CreateActionKey(Character character, ArrayList bindingFrames, string description)
		{
			CreateActionKey(new KeyStruct(character, bindingFrames, description));
		}

		private void CreateActionKey(Character character, FrameDerived frameAttachTo, bool isCancelAttaching, bool useParentScale, string description)
		{
			// Attach key with no movement. isStyleIn true with the free style makes
			// SetStepPositionSetting set the new step's style to free.
			CreateActionKey(character, Vector3.Zero, false, BoneActionStep.Style.free, true, frameAttachTo, isCancelAttaching, useParentScale, description);
		}

		private void CreateActionAttachingToCurveKey(Character character, FrameDerived frameAttachTo, bool isCancelAttaching, bool useParentScale, FrameDerived[] attachingToCurveFrames, float curveAttachingPos, bool reverseCurveAttaching, bool recordKeyNeeded, bool dummyRunNeeded, string description)
		{
			CreateActionKey(new KeyStruct(character, frameAttachTo, isCancelAttaching, useParentScale, attachingToCurveFrames, curveAttachingPos, reverseCurveAttaching, recordKeyNeeded, dummyRunNeeded, description));
		}

		private void CreateActionStringConstraintKey(Character character, FrameDerived[] stringConstraintFrames, bool isCancellingStringConstraint, string description)
		{
			CreateActionKey(new KeyStruct(character, stringConstraintFrames, isCancellingStringConstraint, description));
		}

		/// <summary>
		/// Sets style and binding for the new step, re-bases the character's base matrix for any
		/// attach change, and stores the matrices playback needs. It then updates the character at
		/// the current scale position.
		/// </summary>
		private void SetStepPositionSetting(Character character, BoneActionStep.Style style, bool isStyleIn, Vector3 positionIncreament, BoneActionStep step, BoneActionStep prevStep, BoneActionStep currentStep, BoneActionStep nextStep)
		{
			BoneAction boneAction = character.boneAction;

			// With no step in effect there is nothing to convert from, so the current base matrix
			// is stored as is.
			if (currentStep == null)
			{

				step.BaseMatrixStatic = character.BaseMatrix;
				UpdateCharacter(character, (float)this.timeScaler.currentScaleNum, true, true, false, false);
				return;
			}

			// now let's steps's properties into effect
			step.style = currentStep.style;
			if (isStyleIn)
				step.style = style;
			// Binding frames put on currentStep by CreateActionKey reach the new step through this
			// copy.
			step.firstBindingStartFrame = currentStep.firstBindingStartFrame;
			step.secondBindingStartFrame = currentStep.secondBindingStartFrame;
			step.thirdBindingStartFrame = currentStep.thirdBindingStartFrame;


			// if this is the moving from an existing step to a new one, just affect the style when next step is online anyway
			if (currentStep.timeScaleReading != this.timeScaler.currentScaleNum && nextStep != null && isStyleIn == false && nextStep.style == BoneActionStep.Style.flying)
			{
				// When a key is made between steps, no style was requested, and the next step is
				// flying, the new step becomes flying and loses its frame and curve attachment.
				step.style = nextStep.style;
				step.frameAttachTo = null;
				step.attachingToCurveFrames = null;
			}

			// attach or detach
			this.TransformCharacterBaseMatrixFromCurrentStepToNewStep(character, currentStep, step);

			step.BaseMatrixStatic = character.BaseMatrix;       // set the posirotion for the next scale

			// The attach frame's combined matrix, with or without size scaling per
			// canInheritParentScale, is stored along with the same matrix with the target
			// character's object matrix inverted out.
			if (step.frameAttachTo != null)
			{
				if (step.canInheritParentScale)
				{
					step.attachFrameCombinedMatrix = new ReferenceMatrix(step.frameAttachTo.CombinedTransformationMatrix);
					step.attachFrameCombinedToBaseMatrix = new ReferenceMatrix(step.frameAttachTo.CombinedTransformationMatrix * Matrix.Invert(step.frameAttachTo.character.ObjectMatrix));
				}
				else
				{
					step.attachFrameCombinedMatrix = new ReferenceMatrix(step.frameAttachTo.CombinedMatNoSizeScaled);
					step.attachFrameCombinedToBaseMatrix = new ReferenceMatrix(step.frameAttachTo.CombinedMatNoSizeScaled * Matrix.Invert(step.frameAttachTo.character.ObjectMatrix));
				}
			}

			UpdateCharacter(character, this.timeScaler.currentScaleNum, true, true, false, false);
		}

		/// <summary>
		/// Keeps the character's placement when a step changes its attach target by converting the
		/// base matrix between world and frame-local space. The frame matrix is taken with or
		/// without size scaling according to each step's canInheritParentScale.
		/// </summary>
		private void TransformCharacterBaseMatrixFromCurrentStepToNewStep(Character character, BoneActionStep currentStep, BoneActionStep step)
		{
			if (step.frameAttachTo != currentStep.frameAttachTo)  // has attach info changed with the new step
			{
				if (step.frameAttachTo == null || currentStep.frameAttachTo == null)
				{
					if (currentStep.frameAttachTo != null) // step from attached to free
					{
						if (currentStep.canInheritParentScale)
						{
							// Attached to free: multiplying by the old frame's combined matrix
							// turns the frame-local base matrix into a world one.
							character.BaseMatrix *= currentStep.frameAttachTo.CombinedTransformationMatrix;
						}
						else
						{
							character.BaseMatrix *= currentStep.frameAttachTo.CombinedMatNoSizeScaled;
						}
						character.currentActionStep = step;         // this is set for the pivot bone's 'slave to animation', otherwise Matrix.Invert will be used 
						character.Position = character.Position;   // set position for step's pivoting bone slave

						character.RecordLastBindingPivotPositions(); // set the binding frame's position last pos

					}
					else // step from free to attached
					{
						if (step.canInheritParentScale)
						{
							// Free to attached: multiplying by the inverse of the new frame's
							// matrix expresses the world base matrix relative to that frame.
							character.BaseMatrix *= Matrix.Invert(step.frameAttachTo.CombinedTransformationMatrix);
						}
						else
						{
							character.BaseMatrix *= Matrix.Invert(step.frameAttachTo.CombinedMatNoSizeScaled);
						}
					}
				}
				else // step from one attaching to another attaching
				{
					Matrix curStepInverse;
					if (currentStep.canInheritParentScale)
					{
						curStepInverse = currentStep.frameAttachTo.CombinedTransformationMatrix;
					}
					else
					{
						curStepInverse = currentStep.frameAttachTo.CombinedMatNoSizeScaled;
					}
					Matrix stepWillBe;
					if (step.canInheritParentScale)
					{
						stepWillBe = step.frameAttachTo.CombinedTransformationMatrix;
					}
					else
					{
						stepWillBe = step.frameAttachTo.CombinedMatNoSizeScaled;
					}

					// Frame to frame: the old frame's forward matrix takes the base matrix to
					// world space, and the inverse of the new frame's matrix takes it into the new
					// frame.
					character.BaseMatrix = character.BaseMatrix * curStepInverse * Matrix.Invert(stepWillBe);

				}

				// Frame matrices are flagged for update only when the attach target actually
				// changed.
				character.isUpdatingFrameMatrixces = true;
			}
		}


		/// <summary>
		/// Deletes the time scaler's selected keys for the selected character. This runs only when
		/// not playing and only in the two design modes checked. The deletion is wrapped in a
		/// temporary undo record that is confirmed after the keys are refreshed.
		/// </summary>
		private void DeleteActionKeys(bool affectAll)
		{
			if (this.SelectedCharacter != null)
			{
				if (this.IsPlayingAnimation)
					return;

				if (this.designMode == DesignMode.animationDesign1stTypeCanAddMovedCharactersCanSelect
					|| this.designMode == DesignMode.curveCharacterCreation)
				{
					if (this.timeScaler.HasSelectedKeys)
					{
						this.RecordTemporaryKeyForUndo(this.SelectedCharacter, "Delete key");
						this.timeScaler.DeleteSelectedKeys(affectAll);
						this.timeScaler.SetKeys();
						this.ConfirmTemporaryKeyRecordForUndo();
					}
				}
			}
		}

		/// <summary>
		/// Removes one position step; the optional dummy run recomputes the remaining step
		/// positions afterwards.
		/// </summary>
		public void DeleteKey(Character character, BoneActionStep step, bool isDummyRunNeeded)
		{
			if (this.IsPlayingAnimation)
				return;

			BoneActionStep prevStep;
			int prevStepSequenceNo;
			BoneActionStep currentStep;
			int currentStepSequenceNo;
			BoneActionStep nextStep;
			int nextStepSequenceNo;
			this.GetPreviousAndCurrentAndNextActionSteps(step.timeScaleReading, character, out prevStep, out prevStepSequenceNo, out currentStep, out currentStepSequenceNo, out nextStep, out nextStepSequenceNo);

			step.Delete();

			if (isDummyRunNeeded)
			{
				DummyRunToSetStepPositions(character, true);
			}
		}

		/// <summary>
		/// Removes one frame step; the optional dummy run recomputes positions for the character
		/// that owns the frame action.
		/// </summary>
		public void DeleteFrameKey(FrameAction frameAction, FrameActionStep step, bool isDummyRunNeeded)
		{
			if (this.IsPlayingAnimation)
				return;

			FrameActionStep prevStep;
			int prevStepSequenceNo;
			FrameActionStep currentStep;
			int currentStepSequenceNo;
			FrameActionStep nextStep;
			int nextStepSequenceNo;
			frameAction.GetPrevAndCurrentAndNextSteps(this.timeScaler.currentScaleNum, out prevStep, out prevStepSequenceNo, out currentStep, out currentStepSequenceNo, out nextStep, out nextStepSequenceNo);

			step.Delete();

			if (isDummyRunNeeded)
			{
				DummyRunToSetStepPositions(frameAction.action.character, true);
			}
		}

		/// <summary>
		/// Thin wrapper that asks the character's position action for the step in effect at the
		/// given time reading.
		/// </summary>
		private void GetCurrentActionStep(float timeScaleReading, Character character, out BoneActionStep currentStep, out int currentStepSequenceNo)
		{
			currentStep = null;
			currentStepSequenceNo = 0;

			BoneAction boneAction = character.boneAction;

			// find current step
			boneAction.positionAction.GetCurrentStep(timeScaleReading, out currentStep, out currentStepSequenceNo);
		}

		private void GetCurrentAndNextActionSteps(float timeScaleReading, Character character, out BoneActionStep currentStep, out int currentStepSequenceNo, out BoneActionStep nextStep, out int nextStepSequenceNo)
		{
			currentStep = null;
			currentStepSequenceNo = 0;
			nextStep = null;
			nextStepSequenceNo = 0;

			BoneAction boneAction = character.boneAction;

			boneAction.positionAction.GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentStepSequenceNo, out nextStep, out nextStepSequenceNo);
		}

		/// <summary>
		/// Thin wrapper returning the steps before, at and after the given time reading, with their
		/// sequence numbers, from the character's position action.
		/// </summary>
		private void GetPreviousAndCurrentAndNextActionSteps(float timeScaleReading, Character character, out BoneActionStep prevStep, out int prevStepSequenceNo, out BoneActionStep currentStep, out int currentStepSequenceNo, out BoneActionStep nextStep, out int nextStepSequenceNo)
		{
			prevStep = null;
			prevStepSequenceNo = 0;
			currentStep = null;
			currentStepSequenceNo = 0;
			nextStep = null;
			nextStepSequenceNo = 0;

			BoneAction boneAction = character.boneAction;

			boneAction.positionAction.GetPrevAndCurrentAndNextSteps(timeScaleReading, out prevStep, out prevStepSequenceNo, out currentStep, out currentStepSequenceNo, out nextStep, out nextStepSequenceNo);
		}

		#endregion



		#region file operation



		/// <summary>
		/// Returns false without doing anything when there are no characters, and also when the
		/// checks fail, the dialog is cancelled or an exception is caught. addingCharacter stays
		/// set for the duration and is cleared after the catch, so it is reset on failure too.
		/// </summary>
		private bool SaveAnimation()
		{
			bool isSaved = false;
			if (this.containedCharacters.Count > 0)
			{
				this.DummyRunAllCharactersToSetStepPositionsFineTune();

				this.addingCharacter = true;

				try
				{
					// get combine matrix for base matrix calculation during play back for attaching frames
					this.RunCharactersToTimePosition(this.containedCharacters, 0);
					// At time 0, each character's default position frame matrix is stored, with
					// and without the object matrix, plus the pivot's height above the ground. For
					// example, pivot Y 5 over ground height 2 gives 3.
					foreach (Character character in this.containedCharacters)
					{
						character.boneAction.positionFrameFirstStepCombineMatrix = character.defaultPositionFrame.CombinedTransformationMatrix;
						character.boneAction.positionFrameFirstStepCombineToBaseMatrix = character.defaultPositionFrame.CombinedTransformationMatrix * Matrix.Invert(character.ObjectMatrix);

						character.boneAction.positionFrameFirstStepToGroundHeight = character.boneAction.positionFrame.pivotPos.Y - GroundHeightField(character.boneAction.positionFrame.pivotPos).height;
					}

					// Starts at int.MinValue so the first character's key time always replaces it;
					// containedCharacters is known to be non-empty here.
					int charsMaxBoneActionKeyTime = int.MinValue;
					foreach (Character character in this.containedCharacters)
					{
						if (charsMaxBoneActionKeyTime < character.boneAction.MaxActionKeyTime)
							charsMaxBoneActionKeyTime = character.boneAction.MaxActionKeyTime;
					}
					// get combine matrix for base matrix calculation during play back for attaching frames
					this.RunCharactersToTimePosition(this.containedCharacters, charsMaxBoneActionKeyTime);
					// The same matrices and ground height are recorded at the latest key time of
					// all characters, for the last step.
					foreach (Character character in this.containedCharacters)
					{
						character.boneAction.positionFrameLastStepCombineMatrix = character.defaultPositionFrame.CombinedTransformationMatrix;
						character.boneAction.positionFrameLastStepCombineToBaseMatrix = character.defaultPositionFrame.CombinedTransformationMatrix * Matrix.Invert(character.ObjectMatrix);

						character.boneAction.positionFrameLastStepToGroundHeight = character.boneAction.positionFrame.pivotPos.Y - GroundHeightField(character.boneAction.positionFrame.pivotPos).height;
					}

					// Characters are returned to the current scale position so the view matches
					// what it showed before saving.
					RunCharactersToTimePosition(this.containedCharacters, this.timeScaler.currentScaleNum);

					// set flag for emation active when rendering in mesh type window
					foreach (Character character in this.containedCharacters)
					{
						// hasBindingSteps is true when any position step has a first binding
						// frame.
						character.boneAction.hasBindingSteps = false;
						foreach (BoneActionStep bas in character.boneAction.positionAction.steps)
						{
							if (bas.firstBindingStartFrame != null)
							{
								character.boneAction.hasBindingSteps = true;
								break;
							}
						}
					}

					bool saveAnimationPassed = true;
					if (DesignModeForEmbeded)
					{
						// Embedded animations need at least one effective bone in the selected
						// character's framesInAnimation, or the save stops with a message.
						if (this.SelectedCharacter.boneAction.framesInAnimation == null || this.SelectedCharacter.boneAction.framesInAnimation.Length < 1)
						{
							myMessageBox.Show("For embeded animations, there must be at least one effective bone.\rPlease select the effective bones for this animation.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
							saveAnimationPassed = false;
						}

					}
					if (saveAnimationPassed)
					{
						AnimationSaveForm form = new AnimationSaveForm(this.SelectedCharacter, this.DesignModeForEmbeded, ((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text.Trim(), this.timeScaler.secondsPerScale, this, null);

						// Only an OK result writes the chosen name back, clears keyChanged and
						// reports success.
						if (DialogResult.OK == this.ShowDialog(form))
						{
							((AnimationDesignForm)this.mainForm).animationMainControl.txtAnimaionName.Text = form.txtAnimationName.Text;
							this.keyChanged = false;
							isSaved = true;

						}
					}
					this.cursorClerk.canAdjustView = true;
				}
				catch (Exception ex)
				{ 
					// Any exception ends the save with a message and a false result, and
					// re-enables view adjustment.
					myMessageBox.Show("Saving the animation did not complete.\r" + ex.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.cursorClerk.canAdjustView = true;
				}
				this.addingCharacter = false;
			}

			return isSaved;

		}
		#endregion

		#region Adjust UI
		/// <summary>
		/// Mirrors the step in effect at the current scale position onto the form. Its style
		/// selects the matching radio button and its visibility picks the switch image; with no
		/// selected character or no step, nothing changes.
		/// </summary>
		private void UpdateBoneActionStepStyleUI()
		{
			if (this.SelectedCharacter != null)
			{
				BoneActionStep currentActionStep;
				int currentStepSequenceNo;
				this.SelectedCharacter.boneAction.positionAction.GetCurrentStep((float)this.timeScaler.currentScaleNum, out currentActionStep, out currentStepSequenceNo);
				if (currentActionStep != null)
				{
					switch (currentActionStep.style)
					{
						case BoneActionStep.Style.stickToGround:
							((AnimationDesignForm)mainForm).SetRadioButton("rdBtnPivotBind");
							break;
						case BoneActionStep.Style.stickToSurface:
							((AnimationDesignForm)mainForm).SetRadioButton("rdBtnSurfaceBind");
							break;
						case BoneActionStep.Style.flying:
							((AnimationDesignForm)mainForm).SetRadioButton("rdBtnInAir");
							break;
						case BoneActionStep.Style.free:
							((AnimationDesignForm)mainForm).SetRadioButton("rdBtnConstraintFree");
							break;
					}

					if (currentActionStep.visible == true)
						((AnimationDesignForm)mainForm).animationMainControl.cbxSwitchVisible.ImageIndex = 18;
					else
						((AnimationDesignForm)mainForm).animationMainControl.cbxSwitchVisible.ImageIndex = 29;
				}
			}
		}

		#endregion


	}



}
