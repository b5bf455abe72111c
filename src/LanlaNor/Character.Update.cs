using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region updating
		/// <summary>
		/// Shows the action at the time, placement included.
		/// </summary>
		public void UpdateCharacter(float timeScaleReading)
		{
			int saved = (int)timeScaleReading;
			this.UpdateCharacterDetail(timeScaleReading, (int)timeScaleReading, ref saved, true, false, false, false, false, false);
		}

		public void UpdateCharacter(float timeScaleReading, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation,
			int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isGoFreeAnimation, bool isSettingFreeFall)
		{
			this.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo,
				withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, false, isSettingFreeFall);
		}

		/// <summary>
		/// One step of play: the character (and its blending character) at the time, with its
		/// sound.
		/// </summary>
		public void Update(float timePosition, BaseSoundManager soundManager, Matrix matView, bool canPlaySound, bool playSecondaryAction,
			bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
		{
			if (this.boneAction != null)
			{
				this.boneAction.ActingTime = timePosition;
			}
			this.UpdateAsMainCharacter(timePosition, (int)timePosition, soundManager, matView, false, canPlaySound, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
			if (playSecondaryAction && this.primaryEmbededCharacter != null)
			{
				this.primaryEmbededCharacter.UpdateFrames(timePosition, false);
			}
		}

		/// <summary>
		/// The last update of a finished play: the end pose without sound, remembered as the
		/// place the next animation starts from.
		/// </summary>
		public void DummyUpdateAtAnimationEnd(float timePosition, BaseSoundManager soundManager, Matrix matView, bool canPlaySound, bool playSecondaryAction,
			bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
		{
			this.Update(timePosition, soundManager, matView, false, playSecondaryAction, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
			this.characterMatrixAtLastAnimationEnd = this.ObjectMatrix;
			if (this.frameRoot != null)
			{
				this.characterRootMatrixAtLastAnimationEnd = this.frameRoot.TransformMatrixPrev;
			}
		}

		/// <summary>
		/// Plays the action's sound from the time; the volume falls off with the character's
		/// distance in front of the eye (each doubling of distance beyond its radius -6 dB).
		/// </summary>
		public void PlaySound(BoneAction boneAction, float timePosition, float secondsPerTimeScale, Matrix matView, int volumeOffset)
		{
			if (boneAction == null || boneAction.secondaryBuffer == null || boneAction.muted)
			{
				return;
			}
			SlimDX.DirectSound.SecondarySoundBuffer buffer = boneAction.secondaryBuffer;
			float distance = Math.Abs(Vector3.TransformCoordinate(this.ObjectCenter, matView).Z);
			float radius = Math.Max(this.ObjectRadius, 1f);
			int attenuation = distance > radius ? (int)(-600 * Math.Log(distance / radius, 2)) : 0;
			buffer.Volume = Math.Max(-10000, Math.Min(0, boneAction.normalVolume + volumeOffset + attenuation));
			float seconds = timePosition * secondsPerTimeScale;
			buffer.CurrentPlayPosition = Math.Max(0, Math.Min(buffer.SizeInBytes - 1, (int)(seconds * buffer.Frequency * 4)));
			buffer.Play(0, SlimDX.DirectSound.PlayFlags.None);
		}

		/// <summary>
		/// Clears the binding frames remembered from the last update.
		/// </summary>
		public void ClearBindingInfo()
		{
			this.firstBindingFramePrevPos = Vector3.Zero;
			this.secondBindingFramePrevPos = Vector3.Zero;
			this.thirdBindingFramePrevPos = Vector3.Zero;
			this.positionHasbeenMovedByBinding = false;
		}

		/// <summary>
		/// Remembers where the binding frames of the current key are now.
		/// </summary>
		public void RecordLastBindingPivotPositions()
		{
			BoneActionStep step = this.currentActionStep;
			if (step == null)
			{
				return;
			}
			if (step.firstBindingStartFrame != null) this.firstBindingFramePrevPos = GetFramePosition(step.firstBindingStartFrame);
			if (step.secondBindingStartFrame != null) this.secondBindingFramePrevPos = GetFramePosition(step.secondBindingStartFrame);
			if (step.thirdBindingStartFrame != null) this.thirdBindingFramePrevPos = GetFramePosition(step.thirdBindingStartFrame);
		}

		/// <summary>
		/// Forgets the keys the frames are moving between, so the next update looks them up.
		/// </summary>
		public void ResetFrameSettingStep()
		{
			foreach (FrameDerived frame in this.allFrames)
			{
				frame.ResetCurrentStep();
				frame.currentMarkStep = null;
				frame.nextMarkStep = null;
			}
		}

		/// <summary>
		/// Gives the blending character this character's placement and pose.
		/// </summary>
		public void TransplantPositionAndFramePositionsToBlendingCharacter()
		{
			Character blending = this.animationBlendingCharacter;
			if (blending == null)
			{
				return;
			}
			blending.baseMatrix = this.baseMatrix;
			blending.vScale = this.vScale;
			CopyPose(this, blending);
		}

		/// <summary>
		/// Gives the embedded (secondary) character this character's placement and pose.
		/// </summary>
		public void TransferPositionAndPoseToSecondaryCharacter()
		{
			Character secondary = this.primaryEmbededCharacter;
			if (secondary == null)
			{
				return;
			}
			secondary.baseMatrix = this.baseMatrix;
			secondary.vScale = this.vScale;
			CopyPose(this, secondary);
		}

		private static void CopyPose(Character source, Character target)
		{
			foreach (FrameDerived frame in source.allFrames)
			{
				FrameDerived targetFrame = target.GetFrame(frame.Name);
				if (targetFrame != null && targetFrame != frame)
				{
					targetFrame.TransformMatrixPrev = frame.TransformMatrixPrev;
					targetFrame.vScale = frame.vScale;
				}
			}
			target.UpdateFrameMatrices();
		}
		#endregion

		#region order of updating
		/// <summary>
		/// The characters this one hangs on at the time: the one its position key is attached
		/// to, and those its frames are attached to or look at.
		/// </summary>
		public ArrayList GetCharactersDependedOn(float timeScaleReading)
		{
			ArrayList list = new ArrayList();
			if (this.boneAction == null)
			{
				return list;
			}
			if (this.boneAction.positionAction != null)
			{
				BoneActionStep step;
				int index;
				this.boneAction.positionAction.GetCurrentStep(timeScaleReading, out step, out index);
				if (step != null)
				{
					AddDependency(list, step.frameAttachTo);
					if (step.stringConstraintFrames != null)
					{
						foreach (FrameDerived frame in step.stringConstraintFrames)
						{
							AddDependency(list, frame);
						}
					}
				}
			}
			foreach (FrameAction frameAction in this.boneAction.frameActionsHashtable.Values)
			{
				FrameActionStep prev, current, next;
				int a, b, c;
				frameAction.GetPrevAndCurrentAndNextSteps(timeScaleReading, out prev, out a, out current, out b, out next, out c);
				if (current == null)
				{
					continue;
				}
				AddDependency(list, current.focusingFrame);
				if (current.attachingInfo != null)
				{
					AddDependency(list, current.attachingInfo.attachingFrame);
					if (current.attachingInfo.attachingCurveCharacter != null && !list.Contains(current.attachingInfo.attachingCurveCharacter))
					{
						list.Add(current.attachingInfo.attachingCurveCharacter);
					}
				}
			}
			list.Remove(this);
			return list;
		}

		private static void AddDependency(ArrayList list, FrameDerived frame)
		{
			if (frame != null && frame.character != null && !list.Contains(frame.character))
			{
				list.Add(frame.character);
			}
		}

		/// <summary>
		/// Orders the characters so each comes after those it hangs on at the time.
		/// </summary>
		public static void SortUpdateItems(ArrayList characters, float timeScaleReading)
		{
			Character wrongCharacter = null;
			SortUpdateItems(characters, (int)timeScaleReading, ref wrongCharacter);
		}

		/// <summary>
		/// As above; wrongCharacter comes back as a character of a circle of attachments
		/// (which cannot be ordered; the circle keeps its order), else null.
		/// </summary>
		public static void SortUpdateItems(ArrayList characters, int timeScaleReading, ref Character wrongCharacter)
		{
			wrongCharacter = null;
			ArrayList sorted = new ArrayList();
			Hashtable state = new Hashtable();
			foreach (Character character in characters)
			{
				Visit(character, characters, timeScaleReading, state, sorted, ref wrongCharacter);
			}
			characters.Clear();
			characters.AddRange(sorted);
		}

		private static void Visit(Character character, ArrayList all, float time, Hashtable state, ArrayList sorted, ref Character wrongCharacter)
		{
			object mark = state[character];
			if (mark != null)
			{
				if ((int)mark == 1 && wrongCharacter == null)
				{
					wrongCharacter = character;
				}
				return;
			}
			state[character] = 1;
			foreach (Character other in character.GetCharactersDependedOn(time))
			{
				if (all.Contains(other))
				{
					Visit(other, all, time, state, sorted, ref wrongCharacter);
				}
			}
			state[character] = 2;
			sorted.Add(character);
		}

		public static ArrayList FindAllAttachingCharacters(Character character, ArrayList characters)
		{
			return FindAllAttachingCharacters(character, characters, -1);
		}

		/// <summary>
		/// The characters that hang (directly or through others) on the character: at the
		/// time, or at any key when the time is negative.
		/// </summary>
		public static ArrayList FindAllAttachingCharacters(Character character, ArrayList characters, int timeScaleReading)
		{
			ArrayList result = new ArrayList();
			ArrayList queue = new ArrayList();
			queue.Add(character);
			while (queue.Count > 0)
			{
				Character target = (Character)queue[0];
				queue.RemoveAt(0);
				foreach (Character other in characters)
				{
					if (other == character || result.Contains(other))
					{
						continue;
					}
					if (DependsOn(other, target, timeScaleReading))
					{
						result.Add(other);
						queue.Add(other);
					}
				}
			}
			return result;
		}

		private static bool DependsOn(Character character, Character target, int timeScaleReading)
		{
			if (timeScaleReading >= 0 || character.boneAction == null)
			{
				return character.GetCharactersDependedOn(Math.Max(0, timeScaleReading)).Contains(target);
			}
			for (int t = 0; t <= character.boneAction.maxActionKeyTime; t++)
			{
				if (character.GetCharactersDependedOn(t).Contains(target))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fills stringConstraintCharacters with the characters whose frames the character's
		/// position key strings to at the time.
		/// </summary>
		public static void FindStringConstraintCharacters(Character character, float timeScaleReading, ArrayList characters)
		{
			character.stringConstraintCharacters = null;
			if (character.boneAction == null || character.boneAction.positionAction == null)
			{
				return;
			}
			BoneActionStep step;
			int index;
			character.boneAction.positionAction.GetCurrentStep(timeScaleReading, out step, out index);
			if (step == null || step.stringConstraintFrames == null)
			{
				return;
			}
			ArrayList list = new ArrayList();
			foreach (FrameDerived frame in step.stringConstraintFrames)
			{
				if (frame != null && frame.character != null && frame.character != character && characters.Contains(frame.character) && !list.Contains(frame.character))
				{
					list.Add(frame.character);
				}
			}
			character.stringConstraintCharacters = list.Count > 0 ? list : null;
		}

		/// <summary>
		/// Resolves the attachment names kept in the position keys (after loading) into the
		/// frames of the characters in the list.
		/// </summary>
		public static void AssignFrameConstraintTargets(ArrayList characters)
		{
			foreach (Character character in characters)
			{
				if (character.boneAction == null || character.boneAction.positionAction == null)
				{
					continue;
				}
				foreach (BoneActionStep step in character.boneAction.positionAction.steps)
				{
					Character target = FindByName(characters, step.attachCharacterName);
					if (target == null)
					{
						continue;
					}
					if (step.attachFrameName != null)
					{
						step.frameAttachTo = target.GetFrame(step.attachFrameName);
					}
					if (step.stringConstraintStartFrameName != null && step.stringConstraintEndFrameName != null)
					{
						FrameDerived start = target.GetFrame(step.stringConstraintStartFrameName);
						FrameDerived end = target.GetFrame(step.stringConstraintEndFrameName);
						if (start != null && end != null)
						{
							ArrayList train = FrameDerived.FindFrameTrainBetweentTwoFrames(start, end);
							step.stringConstraintFrames = train != null ? (FrameDerived[])train.ToArray(typeof(FrameDerived)) : null;
						}
					}
				}
			}
		}

		private static Character FindByName(ArrayList characters, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (Character character in characters)
			{
				if (character.characterName == name)
				{
					return character;
				}
			}
			return null;
		}
		#endregion
	}
}
