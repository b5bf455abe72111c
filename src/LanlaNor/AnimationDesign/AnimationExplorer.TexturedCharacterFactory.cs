/*
 * Five kinds of image-based object each hand a type name, a base name, a list of image prompts and
 * a factory delegate to CreateTexturedCharacter, which does the shared work. It asks for one image
 * per prompt and reads each file's bytes, then settles the character name and has the factory
 * build the object. It records the file names, initializes the object on the window's device, and
 * stores it either as a new character in the list data set or as a skin in the character's own
 * data set. It then saves a thumbnail made from the first image and reloads dsCharacterList, and
 * always disposes the built object.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Creating the image based objects of the character library (billboard, water, sky box, sky
	/// dome, flag): their geometry is built by the object itself, the user picks the images, and
	/// the image files are stored with the new character (or new skin).
	/// </summary>
	public partial class AnimationExplorer
	{
		/// <summary>
		/// The textures array holds one byte array per prompt, in prompt order, so a factory may
		/// only read indices below the number of prompts it was given.
		/// </summary>
		private delegate Character TexturedCharacterFactory(string characterName, string typeName, string groupName, string guid, byte[][] textures);

		internal const string ImageFileFilter = "Image files (*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";

		private bool CreateBillBoardCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName)
		{
			return CreateTexturedCharacter(tvcn, isForSkin, ref characterName, out textureName, "BillBoardObject", "billboard",
				new string[] { "Billboard image" },
				delegate(string name, string type, string group, string guid, byte[][] textures)
				{
					BillBoardCharacter character = new BillBoardCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, (AbstractGraphicWindow)this.graphicWindow, false, false);
					character.textureFileBytes = textures[0];
					return character;
				});
		}

		private bool CreateWaterCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName)
		{
			return CreateTexturedCharacter(tvcn, isForSkin, ref characterName, out textureName, "WaterObject", "water",
				new string[] { "Water surface image", "Sky reflection image" },
				delegate(string name, string type, string group, string guid, byte[][] textures)
				{
					WaterCharacter character = new WaterCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, (AbstractGraphicWindow)this.graphicWindow, false, false);
					character.textureFileBytes = textures[0];
					// Index 1 is the second prompt, the sky reflection image; the water object is
					// the only one given two prompts.
					character.textureFileBytesSky = textures[1];
					return character;
				});
		}

		private bool CreateSkyBoxCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName)
		{
			// Six prompts yield six byte arrays, and element i of textures is the image picked for
			// side i + 1.
			string[] prompts = new string[6];
			for (int i = 0; i < 6; i++)
				prompts[i] = "Sky box image, side " + (i + 1).ToString() + " of 6";
			return CreateTexturedCharacter(tvcn, isForSkin, ref characterName, out textureName, "SkyBoxObject", "skyBox", prompts,
				delegate(string name, string type, string group, string guid, byte[][] textures)
				{
					SkyBoxCharacter character = new SkyBoxCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, (AbstractGraphicWindow)this.graphicWindow, false, false);
					// The whole array is handed over by reference, so the sky box holds the same
					// six arrays the prompts filled.
					character.arTextureFileBytes = textures;
					return character;
				});
		}

		private bool CreateSkyDomeCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName)
		{
			return CreateTexturedCharacter(tvcn, isForSkin, ref characterName, out textureName, "SkyDomeObject", "skyDome",
				new string[] { "Sky dome image" },
				delegate(string name, string type, string group, string guid, byte[][] textures)
				{
					SkyDomeCharacter character = new SkyDomeCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, (AbstractGraphicWindow)this.graphicWindow, false, false);
					character.textureFileBytes = textures[0];
					return character;
				});
		}

		private bool CreateFlagCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName)
		{
			return CreateTexturedCharacter(tvcn, isForSkin, ref characterName, out textureName, "FlagObject", "flag",
				new string[] { "Flag image" },
				delegate(string name, string type, string group, string guid, byte[][] textures)
				{
					FlagCharacter character = new FlagCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, (AbstractGraphicWindow)this.graphicWindow, false, false);
					character.textureFileBytes = textures[0];
					return character;
				});
		}

		/// <summary>
		/// Asks for one image per prompt, builds the character with the images and adds it to the
		/// group of tvcn (named characterName, or baseName made unique in the group when empty), or
		/// with isForSkin as a new skin of the character tvcn. textureName is the skin name: the
		/// first image's file name. False when the user cancels or the object cannot be built.
		/// </summary>
		private bool CreateTexturedCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, ref string characterName, out string textureName,
			string typeName, string baseName, string[] prompts, TexturedCharacterFactory factory)
		{
			textureName = null;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			byte[][] textures = new byte[prompts.Length][];
			ArrayList fileNames = new ArrayList();
			// Cancelling any one dialog returns false at once, before a name is chosen or an
			// object is built; images already read are dropped.
			for (int i = 0; i < prompts.Length; i++)
			{
				MyOpenFileDialog dialog = new MyOpenFileDialog(prompts[i], false, window, null, true,
					AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", ImageFileFilter, 0, false, false);
				if (dialog.ShowMyDialog() != DialogResult.OK)
					return false;
				textures[i] = File.ReadAllBytes(dialog.FileName);
				fileNames.Add(dialog.FileName);
			}
			string skinName = AnimationStorer.GetFileNameNoExtensionFromFullName((string)fileNames[0]);
			// A new character with an empty name gets baseName made unique among the nodes under
			// tvcn, while a name passed in is kept as given; a skin always takes the name of the
			// selected character node.
			if (!isForSkin && string.IsNullOrEmpty(characterName))
			{
				ArrayList names = new ArrayList();
				foreach (TreeNode node in tvcn.Nodes)
					names.Add(node.Text);
				characterName = My3DUtil.GetUniqueName(names, baseName);
			}
			else if (isForSkin)
				characterName = tvcn.Text;

			Character character = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Each call makes a fresh GUID, and every factory here passes it into two
				// constructor arguments of the object.
				character = factory(characterName, typeName, tvcn.groupNode.Text, Guid.NewGuid().ToString(), textures);
				// The textureFileNames and textureAlphaStates lists each gain one entry per image,
				// in prompt order, with alpha turned off for all of them.
				foreach (string fileName in fileNames)
				{
					character.textureFileNames.Add(Path.GetFileName(fileName));
					character.textureAlphaStates.Add(false);
				}
				// On failure the message is shown and false is returned; the finally block still
				// disposes the object and restores the cursor.
				if (!character.InitializeCharacter(window.device, true))
				{
					MessageBox.Show("Failed to create the " + characterName + " object.");
					return false;
				}
				int characterID, meshID;
				if (isForSkin)
				{
					characterID = tvcn.characterID;
					// For a skin, a missing data set for the character returns false without any
					// message.
					System.Data.DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					if (dsCharacter == null)
						return false;
					AnimationStorer.PopulateCharacterIndividualDataSet(dsCharacter, character, skinName, false, false, out meshID);
				}
				else
				{
					if (this.dsCharacterList == null)
						this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
					// For a new character, the list data set is loaded only if it is not cached
					// yet, and the new characterID comes back from the add.
					AnimationStorer.AddCharacterToDataSet(this.dsCharacterList, character, tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text,
						characterName, skinName, out characterID, out meshID);
				}
				// The thumbnail is made by loading the first image file from disk again, and that
				// bitmap is disposed after saving.
				using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((string)fileNames[0]))
					AnimationStorer.SaveCharacterThumbneilImage(bitmap, characterID, meshID);
				// The list is reloaded after saving so the cached data set reflects what was just
				// stored.
				this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				textureName = skinName;
				return true;
			}
			catch (Exception ex)
			{
				// Any exception while building or storing shows its full text only in debugging
				// mode, then the same generic message, and returns false.
				if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
				MessageBox.Show("Failed to create the " + characterName + " object.");
				return false;
			}
			finally
			{
				// The character is still null here when the factory itself threw.
				if (character != null)
					character.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
