/*
 * Holds per-character animation state and drives two kinds of playback: main animations that take
 * over a character's pose and cross-blend from the one they replace, and embedded animations
 * layered on top with their own fading weight. CharacterInfo keeps a primary and a secondary
 * AnimationInfo. MainAnimationInfo.Apply moves the old primary into the secondary slot, or
 * deep-copies itself when re-applied, so the character can blend away from it. Each frame, Update
 * turns app time into a time-scale position and calls InternalUpdate, which updates engaged slave
 * characters before or after the main one in the order Character.SortUpdateItems yields.
 * EmbededAnimationInfo registers with its MasterCharacterInfo on Apply, ramps its weight up and
 * later down over maxAnimationBlendingTime, and unregisters when the weight reaches zero. Pause,
 * Resume and Dispose pass from a character to its animations and from a main animation to its
 * engaged characters.
 */
using System;
using System.Collections;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationPlay
{
	#region CharacterInfo

	public class CharacterInfo
	{
		public CharacterInfo parentCharacterInfo = null;

		public string characterName = string.Empty;
		public string characterGuid = string.Empty;
		public string meshGuid = string.Empty;
		public int characterInfoID = -1;
		public int parentCharacterInfoID = -1;

		/// <summary>
		/// Dispose walks this list. The primary and secondary slots below are not visited there on
		/// their own.
		/// </summary>
		public ArrayList animationInfos = new ArrayList();
		/// <summary>
		/// The animation now driving the character. MainAnimationInfo.Apply installs itself here
		/// after moving the previous occupant to secondaryAnimationInfo.
		/// </summary>
		public AnimationInfo primaryAnimationInfo = null;
		/// <summary>
		/// The animation being blended away from. Apply fills it with the old primary, or with a
		/// deep copy when the same animation is re-applied; it is null on a character's first
		/// animation.
		/// </summary>
		public AnimationInfo secondaryAnimationInfo = null;
		/// <summary>
		/// Set by MainAnimationInfo.Apply to the appTime at which the primary changed.
		/// </summary>
		public float animationChangeTime = 0; // Only primaryAnimationInfo is meaningful in this variable.

		protected float maxAnimationBlendingTime = 0.5f;

		/// <summary>
		/// Records the appTime of the first Pause call. Resume does not clear it.
		/// </summary>
		protected float animationPauseTime = 0;

		public Character character = null;

		/// <summary>
		/// When a main animation is applied with nothing to blend from, every character in this
		/// list is hidden.
		/// </summary>
		public ArrayList engageCharacterInfos = null;
		public ArrayList hintEngageCharacterInfos = null;

		protected bool cycleEndReached = false;

		protected bool paused = false;
		public bool Paused
		{
			get { return paused; }
		}

		public CameraSetting cameraSetting = null;

		public CharacterInfo(string characterName, string characterGuid, string meshGuid)
		{
			this.characterName = characterName;
			this.characterGuid = characterGuid;
			this.meshGuid = meshGuid;

		}

		/// <summary>
		/// The base version returns null and does no copying.
		/// </summary>
		public virtual CharacterInfo Copy(bool surfaceCopy)
		{
			return null;
		}

		/// <summary>
		/// Pause is idempotent. Only the first call while unpaused stores the time and forwards it
		/// to both animation slots. Later calls change nothing, so the stored time stays that of
		/// the first call.
		/// </summary>
		public virtual void Pause(float appTime)
		{
			if (!paused)
			{
				paused = true;
				animationPauseTime = appTime;
				if (primaryAnimationInfo != null)
				{
					primaryAnimationInfo.Pause(appTime);
				}
				if (secondaryAnimationInfo != null)
				{
					secondaryAnimationInfo.Pause(appTime);
				}
			}
		}

		/// <summary>
		/// Resume forwards only when paused, and leaves animationPauseTime as it was.
		/// </summary>
		public virtual void Resume(float appTime)
		{
			if (paused)
			{
				paused = false;
				if (primaryAnimationInfo != null)
				{
					primaryAnimationInfo.Resume(appTime);
				}
				if (secondaryAnimationInfo != null)
				{
					secondaryAnimationInfo.Resume(appTime);
				}
			}
		}

		/// <summary>
		/// Disposes the character and every AnimationInfo in animationInfos.
		/// </summary>
		public virtual void Dispose()
		{
			if (character != null)
			{
				character.Dispose();
			}
			if (animationInfos != null)
			{
				foreach (AnimationInfo animationInfo in animationInfos)
				{
					animationInfo.Dispose();
				}
			}
		}

		/// <summary>
		/// Eye, look-at and up vectors for a camera view.
		/// </summary>
		public class CameraSetting
		{
			public SlimDX.Vector3 vLookatPoint = SlimDX.Vector3.Zero;
			public SlimDX.Vector3 vEyePoint = SlimDX.Vector3.Zero;
			public SlimDX.Vector3 vEyeUpVector = SlimDX.Vector3.Zero;

			/// <summary>
			/// Only the up vector is tested. A setting with eye (0,5,-10) and a zero up vector
			/// still counts as NotSet, whatever its other points are.
			/// </summary>
			public bool NotSet
			{
				get
				{
					if (this.vEyeUpVector == SlimDX.Vector3.Zero) { return true; }
					return false;
				}
			}

            public CameraSetting(SlimDX.Vector3 vEyePoint, SlimDX.Vector3 vLookatPoint, SlimDX.Vector3 vEyeUpVector)
            {
				this.vEyePoint = vEyePoint;
				this.vLookatPoint = vLookatPoint;
				this.vEyeUpVector = vEyeUpVector;
            }

			/// <summary>
			/// Vector3 is a struct, so the new instance holds its own copies of all three vectors.
			/// </summary>
			public CameraSetting Copy()
			{
				return new CameraSetting(vEyePoint, vLookatPoint, vEyeUpVector);
			}
		}
	}

	#endregion

	#region EmbededAnimationInfo

	/// <summary>
	/// A layered animation applied over the character's main pose. Its per-frame output is a
	/// weighted blend that fades in after Apply, may cross-fade from its own previous run, and
	/// fades out when retreating.
	/// </summary>
	public class EmbededAnimationInfo : MasterAnimationInfo
	{
		public float embededAnimationPlayRetreatTime = 0;

		/// <summary>
		/// Holds one blending object per frame in boneAction.framesInAnimation. It is rebuilt
		/// whenever BoneAction is set, and Update writes matrixOutput and vScaleOutput into each
		/// entry.
		/// </summary>
		private ArrayList frameBlendingObjects = null;
		public ArrayList FrameBlendingObjects
		{
			get{return frameBlendingObjects;}
		}

		/// <summary>
		/// Influence of this layer, from 0 to 1. It stays 0 until the first Update. Apply reads a
		/// value above 0 as "still visible from the previous run" and starts a cross-fade.
		/// </summary>
		private float weight = 0;
		public float Weight
		{
			get { return weight; }
		}
		/// <summary>
		/// True while fading out. The fade is measured from retreatingStartTime.
		/// </summary>
		private bool retreating = false;
		private float retreatingStartTime = 0;

		private bool prevActionBlending = false; // indicate whether need to blend the information between previous embeded animation and the animation come after
		/// <summary>
		/// Length of both the fade-in and the fade-out. With 0.5, a layer enabled at time 10
		/// reaches full weight at 10.5.
		/// </summary>
		protected float maxAnimationBlendingTime = 0.5f;

		/// <summary>
		/// Besides storing the action, the setter caches secondsPerTimeScale and maxActionKeyTime
		/// and rebuilds the frame blending objects. Assigning null keeps the old cached values and
		/// objects. Copy goes through this setter, so a copy gets its own blending objects.
		/// </summary>
		public override BoneAction BoneAction
		{
			get
			{
				return boneAction;
			}
			set
			{
				boneAction = value;
				if (value != null)
				{
					secondsPerTimeScaleOriginal = value.secondsPerTimeScale;
					maxActionKeyTime = value.maxActionKeyTime;
					
					frameBlendingObjects = new ArrayList();
					foreach (FrameDerived frame in boneAction.framesInAnimation)
					{
						FrameDerived.FrameBlendingObject frameBlendingObject = new FrameDerived.FrameBlendingObject(frame, boneAction);
						frameBlendingObjects.Add(frameBlendingObject);
					}
				}
			}
		}

		public EmbededAnimationInfo(CharacterInfo characterInfo, string aniName, string aniGuid, BoneAction.Type type)
			: base(characterInfo, aniName, aniGuid, type)
		{
		}

		/// <summary>
		/// A surface copy carries only identity, key, speed and maxActionKeyTime. A full copy also
		/// carries play style and timing, clones the bone action for the target character, and
		/// re-finds the current step in the clone by matching timeScaleReading; with several
		/// matches, the last one wins. The source remembers the result in copyToAnimation.
		/// </summary>
		public override AnimationInfo Copy(CharacterInfo characterInfo, bool surfaceCopy)
		{
			EmbededAnimationInfo animationInfo = new EmbededAnimationInfo(characterInfo, this.aniName, this.aniGuid, this.type);
			animationInfo.strKey = this.strKey.ToString();
			animationInfo.key = this.key;
			animationInfo.speed = this.speed;

			if (!surfaceCopy)
			{
				animationInfo.playStyle = this.playStyle;
				animationInfo.type = this.type;

				animationInfo.animationEnableTime = this.animationEnableTime;
				animationInfo.animationStartTime = this.animationStartTime;
				animationInfo.animationStartTimeScaleReading = this.animationStartTimeScaleReading;

				animationInfo.animationPauseTime = this.animationPauseTime;

				animationInfo.actionAccomplished = this.actionAccomplished;
				if (this.boneAction != null)
				{
					// The clone needs the target character and its graphic window's sound manager,
					// so both must exist on a full copy.
					animationInfo.BoneAction = this.boneAction.Clone(characterInfo.character, characterInfo.character.graphicWindow.soundManager);
				}

				if (this.currentActionStep != null)
				{
					foreach (BoneActionStep step in animationInfo.boneAction.positionAction.steps)
					{
						if (step.timeScaleReading == this.currentActionStep.timeScaleReading)
						{
							animationInfo.currentActionStep = step;
						}
					}
				}
			}
			animationInfo.maxActionKeyTime = this.maxActionKeyTime;

			this.copyToAnimation = animationInfo;

			return animationInfo;
		}

		/// <summary>
		/// Does nothing without a bone action. Stop only begins a fade-out, and repeated Stops keep
		/// the first start time. Any other style restarts playback from time-scale 0 and registers
		/// the layer with the owning MasterCharacterInfo, so characterInfo must be one.
		/// </summary>
		public void Apply(float appTime, PlayStyle playStyle)
		{
			if (this.boneAction != null)
			{
				if (playStyle == PlayStyle.Stop)
				{
					if (!this.retreating)
					{
						this.retreating = true;
						this.retreatingStartTime = appTime;
					}
				}
				else
				{
					this.playStyle = playStyle;
					this.actionAccomplished = false;
					this.retreating = false;
					this.animationEnableTime = appTime;
					this.animationStartTime = appTime;
					this.animationStartTimeScaleReading = 0;

					((MasterCharacterInfo)this.characterInfo).AddEmbededAnimation(this);

					// Resets each blending object's step so keyframe lookup starts again from the
					// beginning.
					foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
					{
						frameBlendingObject.ResetStep();
					}

					// deal with prev action blending
					if (this.weight > 0)
					{
						this.prevActionBlending = true;
						foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
						{
							frameBlendingObject.RecordActionResult();
						}
					}
					else
					{
						this.prevActionBlending = false;
					}

				}
			}

		}

		/// <summary>
		/// Returns true on a frame where the action reached its end, whether it wrapped a loop or
		/// finished.
		/// </summary>
		public bool Update(float appTime, BaseGraphicWindow graphicWindow)
		{
			// Fade-in ramp. Enabled at 10.0 with appTime 10.2 and a blend time of 0.5, the weight
			// is 0.4; from 10.5 on, it is clamped to 1.
			this.weight = (float)Math.Min(1, (appTime - this.animationEnableTime) / this.maxAnimationBlendingTime);

			float prevActionWeight = 0;
			// During a cross-fade, the previous pose gets 1 - weight, and the layer weight is
			// raised to the larger of the two so overall influence doesn't dip. At a weight of
			// 0.4, the previous pose gets 0.6 and the layer weight becomes 0.6. The cross-fade
			// ends once the weight reaches 1.
			if (this.prevActionBlending)
			{
				prevActionWeight = (float)Math.Max(0, 1 - weight);
				if (prevActionWeight == 0)
				{
					this.prevActionBlending = false;
				}
				this.weight = (float)Math.Max(this.weight, prevActionWeight);
			}


			// Converts elapsed app time to time-scale units. Starting at 10 with appTime 11,
			// secondsPerTimeScale 0.04 and a start reading of 0 gives 25.
			float timePosition = (appTime - this.animationStartTime)/this.boneAction.secondsPerTimeScale + this.animationStartTimeScaleReading;

			bool actioned = false;
			if (!this.actionAccomplished)
			{
				// Cleared every frame and set again only by SetSelfBlendingPosition in the looping
				// cases.
				this.characterInfo.character.primaryEmbededCharacter.animationSelfBlendingPos = 0;
				if (timePosition < this.maxActionKeyTime)
				{
					if (playStyle == PlayStyle.LoopSelfBlended)
					{
						this.SetSelfBlendingPosition(this.characterInfo.character.primaryEmbededCharacter, timePosition);
					}

					foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
					{
						frameBlendingObject.Update(timePosition);
					}

					this.characterInfo.character.PlaySound(this.boneAction, timePosition, this.boneAction.secondsPerTimeScale, this.characterInfo.character.graphicWindow.matView, 0);
				}
				else
				{
					// Loop wrap. With maxActionKeyTime 100 and a position of 103, the layer is
					// updated at 3 and its base is moved to now and 3, so the next frame counts on
					// from there.
					if (playStyle == PlayStyle.LoopSelfBlended && !this.disabled)
					{
						timePosition = timePosition - this.maxActionKeyTime;

						this.SetSelfBlendingPosition(this.characterInfo.character.primaryEmbededCharacter, timePosition);

						foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
						{
							frameBlendingObject.Update(timePosition);
						}

						this.animationStartTime = appTime;
						this.animationStartTimeScaleReading = timePosition;

					}
					else if (!this.actionAccomplished)
					{
						// In a non-looping play, or a disabled loop, the final keyframe pose is
						// held. The accomplished flag sends later frames to the retreat check
						// below.
						foreach(FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
						{
							frameBlendingObject.Update(this.maxActionKeyTime);
						}
						this.actionAccomplished = true;
					}

					// Step search is reset after a wrap or finish so the next pass starts from the
					// first step.
					foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
					{
						frameBlendingObject.ResetStep();
					}

					actioned = true;
				}

				// stop main action sound when supress sound is set to be true
				if (this.supressMainActionSound && this.characterInfo.primaryAnimationInfo != null && this.characterInfo.primaryAnimationInfo.BoneAction.secondaryBuffer != null)
				{
					this.characterInfo.primaryAnimationInfo.BoneAction.secondaryBuffer.Stop();
				}

			}
			else
			{
				// After finishing at full weight, only OnceAndRetreat or a disabled layer starts a
				// fade-out. Other styles hold the last pose at full weight.
				if (!this.retreating && this.weight >= 1)
				{
					if (this.playStyle == PlayStyle.OnceAndRetreat || this.disabled)
					{
						this.retreating = true;
						this.retreatingStartTime = appTime;
					}
				}
			}

			if (this.retreating)
			{
				// The fade-out scales the freshly computed weight. Starting at 20 with appTime
				// 20.25 and a blend time of 0.5, the ratio is 0.5. The weight reaches 0 at 20.5,
				// and the layer then removes itself from the MasterCharacterInfo.
				float ratio = (float)Math.Max(0, 1 - (appTime - this.retreatingStartTime)/this.maxAnimationBlendingTime);
				this.weight = this.weight * ratio;
				if (this.weight == 0)
				{
					((MasterCharacterInfo)this.characterInfo).RemoveEmbededAnimation(this);
				}
			}

			// prev action blending
			if (this.prevActionBlending)
			{
				foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
				{
					// Mixes the new result with the recorded previous pose by prevActionWeight.
					// With a previous weight of 0.25, the scale is 0.75 × update + 0.25 ×
					// previous.
					frameBlendingObject.matrixOutput = My3DUtil.InterpulateBetween2Matrices(frameBlendingObject.matrixUpdate, frameBlendingObject.matrixPrev, prevActionWeight, false);
					frameBlendingObject.vScaleOutput = (1 - prevActionWeight) * frameBlendingObject.vScaleUpdate + prevActionWeight * frameBlendingObject.vScalePrev;
				}

			}
			else
			{
				foreach (FrameDerived.FrameBlendingObject frameBlendingObject in this.frameBlendingObjects)
				{
					frameBlendingObject.matrixOutput = frameBlendingObject.matrixUpdate;
					frameBlendingObject.vScaleOutput = frameBlendingObject.vScaleUpdate;
				}
			}

			return actioned;
		}

	}

	#endregion


	#region MainAnimationInfo
	/// <summary>
	/// A full-body animation that becomes the character's primary. It can own slave animations for
	/// engaged characters, which it applies, orders, updates, pauses and disposes along with
	/// itself.
	/// </summary>
	public class MainAnimationInfo : MasterAnimationInfo
	{
		/// <summary>
		/// Captured by Apply and passed down on every update of this animation and its engaged
		/// slaves.
		/// </summary>
		private bool canBlendPosition = false;
		private bool canBlendStartPosition = false;
		/// <summary>
		/// Apply iterates these as SlaveAnimationInfo, so every entry must be of that type.
		/// </summary>
		public ArrayList engageAnimationInfos = new ArrayList();

		public MainAnimationInfo(CharacterInfo characterInfo, string aniName, string aniGuid, BoneAction.Type type)
			: base(characterInfo, aniName, aniGuid, type)
		{
		}

		/// <summary>
		/// Like the embedded copy, but it also carries isPrimaryAnimation and
		/// secondsPerTimeScaleOriginal. It assigns the boneAction field directly, bypassing the
		/// property. Engaged animations are not copied here; Apply builds them for the secondary
		/// copy.
		/// </summary>
		public override AnimationInfo Copy(CharacterInfo characterInfo, bool surfaceCopy)
		{
			MainAnimationInfo animationInfo = new MainAnimationInfo(characterInfo, this.aniName, this.aniGuid, this.type);
			animationInfo.strKey = this.strKey.ToString();
			animationInfo.key = this.key;
			animationInfo.speed = this.speed;

			if (!surfaceCopy)
			{
				animationInfo.playStyle = this.playStyle;
				animationInfo.type = this.type;
				animationInfo.isPrimaryAnimation = this.isPrimaryAnimation;

				animationInfo.animationEnableTime = this.animationEnableTime;
				animationInfo.animationStartTime = this.animationStartTime;
				animationInfo.animationStartTimeScaleReading = this.animationStartTimeScaleReading;

				animationInfo.animationPauseTime = this.animationPauseTime;

				animationInfo.actionAccomplished = this.actionAccomplished;
				if (this.boneAction != null)
				{
					animationInfo.boneAction = this.boneAction.Clone(characterInfo.character, characterInfo.character.graphicWindow.soundManager);
					animationInfo.secondsPerTimeScaleOriginal = this.secondsPerTimeScaleOriginal;
				}

				if (this.currentActionStep != null)
				{
					foreach (BoneActionStep step in animationInfo.boneAction.positionAction.steps)
					{
						if (step.timeScaleReading == this.currentActionStep.timeScaleReading)
						{
							animationInfo.currentActionStep = step;
						}
					}
				}
			}
			animationInfo.maxActionKeyTime = this.maxActionKeyTime;

			this.copyToAnimation = animationInfo;

			return animationInfo;
		}

		public void Apply(float appTime, PlayStyle playStyle, bool canBlendPosition, bool canBlendStartPosition)
		{
			if (this.boneAction != null)
			{
				this.canBlendPosition = canBlendPosition;
				this.canBlendStartPosition = canBlendStartPosition;

				ArrayList engageAnimionInfosCache = null;

				// take previous animation in blending
				if (this.characterInfo.primaryAnimationInfo != null)
				{
					this.characterInfo.primaryAnimationInfo.Active = false;
				}

				this.Active = true;

				// Re-applying the current primary would otherwise leave it blending from itself.
				// It therefore blends from a deep copy frozen at its present state, while the
				// original restarts.
				if (this == this.characterInfo.primaryAnimationInfo)
				{
					this.characterInfo.secondaryAnimationInfo = this.Copy(this.characterInfo, false);
				}
				else
				{
                    this.characterInfo.secondaryAnimationInfo = this.characterInfo.primaryAnimationInfo;
				}

				if (this.characterInfo.secondaryAnimationInfo != null)
				{
					// The blending character runs the secondary's action so both poses can be
					// mixed.
					this.characterInfo.character.ApplyAnimationBlendingCharacterBoneAction(this.characterInfo.secondaryAnimationInfo.BoneAction);

					if (this != this.characterInfo.primaryAnimationInfo)
					{
						// On a switch away from an engaging animation, its engaged characters are
						// hidden and lose their blending action. The cache remembers them so those
						// that stay engaged can be found later.
						if (this.characterInfo.secondaryAnimationInfo.type == BoneAction.Type.MainWithEngage && ((MainAnimationInfo)this.characterInfo.secondaryAnimationInfo).engageAnimationInfos != null)
						{
							// hide all engaged slave when primary animation has changed
							engageAnimionInfosCache = new ArrayList();
							foreach (AnimationInfo engageAnimationInfo in ((MainAnimationInfo)this.characterInfo.secondaryAnimationInfo).engageAnimationInfos)
							{
								engageAnimionInfosCache.Add(engageAnimationInfo);
								engageAnimationInfo.characterInfo.character.visible = false;
							}

							foreach (AnimationInfo engageAnimationInfo in engageAnimionInfosCache)
							{
								engageAnimationInfo.characterInfo.secondaryAnimationInfo = engageAnimationInfo.characterInfo.primaryAnimationInfo;
								engageAnimationInfo.characterInfo.character.ApplyAnimationBlendingCharacterBoneAction(null);
							}

						}
					}
					else
					{
						// On a re-apply, each engaged slave is deep-copied into its character's
						// secondary slot, and the copies are attached to the secondary main
						// animation. The old and new engaged poses can then blend together.
						if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null)
						{
							// hide all engaged slave when primary animation has changed
							engageAnimionInfosCache = new ArrayList();
							foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
							{
								engageAnimionInfosCache.Add(engageAnimationInfo);
								engageAnimationInfo.characterInfo.character.visible = false;
							}

							// for smooth animation blending purpose to preserve the engaged animation infos before and after blending
							ArrayList _engageAnimationInfagAnimationInfos = new ArrayList();
							foreach (AnimationInfo engageAnimationInfo in engageAnimionInfosCache)
							{
								engageAnimationInfo.characterInfo.secondaryAnimationInfo = engageAnimationInfo.Copy(engageAnimationInfo.characterInfo, false);
								engageAnimationInfo.characterInfo.character.ApplyAnimationBlendingCharacterBoneAction(engageAnimationInfo.characterInfo.secondaryAnimationInfo.BoneAction);
								_engageAnimationInfagAnimationInfos.Add(engageAnimationInfo.characterInfo.secondaryAnimationInfo);
							}
							((MainAnimationInfo)this.characterInfo.secondaryAnimationInfo).engageAnimationInfos = _engageAnimationInfagAnimationInfos;
						}
					}

				}
				else
				{
					// With no previous animation, the current position and pose are handed to the
					// blending character, and engaged characters are hidden.
					this.characterInfo.character.TransferPositionAndPoseToSecondaryCharacter();
					if (this.characterInfo.engageCharacterInfos != null)
					{
						foreach (CharacterInfo engageCharacterInfo in this.characterInfo.engageCharacterInfos)
						{
							engageCharacterInfo.character.visible = false;
						}
					}
				}

				// This becomes the primary before its bone action is applied and any binding and
				// blend positions are cleared.
				this.characterInfo.primaryAnimationInfo = this;

				this.characterInfo.character.ApplyBoneAction(this.boneAction);

				this.characterInfo.character.ClearBindingInfo();

				this.characterInfo.character.canBlendStartMatrix = false;

				this.characterInfo.character.animationSelfBlendingPos = 0;
				this.characterInfo.character.characterAnimationStartMatrixBlendingPos = 0;

				ArrayList engagedActionedBoneActions = null;
				if (this.isPrimaryAnimation && this.engageAnimationInfos != null)
				{
					// Each new slave is applied and shown. If its character was engaged before,
					// its secondary slot is kept for blending and its cache entry is dropped.
					// Otherwise the secondary is cleared so the slave starts without blending.
					foreach (SlaveAnimationInfo engageAnimationInfo in this.engageAnimationInfos)
					{
						engageAnimationInfo.Apply(appTime, playStyle);
						engageAnimationInfo.characterInfo.character.visible = true;
						if (engageAnimionInfosCache != null)
						{
							bool engageAnimionInfoInCachedExisted = false;
							foreach (AnimationInfo cachedEngageAnimionInfo in engageAnimionInfosCache)
							{
								if (cachedEngageAnimionInfo.characterInfo == engageAnimationInfo.characterInfo)
								{
									engageAnimionInfoInCachedExisted = true;
									engageAnimionInfosCache.Remove(cachedEngageAnimionInfo);
									break;
								}

							}

							if (!engageAnimionInfoInCachedExisted)
							{
								engageAnimationInfo.characterInfo.secondaryAnimationInfo = null;
							}

						}
						else
						{
							engageAnimationInfo.characterInfo.secondaryAnimationInfo = null;
						}
					}

					// Collected so the rebase below moves the engaged actions' steps together with
					// this one.
					engagedActionedBoneActions = new ArrayList();
					foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
					{
						engagedActionedBoneActions.Add(engageAnimationInfo.BoneAction);
					}
				}

				if (this.isPrimaryAnimation)
				{
					// Rebases the action's step matrices so its first step sits at the character's
					// current position.
					this.boneAction.positionAction.AdjustActionStepBaseMatrixByCharacterCurrentPosAsFirstStepPos(engagedActionedBoneActions, this.restoreToDesignedGroundHeightOnActivated, false);
				}

				this.characterInfo.animationChangeTime = appTime;
			}

			// The play style is stored even without a bone action. Only embedded layers can fade
			// out, so a main animation asked for OnceAndRetreat plays Once.
			this.playStyle = playStyle;
			if (this.type == BoneAction.Type.Main || this.type == BoneAction.Type.MainWithEngage)
			{
				if (this.playStyle == PlayStyle.OnceAndRetreat)
				{
					this.playStyle = PlayStyle.Once;
				}
			}

			this.actionAccomplished = false;
			this.animationEnableTime = appTime;
			this.animationStartTime = appTime;
			this.animationStartTimeScaleReading = 0;
		}

		/// <summary>
		/// Returns true on every call made at or past the action's end. setBaseTime controls
		/// whether a loop wrap moves the time base.
		/// </summary>
		public bool Update(float appTime, BaseGraphicWindow graphicWindow, bool maintainPosition, bool setBaseTime)
		{
			float timePosition = (appTime - this.animationStartTime)/this.boneAction.secondsPerTimeScale + this.animationStartTimeScaleReading;

			// A zero-length action always takes the end branch below. Update then reports true on
			// every call.
			if (this.maxActionKeyTime == 0)
			{
				timePosition = 0;
			}

			bool actioned = false;
			Character positionCharacter;

			// A secondary animation drives the hidden blending character rather than the visible
			// one.
			if (this == this.characterInfo.secondaryAnimationInfo)
			{
				positionCharacter = this.characterInfo.character.animationBlendingCharacter;
			}
			else
			{
				positionCharacter = this.characterInfo.character;
			}
			positionCharacter.animationSelfBlendingPos = 0;

			// Inside the action, the update runs with both end flags off.
			if (timePosition < this.maxActionKeyTime)
			{
				this.SetSelfBlendingPosition(positionCharacter, timePosition);
				this.SetStartMatrixBlendPos(timePosition);

                this.updateAtAnimationEndOnly = false;
                this.updateAfterUpdatingAtAnimationEndOnly = false;
				this.InternalUpdate(appTime, timePosition, graphicWindow, false, false, canBlendPosition, canBlendStartPosition, maintainPosition);

			}
			else
			{
				// Loop wrap in three passes. First, the action is updated at its exact end with
				// updateAtAnimationEndOnly. Then engaged end matrices are recorded and the steps
				// are rebased from the current position. Finally, the action is updated at the
				// leftover position with updateAfterUpdatingAtAnimationEndOnly.
				if (playStyle == PlayStyle.LoopSelfBlended)
				{
					positionCharacter.animationSelfBlendingPos = 1;
                    this.updateAtAnimationEndOnly = true;
                    this.updateAfterUpdatingAtAnimationEndOnly = false;
					this.InternalUpdate(appTime, this.maxActionKeyTime, graphicWindow, true, false, canBlendPosition, canBlendStartPosition, maintainPosition);

					if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
					{
						foreach (AnimationInfo engagedAnimationInfo in this.engageAnimationInfos)
						{
							Character engagedCharacter;
							if (engagedAnimationInfo == engagedAnimationInfo.characterInfo.secondaryAnimationInfo)
							{
								engagedCharacter = engagedAnimationInfo.characterInfo.character.animationBlendingCharacter;
							}
							else
							{
								engagedCharacter = engagedAnimationInfo.characterInfo.character;
							}
							// Stores each engaged character's matrices at the end of the cycle and
							// clears its bindings before the rebase.
							engagedCharacter.characterMatrixAtLastAnimationEnd = engagedCharacter.ObjectMatrix;
							engagedCharacter.characterRootMatrixAtLastAnimationEnd = engagedCharacter.frameRoot.TransformMatrixPrev;
							engagedCharacter.ClearBindingInfo();
						}
					}

					if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
					{
						ArrayList engagedActionedBoneActions = new ArrayList();
						foreach (AnimationInfo engagedAnimationInfo in this.engageAnimationInfos)
						{
							engagedActionedBoneActions.Add(engagedAnimationInfo.BoneAction);
						}

						if (this.boneAction.maxActionKeyTime > 0)
						{
							// The last argument makes a secondary animation rebase against its
							// blending character.
							this.boneAction.positionAction.AdjustActionStepBaseMatrixByCharacterCurrentPosAsFirstStepPos(engagedActionedBoneActions, this.restoreToDesignedGroundHeightOnActivated, this == this.characterInfo.secondaryAnimationInfo);
						}

						foreach (AnimationInfo engagedAnimationInfo in this.engageAnimationInfos)
						{
							Character engagedCharacter;
							if (engagedAnimationInfo == engagedAnimationInfo.characterInfo.secondaryAnimationInfo)
							{
								engagedCharacter = engagedAnimationInfo.characterInfo.character.animationBlendingCharacter;
							}
							else
							{
								engagedCharacter = engagedAnimationInfo.characterInfo.character;
							}
							// Recorded once more after the rebase.
							engagedCharacter.characterMatrixAtLastAnimationEnd = engagedCharacter.ObjectMatrix;
							engagedCharacter.characterRootMatrixAtLastAnimationEnd = engagedCharacter.frameRoot.TransformMatrixPrev;
							engagedCharacter.ClearBindingInfo();
						}
					}
					else
					{
						if (this.boneAction.maxActionKeyTime > 0)
						{
							this.boneAction.positionAction.AdjustActionStepBaseMatrixByCharacterCurrentPosAsFirstStepPos(null, this.restoreToDesignedGroundHeightOnActivated, this == this.characterInfo.secondaryAnimationInfo);
						}
					}

					// Make sure the blending between start pose and last pose is not taken into account for this situation
					if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
					{
						foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
						{
							Character engagedCharacter;
							if (engageAnimationInfo == engageAnimationInfo.characterInfo.secondaryAnimationInfo)
							{
								engagedCharacter = engageAnimationInfo.characterInfo.character.animationBlendingCharacter;
							}
							else
							{
								engagedCharacter = engageAnimationInfo.characterInfo.character;
							}
							// If an engaged character already stands at its first step, within
							// objectRadius, there is nothing to blend and start-matrix blending is
							// turned off. steps[0] requires every engaged action to have at least
							// one step.
							BoneActionStep firstStep = (BoneActionStep)engageAnimationInfo.BoneAction.positionAction.steps[0];
							if (My3DUtil.IsTwoMatricesIdentical(engagedCharacter.BaseMatrix, firstStep.baseMatrixStatic, engageAnimationInfo.characterInfo.character.objectRadius))
							{
								engagedCharacter.canBlendStartMatrix = false;
							}
							else
							{
								engagedCharacter.canBlendStartMatrix = true;
							}
						}
					}

					// left the extra to the next loop
					timePosition = timePosition - this.maxActionKeyTime;

					this.SetSelfBlendingPosition(positionCharacter, timePosition);
					this.SetStartMatrixBlendPos(timePosition);

                    this.updateAtAnimationEndOnly = false;
                    this.updateAfterUpdatingAtAnimationEndOnly = true;
					this.InternalUpdate(appTime, timePosition, graphicWindow, false, true, canBlendPosition, canBlendStartPosition, maintainPosition);

					// Without setBaseTime the base stays put. The next call then measures from the
					// old start and lands in this branch again.
					if (setBaseTime)
					{
						this.animationStartTime = appTime;
						this.animationStartTimeScaleReading = timePosition;
					}
				}
				else
				{
					// A non-looping action updates its final pose only once. actionAccomplished
					// blocks repeats, though actioned is still returned as true.
					if (!this.actionAccomplished)
					{
                        this.updateAtAnimationEndOnly = false;
                        this.updateAfterUpdatingAtAnimationEndOnly = false;
						this.InternalUpdate(appTime, this.maxActionKeyTime, graphicWindow, false, false, canBlendPosition, canBlendStartPosition, maintainPosition);
						this.actionAccomplished = true;
					}
				}


				actioned = true;
			}

			// Adjust position step to match engage actions
			if (this.characterInfo.character.animationBlendingPos > 0 && this.isPrimaryAnimation && this.characterInfo.primaryAnimationInfo == this && this.type != BoneAction.Type.Slave)
			{
				SlimDX.Matrix matrixAQueryBeforeBlending = this.characterInfo.character.posFrameCombinMatBeforeBlending;
				ArrayList actionedBoneActions = new ArrayList();

				actionedBoneActions.Add(this.boneAction);
				if (this.engageAnimationInfos != null)
				{
					foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
					{
						actionedBoneActions.Add(engageAnimationInfo.BoneAction);
					}
				}

				foreach (BoneAction ba in actionedBoneActions)
				{
					foreach (BoneActionStep baBone in ba.positionAction.steps)
					{
						if (baBone.frameAttachTo == null)
						{
							baBone.baseMatrixHeightSave = baBone.baseMatrixStatic.M42;
						}
					}
				}

				this.boneAction.positionAction.AdjustActionStepBaseMatrixFromCharacterCurrentPosition(actionedBoneActions, matrixAQueryBeforeBlending, this.restoreToDesignedGroundHeightOnActivated);

				foreach (BoneAction ba in actionedBoneActions)
				{
					if (positionCharacter.positionHasbeenMovedByBinding)
					{
						foreach (BoneActionStep baBone in ba.positionAction.steps)
						{
							if (baBone.frameAttachTo == null)
							{
								baBone.baseMatrixStatic.M42 = baBone.baseMatrixHeightSave;
							}
						} 
					}
				}
			}

			return actioned;
		}

		/// <summary>
		/// Updates engaged slaves in front of the character first, then this character, then the
		/// slaves behind it. Each slave's end flags are set only for its call and reset to false
		/// afterwards, so they don't carry into its next update. The character itself uses this
		/// animation's own flag fields.
		/// </summary>
		private void InternalUpdate(float appTime, float timePosition, BaseGraphicWindow graphicWindow, bool updateAtAnimationEndOnlyIn, bool updateAfterUpdatingAtAnimationEndOnlyIn, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
		{
			ArrayList inFrontAniInfos; // the ones considered to be in front of the character. The direction of the character mesh is -z. This is what it designed to be.
			ArrayList inAfterAniInfos;
			this.OrderAnimations(timePosition, out inFrontAniInfos, out inAfterAniInfos);

			// inFront animation update
			foreach (SlaveAnimationInfo aniInfo in inFrontAniInfos)
			{
                aniInfo.updateAtAnimationEndOnly = updateAtAnimationEndOnlyIn;
                aniInfo.updateAfterUpdatingAtAnimationEndOnly = updateAfterUpdatingAtAnimationEndOnlyIn;

				((SlaveCharacterInfo)aniInfo.characterInfo).Update(appTime, graphicWindow, this == this.characterInfo.primaryAnimationInfo, false, canBlendPosition, canBlendStartPosition, maintainPosition);

                    aniInfo.updateAtAnimationEndOnly = false;
                    aniInfo.updateAfterUpdatingAtAnimationEndOnly = false;
			}

			this.UpdateCharacter(appTime, timePosition, graphicWindow, this.updateAtAnimationEndOnly, true, canBlendPosition, canBlendStartPosition, maintainPosition);

			// inAfter animation update
			foreach (SlaveAnimationInfo aniInfo in inAfterAniInfos)
			{
                aniInfo.updateAtAnimationEndOnly = updateAtAnimationEndOnlyIn;
                aniInfo.updateAfterUpdatingAtAnimationEndOnly = updateAfterUpdatingAtAnimationEndOnlyIn;

				((SlaveCharacterInfo)aniInfo.characterInfo).Update(appTime, graphicWindow, this == this.characterInfo.primaryAnimationInfo, true, canBlendPosition, canBlendStartPosition, maintainPosition);

                    aniInfo.updateAtAnimationEndOnly = false;
                    aniInfo.updateAfterUpdatingAtAnimationEndOnly = false;
			}

		}

		/// <summary>
		/// For an engaging animation, its characters (blending characters if this is secondary) are
		/// sorted by SortUpdateItems at timePosition. Each sorted character is mapped back to its
		/// animation by bone action reference, and the list is split around this animation into
		/// front and after. Otherwise, only this animation's character is sorted and both lists
		/// stay empty.
		/// </summary>
		private void OrderAnimations(float timePosition, out ArrayList inFrontAniInfos, out ArrayList inAfterAniInfos)
		{
			inFrontAniInfos = new ArrayList();
			inAfterAniInfos = new ArrayList();

			if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
			{
				ArrayList animationInfos = new ArrayList();
				animationInfos.Add(this);
				foreach (object o in this.engageAnimationInfos)
				{
					animationInfos.Add(o);
				}

				ArrayList characters = new ArrayList();
				foreach (AnimationInfo animationInfo in animationInfos)
				{
					if (this == this.characterInfo.secondaryAnimationInfo)
					{
						characters.Add(animationInfo.characterInfo.character.animationBlendingCharacter);
					}
					else
					{
						characters.Add(animationInfo.characterInfo.character);
					}
				}
				Character.SortUpdateItems(characters, timePosition);

				ArrayList animationInfosInOrder = new ArrayList();
				foreach (Character character in characters)
				{
					foreach (AnimationInfo animationInfo in animationInfos)
					{
						// Matching removes the animation so each is placed once. A character whose
						// bone action matches none is skipped.
						if (animationInfo.BoneAction == character.boneAction)
						{
							animationInfosInOrder.Add(animationInfo);
							animationInfos.Remove(animationInfo);
							break;
						}
					}
				}

				bool selfAnimationEnded = false;
				foreach (AnimationInfo animationInfo in animationInfosInOrder)
				{
					if (animationInfo == this)
					{
						selfAnimationEnded = true;
						continue;
					}

					if (!selfAnimationEnded)
					{
						inFrontAniInfos.Add(animationInfo);
					}
					else
					{
						inAfterAniInfos.Add(animationInfo);
					}

				}

			}
			else
			{
				ArrayList characterList = new ArrayList();
				if (this == this.characterInfo.secondaryAnimationInfo)
				{
					characterList.Add(this.characterInfo.character.animationBlendingCharacter);
				}
				else
				{
					characterList.Add(this.characterInfo.character);
				}
				Character.SortUpdateItems(characterList, timePosition);
			}

		}
		/// <summary>
		/// Engaged slaves follow the main animation's speed.
		/// </summary>
		public override void SetSpeed(float speed)
		{
			base.SetSpeed(speed);

			if (this.engageAnimationInfos != null)
			{
				foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
				{
					engageAnimationInfo.SetSpeed(speed);
				}
			}
		}

		/// <summary>
		/// Drops engaged characters' secondary animations and blend positions at once, ending any
		/// blend on them.
		/// </summary>
		public void ClearEngagedAnimationBlending()
		{
			if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
			{
				foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
				{
					engageAnimationInfo.characterInfo.secondaryAnimationInfo = null;
					engageAnimationInfo.characterInfo.character.animationBlendingPos = 0;
				}
			}
		}

		/// <summary>
		/// Pauses each engaged character as a whole, with both slots, but only for MainWithEngage.
		/// </summary>
		public override void Pause(float appTime)
		{
			base.Pause(appTime);

			if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null)
			{
				foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
				{
					engageAnimationInfo.characterInfo.Pause(appTime);
				}
			}
		}

		public override void Resume(float appTime)
		{
			base.Resume(appTime);

			if (this.type == BoneAction.Type.MainWithEngage && this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
			{
				foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
				{
					engageAnimationInfo.characterInfo.Resume(appTime);
				}
			}
		}

		/// <summary>
		/// Engaged animations are disposed before the base disposal of this animation.
		/// </summary>
		public override void Dispose()
		{
			if (this.engageAnimationInfos != null && this.engageAnimationInfos.Count > 0)
			{
				foreach (AnimationInfo engageAnimationInfo in this.engageAnimationInfos)
				{
					engageAnimationInfo.Dispose();
				}
			}
			base.Dispose();
		}

	}
	#endregion

}
