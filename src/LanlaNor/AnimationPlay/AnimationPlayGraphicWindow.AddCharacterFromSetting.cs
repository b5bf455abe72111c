using System;
using System.Collections;
using System.Data;
using SlimDX;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationPlay
{
	public partial class AnimationPlayGraphicWindow
	{
		/// <summary>
		/// Builds the scene's characters from the set edited in the character form: each character
		/// is created from the library with its mesh, its animations get their bone actions, and
		/// main animations that engage other characters get those characters too. Characters or
		/// animations no longer in the library are left out. The characters that engage others
		/// are returned in engagingCharacterObjects, and engageJobDone tells whether there are any.
		/// </summary>
		private void AddCharacterFromSetting(AddCharacterForm orgForm, ArrayList engagingCharacterObjects, out bool engageJobDone)
		{
			engageJobDone = false;
			AnimationPlaySet setting = orgForm.playSet;
			this.playSet.animationPlaySetGuid = setting.setGuid;

			DataSet dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			DataSet dsEngage = null;
			ArrayList names = new ArrayList();
			// The set is built anew from the setting, as the scene's characters were cleared.
			this.playSet.characters.Clear();

			foreach (MasterCharacterInfo characterInfo in setting.characterInfos)
			{
				int characterID = -1;
				foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
				{
					if ((string)cRow["GUID"] == characterInfo.characterGuid)
					{
						characterID = (int)cRow["ID"];
						break;
					}
				}
				DataSet dsCharacter = characterID == -1 ? null : AnimationStorer.GetCharacterIndividualDataSet(characterID);
				if (dsCharacter == null)
				{
					continue;
				}

				int meshID = -1;
				float meshPaletteEntriesModifier = 0f;
				foreach (DataRow mRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
				{
					if ((string)mRow["GUID"] == characterInfo.meshGuid)
					{
						meshID = (int)mRow["ID"];
						meshPaletteEntriesModifier = (float)mRow["MeshPaletteEntriesModifier"];
						break;
					}
				}
				if (meshID == -1)
				{
					continue;
				}

				// A character of the same type already in the scene shares its device data; only a
				// new one is initialised and gets its bone sizes.
				Character sameTypeCharacter = this.FindSameGenericTypeCharacter(characterID, meshID, meshPaletteEntriesModifier, null);
				Character character = AnimationStorer.CreateCharacter(dsCharacterList, sameTypeCharacter, false, false, characterID, meshID, this, dsCharacter);
				if (sameTypeCharacter == null && !character.InitializeCharacter(this.device))
				{
					continue;
				}
				if (sameTypeCharacter == null)
				{
					this.SetCharacterFrameBoneSize(character, dsCharacter);
				}
				characterInfo.character = character;
				characterInfo.engageCharacterInfos = null;
				character.CreateAnimationBlendingCharacter(false);
				character.SetOnGroundPosition(Vector3.Zero);
				character.TransplantPositionAndFramePositionsToBlendingCharacter();
				base.AddCharacter(character);

				ArrayList missingAnimationInfos = new ArrayList();
				foreach (AnimationInfo animationInfo in characterInfo.animationInfos)
				{
					int actionID = -1;
					foreach (DataRow aRow in dsCharacter.Tables["ActionTable"].Rows)
					{
						if ((string)aRow["GUID"] == animationInfo.aniGuid)
						{
							actionID = (int)aRow["ID"];
							break;
						}
					}
					if (actionID == -1)
					{
						missingAnimationInfos.Add(animationInfo);
						continue;
					}
					animationInfo.characterInfo = characterInfo;
					animationInfo.BoneAction = AnimationStorer.CreacteBoneActionFromDataSet(dsCharacterList, dsCharacter, character, actionID, this, this.soundManager, null, false, false);

					MainAnimationInfo mainAnimationInfo = animationInfo as MainAnimationInfo;
					if (mainAnimationInfo != null && animationInfo.BoneAction != null && animationInfo.BoneAction.engageID > 0)
					{
						if (dsEngage == null)
						{
							dsEngage = AnimationStorer.GetEngageActionDataSet();
						}
						ArrayList engagingCharacters, engagingCharacterActionNames, engagingAnimations;
						this.CreateEngagedCharacterAndAnimationInfos(characterInfo, mainAnimationInfo, dsCharacterList, dsEngage, out engagingCharacters, out engagingCharacterActionNames, out engagingAnimations);
					}
				}
				foreach (AnimationInfo animationInfo in missingAnimationInfos)
				{
					characterInfo.animationInfos.Remove(animationInfo);
				}

				CharacterObject characterObject = new CharacterObject(characterInfo);
				this.playSet.characters.Add(characterObject);
				names.Add(characterInfo.characterName);
				if (characterInfo.engageCharacterInfos != null && characterInfo.engageCharacterInfos.Count > 0)
				{
					engagingCharacterObjects.Add(characterObject);
					engageJobDone = true;
				}
			}

			this.objectListBox.SetContents(names);
		}
	}
}
