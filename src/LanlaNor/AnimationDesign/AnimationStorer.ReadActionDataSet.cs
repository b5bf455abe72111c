/*
 * Rebuilds a BoneAction from a character's stored action. The ActionTable row of the character
 * data set supplies identity and flags. The ActionDataSet for the character and action ID supplies
 * misc settings, texture animations, sound marks, frame scales, position keys, frame keys, pin and
 * glow keys, and character-specific data. CreacteBoneActionFromDataSet drives the read, while
 * ReadActionDataSetMiscData, ReadActionSteps and ReadFrameSteps each fill one part of the same
 * BoneAction, and the ToMatrix overloads turn stored floats into SlimDX matrices. Order matters:
 * misc data sets the recording rate and volume that the sound step reads, and frame keys must
 * exist before pin steps, which match them by time. A passed sound manager also receives
 * background marks and background sound settings.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationStorer
	{
		/// <summary>
		/// Reads the stored action (ActionTable row and .ani file) of the character back into a new
		/// bone action: the reverse of AnimationSaveForm.CreateNewActionDataSet_New and
		/// FillActionDataSetMiscData. Attachment targets are looked up in characters when given;
		/// otherwise their names stay on the position keys for the caller to resolve. Returns null
		/// when the action ID has no row.
		/// </summary>
		public static BoneAction CreacteBoneActionFromDataSet(DataSet dsCharacterList, DataSet dsCharacter, Character character,
			int actionID, BaseGraphicWindow graphicWindow, BaseSoundManager soundManager,
			ArrayList characters, bool isAnimationDesigning, bool createSoundStream)
		{
			// When no data set is passed, the character's individual data set is fetched by
			// characterID, so character must be non-null in every case; it is also read for the
			// scale fallback below.
			if(dsCharacter == null)
			{
				dsCharacter = GetCharacterIndividualDataSet(character.characterID);
			}

			DataRow actionRow = null;
			// Linear search where the first row whose ID equals actionID wins, so any later row
			// with the same ID is ignored. The (int) cast throws if the column holds DBNull or
			// another type.
			foreach(DataRow dr in dsCharacter.Tables["ActionTable"].Rows)
			{
				if((int)dr["ID"] == actionID)
				{
					actionRow = dr;
					break;
				}
			}
			if(actionRow == null)
			{
				return null;
			}

			// TypeName must name a BoneAction.Type member or Enum.Parse throws and the whole read
			// aborts. Scale falls back to the character's ActionLevelScale whenever the column is
			// not a boxed float, for example DBNull or a double.
			BoneAction.Type actionType = (BoneAction.Type)Enum.Parse(typeof(BoneAction.Type), (string)actionRow["TypeName"]);
			float scale = actionRow["Scale"] is float ? (float)actionRow["Scale"] : character.ActionLevelScale;
			// CreateNewBoneAction builds the containers (position action, the frame-action table
			// keyed by frame, the pin frame object and an optional effect object) that the rest of
			// this method fills.
			BoneAction boneAction = character.CreateNewBoneAction(actionType, scale);
			// The keys come from the file only, so the first keys made for a new action are dropped.
			boneAction.positionAction.steps.Clear();
			foreach(FrameAction frameAction in boneAction.frameActionsHashtable.Values)
			{
				frameAction.steps.Clear();
			}
			boneAction.pinFrameObject.steps.Clear();
			if(boneAction.effectObject != null)
			{
				boneAction.effectObject.steps.Clear();
			}

			// These direct casts need each column non-null and of the exact type; a DBNull in any
			// of them throws InvalidCastException before any key is read.
			boneAction.actionID = actionID;
			boneAction.boneActionGuid = (string)actionRow["GUID"];
			boneAction.name = (string)actionRow["Name"];
			boneAction.groupName = (string)actionRow["GroupName"];
			boneAction.engageID = (int)actionRow["EngageID"];
			boneAction.characterName = (string)actionRow["CharacterName"];
			boneAction.meshID = (int)actionRow["MeshID"];
			boneAction.isStartAndEndFramesPositionTheSame = (bool)actionRow["IsStartAndEndFramesPositionTheSame"];
			boneAction.totalAttachingFree = (bool)actionRow["TotalAttachingFree"];
			boneAction.totalAttaching = (bool)actionRow["TotalAttaching"];
			boneAction.firstStepAttachingFree = (bool)actionRow["FirstStepAttachingFree"];
			boneAction.lastStepAttachingFree = (bool)actionRow["LastStepAttachingFree"];

			// Misc data is applied here, before the sound section, because that section reads
			// secondsPerTimeScaleOnRecording and normalVolume, which only
			// ReadActionDataSetMiscData sets.
			ActionDataSet actionDataSet = GetCharacterActionDataSetPrimitive(character.characterID, actionID);
			ReadActionDataSetMiscData(actionDataSet.miscInfo, boneAction, character, graphicWindow, soundManager, dsCharacterList, actionType, isAnimationDesigning);

			// Texture animations: each sub row points at its main row through MainID.
			if(actionDataSet.mainTextureAnimationTable.rows.Length > 0)
			{
				// The object is created only when there is at least one main row, and a sub row
				// whose MainID matches no main row is skipped. For example, sub rows with MainID
				// 1, 1, 2 against main rows 1 and 2 give three SetTextureAnimation calls, two of
				// them with main row 1's MeshGuid.
				boneAction.textureAnimationObject = new TextureAnimationObject(boneAction);
				foreach(SubTextureAnimationTableRow subRow in actionDataSet.subTextureAnimationTable.rows)
				{
					foreach(MainTextureAnimationTableRow mainRow in actionDataSet.mainTextureAnimationTable.rows)
					{
						if(mainRow.ID != subRow.MainID)
						{
							continue;
						}
						TextureContainerCharacter txContainer = FindTextureContainer(graphicWindow, subRow.TxContainerGuid, dsCharacterList);
						boneAction.textureAnimationObject.SetTextureAnimation(mainRow.MeshGuid, subRow.MeshContainerName, txContainer,
							subRow.Brighten, subRow.OnMainLightSide, subRow.EffectStrength, subRow.Speed);
						break;
					}
				}
			}

			// Sound: foreground marks belong to the action, background marks to the sound manager.
			foreach(SoundTimeMarkTableRow row in actionDataSet.soundTimeMarkTable.rows)
			{
				// Background marks are dropped when no sound manager is passed; foreground marks
				// are kept on the action either way.
				if(row.BackGround)
				{
					if(soundManager != null)
					{
						soundManager.timeMarksBackGround.Add(new TimeMark(row.TimeScaleReading, row.On));
					}
				}
				else
				{
					boneAction.timeMarks.Add(new TimeMark(row.TimeScaleReading, row.On));
				}
			}
			// Sound setup runs only with a manager and a positive recording rate; a rate of zero
			// or below skips buffer creation and the volume step entirely.
			if(soundManager != null && boneAction.secondsPerTimeScaleOnRecording > 0)
			{
				if(isAnimationDesigning)
				{
					// The designer works on the temp copy of the sound.
					soundManager.CopySoundFileToSoundTempFolder(character, boneAction, -1, false);
					boneAction.secondaryBuffer = soundManager.CreateSoundBuffer(character, boneAction);
				}
				else
				{
					// Outside the designer the file name is built from the two IDs, so character 7
					// and action 12 read CH_7_AC_12.wav under soundFilePath. A missing file leaves
					// secondaryBuffer unset without an error.
					string soundFile = Path.Combine(BaseSoundManager.soundFilePath, "CH_" + character.characterID + "_AC_" + actionID + ".wav");
					if(File.Exists(soundFile))
					{
						// The whole file is read into memory once; the same stream feeds the
						// buffer and, only when createSoundStream is set, is also kept on the
						// action.
						MemoryStream soundStream = new MemoryStream(File.ReadAllBytes(soundFile));
						boneAction.secondaryBuffer = soundManager.CreateSoundBufferFromMemoryStream(soundStream, boneAction.effectInfos);
						if(createSoundStream)
						{
							boneAction.soundStream = soundStream;
						}
					}
				}
				// The volume from the misc data is applied only when one of the branches above
				// actually produced a buffer.
				if(boneAction.secondaryBuffer != null)
				{
					boneAction.secondaryBuffer.Volume = boneAction.normalVolume;
				}
			}

			// Frame scales.
			boneAction.FrameFreshScaleSets.Clear();
			// Earlier scale sets are cleared first, and rows whose FrameID does not resolve to a
			// frame of this character are skipped silently.
			foreach(FrameScaleTableRow row in actionDataSet.frameScaleTable.rows)
			{
				FrameDerived frame = GetFrameByID(row.FrameID, dsCharacter, character);
				if(frame != null)
				{
					boneAction.FrameFreshScaleSets.Add(new FrameFreshScaleSet(frame, row.Scale, row.ScaleLength));
				}
			}

			// Effective bones of an embedded action.
			if(actionType == BoneAction.Type.Embeded && actionDataSet.embededFrameTable.rows.Length > 0)
			{
				// Unresolved frame IDs are dropped, so framesInAnimation can be shorter than the
				// stored table. With no rows, or for a non-embedded action, the field is left as
				// CreateNewBoneAction made it.
				ArrayList frames = new ArrayList();
				foreach(EmbededFrameTableRow row in actionDataSet.embededFrameTable.rows)
				{
					FrameDerived frame = GetFrameByID(row.FrameID, dsCharacter, character);
					if(frame != null)
					{
						frames.Add(frame);
					}
				}
				boneAction.framesInAnimation = (FrameDerived[])frames.ToArray(typeof(FrameDerived));
			}

			// Fills positionAction.steps, which were cleared above, so the action ends up holding
			// only stored position keys.
			ReadActionSteps(actionDataSet, boneAction, character, dsCharacter, characters);

			// Groups are copied field by field onto the position action in table order, with no
			// check of the step numbers against the loaded keys.
			foreach(FreeFallGroupTableRow row in actionDataSet.freeFallGroupTable.rows)
			{
				FreeFallGroup freeFallGroup = new FreeFallGroup();
				freeFallGroup.startStepNo = row.StartStepNo;
				freeFallGroup.endStepNo = row.EndStepNo;
				freeFallGroup.highestStepNo = row.HighestStepNo;
				boneAction.positionAction.freeFallGroups.Add(freeFallGroup);
			}

			// The flag is set only for frames that resolve and already have a frame action; all
			// other rows are ignored.
			foreach(FrameActionTableRow row in actionDataSet.frameActionTable.rows)
			{
				FrameDerived frame = GetFrameByID(row.FrameID, dsCharacter, character);
				FrameAction frameAction = frame != null ? (FrameAction)boneAction.frameActionsHashtable[frame] : null;
				if(frameAction != null)
				{
					frameAction.isStartAndEndMatrixTheSame = row.IsStartAndEndMatrixTheSame;
				}
			}

			// Frame keys must be in place before the pin loop below, because each pin step links
			// to an existing frame key found by time.
			ReadFrameSteps(actionDataSet, boneAction, character, dsCharacter, characters);

			// Pin rows find their frame by name, not ID, and bind to the first key of that frame
			// whose timeScaleReading equals the stored one exactly. A row with no such key, or
			// whose frame has no frame action, makes no pin step; a stored reading of 2.5 matches
			// only a key at 2.5.
			foreach(PinFrameStepTableRow row in actionDataSet.pinFrameStepTable.rows)
			{
				FrameDerived frame = character.GetFrame(row.FrameName);
				FrameAction frameAction = frame != null ? (FrameAction)boneAction.frameActionsHashtable[frame] : null;
				if(frameAction == null)
				{
					continue;
				}
				foreach(FrameActionStep frameActionStep in frameAction.steps)
				{
					if(frameActionStep.timeScaleReading != row.TimeScaleReading)
					{
						continue;
					}
					PinFrameStep pinFrameStep = new PinFrameStep();
					pinFrameStep.parent = boneAction.pinFrameObject;
					pinFrameStep.frameActionStep = frameActionStep;
					pinFrameStep.timeScaleReading = row.TimeScaleReading;
					pinFrameStep.currentPinFrameCombineToBaseMatrix = ToMatrix(
						row.CurrentPinFrameCombineToBaseMatrixM11, row.CurrentPinFrameCombineToBaseMatrixM12, row.CurrentPinFrameCombineToBaseMatrixM13, row.CurrentPinFrameCombineToBaseMatrixM14,
						row.CurrentPinFrameCombineToBaseMatrixM21, row.CurrentPinFrameCombineToBaseMatrixM22, row.CurrentPinFrameCombineToBaseMatrixM23, row.CurrentPinFrameCombineToBaseMatrixM24,
						row.CurrentPinFrameCombineToBaseMatrixM31, row.CurrentPinFrameCombineToBaseMatrixM32, row.CurrentPinFrameCombineToBaseMatrixM33, row.CurrentPinFrameCombineToBaseMatrixM34,
						row.CurrentPinFrameCombineToBaseMatrixM41, row.CurrentPinFrameCombineToBaseMatrixM42, row.CurrentPinFrameCombineToBaseMatrixM43, row.CurrentPinFrameCombineToBaseMatrixM44);
					pinFrameStep.prevPinFrameCombineToBaseMatrix = ToMatrix(
						row.PrevPinFrameCombineToBaseMatrixM11, row.PrevPinFrameCombineToBaseMatrixM12, row.PrevPinFrameCombineToBaseMatrixM13, row.PrevPinFrameCombineToBaseMatrixM14,
						row.PrevPinFrameCombineToBaseMatrixM21, row.PrevPinFrameCombineToBaseMatrixM22, row.PrevPinFrameCombineToBaseMatrixM23, row.PrevPinFrameCombineToBaseMatrixM24,
						row.PrevPinFrameCombineToBaseMatrixM31, row.PrevPinFrameCombineToBaseMatrixM32, row.PrevPinFrameCombineToBaseMatrixM33, row.PrevPinFrameCombineToBaseMatrixM34,
						row.PrevPinFrameCombineToBaseMatrixM41, row.PrevPinFrameCombineToBaseMatrixM42, row.PrevPinFrameCombineToBaseMatrixM43, row.PrevPinFrameCombineToBaseMatrixM44);
					boneAction.pinFrameObject.steps.Add(pinFrameStep);
					break;
				}
			}
			// Pins are added in table order, so they are sorted once after all rows are in.
			boneAction.pinFrameObject.SortStepsByTime();

			// Glow steps (effect characters store none).
			if(!(character is EffectCharacter) && boneAction.effectObject != null)
			{
				foreach(GlowStepTableRow row in actionDataSet.glowStepTable.rows)
				{
					// An alpha of -1 marks an empty colour, as with the specular colour. Otherwise
					// the four channels build an ARGB colour, so 255, 255, 0, 0 gives opaque red,
					// and Color.FromArgb throws for any channel outside 0 to 255.
					Color glowColor = row.GlowColorA == -1 ? Color.Empty : Color.FromArgb(row.GlowColorA, row.GlowColorR, row.GlowColorG, row.GlowColorB);
					GlowEffectStep glowStep = new GlowEffectStep(boneAction.effectObject, row.TimeScaleReading, glowColor, row.GlowSize, row.IsGlowEffectBright);
					glowStep.parent = boneAction.effectObject;
					glowStep.softingStart = row.SoftingStart;
					glowStep.softingFinish = row.SoftingFinish;
					glowStep.smothStart = row.SmothStart;
					glowStep.smothFinish = row.SmothFinish;
					glowStep.softTf = row.SoftTf;
					glowStep.softTfm = row.SoftTfm;
					glowStep.softTr = row.SoftTr;
					glowStep.softTrm = row.SoftTrm;
					boneAction.effectObject.steps.Add(glowStep);
				}
				// Glow steps are also added in table order and are sorted once the loop ends.
				boneAction.effectObject.SortStepsByTime();
			}

			// Extra data of the character type (effects, cameras, curves ...).
			if(actionDataSet.miscInfo.SpecialData != null && actionDataSet.miscInfo.SpecialData.Length > 0)
			{
				IUseTexcturePack txUser;
				string txCharacterGuid, txMeshGuid;
				// SetSpecialAnimationData reads the type-specific data from the byte blob and can
				// report an object that needs a texture pack, together with the character and mesh
				// GUIDs that select it.
				character.SetSpecialAnimationData(new MemoryStream(actionDataSet.miscInfo.SpecialData), boneAction, out txUser, out txCharacterGuid, out txMeshGuid);
				if(txUser != null && !string.IsNullOrEmpty(txCharacterGuid))
				{
					TextureContainerCharacter.TexturePack txPack;
					bool isNewTxPack, isNewTxContainer;
					// The container is added to the window's list only when the lookup reports it
					// as new, so a known container is not added twice. SetTexturePack receives
					// whatever pack came back.
					FindTexturePack(graphicWindow, true, true, txCharacterGuid, txMeshGuid, -1, -1, out txPack, out isNewTxPack, out isNewTxContainer, dsCharacterList);
					if(isNewTxContainer && txPack != null)
					{
						graphicWindow.textureContainers.Add(txPack.container);
					}
					txUser.SetTexturePack(txPack);
				}
			}

			// SortTime runs last, once every key list on the action has been filled.
			boneAction.SortTime();
			return boneAction;
		}

		/// <summary>
		/// The reverse of AnimationSaveForm.FillActionDataSetMiscData.
		/// </summary>
		private static void ReadActionDataSetMiscData(ActionMiscInfo miscInfo, BoneAction boneAction, Character character,
			BaseGraphicWindow graphicWindow, BaseSoundManager soundManager, DataSet dsCharacterList, BoneAction.Type actionType, bool isAnimationDesigning)
		{
			// A missing or unknown position frame name falls back to the character's root frame.
			FrameDerived positionFrame = miscInfo.PositionFrameName != null ? character.GetFrame(miscInfo.PositionFrameName) : null;
			boneAction.positionFrame = positionFrame != null ? positionFrame : character.frameRoot;
			boneAction.positionFrameDirectionMain = new Vector3(miscInfo.PositionFrameDirMainX, miscInfo.PositionFrameDirMainY, miscInfo.PositionFrameDirMainZ);
			boneAction.positionFrameDirectionSecond = new Vector3(miscInfo.PositionFrameDirSecondX, miscInfo.PositionFrameDirSecondY, miscInfo.PositionFrameDirSecondZ);

			// The first and last step matrices and ground heights are copied exactly as stored,
			// with no frame math applied.
			boneAction.positionFrameFirstStepCombineMatrix = ToMatrix(
				miscInfo.PosFrameFirstStepCombineMatrixM11, miscInfo.PosFrameFirstStepCombineMatrixM12, miscInfo.PosFrameFirstStepCombineMatrixM13, miscInfo.PosFrameFirstStepCombineMatrixM14,
				miscInfo.PosFrameFirstStepCombineMatrixM21, miscInfo.PosFrameFirstStepCombineMatrixM22, miscInfo.PosFrameFirstStepCombineMatrixM23, miscInfo.PosFrameFirstStepCombineMatrixM24,
				miscInfo.PosFrameFirstStepCombineMatrixM31, miscInfo.PosFrameFirstStepCombineMatrixM32, miscInfo.PosFrameFirstStepCombineMatrixM33, miscInfo.PosFrameFirstStepCombineMatrixM34,
				miscInfo.PosFrameFirstStepCombineMatrixM41, miscInfo.PosFrameFirstStepCombineMatrixM42, miscInfo.PosFrameFirstStepCombineMatrixM43, miscInfo.PosFrameFirstStepCombineMatrixM44);
			boneAction.positionFrameFirstStepCombineToBaseMatrix = ToMatrix(
				miscInfo.PosFrameFirstStepCombineToBaseMatrixM11, miscInfo.PosFrameFirstStepCombineToBaseMatrixM12, miscInfo.PosFrameFirstStepCombineToBaseMatrixM13, miscInfo.PosFrameFirstStepCombineToBaseMatrixM14,
				miscInfo.PosFrameFirstStepCombineToBaseMatrixM21, miscInfo.PosFrameFirstStepCombineToBaseMatrixM22, miscInfo.PosFrameFirstStepCombineToBaseMatrixM23, miscInfo.PosFrameFirstStepCombineToBaseMatrixM24,
				miscInfo.PosFrameFirstStepCombineToBaseMatrixM31, miscInfo.PosFrameFirstStepCombineToBaseMatrixM32, miscInfo.PosFrameFirstStepCombineToBaseMatrixM33, miscInfo.PosFrameFirstStepCombineToBaseMatrixM34,
				miscInfo.PosFrameFirstStepCombineToBaseMatrixM41, miscInfo.PosFrameFirstStepCombineToBaseMatrixM42, miscInfo.PosFrameFirstStepCombineToBaseMatrixM43, miscInfo.PosFrameFirstStepCombineToBaseMatrixM44);
			boneAction.positionFrameFirstStepToGroundHeight = miscInfo.PositionFrameFirstStepToGroundHeight;
			boneAction.positionFrameLastStepCombineMatrix = ToMatrix(
				miscInfo.PosFrameLastStepCombineMatrixM11, miscInfo.PosFrameLastStepCombineMatrixM12, miscInfo.PosFrameLastStepCombineMatrixM13, miscInfo.PosFrameLastStepCombineMatrixM14,
				miscInfo.PosFrameLastStepCombineMatrixM21, miscInfo.PosFrameLastStepCombineMatrixM22, miscInfo.PosFrameLastStepCombineMatrixM23, miscInfo.PosFrameLastStepCombineMatrixM24,
				miscInfo.PosFrameLastStepCombineMatrixM31, miscInfo.PosFrameLastStepCombineMatrixM32, miscInfo.PosFrameLastStepCombineMatrixM33, miscInfo.PosFrameLastStepCombineMatrixM34,
				miscInfo.PosFrameLastStepCombineMatrixM41, miscInfo.PosFrameLastStepCombineMatrixM42, miscInfo.PosFrameLastStepCombineMatrixM43, miscInfo.PosFrameLastStepCombineMatrixM44);
			boneAction.positionFrameLastStepCombineToBaseMatrix = ToMatrix(
				miscInfo.PosFrameLastStepCombineToBaseMatrixM11, miscInfo.PosFrameLastStepCombineToBaseMatrixM12, miscInfo.PosFrameLastStepCombineToBaseMatrixM13, miscInfo.PosFrameLastStepCombineToBaseMatrixM14,
				miscInfo.PosFrameLastStepCombineToBaseMatrixM21, miscInfo.PosFrameLastStepCombineToBaseMatrixM22, miscInfo.PosFrameLastStepCombineToBaseMatrixM23, miscInfo.PosFrameLastStepCombineToBaseMatrixM24,
				miscInfo.PosFrameLastStepCombineToBaseMatrixM31, miscInfo.PosFrameLastStepCombineToBaseMatrixM32, miscInfo.PosFrameLastStepCombineToBaseMatrixM33, miscInfo.PosFrameLastStepCombineToBaseMatrixM34,
				miscInfo.PosFrameLastStepCombineToBaseMatrixM41, miscInfo.PosFrameLastStepCombineToBaseMatrixM42, miscInfo.PosFrameLastStepCombineToBaseMatrixM43, miscInfo.PosFrameLastStepCombineToBaseMatrixM44);
			boneAction.positionFrameLastStepToGroundHeight = miscInfo.PositionFrameLastStepToGroundHeight;

			// Eye settings are read only when an eye frame name is stored, and the vectors are set
			// even when GetFrame finds no frame for that name; without a name, the eye fields keep
			// their earlier values.
			if(miscInfo.EyeFrameName != null)
			{
				boneAction.eyeFrame = character.GetFrame(miscInfo.EyeFrameName);
				boneAction.eyeDirInEyeFrame = new Vector3(miscInfo.EyeDirX, miscInfo.EyeDirY, miscInfo.EyeDirZ);
				boneAction.eyeUpInEyeFrame = new Vector3(miscInfo.EyeUpX, miscInfo.EyeUpY, miscInfo.EyeUpZ);
				boneAction.eyePosInEyeFrame = new Vector3(miscInfo.EyePosX, miscInfo.EyePosY, miscInfo.EyePosZ);
			}

			// secondsPerTimeScaleOnRecording and normalVolume decide, back in the caller, whether
			// a sound buffer is made and at what volume.
			boneAction.hasBindingSteps = miscInfo.HasBindingSteps;
			boneAction.secondsPerTimeScale = miscInfo.SecondsPerTimeScale;
			boneAction.recordedFromFile = miscInfo.RecordedFromFile;
			boneAction.secondsPerTimeScaleOnRecording = miscInfo.SecondsPerTimeScaleOnSoundRecording;
			boneAction.normalVolume = miscInfo.SoundVolume;

			// The background sound of a standard action goes to the sound manager.
			if(soundManager != null && actionType == BoneAction.Type.Standard && miscInfo.SecondsPerTimeScaleOnSoundRecordingBackGround > 0)
			{
				soundManager.recordedFromFile = miscInfo.RecordedFromFileBackGround;
				soundManager.secondsPerTimeScaleOnRecordingBackGround = miscInfo.SecondsPerTimeScaleOnSoundRecordingBackGround;
				soundManager.normalVolumeBackGround = miscInfo.SoundVolumeBackGround;
				// Only the designer copies the background sound for this action ID to the temp
				// folder and builds its buffer here. Outside the designer only the settings land
				// on the manager.
				if(isAnimationDesigning)
				{
					soundManager.CopySoundFileToSoundTempFolder(null, null, boneAction.actionID, true);
					soundManager.secondaryBufferBackGround = soundManager.CreateSoundBuffer(null, null);
					if(soundManager.secondaryBufferBackGround != null)
					{
						soundManager.secondaryBufferBackGround.Volume = miscInfo.SoundVolumeBackGround;
					}
				}
			}

			// The shadow pack is written straight into boneAction.shadowTexturePack through the
			// out parameter. Its container is registered with the window only when the lookup
			// reports it as new.
			if(!string.IsNullOrEmpty(miscInfo.ShadowTxCharacterGuid))
			{
				bool isNewTxPack, isNewTxContainer;
				FindTexturePack(graphicWindow, true, true, miscInfo.ShadowTxCharacterGuid, miscInfo.ShadowTxMeshGuid, -1, -1,
					out boneAction.shadowTexturePack, out isNewTxPack, out isNewTxContainer, dsCharacterList);
				if(isNewTxContainer && boneAction.shadowTexturePack != null)
				{
					graphicWindow.textureContainers.Add(boneAction.shadowTexturePack.container);
				}
			}
			boneAction.shadowScale = miscInfo.ShadowScale;
			boneAction.isBrightenShadow = miscInfo.IsBrightenShadow;
			boneAction.shadowTransparency = miscInfo.ShadowTransparency;

			// -1 in the channels stands for Color.Empty.
			boneAction.specularColor = miscInfo.SpecularColorA == -1 ? Color.Empty
				: Color.FromArgb(miscInfo.SpecularColorA, miscInfo.SpecularColorR, miscInfo.SpecularColorG, miscInfo.SpecularColorB);
			boneAction.specularPower = miscInfo.SpecularPower;
			boneAction.lightingEnabled = miscInfo.LightingEnabled;
			// The stored integer is cast back to Direct3D's Cull without a check, so an
			// out-of-range number becomes an undefined enum value rather than an error.
			boneAction.faceCullMode = (Cull)miscInfo.FaceCullMode;

			boneAction.reverseAttachingToCurve = miscInfo.ReverseAttachingToCurve;
			boneAction.attachingToCurveUpVectorFixedOnCurveCharacter = miscInfo.AttachingToCurveUpVectorFixedOnCurveCharacter;
			boneAction.nailingConstraintAppliedBeforeBindingConstriant = miscInfo.NailingConstraintAppliedBeforeBindingConstriant;
			boneAction.hasFrameHavingConstraint = miscInfo.HasFrameHavingConstraint;
			boneAction.hasFrameHavingNailingConstraint = miscInfo.HasFrameHavingNailingConstraint;
		}

		/// <summary>
		/// Position keys with their attachment matrices, in stored order (StepNo indexes them).
		/// </summary>
		private static void ReadActionSteps(ActionDataSet actionDataSet, BoneAction boneAction, Character character, DataSet dsCharacter, ArrayList characters)
		{
			// Each row becomes one position key in table order. That order must still hold when
			// the attach-matrix rows index keys by StepNo below, so sorting waits until after
			// them.
			foreach(ActionStepTableRow row in actionDataSet.actionStepTable.rows)
			{
				BoneActionStep step = new BoneActionStep(row.TimeScaleReading);
				step.parent = boneAction.positionAction;
				step.softingStart = row.SoftingStart;
				step.softingFinish = row.SoftingFinish;
				step.smothStart = row.SmothStart;
				step.smothFinish = row.SmothFinish;
				step.softTf = row.SoftTf;
				step.softTfm = row.SoftTfm;
				step.softTr = row.SoftTr;
				step.softTrm = row.SoftTrm;
				step.bodyScale = row.BodyScale;
				// Style must name a BoneActionStep.Style member or Enum.Parse throws.
				step.style = (BoneActionStep.Style)Enum.Parse(typeof(BoneActionStep.Style), row.Style);
				step.visible = row.Visible;
				step.canInheritParentScale = row.CanInheritParentScale;
				step.curveAttachingPos = row.CurveAttachingPos;
				step.curveAttachingPosLeadFrameCurrentStep = row.CurveAttachingPosLeadFrameCurrentStep;
				step.curveAttachingPosLeadFramePrevStep = row.CurveAttachingPosLeadFramePrevStep;
				step.curveAttachingWeight = row.CurveAttachingWeight;
				step.baseMatrixStatic = ToMatrix(row.BaseMatM11, row.BaseMatM12, row.BaseMatM13, row.BaseMatM14,
					row.BaseMatM21, row.BaseMatM22, row.BaseMatM23, row.BaseMatM24,
					row.BaseMatM31, row.BaseMatM32, row.BaseMatM33, row.BaseMatM34,
					row.BaseMatM41, row.BaseMatM42, row.BaseMatM43, row.BaseMatM44);
				// Matrix is a SlimDX value type, so baseMatrixStaticFixed is an independent copy
				// of the base matrix.
				step.baseMatrixStaticFixed = step.baseMatrixStatic;
				step.canChangeStepInAir = row.CanChangeStepInAir;
				step.canBindToGroundNormal = row.CanBindToGroundNormal;
				// Horizontal speed keeps only X and Z, and vertical speed keeps only Y.
				step.speedH = new Vector3(row.SpeedHX, 0, row.SpeedHZ);
				step.speedV = new Vector3(0, row.SpeedVY, 0);
				step.gravity = row.Gravity;
				// -1 means no binding frame, and any other ID that does not resolve also gives
				// null.
				step.firstBindingStartFrame = row.FirstBindingStartFrameID != -1 ? GetFrameByID(row.FirstBindingStartFrameID, dsCharacter, character) : null;
				step.secondBindingStartFrame = row.SecondBindingStartFrameID != -1 ? GetFrameByID(row.SecondBindingStartFrameID, dsCharacter, character) : null;
				step.thirdBindingStartFrame = row.ThirdBindingStartFrameID != -1 ? GetFrameByID(row.ThirdBindingStartFrameID, dsCharacter, character) : null;
				step.explosionSize = row.ExplosionSize;
				step.isSwirling = row.IsSwirling;
				step.explosionGravity = row.ExplosionGravity;

				// The attachment is kept by name; it is resolved below when the target is at hand.
				if(!string.IsNullOrEmpty(row.AttachCharacterName))
				{
					step.attachCharacterName = row.AttachCharacterName;
					step.attachFrameName = row.AttachFrameName;
					step.stringConstraintStartFrameName = row.StringConstraintStartFrameName;
					step.stringConstraintEndFrameName = row.StringConstraintEndFrameName;
					// When the target is found, frame links replace the names, so an
					// attachCharacterName still set after loading marks a step the caller must
					// resolve. String-constraint names are cleared only when both ends were
					// stored.
					Character target = FindCharacterByName(characters, row.AttachCharacterName);
					if(target != null)
					{
						step.frameAttachTo = target.GetFrame(row.AttachFrameName);
						step.attachCharacterName = null;
						step.attachFrameName = null;
						if(row.StringConstraintStartFrameName != null && row.StringConstraintEndFrameName != null)
						{
							step.stringConstraintFrames = GetFrameTrain(target, row.StringConstraintStartFrameName, row.StringConstraintEndFrameName);
							step.stringConstraintStartFrameName = null;
							step.stringConstraintEndFrameName = null;
						}
						// Curve frames are linked only when a start name is stored; GetFrameTrain
						// gives null when either end name is unknown.
						if(!string.IsNullOrEmpty(row.AttachingToCurveStartFrameName))
						{
							step.attachingToCurveFrames = GetFrameTrain(target, row.AttachingToCurveStartFrameName, row.AttachingToCurveEndFrameName);
						}
					}
				}
				boneAction.positionAction.steps.Add(step);
			}

			foreach(AttachFrameCombineMatrixTableRow row in actionDataSet.attachFrameCombineMatrixTable.rows)
			{
				// Rows whose StepNo falls outside the key list are skipped, so with three keys a
				// StepNo of 3 or -1 is ignored. The static-fixed copy is built as a separate
				// ReferenceMatrix from the same values.
				if(row.StepNo < 0 || row.StepNo >= boneAction.positionAction.steps.Count)
				{
					continue;
				}
				BoneActionStep step = (BoneActionStep)boneAction.positionAction.steps[row.StepNo];
				step.attachFrameCombinedMatrix = new ReferenceMatrix(ToMatrix(
					row.AttachFrameCombinedMatrixM11, row.AttachFrameCombinedMatrixM12, row.AttachFrameCombinedMatrixM13, row.AttachFrameCombinedMatrixM14,
					row.AttachFrameCombinedMatrixM21, row.AttachFrameCombinedMatrixM22, row.AttachFrameCombinedMatrixM23, row.AttachFrameCombinedMatrixM24,
					row.AttachFrameCombinedMatrixM31, row.AttachFrameCombinedMatrixM32, row.AttachFrameCombinedMatrixM33, row.AttachFrameCombinedMatrixM34,
					row.AttachFrameCombinedMatrixM41, row.AttachFrameCombinedMatrixM42, row.AttachFrameCombinedMatrixM43, row.AttachFrameCombinedMatrixM44));
				step.attachFrameCombinedMatrixStaticFixed = new ReferenceMatrix(step.attachFrameCombinedMatrix.matrix);
				step.attachFrameCombinedToBaseMatrix = new ReferenceMatrix(ToMatrix(
					row.AttachFrameCombinedToBaseMatrixM11, row.AttachFrameCombinedToBaseMatrixM12, row.AttachFrameCombinedToBaseMatrixM13, row.AttachFrameCombinedToBaseMatrixM14,
					row.AttachFrameCombinedToBaseMatrixM21, row.AttachFrameCombinedToBaseMatrixM22, row.AttachFrameCombinedToBaseMatrixM23, row.AttachFrameCombinedToBaseMatrixM24,
					row.AttachFrameCombinedToBaseMatrixM31, row.AttachFrameCombinedToBaseMatrixM32, row.AttachFrameCombinedToBaseMatrixM33, row.AttachFrameCombinedToBaseMatrixM34,
					row.AttachFrameCombinedToBaseMatrixM41, row.AttachFrameCombinedToBaseMatrixM42, row.AttachFrameCombinedToBaseMatrixM43, row.AttachFrameCombinedToBaseMatrixM44));
			}
			// Sorting only after the StepNo lookups keeps those indices pointing at the stored
			// order; sorting earlier would attach matrices to the wrong keys.
			boneAction.positionAction.SortStepsByTime();
		}

		/// <summary>
		/// Frame keys: the key matrix is rebuilt from quaternion, position and row scales, and the
		/// handedness flips of the writer are undone.
		/// </summary>
		private static void ReadFrameSteps(ActionDataSet actionDataSet, BoneAction boneAction, Character character, DataSet dsCharacter, ArrayList characters)
		{
			// Caches frame lookups by FrameID so each ID that resolves is looked up once. IDs that
			// fail are not cached and are looked up again on every row.
			Hashtable frameByID = new Hashtable();
			foreach(FrameStepTableRow row in actionDataSet.frameStepTable.rows)
			{
				FrameDerived frame = (FrameDerived)frameByID[row.FrameID];
				if(frame == null)
				{
					frame = GetFrameByID(row.FrameID, dsCharacter, character);
					if(frame == null)
					{
						continue;
					}
					frameByID[row.FrameID] = frame;
				}
				// Keys for frames that have no frame action in this bone action are dropped.
				FrameAction frameAction = (FrameAction)boneAction.frameActionsHashtable[frame];
				if(frameAction == null)
				{
					continue;
				}

				FrameActionStep step = new FrameActionStep(row.TimeScaleReading);
				step.parent = frameAction;
				step.softingStart = row.SoftingStart;
				step.softingFinish = row.SoftingFinish;
				step.smothStart = row.SmothStart;
				step.smothFinish = row.SmothFinish;
				step.softTf = row.SoftTf;
				step.softTfm = row.SoftTfm;
				step.softTr = row.SoftTr;
				step.softTrm = row.SoftTrm;
				step.isPinned = row.IsPinned;
				step.isNailed = row.IsNailed;
				if(row.CombinedToBaseMatrix != null)
				{
					step.combinedToBaseMatrix = new ReferenceMatrix(ToMatrix(row.CombinedToBaseMatrix));
				}

				// The focusing character is this character when the stored name equals its own,
				// otherwise it is found by name in the list. An unknown character leaves
				// focusingFrame null but the step is kept, and the constraint axis is read only
				// when a focusing frame name exists.
				if(row.FocusingFrameName != null)
				{
					Character focusingCharacter = row.FocusingCharacterName == character.characterName ? character : FindCharacterByName(characters, row.FocusingCharacterName);
					if(focusingCharacter != null)
					{
						step.focusingFrame = focusingCharacter.GetFrame(row.FocusingFrameName);
					}
					if(row.ConstraintAxis != null)
					{
						step.constraintAxis = new ReferenceVector3(new Vector3(row.ConstraintAxis.X, row.ConstraintAxis.Y, row.ConstraintAxis.Z));
					}
				}

				// A stored attaching frame name takes precedence over a curve character, and with
				// neither the step gets an AttachingInfo left at its defaults. The as cast gives
				// null when the named character is not a CurveCharacter.
				if(row.attachingInfo != null)
				{
					FrameActionStep.AttachingInfo attachingInfo = new FrameActionStep.AttachingInfo();
					if(row.attachingInfo.attchingFrameName != null)
					{
						Character attachingCharacter = row.attachingInfo.attachingCharacterName == character.characterName ? character : FindCharacterByName(characters, row.attachingInfo.attachingCharacterName);
						if(attachingCharacter != null)
						{
							attachingInfo.attachingFrame = attachingCharacter.GetFrame(row.attachingInfo.attchingFrameName);
						}
						if(row.attachingInfo.attachingMatrix != null)
						{
							attachingInfo.attachingMatrix = new ReferenceMatrix(ToMatrix(row.attachingInfo.attachingMatrix));
						}
					}
					else if(row.attachingInfo.attachingCurveCharacterName != null)
					{
						attachingInfo.attachingCurveCharacter = FindCharacterByName(characters, row.attachingInfo.attachingCurveCharacterName) as CurveCharacter;
						attachingInfo.attachingCurvePos = row.attachingInfo.attachingCurvePos;
					}
					step.attachingInfo = attachingInfo;
				}

				BoneActionSettings settings = step.boneActionSettings;
				// Style must name a BoneActionSettings.BoneActionStyle member or Enum.Parse
				// throws.
				settings.style = (BoneActionSettings.BoneActionStyle)Enum.Parse(typeof(BoneActionSettings.BoneActionStyle), row.Style);
				// The quaternion gives the rotation and M41 to M43 take the position.
				// Pre-multiplying by the scale matrix scales each row by its factor, and since
				// Scaling has 1 in M44 the translation row stays unchanged, so scale (2,1,1)
				// doubles M11 to M14 and leaves M41 to M43 as stored.
				Matrix m = Matrix.RotationQuaternion(new Quaternion(row.QuaternionX, row.QuaternionY, row.QuaternionZ, row.QuaternionW));
				m.M41 = row.MatrixPosX;
				m.M42 = row.MatrixPosY;
				m.M43 = row.MatrixPosZ;
				m = Matrix.Scaling(row.MatScaleX, row.MatScaleY, row.MatScaleZ) * m;
				// IsRightHanded negates the third row (M31 to M33). IsParentRightHanded negates
				// the third column (M13, M23, M33) and the Z translation M43, so with both set M33
				// is negated twice and keeps its sign.
				if(row.IsRightHanded)
				{
					m.M31 = -m.M31;
					m.M32 = -m.M32;
					m.M33 = -m.M33;
				}
				if(row.IsParentRightHanded)
				{
					m.M13 = -m.M13;
					m.M23 = -m.M23;
					m.M33 = -m.M33;
					m.M43 = -m.M43;
				}
				settings.matrix = m;
				settings.vScale = new Vector3(row.ScaleX, row.ScaleY, row.ScaleZ);
				settings.vSwing = new Vector3(row.SwingX, row.SwingY, row.SwingZ);
				settings.swingSpeed = row.SwingSpeed;
				settings.spinSpeed = row.SpinSpeed;
				settings.isSwingToSuitNextKey = row.IsSwingToSuitNextKey;
				settings.isSpinToSuitNextKey = row.IsSpinToSuitNextKey;
				settings.parentBoundaryAngle = row.ParentBoundaryAngle;
				settings.oppositeParentBoundary = row.OppositeParentBoundary;

				frameAction.steps.Add(step);
			}

			// Keys were added in table order, so each frame action is sorted by time once all rows
			// are in.
			foreach(FrameAction frameAction in boneAction.frameActionsHashtable.Values)
			{
				frameAction.SortStepsByTime();
			}
		}

		private static Character FindCharacterByName(ArrayList characters, string characterName)
		{
			// A null list or an empty name gives null. Otherwise the first character with an
			// exact, case-sensitive name match is returned, so duplicate names resolve to the
			// earlier list entry.
			if(characters == null || string.IsNullOrEmpty(characterName))
			{
				return null;
			}
			foreach(Character c in characters)
			{
				if(c.characterName == characterName)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// The frames from start down to end, as the writer stored only the first and the last.
		/// </summary>
		private static FrameDerived[] GetFrameTrain(Character character, string startFrameName, string endFrameName)
		{
			FrameDerived startFrame = character.GetFrame(startFrameName);
			FrameDerived endFrame = character.GetFrame(endFrameName);
			// Either unknown end name gives null, and a null train from
			// FindFrameTrainBetweentTwoFrames also gives null rather than an empty array.
			if(startFrame == null || endFrame == null)
			{
				return null;
			}
			ArrayList train = FrameDerived.FindFrameTrainBetweentTwoFrames(startFrame, endFrame);
			return train != null ? (FrameDerived[])train.ToArray(typeof(FrameDerived)) : null;
		}

		private static Matrix ToMatrix(LanlaNor.FileManager.ReferenceMatrix r)
		{
			// Copies the sixteen components of the file-level matrix type, in the same
			// row-and-column order, into a SlimDX Matrix.
			return ToMatrix(r.M11, r.M12, r.M13, r.M14, r.M21, r.M22, r.M23, r.M24,
				r.M31, r.M32, r.M33, r.M34, r.M41, r.M42, r.M43, r.M44);
		}

		private static Matrix ToMatrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
			float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
		{
			// Uses row-major naming where mRC is row R, column C, matching SlimDX's fields, so
			// stored translations land in M41 to M43. Every component is assigned, so the result
			// does not depend on the default value of new Matrix().
			Matrix m = new Matrix();
			m.M11 = m11; m.M12 = m12; m.M13 = m13; m.M14 = m14;
			m.M21 = m21; m.M22 = m22; m.M23 = m23; m.M24 = m24;
			m.M31 = m31; m.M32 = m32; m.M33 = m33; m.M34 = m34;
			m.M41 = m41; m.M42 = m42; m.M43 = m43; m.M44 = m44;
			return m;
		}
	}
}
