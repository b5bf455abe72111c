using System;
using SlimDX.DirectInput;

namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// A secondary character animation that plays at the same time with 
	/// the primary character animation.
	/// One CharacterInfo object can have one primary character animation and 
	/// one secondary character animation at the same time.
	/// 
	/// Play a primary AnimationInfo object first with the method AnimationInfo.Apply() , 
	/// and then play a secondary AnimationInfo object with the method SlaveAnimationInfo.Apply() .
	/// 
	/// Between one primary animation and one secondary animation, their starting updating time 
	/// and starting animation time progress are different.
	/// 
	/// </summary>
	public class SlaveAnimationInfo : AnimationInfo
	{
		/// <summary>
		/// A constructor for SlaveAnimationInfo. The parameters are all same with AnimationInfo. 
		/// Refer to AnimationInfo about the their usages.
		/// </summary>
		public SlaveAnimationInfo(CharacterInfo characterInfo, string aniName, string aniGuid, BoneAction.Type type) : base(characterInfo, aniName, aniGuid, type)
		{

		}

		/// <summary>
		/// Copy the object. 
		/// Normally used with the method CharacterInfo.CopyTo .
		/// </summary>
		public override AnimationInfo Copy(CharacterInfo characterInfo, bool surfaceCopy)
		{
			// The clone is bound to the target character passed in, not to this animation's owner.
			SlaveAnimationInfo anotherAnimation = new SlaveAnimationInfo(characterInfo, aniName, aniGuid, type);
			anotherAnimation.strKey = strKey.ToString();
			anotherAnimation.key = key;
			anotherAnimation.speed = speed;

			// A surface copy carries only name, guid, type, key binding and speed; timing, play
			// state and the bone action stay at their defaults.
			if (!surfaceCopy)
			{
				anotherAnimation.playStyle = this.playStyle;
				anotherAnimation.type = this.type;
				anotherAnimation.isPrimaryAnimation = this.isPrimaryAnimation;
				anotherAnimation.animationEnableTime = this.animationEnableTime;
				anotherAnimation.animationStartTime = this.animationStartTime;
				anotherAnimation.animationStartTimeScaleReading = this.animationStartTimeScaleReading;
				anotherAnimation.animationPauseTime = this.animationPauseTime;
				anotherAnimation.actionAccomplished = this.actionAccomplished;

				if (boneAction != null)
				{
					// The bone action is cloned against the target character and its sound manager
					// so the copy plays and sounds on the duplicated character.
					anotherAnimation.boneAction = boneAction.Clone(characterInfo.character, characterInfo.character.graphicWindow.soundManager);
					anotherAnimation.secondsPerTimeScaleOriginal = this.secondsPerTimeScaleOriginal;
				}

				// The matching step is found by its time reading in the cloned position action; if
				// boneAction was null, anotherAnimation.boneAction is null here and this loop
				// would throw.
				if (currentActionStep != null)
				{
					foreach (BoneActionStep actionStep in anotherAnimation.boneAction.positionAction.steps)
					{
						if (actionStep.timeScaleReading == currentActionStep.timeScaleReading)
						{
							anotherAnimation.currentActionStep = actionStep;
						}
					}
				}
			}

			// Copied in both modes so a surface copy still knows its cycle length.
			anotherAnimation.maxActionKeyTime = this.maxActionKeyTime;

			// Records the latest copy so callers can map this animation to its duplicate.
			copyToAnimation = anotherAnimation;

			return anotherAnimation;
		}

		/// <summary>
		/// Apply the animation to the owner character.
		/// </summary>
		public void Apply(float appTime, PlayStyle playStyle)
		{
			if (boneAction != null)
			{
				actionAccomplished = false;

				this.playStyle = playStyle;
				// Walking and running never retreat; OnceAndRetreat is downgraded to Once for
				// them.
				if (type == BoneAction.Type.Walking || type == BoneAction.Type.Running)
				{
					if (this.playStyle == PlayStyle.OnceAndRetreat)
					{
						this.playStyle = PlayStyle.Once;
					}
				}

				// This animation becomes the owner's primary animation even though it is a slave
				// animation.
				characterInfo.primaryAnimationInfo = this;

				characterInfo.character.ApplyBoneAction(boneAction);

				characterInfo.character.ClearBindingInfo();

				// Blending state is reset so the new action does not blend from the previous
				// cycle's end or start matrix.
				characterInfo.character.canBlendStartMatrix = false;
				characterInfo.character.animationSelfBlendingPos = 0;
				characterInfo.character.characterAnimationStartMatrixBlendingPos = 0;
				characterInfo.animationChangeTime = appTime;

				animationEnableTime = appTime;
				animationStartTime = appTime;

				//Reset the starting time position
				animationStartTimeScaleReading = 0;
			}
		}

		/// <summary>
		/// Update the owner character.
		/// Called every frame to play its owner character animation.
		/// </summary>
		public bool Update(float appTime, BaseGraphicWindow graphicWindow, bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
		{
			// Time position is in time-scale units: with secondsPerTimeScale 0.1 and 2 seconds
			// elapsed from reading 3, the position is 23.
			float timePosition = (appTime - animationStartTime) / boneAction.secondsPerTimeScale + animationStartTimeScaleReading;
			
			bool animationCompleted = false;

			Character actingCharacter;
			if (this == characterInfo.secondaryAnimationInfo)
			{
				actingCharacter = characterInfo.character.animationBlendingCharacter;
			}
			else
			{
				actingCharacter = characterInfo.character;
			}
			
			// Reset each frame; SetSelfBlendingPosition sets it again only while inside the cycle.
			actingCharacter.animationSelfBlendingPos = 0;

			if (timePosition < maxActionKeyTime)
			{
				SetSelfBlendingPosition(actingCharacter, timePosition);
				SetStartMatrixBlendPos(timePosition);

				UpdateCharacter(appTime, timePosition, graphicWindow, false, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
			}
			else
			{
				if (playStyle == PlayStyle.Loop)
				{
					// Optional dummy update at the exact cycle end so end-of-cycle bones are
					// reached before wrapping.
					if (updateAtAnimationEndOnly)
					{
						actingCharacter.animationSelfBlendingPos = 1;

						float lastTimePosition = maxActionKeyTime;
						UpdateCharacter(appTime, lastTimePosition, graphicWindow, true, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
					}

					if (updateAfterUpdatingAtAnimationEndOnly)
					{
						// Wraps into the next cycle keeping the overshoot: position 23 with max 20
						// becomes 3.
						timePosition -= maxActionKeyTime;

						SetSelfBlendingPosition(actingCharacter, timePosition);
						SetStartMatrixBlendPos(timePosition);

						UpdateCharacter(appTime, timePosition, graphicWindow, false, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);

						// Restarting the clock from now at the wrapped reading keeps playback
						// continuous across the loop.
						animationStartTime = appTime;
						animationStartTimeScaleReading = timePosition;
					}
				}
				else if (!actionAccomplished)
				{
					// Non-looping animations update once at their final key and then hold;
					// actionAccomplished stops repeated final updates.
					UpdateCharacter(appTime, maxActionKeyTime, graphicWindow, false, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);

					actionAccomplished = true;
				}

				// True is returned on every frame past the end, for looping animations as well.
				animationCompleted = true;
			}

			return animationCompleted;
		}
	}
}
