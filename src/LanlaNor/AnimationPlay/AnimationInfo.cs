using System;
using SlimDX;
using SlimDX.DirectInput;
using SlimDX.DirectSound;

namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// Contains character animation information. 
    /// Normally the class is not used directly, 
    /// the subclass MasterAnimationInfo and SlaveAnimationInfo are instantiated and used instead.
    /// Normally it is instantiated as the superclass in the copying method CharacterInfo.Copy() .
    /// 
    /// Multiple AnimationInfo are owned by a CharacterInfo object. One is the primary animation and 
    /// the other is the secondary animation. In animation file editing mode, a program user can create 
    /// multiple animations the same way as the normal user plays in the animation playing mode.
    /// </summary>
    public class AnimationInfo
    {
        public CharacterInfo characterInfo;
        public string aniName = "";
        public string aniGuid = "";

        public string strKey = "";
        /// <summary>
        /// Keyboard key that triggers the animation; defaults to Space.
        /// </summary>
        public Key key = Key.Space;
        /// <summary>
        /// Playback multiplier; SetSpeed divides the original seconds-per-time-scale by it, so 2
        /// plays twice as fast.
        /// </summary>
        public float speed = 1.0f;

        public PlayStyle playStyle;

        public BoneAction.Type type;

        /// <summary>
        /// The owner character's ground height is restored to be the designed initial value 
        /// when the animation is activated. Otherwise the character maintains its ground height.
        /// 
        /// Applied only to a master AnimationInfo.
        /// </summary>
        public bool restoreToDesignedGroundHeightOnActivated;

        /// <summary>
        /// Supress the action sounds of the main animation.
        /// 
        /// Applied to a master AnimationInfo.
        /// </summary>
        public bool supressMainActionSound = false;

        public bool disabled;

        private bool active;
        /// <summary>
        /// Set the variable to true to turn on the animation.
        /// When turned off, the sound buffer is also stopped.
        /// </summary>
        public bool Active
        {
            set
            {
                active = value;

                // Turning off stops the action sound; turning on does not start it.
                if (!value)
                {
                    StopSoundPlay();
                }
            }

            get
            {
                return active;
            }
        }

        public bool isPrimaryAnimation;

        /// <summary>
        /// The time when the animation of the owner character begins.
        /// Assigned when the Apply method is called.
        /// </summary>
        public float animationEnableTime;
        /// <summary>
        /// The time when the adjacent steps begin to interpolate. 
        /// Assigned when the Apply or Activate method is called.
        /// 
        /// For a master animation at its activation, assigned at a waiting animation is turned off 
        /// normally just before the animation is activated.
        /// </summary>
        protected float animationStartTime;
        /// <summary>
        /// The time when the animation is paused. Assigned when the Pause method is called.
        /// </summary>
        protected float animationPauseTime;
        /// <summary>
        /// Mostly used with the looping animation. In the looping animation, not only the time reading is reset to 0, 
        /// the animationStartTime is also reset to desired value to make the animation progress continuously.
        /// </summary>
        protected float animationStartTimeScaleReading;

        protected bool actionAccomplished;

        public AnimationInfo parentAnimationInfo;
        public AnimationInfo copyToAnimation;

        protected float secondsPerTimeScaleOriginal;
        protected BoneAction boneAction;
        /// <summary>
        /// The current step during the action evolving. Normally used only at the animation ending.
        /// </summary>
        protected BoneActionStep currentActionStep;

        /// <summary>
        /// Refer to the property BoneAction.
        /// 
        /// Apply to the superclasse's method too.
        /// </summary>
        public virtual BoneAction BoneAction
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
                    // The original rate is kept so SetSpeed always scales from it rather than
                    // compounding earlier speed changes.
                    secondsPerTimeScaleOriginal = value.secondsPerTimeScale;
                    // The play length comes with the action, as read from the library.
                    maxActionKeyTime = value.maxActionKeyTime;
                }
            }
        }

        /// <summary>
        /// The maximum time position of the animation. 
        /// This variable needs to be calculated when reading file, doing conversion, WYSWYG editing or 
        /// making some other changes.
        /// 
        /// In the looping animation, the animation ending process is this number minus the startingTimePosition.
        /// 
        /// The decimal part doesn't work since the step timing is rounded to integer.
        /// </summary>
        public int maxActionKeyTime;
        /// <summary>
        /// The maximum number of time when automatic animation-selfblending occurs.
        /// </summary>
        private float maxAnimationSelfBlendingTime = 0.5f;

        // Is used when loading or saving an animation from/to an xml file.
        public int animationInfoID = -1;
        public int parentAnimationInfoID = -1;

        public bool updateAtAnimationEndOnly;

        /// <summary>
        /// Normally an callback procedure only checks a updateAtAnimationEndOnly variable to see 
        /// whether it updates or not. But the method update a code itself regardless of the updateAtAnimationEndOnly 
        /// variable when used this way - disabling the looping's continuously overlapping problem. 
        /// 
        /// In this case some steps between the two steps used for the last one step phase are 
        /// not updated correctly.
        /// </summary>
        public bool updateAfterUpdatingAtAnimationEndOnly;

        public AnimationInfo(CharacterInfo characterInfo, string aniName, string aniGuid, BoneAction.Type type)
        {
            this.characterInfo = characterInfo;
            this.aniName = aniName;
            this.aniGuid = aniGuid;

            this.type = type;
        }

        public virtual AnimationInfo Copy(CharacterInfo characterInfo, bool surfaceCopy)
        {
            // Creates a plain AnimationInfo; subclasses override to keep their own type.
            AnimationInfo anotherAnimationInfo = new AnimationInfo(characterInfo, aniName, aniGuid, type);

            anotherAnimationInfo.strKey = strKey.ToString();
            anotherAnimationInfo.key = key;
            anotherAnimationInfo.speed = speed;

            if (!surfaceCopy)
            {

                anotherAnimationInfo.playStyle = this.playStyle;
                anotherAnimationInfo.type = this.type;

                anotherAnimationInfo.animationEnableTime = this.animationEnableTime;
                anotherAnimationInfo.animationStartTime = this.animationStartTime;
                anotherAnimationInfo.animationStartTimeScaleReading = this.animationStartTimeScaleReading;
                anotherAnimationInfo.animationPauseTime = this.animationPauseTime;
                anotherAnimationInfo.actionAccomplished = this.actionAccomplished;

                if (boneAction != null)
                {
                    anotherAnimationInfo.boneAction = boneAction.Clone(characterInfo.character, characterInfo.character.graphicWindow.soundManager);
                    anotherAnimationInfo.secondsPerTimeScaleOriginal = this.secondsPerTimeScaleOriginal;
                }

                if (currentActionStep != null)
                {
                    foreach (BoneActionStep actionStep in anotherAnimationInfo.boneAction.positionAction.steps)
                    {
                        if (actionStep.timeScaleReading == currentActionStep.timeScaleReading)
                        {
                            anotherAnimationInfo.currentActionStep = actionStep;
                        }
                    }
                }
            }

            anotherAnimationInfo.maxActionKeyTime = this.maxActionKeyTime;

            copyToAnimation = anotherAnimationInfo;

            return anotherAnimationInfo;
        }

        /// <summary>
        /// Stop the animation. Stopped animation can be played later if applied again. 
        /// This method is not normally called, use a Disablen, Deactivate or CancelAnimation method instead.
        /// </summary>
        public virtual void Pause(float appTime)
        {
            animationPauseTime = appTime;

            // Assumes boneAction is set; Pause throws if it is null.
            if (boneAction.secondaryBuffer != null)
            {
                boneAction.secondaryBuffer.Stop();
            }
        }

        public virtual void Resume(float appTime)
        {
            // Shifting both start times by the paused span makes playback continue from where it
            // paused.
            float timeDifference = appTime - animationPauseTime;

            animationEnableTime += timeDifference;
            animationStartTime += timeDifference;
        }

        public float GetAnimationTimePosition(float appTime)
        {
            float timePosition = (appTime - animationStartTime) / boneAction.secondsPerTimeScale + animationStartTimeScaleReading;
            // Only a single wrap is applied, so a time more than two cycles past the start stays
            // above maxActionKeyTime for loops.
            if (timePosition > maxActionKeyTime)
            {
                if (playStyle == PlayStyle.Loop)
                {
                    timePosition -= maxActionKeyTime;
                }
                else
                {
                    timePosition = maxActionKeyTime;
                }
            }

            return timePosition;
        }

        protected void SetSelfBlendingPosition(Character actingCharacter, float timePosition)
        {
            if (maxActionKeyTime > 0)
            {
                if (playStyle == PlayStyle.Loop)
                {
                    float criticalTimeLength = maxAnimationSelfBlendingTime;
                    // Cycle duration in seconds; the blend window is 0.5 seconds, but at most half
                    // the cycle so start and end windows never overlap.
                    float durationAction = maxActionKeyTime * boneAction.secondsPerTimeScale;
                    if (durationAction < 2 * criticalTimeLength)
                    {
                        criticalTimeLength = durationAction / 2.0f;
                    }

                    if (durationAction - timePosition * boneAction.secondsPerTimeScale < criticalTimeLength)
                    {
                        // Ramps 0 to 1 over the last window: 1 second cycle, 0.2 seconds left
                        // gives 1 - 0.2/0.5 = 0.6.
                        float selfBlendingPosition = 1.0f - (durationAction - timePosition * boneAction.secondsPerTimeScale) / criticalTimeLength;
                        if (selfBlendingPosition < 0)
                        {
                            selfBlendingPosition = 0;
                        }

                        if (selfBlendingPosition > 1)
                        {
                            selfBlendingPosition = 1;
                        }

                        actingCharacter.animationSelfBlendingPos = selfBlendingPosition;
                    }
                    else
                    {
                        actingCharacter.animationSelfBlendingPos = 0;
                    }
                }
                else
                {
                    actingCharacter.animationSelfBlendingPos = 0;
                }
            }
            else
            {
                actingCharacter.animationSelfBlendingPos = 0;
            }
        }

        protected void SetStartMatrixBlendPos(float timePosition)
        {
            Character actingCharacter;
            if (this == characterInfo.secondaryAnimationInfo)
            {
                actingCharacter = characterInfo.character.animationBlendingCharacter;
            }
            else
            {
                actingCharacter = characterInfo.character;
            }

            if (maxActionKeyTime > 0)
            {
                if (playStyle == PlayStyle.Loop)
                {
                    float pos = 0;

                    // Same window rule as self blending, but the 0.5 is fixed here instead of read
                    // from maxAnimationSelfBlendingTime.
                    float criticalTimeLength = 0.5f;
                    float durationAction = maxActionKeyTime * boneAction.secondsPerTimeScale;
                    if (durationAction < 2 * criticalTimeLength)
                    {
                        criticalTimeLength = durationAction / 2.0f;
                    }

                    float timePositionBeingPlayed = timePosition * boneAction.secondsPerTimeScale; //For accuracy
                    if (timePositionBeingPlayed <= criticalTimeLength)
                    {
                        // Ramps 1 down to 0 over the first window of each loop: at 0.1 seconds
                        // into a 0.5 second window the value is 0.8.
                        pos = 1.0f - timePositionBeingPlayed / criticalTimeLength;
                    }

                    actingCharacter.characterAnimationStartMatrixBlendingPos = pos;
                }
                else
                {
                    actingCharacter.characterAnimationStartMatrixBlendingPos = 0;
                }
            }
            else
            {
                actingCharacter.characterAnimationStartMatrixBlendingPos = 0;
            }
        }

        protected void UpdateCharacter(float appTime, float timePosition, BaseGraphicWindow graphicWindow, bool isDummyUpdateAtAnimationEndTime, bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
        {
            Character actingCharacter;
            if (this == characterInfo.secondaryAnimationInfo)
            {
                actingCharacter = characterInfo.character.animationBlendingCharacter;
            }
            else
            {
                actingCharacter = characterInfo.character;
            }

            // Acting time counts from the enable time, which loop wrapping never resets, unlike
            // the start time.
            boneAction.ActingTime = (appTime - animationEnableTime) / boneAction.secondsPerTimeScale;

            if (!isDummyUpdateAtAnimationEndTime)
            {
                bool playSecondaryAction = false;
                // Action sound plays only for the primary animation of a master character, and any
                // active embedded animation with supressMainActionSound silences it.
                if (this == characterInfo.primaryAnimationInfo && characterInfo is MasterCharacterInfo)
                {
                    playSecondaryAction = true;
                    if (((MasterCharacterInfo)characterInfo).ActiveEmbededAnimations != null)
                    {
                        foreach (EmbededAnimationInfo embededAnimationInfo in ((MasterCharacterInfo)characterInfo).ActiveEmbededAnimations)
                        {
                            if (embededAnimationInfo.supressMainActionSound)
                            {
                                playSecondaryAction = false;
                            }
                        }
                    }
                }

                actingCharacter.Update(timePosition, graphicWindow.soundManager, graphicWindow.matView, true, playSecondaryAction, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
            }
            else
            {
                // A dummy update at the cycle end never plays the secondary action.
                actingCharacter.DummyUpdateAtAnimationEnd(timePosition, graphicWindow.soundManager, graphicWindow.matView, true, false, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
            }

        }

        public virtual void SetSpeed(float speed)
        {
            this.speed = speed;

            if (boneAction != null)
            {
                // Assumes speed is nonzero; zero would give an infinite seconds-per-time-scale.
                boneAction.secondsPerTimeScale = this.secondsPerTimeScaleOriginal / this.speed;
            }
        }

        /// <summary>
        /// Stop the secondary sound buffer of the action.
        /// </summary>
        public void StopSoundPlay()
        {
            if (boneAction != null && boneAction.secondaryBuffer != null)
            {
                boneAction.secondaryBuffer.Stop();
            }
        }

        public virtual void Dispose()
        {
            if (boneAction != null) //Consider a case in which an action is interruppted while copying by repacking process first.
            {
                // Checks Disposed because the buffer may already be released when the owner is
                // torn down.
                if (boneAction.secondaryBuffer != null && !boneAction.secondaryBuffer.Disposed)
                {
                    boneAction.secondaryBuffer.Stop();
                }
            }
        }

        /// <summary>
        /// The animation's change style of p animation to animation. When Instant is chosen, 
        /// an animation starts immediately. When Wait is chosen, the animation is played 
        /// at the next completion of the whole animation cycle - not at the completion of 
        /// each step in the animation - thus giving the appearance of waiting. 
        /// Applies to a master AnimationInfo.
        /// </summary>
        public enum ChangeStyle
        {
            /// <summary>
            /// The animation's change style of p animation to animation. When Instant is chosen, 
            /// an animation starts immediately.Applies to a master AnimationInfo.
            /// </summary>
            Instant,
            /// <summary>
            /// Starts the animation at the next completion of the whole cycle.
            /// </summary>
            Wait
        }
        public enum PlayStyle
        {
            Loop,
            Once,
            OnceAndRetreat,
            Stop,
            // The name the character infos give Loop: it loops, blending the end of the cycle into its start.
            LoopSelfBlended = Loop
        }
    }
}
