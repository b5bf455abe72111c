using System;
using System.Collections;
using System.IO;
using SlimDX.DirectSound;

namespace LanlaNor
{
	/// <summary>
	/// Keeps the sound of bone actions as wave files and makes sound buffers from them. The
	/// working copies live in the temp folder (one file per character name, plus the engage
	/// background); saved actions copy them into the sound folder, named by character, action
	/// and engage ids. The sound device is the DirectSound stand-in, so nothing is heard.
	/// </summary>
	public class BaseSoundManager : IDisposable
	{
		public static string soundFilePath = Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Sound");
		public static string soundFilePathTemp = Path.Combine(Path.GetTempPath(), "LanlaNorSound");
		public static string soundFilePathEngageBG = Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Sound\\EngageBG");

		public DirectSound directSound;
		public SecondarySoundBuffer secondaryBufferBackGround;
		public ArrayList timeMarksBackGround = new ArrayList();
		public ArrayList effectInfosBackGround = new ArrayList();
		public float secondsPerTimeScaleOnRecordingBackGround;
		public int normalVolumeBackGround;
		public bool mutedBackGround;
		public bool recordedFromFile;

		public BaseSoundManager()
		{
			this.directSound = new DirectSound();
		}

		#region file names
		protected static string TempFileName(Character character)
		{
			return Path.Combine(soundFilePathTemp, character != null ? "CH_" + character.characterName + ".wav" : "BG.wav");
		}

		protected static string SoundFolderFileName(int characterID, int actionID)
		{
			return Path.Combine(soundFilePath, "CH_" + characterID + "_AC_" + actionID + ".wav");
		}

		protected static string EngageBackGroundFileName(int engageID)
		{
			return soundFilePathEngageBG + @"\EG_" + engageID + @"_BG.wav";
		}

		private static void CopyFile(string source, string target)
		{
			if (File.Exists(source))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(source, target, true);
			}
		}
		#endregion

		#region files
		/// <summary>
		/// Saves the working sound of the character (or the background, with backGround) under
		/// the given action id (engage id for the background).
		/// </summary>
		public void CopySoundFileToSoundFolder(Character character, int id, bool backGround)
		{
			if (backGround)
			{
				CopyFile(TempFileName(null), EngageBackGroundFileName(id));
			}
			else if (character != null)
			{
				CopyFile(TempFileName(character), SoundFolderFileName(character.characterID, id));
			}
		}

		/// <summary>
		/// Brings a saved sound into the temp folder as the working sound of the character (or
		/// of the background, from the engage id).
		/// </summary>
		public void CopySoundFileToSoundTempFolder(Character character, BoneAction boneAction, int engageID, bool backGround)
		{
			if (backGround)
			{
				CopyFile(EngageBackGroundFileName(engageID), TempFileName(null));
			}
			else if (character != null && boneAction != null)
			{
				CopyFile(SoundFolderFileName(character.characterID, boneAction.actionID), TempFileName(character));
			}
		}

		public void CopySoundFileForNewCharacter(Character sourceCharacter, Character newCharacter)
		{
			if (sourceCharacter != null && newCharacter != null && sourceCharacter.characterName != newCharacter.characterName)
			{
				CopyFile(TempFileName(sourceCharacter), TempFileName(newCharacter));
			}
		}

		public void OnCharacterNameChanged(Character character, string oldCharacterName)
		{
			string oldFile = Path.Combine(soundFilePathTemp, "CH_" + oldCharacterName + ".wav");
			string newFile = TempFileName(character);
			if (File.Exists(oldFile) && oldFile != newFile)
			{
				if (File.Exists(newFile))
				{
					File.Delete(newFile);
				}
				File.Move(oldFile, newFile);
			}
		}

		/// <summary>
		/// Size in bytes of the working sound of the named character (null: background); 0 when
		/// there is none.
		/// </summary>
		public long GetSoundFileSize(string characterName)
		{
			string file = Path.Combine(soundFilePathTemp, characterName != null ? "CH_" + characterName + ".wav" : "BG.wav");
			return File.Exists(file) ? new FileInfo(file).Length : 0;
		}

		public void DeleteSoundFileInSoundTempFolder(Character character)
		{
			string file = TempFileName(character);
			if (File.Exists(file))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// Deletes the saved sounds matching the ids; -1 matches any character or action, and an
		/// engage id other than -1 deletes that engage background.
		/// </summary>
		public static void DeleteSoundFilesInSoundFolder(int characterID, int actionID, int engageID)
		{
			if (engageID != -1)
			{
				string bg = EngageBackGroundFileName(engageID);
				if (File.Exists(bg))
				{
					File.Delete(bg);
				}
			}
			if ((characterID != -1 || actionID != -1) && Directory.Exists(soundFilePath))
			{
				string pattern = "CH_" + (characterID != -1 ? characterID.ToString() : "*") + "_AC_" + (actionID != -1 ? actionID.ToString() : "*") + ".wav";
				foreach (string file in Directory.GetFiles(soundFilePath, pattern))
				{
					File.Delete(file);
				}
			}
		}
		#endregion

		#region buffers
		/// <summary>
		/// A buffer holding the working sound of the character (or the background with a null
		/// character); null when there is no sound file.
		/// </summary>
		public SecondarySoundBuffer CreateSoundBuffer(Character character, BoneAction boneAction)
		{
			string file = TempFileName(character);
			if (!File.Exists(file))
			{
				return null;
			}

			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(file)))
			{
				if (boneAction != null)
				{
					boneAction.soundStream = new MemoryStream(ms.ToArray());
				}
				return this.CreateSoundBufferFromMemoryStream(ms, boneAction != null ? boneAction.effectInfos : this.effectInfosBackGround);
			}
		}

		/// <summary>
		/// Reads a RIFF wave from the stream into a new buffer; null when it is no wave.
		/// </summary>
		public SecondarySoundBuffer CreateSoundBufferFromMemoryStream(MemoryStream stream, ArrayList effectInfos)
		{
			if (stream == null)
			{
				return null;
			}

			WaveFormat format;
			byte[] data;
			if (!ReadWave(stream, out format, out data))
			{
				return null;
			}

			SoundBufferDescription description = new SoundBufferDescription();
			description.Format = format;
			description.SizeInBytes = data.Length;
			description.Flags = BufferFlags.ControlVolume | BufferFlags.ControlFrequency | BufferFlags.ControlEffects | BufferFlags.GlobalFocus | BufferFlags.GetCurrentPosition2;
			SecondarySoundBuffer buffer = new SecondarySoundBuffer(this.directSound, description);
			buffer.Write(data, 0, SlimDX.DirectSound.LockFlags.EntireBuffer);
			buffer.Frequency = format.SamplesPerSecond;

			return buffer;
		}

		private static bool ReadWave(Stream stream, out WaveFormat format, out byte[] data)
		{
			format = null;
			data = null;
			stream.Position = 0;
			BinaryReader reader = new BinaryReader(stream);
			if (stream.Length < 12 || new string(reader.ReadChars(4)) != "RIFF")
			{
				return false;
			}
			reader.ReadInt32();
			if (new string(reader.ReadChars(4)) != "WAVE")
			{
				return false;
			}

			while (stream.Position + 8 <= stream.Length)
			{
				string chunk = new string(reader.ReadChars(4));
				int size = reader.ReadInt32();
				long next = stream.Position + size + (size & 1);
				if (chunk == "fmt ")
				{
					format = new WaveFormat();
					format.FormatTag = reader.ReadInt16();
					format.Channels = reader.ReadInt16();
					format.SamplesPerSecond = reader.ReadInt32();
					format.AverageBytesPerSecond = reader.ReadInt32();
					format.BlockAlignment = reader.ReadInt16();
					format.BitsPerSample = reader.ReadInt16();
				}
				else if (chunk == "data")
				{
					data = reader.ReadBytes((int)Math.Min(size, stream.Length - stream.Position));
				}
				stream.Position = Math.Min(next, stream.Length);
			}

			return format != null && data != null;
		}

		/// <summary>
		/// Copies the sound effect settings of one action to another; the buffer then carries
		/// the copied effects.
		/// </summary>
		public static void TransPlantEffect(ArrayList sourceEffectInfos, ArrayList targetEffectInfos, SecondarySoundBuffer secondaryBuffer)
		{
			if (sourceEffectInfos == null || targetEffectInfos == null || sourceEffectInfos == targetEffectInfos)
			{
				return;
			}
			targetEffectInfos.Clear();
			targetEffectInfos.AddRange(sourceEffectInfos);
		}
		#endregion

		public virtual void Dispose()
		{
			if (this.secondaryBufferBackGround != null)
			{
				this.secondaryBufferBackGround.Dispose();
				this.secondaryBufferBackGround = null;
			}
			if (this.directSound != null)
			{
				this.directSound.Dispose();
				this.directSound = null;
			}
		}
	}
}
