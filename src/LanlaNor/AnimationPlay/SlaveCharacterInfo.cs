/*
 * Holds a dependent character whose animations are driven by SlaveAnimationInfo from a time the
 * caller supplies instead of its own clock. Copy duplicates it as the master version does but
 * without frame remapping, and Update forwards the time and blend flags to either the primary or
 * the secondary animation.
 */
#region Using directives

using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;


#endregion

namespace LanlaNor.AnimationPlay
{
    public class SlaveCharacterInfo : CharacterInfo
    {
        public SlaveCharacterInfo(string characterName, string characterGuid, string meshGuid)
            : base(characterName, characterGuid, meshGuid)
        {
        }

        /// <summary>
        /// Clones the character unless surfaceCopy is set, then copies each animation and each
        /// engaged character, pointing every engaged copy back at the new instance. A full copy
        /// starts the copy of the primary animation at time 0 with its play style, while a surface
        /// copy keeps its engaged copies only in hintEngageCharacterInfos.
        /// </summary>
        public override CharacterInfo Copy(bool surfaceCopy)
        {
            SlaveCharacterInfo characterInfoNew = new SlaveCharacterInfo(characterName, characterGuid, meshGuid);

            if (!surfaceCopy)
            {
                characterInfoNew.character = this.character.Clone();

                characterInfoNew.character.CreateAnimationBlendingCharacter(this.parentCharacterInfo == null);
                characterInfoNew.character.Position = this.character.Position;
            }
            foreach (AnimationInfo animationInfo in this.animationInfos)
            {
                characterInfoNew.animationInfos.Add(animationInfo.Copy(characterInfoNew, surfaceCopy));
            }
            if (this.engageCharacterInfos != null)
            {
                characterInfoNew.engageCharacterInfos = new ArrayList();
                foreach (CharacterInfo engageCharacterInfo in this.engageCharacterInfos)
                {
                    CharacterInfo engageCharacterInfoCopy = engageCharacterInfo.Copy(surfaceCopy);
                    engageCharacterInfoCopy.parentCharacterInfo = characterInfoNew;

                    characterInfoNew.engageCharacterInfos.Add(engageCharacterInfoCopy);
                }
            }

            characterInfoNew.maxAnimationBlendingTime = this.maxAnimationBlendingTime;

            if (surfaceCopy)
            {
                characterInfoNew.hintEngageCharacterInfos = characterInfoNew.engageCharacterInfos;
                characterInfoNew.engageCharacterInfos = null;
            }
            else
            {
                if (this.primaryAnimationInfo != null)
                {
                    ((SlaveAnimationInfo)this.primaryAnimationInfo.copyToAnimation).Apply(0.0f, this.primaryAnimationInfo.playStyle);
                }
            }

            characterInfoNew.paused = this.paused;

            return characterInfoNew;
        }

        /// <summary>
        /// forPrimaryAnimation picks which slot is updated. For the primary slot with no animation,
        /// the character is still updated at time 0, while for the secondary slot with none,
        /// nothing happens. Both slots are cast to SlaveAnimationInfo.
        /// </summary>
        public void Update(float appTime, BaseGraphicWindow graphicWindow, bool forPrimaryAnimation, bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
        {
            if (forPrimaryAnimation)
            {
                if (this.primaryAnimationInfo != null)
                {
                    ((SlaveAnimationInfo)this.primaryAnimationInfo).Update(appTime, graphicWindow, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
                }
                else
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
            else
            {
                if (this.secondaryAnimationInfo != null)
                {
                    ((SlaveAnimationInfo)this.secondaryAnimationInfo).Update(appTime, graphicWindow, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base disposal.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
