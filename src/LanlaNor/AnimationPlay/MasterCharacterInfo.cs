/*
 * Drives a top-level animated character. It keeps a scaled local clock, queues requested main and
 * embedded animations, and applies them from Update, which also blends the outgoing main animation
 * into the incoming one and layers the active embedded animations on top. Requests go through the
 * ChangeAnimation overloads into the next* fields, and the protected ChangeAnimation(float)
 * consumes that queue on each unpaused Update, so nothing starts until Update or
 * SetDefaultAnimationInfo runs. Removals of embedded animations are queued and applied at the
 * start of the next Update. Move and rotate input becomes a relative matrix that
 * TransformAnimation pushes to frames, bone actions and engaged characters, and Copy rebuilds the
 * whole graph, remapping attach frames onto the cloned characters.
 */
#region Using directives

using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;


#endregion

namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// Code here casts primaryAnimationInfo, secondaryAnimationInfo and nextAnimationInfo to
    /// MainAnimationInfo, so a value of another type in those slots throws InvalidCastException.
    /// </summary>
    public class MasterCharacterInfo : CharacterInfo
    {
        /// <summary>
        /// Copy gives the copy this same value, so a copy and its source share it.
        /// </summary>
        public Guid guid; // serial number of the MasterCharacterInfo instance,  assigned at the time the instance is created.

        /// <summary>
        /// Placement and scale given at construction; Copy passes them to the new instance
        /// unchanged.
        /// </summary>
        public Matrix startMatrix = Matrix.Identity;
        public float startScale = 1.0f;
        /// <summary>
        /// Rate of the local clock against the application clock: 2 runs animations twice as fast,
        /// and 0 freezes them while Update is still called.
        /// </summary>
        public float appTimeModifier = 1.0f;

        /// <summary>
        /// localAppTime is the scaled clock that every animation here is driven by; appTimeSave is
        /// the application time seen by the previous Update and is used to take the delta.
        /// </summary>
        private float localAppTime = 0;
        private float appTimeSave = 0;

        // animation loop section
        private ArrayList activeEmbededAnimations = new ArrayList();
        /// <summary>
        /// Holds embedded animations queued by RemoveEmbededAnimation. Update drops them from the
        /// active list before it enumerates that list, so a removal never changes the list during a
        /// foreach.
        /// </summary>
        private ArrayList activeEmbededAnimationsToRemove = new ArrayList();
        /// <summary>
        /// Filled lazily by RandomSelectAnimations with the embedded and main entries of
        /// animationInfos; both stay null until that method first runs in random mode.
        /// </summary>
        private ArrayList embededAnimations = null;
        private ArrayList mainAnimations = null;
        public ArrayList ActiveEmbededAnimations { get { return activeEmbededAnimations; } }
        /// <summary>
        /// Local times of the last main and embedded change. RandomSelectAnimations waits more than
        /// 5 seconds after each, and Resume shifts both by the paused duration.
        /// </summary>
        private float lastMainAnimationChangingTime = 0;
        private float lastEmbededAnimationChangingTime = 0;
        /// <summary>
        /// The request queue. It is set by ChangeAnimation or RandomSelectAnimations and is
        /// consumed and cleared by ChangeAnimation(float), and a later request overwrites an
        /// earlier one that has not been applied.
        /// </summary>
        private AnimationInfo nextAnimationInfo = null;
        private AnimationInfo.PlayStyle nextAnimationInfoPlayStyle = AnimationInfo.PlayStyle.Loop;
        /// <summary>
        /// True for ChangeStyle.Instant: the queued main animation then starts without waiting for
        /// cycleEndReached.
        /// </summary>
        private bool changeToNextAnimationInfoInstantly = false;
        /// <summary>
        /// Parallel lists: entry i of the play styles belongs to entry i of the animations.
        /// </summary>
        private ArrayList nextEmbededAnimationInfos = null;
        private ArrayList nextEmbededAnimationInfoPlayStyles = null;
        private bool nextAnimationInfoCanBlendPosition = true;
        private bool nextAnimationInfoCanBlendStartPosition = true;
        /// <summary>
        /// RandomSelectAnimations picks animations only while this is true.
        /// </summary>
        public bool isInRandomPlayMode = false;

        /// <summary>
        /// Shared by all instances and seeded once in the static constructor.
        /// </summary>
        public static Random random;
        
        /// <summary>
        /// Runs once before the class is first used. It registers
        /// AbstractGraphicWindow.CurrentDomain_AssemblyResolve with the app domain and seeds the
        /// shared Random from the current millisecond, a value from 0 to 999.
        /// </summary>
        static MasterCharacterInfo()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve +=
           new ResolveEventHandler(
               AbstractGraphicWindow.CurrentDomain_AssemblyResolve);

            random = new Random(DateTime.Now.Millisecond);
        }

        /// <summary>
        /// The base constructor receives the identifying names. A fresh Guid is taken here, which
        /// Copy then overwrites with the source's.
        /// </summary>
        public MasterCharacterInfo(string characterName, string characterGuid, string meshGuid, Matrix startMatrix, float startScale)
            : base(characterName, characterGuid, meshGuid)
        {
            this.guid = Guid.NewGuid();
            this.startMatrix = startMatrix;
            this.startScale = startScale;
        }

        /// <summary>
        /// Upper bound on the embedded animations that ChangeAnimation(float) lets run together;
        /// queued ones beyond the free slots are dropped.
        /// </summary>
        public int maxNumSimutaneousEmbededAnimations = 5;

        /// <summary>
        /// Builds a copy of this character together with its animations and engaged characters.
        /// With surfaceCopy the character object is not cloned, and the engaged copies end up in
        /// hintEngageCharacterInfos instead of engageCharacterInfos. Otherwise the character is
        /// cloned, the attach frames of bone action steps are remapped onto the clones, and the
        /// copied primary animation is applied at time 0.
        /// </summary>
        public override CharacterInfo Copy(bool surfaceCopy)
        {
            MasterCharacterInfo characterInfoNew = new MasterCharacterInfo(characterName, characterGuid, meshGuid, startMatrix, startScale);
            characterInfoNew.guid = this.guid;

            if (!surfaceCopy)
            {
                characterInfoNew.character = this.character.Clone();

                // The blending character is created with the flag true only for a character that
                // has no parent.
                characterInfoNew.character.CreateAnimationBlendingCharacter(this.parentCharacterInfo == null);
                characterInfoNew.character.Position = this.character.Position;
            }
            // Copies keep list order, so index i of the new animationInfos matches index i of the
            // old one in the second pass below.
            foreach (AnimationInfo animationInfo in this.animationInfos)
            {
                characterInfoNew.animationInfos.Add(animationInfo.Copy(characterInfoNew, surfaceCopy));
            }
            if (this.engageCharacterInfos != null)
            {
                characterInfoNew.engageCharacterInfos = new ArrayList();
                foreach (CharacterInfo engageCharacterInfo in this.engageCharacterInfos)
                {
                    // Each engaged copy is pointed back at the new master.
                    CharacterInfo engageCharacterInfoCopy = engageCharacterInfo.Copy(surfaceCopy);
                    engageCharacterInfoCopy.parentCharacterInfo = characterInfoNew;

                    characterInfoNew.engageCharacterInfos.Add(engageCharacterInfoCopy);
                }
            }

            // Second pass, once all copies exist: the engage list of each main animation copy is
            // rebuilt from each sub-animation's copyToAnimation, and that copy's parent is set to
            // the new main animation.
            for (int i = 0; i < this.animationInfos.Count; i++)
            {
                AnimationInfo animationInfo = (AnimationInfo)this.animationInfos[i];
                AnimationInfo animationInfoNew = (AnimationInfo)characterInfoNew.animationInfos[i];

                if (animationInfo is MainAnimationInfo)
                {
                    ((MainAnimationInfo)animationInfoNew).engageAnimationInfos = new ArrayList();
                    foreach (AnimationInfo subAnimationInfo in ((MainAnimationInfo)animationInfo).engageAnimationInfos)
                    {
                        ((MainAnimationInfo)animationInfoNew).engageAnimationInfos.Add(subAnimationInfo.copyToAnimation);
                        subAnimationInfo.copyToAnimation.parentAnimationInfo = animationInfoNew;
                    }
                }
                if (!surfaceCopy)
                {
                    if (animationInfo is MainAnimationInfo && ((MainAnimationInfo)animationInfo).engageAnimationInfos.Count > 0)
                    {
                        // The new main animation plus its engaged animations, whose position steps
                        // are remapped below.
                        ArrayList animationInfos = new ArrayList();
                        animationInfos.Add(animationInfoNew);
                        foreach (AnimationInfo subAnimationInfo in ((MainAnimationInfo)animationInfoNew).engageAnimationInfos)
                        {
                            animationInfos.Add(subAnimationInfo);
                        }
                        {
                            // characters and charactersNew are built in the same order, master
                            // first and then each engaged character, so index j in one names the
                            // counterpart in the other.
                            ArrayList characters = new ArrayList();
                            characters.Add(this.character);
                            if (this.engageCharacterInfos != null)
                            {
                                foreach (CharacterInfo engageCharacterInfo in this.engageCharacterInfos)
                                {
                                    characters.Add(engageCharacterInfo.character);
                                }
                            }
                            {
                                ArrayList charactersNew = new ArrayList();
                                charactersNew.Add(characterInfoNew.character);
                                if (characterInfoNew.engageCharacterInfos != null)
                                {
                                    foreach (CharacterInfo engageCharacterInfo in characterInfoNew.engageCharacterInfos)
                                    {
                                        charactersNew.Add(engageCharacterInfo.character);
                                    }
                                }

                                // For each step attached to a frame, the owning source character
                                // is looked up in characters, and the frame with the same Name is
                                // taken from the counterpart in charactersNew. characterLast and
                                // indexLast cache the previous match so that consecutive steps on
                                // one character skip the search: for characters [A, B] and steps
                                // on B, B, the second step reuses index 1. A frame owned by none
                                // of the listed characters is left unchanged.
                                foreach (AnimationInfo animationInfoTemp in animationInfos)
                                {
                                    Character characterLast = null;
                                    int indexLast = -1;
                                    foreach (BoneActionStep boneActionStep in animationInfoTemp.BoneAction.positionAction.steps)
                                    {
                                        if (boneActionStep.frameAttachTo != null)
                                        {
                                            if (boneActionStep.frameAttachTo.character == characterLast)
                                            {
                                                boneActionStep.frameAttachTo = ((Character)charactersNew[indexLast]).GetFrame(boneActionStep.frameAttachTo.Name);
                                            }
                                            else
                                            {
                                                for (int j = 0; j < characters.Count; j++)
                                                {
                                                    if (boneActionStep.frameAttachTo.character == (Character)characters[j])
                                                    {
                                                        characterLast = boneActionStep.frameAttachTo.character;
                                                        indexLast = j;
                                                        boneActionStep.frameAttachTo = ((Character)charactersNew[j]).GetFrame(boneActionStep.frameAttachTo.Name);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Blending settings are copied by value.
            characterInfoNew.maxAnimationBlendingTime = this.maxAnimationBlendingTime;
            characterInfoNew.maxNumSimutaneousEmbededAnimations = this.maxNumSimutaneousEmbededAnimations;

            if (surfaceCopy)
            {
                // A surface copy holds its engaged copies only as hints, and engageCharacterInfos
                // is left null.
                characterInfoNew.hintEngageCharacterInfos = characterInfoNew.engageCharacterInfos;
                characterInfoNew.engageCharacterInfos = null;
            }
            else
            {
                // Starts the counterpart of the current primary animation at time 0 with the same
                // play style and both blend flags false.
                if (this.primaryAnimationInfo != null)
                {
                    ((MainAnimationInfo)this.primaryAnimationInfo.copyToAnimation).Apply(0.0f, this.primaryAnimationInfo.playStyle, false, false);
                }
            }

            characterInfoNew.paused = this.paused;

            // copy the camera setting
            if (this.cameraSetting != null)
            {
                characterInfoNew.cameraSetting = this.cameraSetting.Copy();
            }

            return characterInfoNew;
        }

        /// <summary>
        /// Drops the playing and the blending-out main animations; queued requests and embedded
        /// animations stay.
        /// </summary>
        public void ClearCurrentAnimationInfo()
        {
             primaryAnimationInfo = null;
            secondaryAnimationInfo = null;
        }

        /// <summary>
        /// Queues the first entry of animationInfos as a looping, instant change, either as an
        /// embedded animation or as a main one with both blend flags true. It then calls
        /// ChangeAnimation(localAppTime) so the change is applied now instead of on the next
        /// Update. A main animation is applied there only if the character's animationBlendingPos
        /// is 0, and nothing happens when the list is null or empty.
        /// </summary>
        public void SetDefaultAnimationInfo()
        {
            // set the first animation as active animation
            if (this.animationInfos != null && this.animationInfos.Count > 0)
            {
                AnimationInfo firstAnimationInfo = (AnimationInfo)this.animationInfos[0];
                if (firstAnimationInfo is EmbededAnimationInfo)
                {
                    ArrayList embededAnimationInfos = new ArrayList();
                    embededAnimationInfos.Add(firstAnimationInfo);
                    ArrayList playStyles = new ArrayList();
                    playStyles.Add(AnimationInfo.PlayStyle.Loop);

                    ChangeAnimation(null, AnimationInfo.PlayStyle.Loop, AnimationInfo.ChangeStyle.Instant, embededAnimationInfos, playStyles, false, false);
                }
                else
                {
                    ChangeAnimation(firstAnimationInfo, AnimationInfo.PlayStyle.Loop, AnimationInfo.ChangeStyle.Instant, null, null, true, true);
                }

                this.ChangeAnimation(localAppTime);
            }
        }

        /// <summary>
        /// Re-evaluates the primary animation at the current local time, or at animationPauseTime
        /// while paused, without advancing the clock or touching the queues, blending or embedded
        /// animations.
        /// </summary>
        public void UpdateAtCurrentTime(BaseGraphicWindow graphicWindow, bool maintainPosition)
        {
            if (this.primaryAnimationInfo != null)
            {
                ((MainAnimationInfo)this.primaryAnimationInfo).Update(this.Paused ? animationPauseTime : localAppTime, graphicWindow, maintainPosition, false);
            }
        }

        /// <summary>
        /// Per-frame step, and the order matters. It advances the local clock, applies deferred
        /// removals, applies queued changes, updates the embedded animations and hands their
        /// weights to the character, computes the main-animation blend position, then updates the
        /// secondary and primary animations. While paused, only the clock and the removals are
        /// processed.
        /// </summary>
        public void Update(float appTime, BaseGraphicWindow graphicWindow, bool maintainPosition)
        {
            // Scaled delta: with appTimeModifier 0.5 and appTime going from 10 to 12, localAppTime
            // grows by 1. The first call measures from appTimeSave 0.
            this.localAppTime += this.appTimeModifier * (appTime - this.appTimeSave);
            this.appTimeSave = appTime;

            // remove active animation
            if (activeEmbededAnimationsToRemove.Count > 0)
            {
                foreach (EmbededAnimationInfo eai in activeEmbededAnimationsToRemove)
                {
                    activeEmbededAnimations.Remove(eai);
                }
                activeEmbededAnimationsToRemove.Clear();
            }

            if (!this.paused)
            {
                // Runs before the blend position is recomputed, so its check on
                // animationBlendingPos sees the value from the previous Update.
                this.ChangeAnimation(localAppTime);

                // Update the active embeded animations
                foreach (EmbededAnimationInfo embededAnimation in activeEmbededAnimations)
                {
                    embededAnimation.Update(localAppTime, graphicWindow);
                }
                {
                    // Rebuilt on each Update in the order of activeEmbededAnimations, so the most
                    // recently added animation comes last.
                    ArrayList embededAnimationBlendingObjects = new ArrayList();
                    foreach (EmbededAnimationInfo embededAnimation in activeEmbededAnimations)
                    {
                        Character.EmbededAnimationBlendingObject embededAnimationBlendingObject = new Character.EmbededAnimationBlendingObject();
                        embededAnimationBlendingObject.weight = embededAnimation.Weight;
                        embededAnimationBlendingObject.frameBlendingObjects = embededAnimation.FrameBlendingObjects;

                        embededAnimationBlendingObjects.Add(embededAnimationBlendingObject);
                    }
                    this.character.embededAnimationBlendingObjects = embededAnimationBlendingObjects;

                    // Update the blending time from one main animation to the next main animation
                    float animationBlendingPos = 0;
                    if (this.secondaryAnimationInfo != null)
                    {
                        animationBlendingPos = 1 - (localAppTime - this.animationChangeTime) / this.maxAnimationBlendingTime;
                        // A positive value means the blend is still running. Otherwise the
                        // outgoing animation's engaged blending is cleared and
                        // secondaryAnimationInfo is dropped, so later Updates take the
                        // primary-only branch.
                        if (animationBlendingPos > 0)
                        {
                            animationBlendingPos = animationBlendingPos;
                        }
                        else
                        {
                            ((MainAnimationInfo)this.secondaryAnimationInfo).ClearEngagedAnimationBlending();
                            this.secondaryAnimationInfo = null;
                            animationBlendingPos = 0;
                        }
                    }
                    else if (this.primaryAnimationInfo != null && this.primaryAnimationInfo.isPrimaryAnimation)
                    {
                        // With no secondary, a primary animation with isPrimaryAnimation set still
                        // fades from its change time, except for BoneAction.Type.ReverseOnly,
                        // which keeps 0.
                        if (this.primaryAnimationInfo.type != BoneAction.Type.ReverseOnly)
                        {
                            animationBlendingPos = 1 - (localAppTime - this.animationChangeTime) / this.maxAnimationBlendingTime;
                            if (animationBlendingPos > 0)
                            {
                                animationBlendingPos = animationBlendingPos;
                            }
                            else
                            {
                                animationBlendingPos = 0;
                            }
                        }
                    }

                    // ChangeAnimation(float) reads this value on the next Update and applies a
                    // queued main animation only once it is 0.
                    this.character.animationBlendingPos = animationBlendingPos;

                    // update engageAnimationInfos
                    if (this.primaryAnimationInfo != null && ((MainAnimationInfo)this.primaryAnimationInfo).engageAnimationInfos != null)
                    {
                        // Engaged characters take the master's blend position so that they fade in
                        // step.
                        foreach (MainAnimationInfo engageAnimation in ((MainAnimationInfo)this.primaryAnimationInfo).engageAnimationInfos)
                        {
                            engageAnimation.characterInfo.character.animationBlendingPos = this.character.animationBlendingPos;
                        }
                    }

                    // Update the animation action for the secondary animation
                    if (this.secondaryAnimationInfo != null && this.character.animationBlendingPos > 0)
                    {
                        ((MainAnimationInfo)this.secondaryAnimationInfo).Update(localAppTime, graphicWindow, false, true);
                    }

                    // The cycleEndReached value returned by the primary's Update is what lets a
                    // queued Wait change start in ChangeAnimation(float).
                    if (this.primaryAnimationInfo != null)
                    {
                        // Update the animation action for the primary animation
                        this.cycleEndReached = ((MainAnimationInfo)this.primaryAnimationInfo).Update(localAppTime, graphicWindow, maintainPosition, true);

                        // Do the cleaning work when the character is disabled, at the end of its current animation
                        if (this.cycleEndReached && this.primaryAnimationInfo.disabled)
                        {
                            // A disabled primary animation is retired at the end of its cycle. It
                            // is deactivated, its bindings are cleared, and the bone action and
                            // current step are removed from the character and its blending
                            // character. ObjectMatrix is read first and written back afterwards so
                            // that the placement is kept.
                            this.primaryAnimationInfo.Active = false;

                            this.character.ClearBindingInfo();

                            Matrix ObjectMatrix = this.character.ObjectMatrix;
                            this.character.boneAction = null;
                            this.character.currentActionStep = null;
                            this.character.ObjectMatrix = ObjectMatrix;

                            // Each frame returns to its previous transform, and its blend frame
                            // gets the same previous transform and scale, so both start from one
                            // pose.
                            foreach (FrameDerived frame in this.character.allFrames)
                            {
                                frame.TransformationMatrix = frame.TransformMatrixPrev;

                                (frame.animationBlendFrame).TransformMatrixPrev = frame.TransformMatrixPrev;
                                (frame.animationBlendFrame).vScale = frame.vScale;
                            }

                            this.character.animationBlendingCharacter.boneAction = null;
                            this.character.animationBlendingCharacter.currentActionStep = null;
                            this.character.animationBlendingCharacter.ObjectMatrix = ObjectMatrix;

                            this.primaryAnimationInfo = null;
                            this.secondaryAnimationInfo = null;

                            // Leaves Update. Primary and secondary are now null, so the next
                            // Update goes to the branch for no primary animation.
                            return;
                        }
                    }
                    else
                    {
                        // With no primary animation the cycle counts as ended, so a queued main
                        // animation waits only for the blend position to reach 0.
                        this.cycleEndReached = true;

                        // if there are embeded animations, make sure it will still show these animations
                        if (this.activeEmbededAnimations != null && this.activeEmbededAnimations.Count > 0)
                        {
                            this.character.Update(0,
                                                    graphicWindow.soundManager,
                                                    graphicWindow.matView,
                                                    true,
                                                    false,
                                                    false,
                                                    false,
                                                    false,
                                                    false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops queued main and embedded requests; whatever is already playing continues.
        /// </summary>
        public void CancelWaitingAnimations()
        {
            this.nextAnimationInfo = null;
            this.nextEmbededAnimationInfos = null;
        }

        /// <summary>
        /// The player's keyboard entry: obj is the pressed key and obj2 the play style. The first
        /// animation the key is assigned to is changed to at the end of the current cycle, as a left
        /// click on a button of the animation panel does; a key assigned to none changes nothing.
        /// </summary>
        public void ChangeAnimation(object obj, object obj2, bool canBlendPosition, bool canBlendStartPosition)
        {
            // When a key matches, obj2 is cast to AnimationInfo.PlayStyle, so a value of another
            // type throws InvalidCastException.
            foreach (AnimationInfo animationInfo in this.animationInfos)
            {
                if (animationInfo.key.Equals(obj))
                {
                    this.ChangeAnimation(animationInfo, (AnimationInfo.PlayStyle)obj2, AnimationInfo.ChangeStyle.Wait, canBlendPosition, canBlendStartPosition);
                    return;
                }
            }
        }

        /// <summary>
        /// Routes a single request. An embedded animation is queued at once with its play style,
        /// ignoring the change style and blend flags, while a main animation is queued with them. A
        /// null aniInfo does nothing.
        /// </summary>
        public void ChangeAnimation(AnimationInfo aniInfo, AnimationInfo.PlayStyle playStyle, 
            AnimationInfo.ChangeStyle animationChangeStyle, bool canBlendPosition, bool canBlendStartPosition)
        {
            if (aniInfo != null)
            {
                if (aniInfo is EmbededAnimationInfo)
                {
                    ArrayList anis = new ArrayList();
                    anis.Add(aniInfo);
                    ArrayList playStyles = new ArrayList();
                    playStyles.Add(playStyle);
                    this.ChangeAnimation(null, AnimationInfo.PlayStyle.Loop, AnimationInfo.ChangeStyle.Instant, anis, playStyles, false, false);
                }
                else
                {
                    this.ChangeAnimation(aniInfo, playStyle, animationChangeStyle, null, null, canBlendPosition, canBlendStartPosition);
                }
            }
        }
        
        /// <summary>
        /// Stores requests in the queue fields and applies nothing here. A paused character is
        /// resumed first, so every request ends a pause.
        /// </summary>
        private void ChangeAnimation(AnimationInfo aniInfo, AnimationInfo.PlayStyle playStyle, 
            AnimationInfo.ChangeStyle animationChangeStyle, ArrayList embededAniInfos, ArrayList embededAniInfoPlayStyles, 
            bool canBlendPosition, bool canBlendStartPosition)
        {
            if (this.paused)
            {
                this.Resume(this.localAppTime);
            }

            // The embedded list is queued only if at least one entry is enabled, and then it is
            // stored as given, disabled entries included. Otherwise an earlier queued list stays.
            if (embededAniInfos != null)
            {
                ArrayList enabledAnimationInfos = new ArrayList();
                foreach (AnimationInfo animationInfo in embededAniInfos)
                {
                    if (!animationInfo.disabled)
                    {
                        enabledAnimationInfos.Add(animationInfo);
                    }
                }
                if (enabledAnimationInfos.Count > 0)
                {
                    this.nextEmbededAnimationInfos = embededAniInfos;
                    this.nextEmbededAnimationInfoPlayStyles = embededAniInfoPlayStyles;
                }
            }

            // A null or disabled main animation leaves any earlier main request in place.
            if (aniInfo != null && !aniInfo.disabled)
            {
                this.nextAnimationInfo = aniInfo;
                this.nextAnimationInfoPlayStyle = playStyle;
                this.changeToNextAnimationInfoInstantly = (animationChangeStyle == AnimationInfo.ChangeStyle.Instant);
                this.nextAnimationInfoCanBlendPosition = canBlendPosition;
                this.nextAnimationInfoCanBlendStartPosition = canBlendStartPosition;
            }
        }

        protected void ChangeAnimation(float appTime)
        {
            if (this.nextAnimationInfo != null)
            {
                // A main request starts when the cycle has ended or the request was marked
                // instant, and in either case only once the previous blend has finished
                // (animationBlendingPos 0). Otherwise it stays queued for a later Update.
                if (this.cycleEndReached || this.changeToNextAnimationInfoInstantly)
                {
                    if (this.character.animationBlendingPos == 0)
                    {
                        if (this.nextAnimationInfo != null && ((MainAnimationInfo)this.nextAnimationInfo).engageAnimationInfos != null)
                        {
                            foreach (MainAnimationInfo engageAnimation in ((MainAnimationInfo)this.nextAnimationInfo).engageAnimationInfos)
                            {
                                // Before the incoming animation is applied, the bone action of
                                // each of its engaged characters' blending characters is cleared.
                                engageAnimation.characterInfo.character.animationBlendingCharacter.boneAction = null;
                            }
                        }

                        ((MainAnimationInfo)this.nextAnimationInfo).Apply(appTime, nextAnimationInfoPlayStyle, nextAnimationInfoCanBlendPosition, nextAnimationInfoCanBlendStartPosition);
                        this.nextAnimationInfo = null;
                        this.changeToNextAnimationInfoInstantly = false;

                        // Also serves as the reference point for the 5-second wait in
                        // RandomSelectAnimations.
                        this.lastMainAnimationChangingTime = appTime;
                    }
                }
            }

            if (this.nextEmbededAnimationInfos != null)
            {
                // Counts queued animations that are already active; they take no new slot. Every
                // queued item is compared.
                int numDuplicated = 0;
                for (int i = 0; i < this.nextEmbededAnimationInfos.Count; i++)
                {
                    if (activeEmbededAnimations.Contains(this.nextEmbededAnimationInfos[i]))
                    {
                        numDuplicated++;
                    }
                }
                // Counts free slots, treating queued animations that are already active as taking
                // none. Example: with a maximum of 5, 4 active, and 3 queued of which 1 is active,
                // 5 - (4 - 1) = 2, so the first 2 queued entries are applied and the third is
                // dropped when the queue is cleared. A negative count applies none.
                int numUndisinguishedSlots = this.maxNumSimutaneousEmbededAnimations - (activeEmbededAnimations.Count - numDuplicated);

                for (int j = 0; j < Math.Min(this.nextEmbededAnimationInfos.Count, numUndisinguishedSlots); j++)
                {
                    ((EmbededAnimationInfo)this.nextEmbededAnimationInfos[j]).Apply(appTime,
                                                                        (AnimationInfo.PlayStyle)(this.nextEmbededAnimationInfoPlayStyles[j]));
                }

                this.nextEmbededAnimationInfos = null;

                this.lastEmbededAnimationChangingTime = appTime;
            }
        }

        /// <summary>
        /// Marks the animation active and moves it to the end of the list, so each animation
        /// appears once and the latest comes last in the blending order.
        /// </summary>
        public void AddEmbededAnimation(EmbededAnimationInfo embededAnimationInfo)
        {
            embededAnimationInfo.Active = true;

            // Remove the animation
            activeEmbededAnimations.Remove(embededAnimationInfo);

            // and put it on the top of the stack             
            activeEmbededAnimations.Add(embededAnimationInfo);
        }

        /// <summary>
        /// Marks the animation inactive at once but leaves it in activeEmbededAnimations until the
        /// start of the next Update, so Pause and Resume in between still reach it.
        /// </summary>
        public void RemoveEmbededAnimation(EmbededAnimationInfo embededAnimationInfo)
        {
            embededAnimationInfo.Active = false;
            activeEmbededAnimationsToRemove.Add(embededAnimationInfo);
        }

        /// <summary>
        /// Moves the character in the horizontal plane, or straight up and down, by 5 times weight
        /// cubed. The direction comes from the camera or from the character's main direction, and
        /// the offset becomes a relative translation passed to TransformAnimation with binding info
        /// included.
        /// </summary>
        public void MoveAnimation(float elapsedTime, int dir, float weight, bool movingInScreenDirection, bool movingInWorldUpDownDirection)
        {
            if (movingInWorldUpDownDirection)
            {
                if (this.primaryAnimationInfo != null)
                {
                    // Vertical moves are refused while the primary animation's current step is a
                    // landing or a takeoff.
                    if (this.primaryAnimationInfo.BoneAction.currentActingStep.style == BoneActionStep.Style.Land
                        || this.primaryAnimationInfo.BoneAction.currentActingStep.style == BoneActionStep.Style.Takeoff)
                    {
                        return;
                    }
                }
            }

            // Weight 1 gives 5 units, and weight 0.5 gives 0.625.
            float m_fMoveSpeed = 5 * weight * weight * weight;
            // A pure translation to the base frame's world position, where the base frame is the
            // bone action's position frame, or the default position frame when there is no bone
            // action.
            Matrix ObjectMatrix = Matrix.Identity;

            FrameDerived baseFrame = this.character.boneAction != null ? this.character.boneAction.positionFrame : this.character.defaultPositionFrame;

            ObjectMatrix.M41 = baseFrame.CombinedTransformationMatrix.M41;
            ObjectMatrix.M42 = baseFrame.CombinedTransformationMatrix.M42; ;
            ObjectMatrix.M43 = baseFrame.CombinedTransformationMatrix.M43; ;

            Vector3 frontDir;
            if (movingInScreenDirection)
            {
                frontDir = this.character.graphicWindow.vEyeLookAtPt - this.character.graphicWindow.vEyePt;
            }
            else
            {
                frontDir = Vector3.TransformNormal(this.character.defaultPositionFrameDirectionMain, baseFrame.CombinedTransformationMatrix);
            }

            // A zero direction cannot be normalized, so in that case nothing moves.
            if (frontDir != Vector3.Zero)
            {
                frontDir.Normalize();

                Vector3 upDir = new Vector3(0.0f, 1.0f, 0.0f);

                // rightDir is horizontal by construction, and forwardDir is the horizontal part of
                // the front direction. When front points straight up or down, rightDir is zero and
                // no move is made.
                Vector3 rightDir = Vector3.Cross(upDir, frontDir);
                Vector3 forwardDir = Vector3.Cross(rightDir, upDir);

                if (rightDir != Vector3.Zero)
                {
                    rightDir.Normalize();

                    Vector3 vOffset;
                    vOffset = new Vector3();
                    // dir is compared with CharacterMovingInfo.MoveStyle values, and any other
                    // value gives a zero offset.
                    switch (dir)
                    {
                        case (int)CharacterMovingInfo.MoveStyle.Forward:
                            if (movingInWorldUpDownDirection)
                            {
                                vOffset = m_fMoveSpeed * upDir;
                            }
                            else
                            {
                                vOffset = m_fMoveSpeed * forwardDir;
                            }
                            break;

                        case (int)CharacterMovingInfo.MoveStyle.Retreat:
                            if (movingInWorldUpDownDirection)
                            {
                                vOffset = -m_fMoveSpeed * upDir;
                            }
                            else
                            {
                                vOffset = -m_fMoveSpeed * forwardDir;
                            }
                            break;

                        case (int)CharacterMovingInfo.MoveStyle.Left:
                            vOffset = -m_fMoveSpeed * rightDir;
                            break;

                        case (int)CharacterMovingInfo.MoveStyle.Right:
                            vOffset = m_fMoveSpeed * rightDir;
                            break;
                    }
                    // ObjectMatrix only translates, so its inverse leaves the direction unchanged,
                    // and Invert(O) * Translation(v) * O reduces to a translation by v.
                    vOffset = Vector3.TransformNormal(vOffset, Matrix.Invert(ObjectMatrix));
                    Matrix mediaMat = Matrix.Translation(vOffset) * ObjectMatrix;
                    Matrix relativeMat;

                    relativeMat = Matrix.Invert(ObjectMatrix) * mediaMat;

                    this.TransformAnimation(relativeMat, true);
                }
            }
        }

        /// <summary>
        /// The angle is plus or minus 2 * weight³ * elapsedTime, negative for left: weight 1 and
        /// 0.1 seconds give 0.2 radians.
        /// </summary>
        public void RotateAnimation(float elapsedTime, bool left, float weight)
        {
            float m_fRoatateSpeed = 2.0f * weight * weight * weight;
            float angle = (left ? -1 : 1) * m_fRoatateSpeed * elapsedTime;

            this.RotateAnimation(angle);
        }

        /// <summary>
        /// Rotates about the vertical axis through the base frame's position. In row-vector order,
        /// Invert(O) * RotationY * O moves that point to the origin, rotates, and moves it back.
        /// Binding info is transformed only where TransformAnimation forces it.
        /// </summary>
        public void RotateAnimation(float angle)
        {
            Matrix ObjectMatrix = Matrix.Identity;

            FrameDerived baseFrame = this.character.boneAction != null ? this.character.boneAction.positionFrame : this.character.defaultPositionFrame;
            ObjectMatrix.M41 = baseFrame.CombinedTransformationMatrix.M41;
            ObjectMatrix.M42 = baseFrame.CombinedTransformationMatrix.M42; ;
            ObjectMatrix.M43 = baseFrame.CombinedTransformationMatrix.M43; ;

            Matrix mediaMat = Matrix.RotationY(angle) * ObjectMatrix;

            Matrix relativeMat;
            relativeMat = Matrix.Invert(ObjectMatrix) * mediaMat;

            this.TransformAnimation(relativeMat, false);
        }

        /// <summary>
        /// Applies a relative world transform. While paused, frame matrices and bindings are edited
        /// directly, since a paused Update does not re-evaluate animations. While running with no
        /// primary animation, only ObjectMatrix moves. With a primary or secondary animation, the
        /// base matrices of their position action steps and those of their engaged animations are
        /// transformed.
        /// </summary>
        private void TransformAnimation(Matrix mediaMat, bool transformBindingInfoToo)
        {
            //Transform all the frames of the character
            
            if (this.paused)
            {
                foreach (FrameDerived frame in this.character.allFrames)
                {
                    frame.CombinedTransformationMatrix *= mediaMat;
                    frame.combinedMatToChildren *= mediaMat;

                    frame.animationBlendFrame.CombinedTransformationMatrix *= mediaMat;
                    frame.animationBlendFrame.combinedMatToChildren *= mediaMat;
                }

                // baseMatrix moves only when the character is not attached to another frame's
                // step.
                if (this.character.currentActionStep == null || this.character.currentActionStep.frameAttachTo == null)
                {
                    this.character.baseMatrix *= mediaMat;
                }

                this.character.ClearBindingInfo();

                this.character.animationBlendingCharacter.ClearBindingInfo();
            }
            else
            {
                if ((this.primaryAnimationInfo == null))
                {
                    this.character.ObjectMatrix *= mediaMat;
                    this.character.animationBlendingCharacter.ObjectMatrix = this.character.ObjectMatrix;
                }
            }


            if (this.primaryAnimationInfo != null)
            {
                // When running and the caller passed false, binding info is still transformed if
                // the current step has a thirdBindingStartFrame. The same rule repeats for each
                // engaged animation and for the secondary animation.
                bool tempTransformBindingInfoToo = transformBindingInfoToo;
                if (!transformBindingInfoToo && !this.paused)
                {
                    if (this.primaryAnimationInfo.BoneAction.currentActingStep != null &&
                            this.primaryAnimationInfo.BoneAction.currentActingStep.thirdBindingStartFrame != null)
                    {
                        tempTransformBindingInfoToo = true;
                    }
                }

                this.primaryAnimationInfo.BoneAction.positionAction.TransformActionStepBaseMatrix(mediaMat, tempTransformBindingInfoToo);

                if (((MainAnimationInfo)this.primaryAnimationInfo).engageAnimationInfos != null)
                {
                    foreach (AnimationInfo engageAnimationInfo in ((MainAnimationInfo)this.primaryAnimationInfo).engageAnimationInfos)
                    {
                        tempTransformBindingInfoToo = transformBindingInfoToo;
                        if (!transformBindingInfoToo && !this.paused)
                        {
                            if (engageAnimationInfo.BoneAction.currentActingStep != null &&
                                    engageAnimationInfo.BoneAction.currentActingStep.thirdBindingStartFrame != null)
                            {
                                tempTransformBindingInfoToo = true;
                            }
                        }

                        engageAnimationInfo.BoneAction.positionAction.TransformActionStepBaseMatrix(mediaMat, tempTransformBindingInfoToo);

                        if (this.paused)
                        {
                            foreach (FrameDerived frame in engageAnimationInfo.characterInfo.character.allFrames)
                            {
                                frame.CombinedTransformationMatrix *= mediaMat;
                                frame.combinedMatToChildren *= mediaMat;
                            }

                            if (engageAnimationInfo.characterInfo.character.currentActionStep == null || engageAnimationInfo.characterInfo.character.currentActionStep.frameAttachTo == null)
                            {
                                engageAnimationInfo.characterInfo.character.baseMatrix *= mediaMat;
                            }

                            engageAnimationInfo.characterInfo.character.ClearBindingInfo();

                            engageAnimationInfo.characterInfo.character.animationBlendingCharacter.ClearBindingInfo();
                        }
                    }
                }
            }

            // The outgoing animation gets the same treatment, except that while paused only the
            // blend frames of its engaged characters are moved.
            if (secondaryAnimationInfo != null)
            {
                bool tempTransformBindingInfoToo = transformBindingInfoToo;
                if (!transformBindingInfoToo && !this.paused)
                {
                    if (this.secondaryAnimationInfo.BoneAction.currentActingStep != null &&
                            this.secondaryAnimationInfo.BoneAction.currentActingStep.thirdBindingStartFrame != null)
                    {
                        tempTransformBindingInfoToo = true;
                    }
                }
                this.secondaryAnimationInfo.BoneAction.positionAction.TransformActionStepBaseMatrix(mediaMat, tempTransformBindingInfoToo);
                if (((MainAnimationInfo)secondaryAnimationInfo).engageAnimationInfos != null)
                {
                    foreach (AnimationInfo engageAnimationInfo in ((MainAnimationInfo)secondaryAnimationInfo).engageAnimationInfos)
                    {
                        tempTransformBindingInfoToo = transformBindingInfoToo;
                        if (!transformBindingInfoToo && !this.paused)
                        {
                            if (engageAnimationInfo.BoneAction.currentActingStep != null &&
                                    engageAnimationInfo.BoneAction.currentActingStep.thirdBindingStartFrame != null)
                            {
                                tempTransformBindingInfoToo = true;
                            }
                        }
                        engageAnimationInfo.BoneAction.positionAction.TransformActionStepBaseMatrix(mediaMat, tempTransformBindingInfoToo);

                        if (this.paused)
                        {
                            foreach (FrameDerived frame in engageAnimationInfo.characterInfo.character.allFrames)
                            {
                                (frame.animationBlendFrame).CombinedTransformationMatrix *= mediaMat;
                                (frame.animationBlendFrame).combinedMatToChildren *= mediaMat;
                            }

                            if (engageAnimationInfo.characterInfo.character.currentActionStep == null || engageAnimationInfo.characterInfo.character.currentActionStep.frameAttachTo == null)
                            {
                                engageAnimationInfo.characterInfo.character.baseMatrix *= mediaMat;
                            }

                            engageAnimationInfo.characterInfo.character.animationBlendingCharacter.ClearBindingInfo();

                            engageAnimationInfo.characterInfo.character.animationBlendingCharacter.animationBlendingCharacter.ClearBindingInfo();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pauses at the current local time; a call while already paused does nothing.
        /// </summary>
        public void Pause()
        {
            if (!this.paused)
            {
                this.Pause(this.localAppTime);
            }
        }

        /// <summary>
        /// Pauses the base state and every active embedded animation at appTime.
        /// </summary>
        public override void Pause(float appTime)
        {
            if (!this.paused)
            {
                base.Pause(appTime);

                foreach (EmbededAnimationInfo embededAnimationInfo in activeEmbededAnimations)
                {
                    embededAnimationInfo.Pause(appTime);
                }
            }
        }

        public void Resume()
        {
            this.Resume(this.localAppTime);
        }

        /// <summary>
        /// Shifts the last change times by the paused span so that paused time does not count
        /// toward the 5-second waits: paused at 20 and resumed at 30 adds 10. The span is taken
        /// from animationPauseTime before base.Resume runs.
        /// </summary>
        public override void Resume(float appTime)
        {
            if (this.paused)
            {
                float timeBeenPaused = appTime - animationPauseTime;
                lastMainAnimationChangingTime += timeBeenPaused;
                lastEmbededAnimationChangingTime += timeBeenPaused;

                base.Resume(appTime);

                foreach (EmbededAnimationInfo embededAnimationInfo in activeEmbededAnimations)
                {
                    embededAnimationInfo.Resume(appTime);
                }
            }
        }

        /// <summary>
        /// In random mode, and while running, may queue a new looping main animation and a set of
        /// embedded ones, both taking effect through the normal queue on the next Update. Each part
        /// needs more than 5 local seconds since its last change plus a 1-in-3 chance per call.
        /// </summary>
        public void RandomSelectAnimations()
        {
            if (this.isInRandomPlayMode && !this.paused)
            {
                // initialize the arrays
                if (embededAnimations == null)
                {
                    embededAnimations = new ArrayList();
                    mainAnimations = new ArrayList();
                    foreach (AnimationInfo animationInfo in animationInfos)
                    {
                        if (animationInfo is EmbededAnimationInfo)
                        {
                            embededAnimations.Add(animationInfo);
                        }
                        if (animationInfo is MainAnimationInfo)
                        {
                            mainAnimations.Add(animationInfo);
                        }
                    }
                }

                // scan the arrays
                ArrayList mainEnabledAnimationInfos = new ArrayList();
                foreach (AnimationInfo animationInfo in mainAnimations)
                {
                    if (!animationInfo.disabled)
                    {
                        mainEnabledAnimationInfos.Add(animationInfo);
                    }
                }
                ArrayList embededEnabledAnimationInfos = new ArrayList();
                foreach (AnimationInfo animationInfo in embededAnimations)
                {
                    if (!animationInfo.disabled)
                    {
                        embededEnabledAnimationInfos.Add(animationInfo);
                    }
                }

                // change main animation
                if (mainEnabledAnimationInfos.Count > 0 && (localAppTime - lastMainAnimationChangingTime) > 5 && random.Next(3) == 0)
                {
                    int rnd = random.Next(mainEnabledAnimationInfos.Count);
                    // Picking the current primary queues nothing, but the timer is still reset
                    // below, so the next attempt waits another 5 seconds.
                    if ((AnimationInfo)mainEnabledAnimationInfos[rnd] != this.primaryAnimationInfo)
                    {
                        this.nextAnimationInfo = (AnimationInfo)mainEnabledAnimationInfos[rnd];
                        this.nextAnimationInfoPlayStyle = AnimationInfo.PlayStyle.Loop;

                        // One chance in four of an instant change instead of waiting for the cycle
                        // end.
                        if (random.Next(4) < 1)
                        {
                            this.changeToNextAnimationInfoInstantly = true;
                        }
                        else
                        {
                            this.changeToNextAnimationInfoInstantly = false;
                        }
                    }

                    lastMainAnimationChangingTime = localAppTime;
                }

                // change embeded animation
                if (embededEnabledAnimationInfos.Count > 0 && (localAppTime - lastEmbededAnimationChangingTime) > 5 && random.Next(3) == 0)
                {
                    // change the embeded animation
                    int numAdded = random.Next(embededEnabledAnimationInfos.Count) + 1;
                    this.nextEmbededAnimationInfos = new ArrayList();
                    this.nextEmbededAnimationInfoPlayStyles = new ArrayList();
                    for (int i = 0; i < numAdded; i++)
                    {
                        this.nextEmbededAnimationInfos.Add(embededEnabledAnimationInfos[i]);

                        // Next(3) yields 0, 1 or 2, so the default case is not reached.
                        int rndForPlayStyle = random.Next(3);
                        AnimationInfo.PlayStyle playStyle;
                        switch (rndForPlayStyle)
                        {
                            case 0: playStyle = AnimationInfo.PlayStyle.Loop; break;
                            case 1: playStyle = AnimationInfo.PlayStyle.OnceAndRetreat; break;
                            case 2: playStyle = AnimationInfo.PlayStyle.Once; break;
                            default: playStyle = AnimationInfo.PlayStyle.Loop; break;
                        }
                        if (((EmbededAnimationInfo)embededEnabledAnimationInfos[i]).Active && random.Next(1) == 0)
                        {
                            playStyle = AnimationInfo.PlayStyle.Stop;
                        }

                        this.nextEmbededAnimationInfoPlayStyles.Add(playStyle);
                    }

                    lastEmbededAnimationChangingTime = localAppTime;
                }
            }
        }

        /// <summary>
        /// Disposes each engaged character's character and, if RandomSelectAnimations built them,
        /// the split animation lists, then calls the base Dispose.
        /// </summary>
        public override void Dispose()
        {
            if (engageCharacterInfos != null)
            {
                foreach (CharacterInfo engageCharacterInfo in engageCharacterInfos)
                {
                    engageCharacterInfo.character.Dispose();   
                }
            }

            if (mainAnimations != null)
            {
                foreach (AnimationInfo animationInfo in mainAnimations)
                {
                    animationInfo.Dispose();
                }
            }
            if (embededAnimations != null)
            {
                foreach (AnimationInfo animationInfo in embededAnimations)
                {
                    animationInfo.Dispose();
                }
            }

            base.Dispose();
        }
    }
}
