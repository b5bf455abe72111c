using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Character tree menu handlers: texture containers and blades, and exporting a mesh's X
	/// file, image or sound.
	/// </summary>
	public partial class AnimationExplorer
	{
		/// <summary>Creates a texture container in the selected group from the textures picked in the create form.</summary>
		private void menuItemTVCCreateTextureContainer_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isGroupNode)
				return;
			string studioName = tvcn.rootNode.Text;
			string projectName = tvcn.typeNode.Text;
			string groupName = tvcn.Text;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			TextureContainerCharacter character = new TextureContainerCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty,
				string.Empty, string.Empty, false, string.Empty, null, window, false, false);
			CreateTextureContainerObjectForm form = new CreateTextureContainerObjectForm(this.dsCharacterList, studioName, projectName, groupName,
				window.device, character, this.graphicWindow, this);
			if (this.graphicWindow.ShowDialog(form) != DialogResult.OK || form.arFileBytes.Count == 0)
				return;

			// The first texture creates the character; each further texture becomes another mesh of it.
			character.textureFileBytes = (byte[])form.arFileBytes[0];
			character.textureAlphaStates.Add((bool)form.arAlphaStates[0]);
			character.textureFileNames.Add((string)form.arFileNames[0]);
			int characterID, meshID;
			AnimationStorer.AddCharacterToDataSet(this.dsCharacterList, character, studioName, projectName, groupName,
				form.GenericName, form.arSkinNames[0].ToString(), out characterID, out meshID);
			AnimationStorer.SaveCharacterThumbneilImage((System.Drawing.Bitmap)form.arBitmaps[0], characterID, meshID);
			if (form.arFileBytes.Count > 1)
			{
				System.Data.DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
				for (int i = 1; i < form.arFileBytes.Count; i++)
				{
					TextureContainerCharacter skin = new TextureContainerCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty,
						string.Empty, string.Empty, false, string.Empty, null, window, false, false);
					skin.InitializeCharacter(window.device, true);
					skin.textureFileBytes = (byte[])form.arFileBytes[i];
					skin.textureAlphaStates.Add((bool)form.arAlphaStates[i]);
					skin.textureFileNames.Add((string)form.arFileNames[i]);
					AnimationStorer.PopulateCharacterIndividualDataSet(dsCharacter, skin, (string)form.arSkinNames[i], false, false, out meshID);
					AnimationStorer.SaveCharacterThumbneilImage((System.Drawing.Bitmap)form.arBitmaps[i], characterID, meshID);
				}
			}
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, form.GenericName, form.SkinName);
		}

		/// <summary>Creates a blade object in the selected group, named "blade" made unique in the group.</summary>
		private void menuItemTVCCreateSimpleBladeObject_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isGroupNode)
				return;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			string characterName = UniqueNameInGroup(tvcn, "blade");
			if (CreateIntrinsicCharacter(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, "BladeObject",
				delegate(string name, string type, string group, string guid)
				{
					return new BladeCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false);
				}))
				PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, string.Empty);
		}

		/// <summary>Writes the selected mesh's X file, with its textures beside it, unless the mesh is protected.</summary>
		private void menuItemTVCExportToXFile_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isMeshNode)
				return;
			if (tvcn.ExportToXFileDisabled || tvcn.copyRightProtectedFinal)
			{
				MessageBox.Show("The selected object is copyright protected.", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			byte[] xFileBytes;
			ArrayList textureFileNames, textureFileBytes, alphaStates;
			AnimationStorer.CharacterSourceClerk.GetXFileBytes(tvcn.characterNode.characterID, tvcn.meshID, out xFileBytes, out textureFileNames, out textureFileBytes, out alphaStates);
			if (xFileBytes == null)
			{
				MessageBox.Show("The selected object has no mesh file.");
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "x files (*.x)|*.x";
				dialog.FileName = tvcn.characterNode.Text + ".x";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				File.WriteAllBytes(dialog.FileName, xFileBytes);
				string folder = Path.GetDirectoryName(dialog.FileName);
				for (int i = 0; textureFileNames != null && textureFileBytes != null && i < textureFileNames.Count && i < textureFileBytes.Count; i++)
					File.WriteAllBytes(Path.Combine(folder, Path.GetFileName((string)textureFileNames[i])), (byte[])textureFileBytes[i]);
			}
		}

		/// <summary>Saves the first image of the selected mesh (a texture container skin) under its file name.</summary>
		private void menuItemTVCExportImage_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isMeshNode)
				return;
			ArrayList fileNames, fileBytes, alphaStates;
			AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(tvcn.characterNode.characterID, tvcn.meshID, out fileNames, out fileBytes, out alphaStates);
			if (fileBytes == null || fileBytes.Count == 0)
			{
				MessageBox.Show("The selected object has no image.");
				return;
			}
			string fileName = fileNames != null && fileNames.Count > 0 ? Path.GetFileName((string)fileNames[0]) : tvcn.Text;
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				string extension = Path.GetExtension(fileName);
				dialog.Filter = extension.Length > 0 ? "Image files (*" + extension + ")|*" + extension : "All files (*.*)|*.*";
				dialog.FileName = fileName;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					File.WriteAllBytes(dialog.FileName, (byte[])fileBytes[0]);
			}
		}

		/// <summary>Saves the sound of the selected mesh (a sound container skin) as a wave file.</summary>
		private void menuItemTVCExportSound_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isMeshNode)
				return;
			byte[] sound = AnimationStorer.GetSoundFile(tvcn.characterNode.characterID, tvcn.meshID);
			if (sound == null)
			{
				MessageBox.Show("The selected object has no sound.");
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "Wave files (*.wav)|*.wav";
				dialog.FileName = tvcn.Text + ".wav";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					File.WriteAllBytes(dialog.FileName, sound);
			}
		}

		/// <summary>
		/// Imports an X file as a new skin of the selected character, named after the file (made
		/// unique among its skins). A standard object's new skin must fit its frame structure.
		/// </summary>
		private void menuItemTVCImportSkin_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isCharacterNode || tvcn.characterID == -1)
				return;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			MyOpenFileDialog dialog = new MyOpenFileDialog(window, null, true,
				AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "x files (*.x)|*.x", 0, false, false);
			if (dialog.ShowMyDialog() != DialogResult.OK)
				return;
			AddSkinFromXFile(tvcn, dialog.FileName, AnimationStorer.GetFileNameNoExtensionFromFullName(dialog.FileName));
		}

		/// <summary>Adds the X file as a new skin of the character node, under the base name made unique among its skins.</summary>
		private void AddSkinFromXFile(BaseExplorerOperation.TVCNodeAttribute tvcn, string fileName, string baseName)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			System.Data.DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(tvcn.characterID);
			if (dsCharacter == null)
				return;
			string skinName = UniqueNameInGroup(tvcn, baseName);
			StandardCharacter character;
			string characterName;
			System.Drawing.Bitmap bitmap;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!AnimationStorer.CreateCharacterFromFile(fileName, window, false, out character, out characterName, out bitmap))
				{
					MessageBox.Show("The selected file is not a valid x file.");
					return;
				}
				try
				{
					if (tvcn.characterType == "StandardObject")
					{
						bool nameChanged;
						string error = AnimationStorer.CheckIFNewSkinFrameStructureCompatible(character, dsCharacter, true, out nameChanged);
						if (error != null)
						{
							MessageBox.Show(error);
							return;
						}
					}
					int meshID;
					AnimationStorer.PopulateCharacterIndividualDataSet(dsCharacter, character, skinName, true, false, out meshID);
					AnimationStorer.SaveCharacterThumbneilImage(bitmap, tvcn.characterID, meshID);
				}
				finally
				{
					character.Dispose();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, tvcn.Text, skinName);
		}

		/// <summary>Creates a sound container in the selected group from a wave file, named after the file (made unique in the group).</summary>
		private void menuItemTVCCreateSoundContainer_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn;
			string fileName = AskFileForSelectedGroup("Wave files (*.wav)|*.wav", out tvcn);
			if (fileName == null)
				return;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			byte[] soundFileBytes = File.ReadAllBytes(fileName);
			string characterName = UniqueNameInGroup(tvcn, AnimationStorer.GetFileNameNoExtensionFromFullName(fileName));
			if (CreateIntrinsicCharacter(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, "SoundContainerObject",
				delegate(string name, string type, string group, string guid)
				{
					SoundContainerCharacter character = new SoundContainerCharacter(-1, -1, guid, false, name, type, group, guid, false, null, null, window, false, false);
					character.soundFileBytes = soundFileBytes;
					return character;
				}))
				PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, string.Empty);
		}

		private delegate Character MeshFileCharacterFactory(string meshPath, string meshFileName);

		/// <summary>Creates a simple morph (tweening) object in the selected group from an X file.</summary>
		private void menuItemTVCCreateSimpleTweenObject_Click(object sender, System.EventArgs e)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			ImportMeshFileCharacter(delegate(string meshPath, string meshFileName)
			{
				return new TweeningCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
					meshPath, meshFileName, window, false, false);
			});
		}

		/// <summary>Creates an advanced morph (tweening) object in the selected group from an X file.</summary>
		private void menuItemTVCCreateAdvancedTweenObject_Click(object sender, System.EventArgs e)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			ImportMeshFileCharacter(delegate(string meshPath, string meshFileName)
			{
				return new AdvancedTweeningCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
					meshPath, meshFileName, window, false, false);
			});
		}

		/// <summary>
		/// Asks for an X file and adds the character the factory builds on it to the selected group,
		/// named after the file (made unique in the group), with the file's thumbnail.
		/// </summary>
		private void ImportMeshFileCharacter(MeshFileCharacterFactory factory)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn;
			string fileName = AskFileForSelectedGroup("x files (*.x)|*.x", out tvcn);
			if (fileName == null)
				return;
			AddMeshFileCharacter(tvcn, fileName, AnimationStorer.GetFileNameNoExtensionFromFullName(fileName), factory);
		}

		/// <summary>
		/// Asks for a file of the filter's kind (from the media folder) to add to the selected
		/// group; null when no group is selected or the user cancels.
		/// </summary>
		private string AskFileForSelectedGroup(string filter, out BaseExplorerOperation.TVCNodeAttribute tvcn)
		{
			tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isGroupNode)
				return null;
			MyOpenFileDialog dialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true,
				AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", filter, 0, false, false);
			return dialog.ShowMyDialog() == DialogResult.OK ? dialog.FileName : null;
		}

		/// <summary>baseName, made unique among the names in the group node.</summary>
		private static string UniqueNameInGroup(BaseExplorerOperation.TVCNodeAttribute tvcn, string baseName)
		{
			ArrayList names = new ArrayList();
			foreach (TreeNode node in tvcn.Nodes)
				names.Add(node.Text);
			return My3DUtil.GetUniqueName(names, baseName);
		}

		/// <summary>Adds the character the factory builds on the X file to the group node, under the base name made unique in the group.</summary>
		private void AddMeshFileCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, string fileName, string baseName, MeshFileCharacterFactory factory)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			string characterName = UniqueNameInGroup(tvcn, baseName);
			Character character = factory(Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar, Path.GetFileName(fileName));
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!character.InitializeCharacter(window.device, true))
				{
					MessageBox.Show("The selected file is not a valid x file.");
					return;
				}
				int characterID = -1;
				int meshID;
				AnimationStorer.AddCharacterToDataSet(this.dsCharacterList, character, ref characterID, tvcn.rootNode.Text, tvcn.typeNode.Text,
					tvcn.Text, characterName, string.Empty, out meshID);
				AnimationStorer.SaveCharacterThumbneilImage(AnimationStorer.GeneratCharacterThumbneilImage(fileName, window), characterID, meshID);
			}
			finally
			{
				character.Dispose();
				Cursor.Current = Cursors.Default;
			}
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, null);
		}

		/// <summary>
		/// Creates a standard shape (box, sphere, cylinder, n-gon, torus or text with the modeler's
		/// builders, the teapot as Direct3D's mesh), as a new character of the given object type in the
		/// selected group, or with asSkin as a new skin of the selected character. The shape goes
		/// through a temporary X file like an import.
		/// </summary>
		private void CreateShape(string shapeName, string objectType, bool asSkin)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || (asSkin ? !tvcn.isCharacterNode || tvcn.characterID == -1 : !tvcn.isGroupNode))
				return;
			ModelDesigner modelDesigner = this.graphicWindow.modelDesigner;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			CharacterHolder ch = null;
			SlimDX.Direct3D9.Mesh teapot = null;
			if (shapeName == "Box")
				ch = modelDesigner.createBoxOp.Create(2f, 2f, 2f, 1, 1, 1, false);
			else if (shapeName == "Sphere" || shapeName == "Cylinder")
			{
				Component component;
				ArrayList materials;
				if (shapeName == "Sphere")
					CreateSphereOp.CreateComponentStatic(modelDesigner, false, 1f, 24, 12, 0, null, out component, out materials);
				else
					CreateCylinderOp.CreateComponentStatic(modelDesigner, false, false, false, 1f, 1f, 2f, 24, 1, 1, out component, out materials);
				ch = CharacterHolder.CreateCharacter(modelDesigner, shapeName, component, null, materials, false, false, false);
			}
			else if (shapeName == "Polygon" || shapeName == "Torus" || shapeName == "Text")
				ch = (shapeName == "Polygon" ? (CreateBasicObjectOp)modelDesigner.createNGonOp
					: shapeName == "Torus" ? (CreateBasicObjectOp)modelDesigner.createTorusOp : modelDesigner.createTextOp).CreateDetached(shapeName);
			else if (shapeName == "Teapot")
				teapot = SlimDX.Direct3D9.Mesh.CreateTeapot(window.device);
			if (ch == null && teapot == null)
			{
				MessageBox.Show("A " + shapeName + " shape cannot be created here.");
				return;
			}
			string xFile = Path.Combine(Path.GetTempPath(), shapeName + ".x");
			if (teapot != null)
			{
				// Direct3D's teapot mesh on one frame, in white
				FrameDerived frame = new FrameDerived();
				frame.Name = shapeName;
				frame.TransformationMatrix = SlimDX.Matrix.Identity;
				frame.MeshContainer = new MeshContainerDerived();
				frame.MeshContainer.MeshData = new SlimDX.Direct3D9.MeshData(teapot);
				SlimDX.Direct3D9.ExtendedMaterial white = new SlimDX.Direct3D9.ExtendedMaterial();
				white.MaterialD3D = new SlimDX.Direct3D9.Material { Diffuse = new SlimDX.Color4(1f, 1f, 1f, 1f), Ambient = new SlimDX.Color4(1f, 1f, 1f, 1f) };
				frame.MeshContainer.SetMaterials(new SlimDX.Direct3D9.ExtendedMaterial[] { white });
				AnimationStorer.SaveHierarchyToXFile(window.device, xFile, frame, SlimDX.Direct3D9.XFileFormat.Text, null);
				teapot.Dispose();
			}
			else
			{
				try
				{
					// the frames keep the built meshes only while exporting to X
					ch.exportingToXNew = true;
					foreach (BaseComponent component in ch.components)
						component.UpdateMesh(window);
					AnimationStorer.SaveHierarchyToXFile(window.device, xFile, ch.CharacterObject.frameRoot, SlimDX.Direct3D9.XFileFormat.Text, null);
				}
				finally
				{
					ch.Dispose();
				}
			}
			if (asSkin)
				AddSkinFromXFile(tvcn, xFile, shapeName);
			else
			{
				AddMeshFileCharacter(tvcn, xFile, shapeName, delegate(string meshPath, string meshFileName)
				{
					if (objectType == "TweeningObject")
						return new TweeningCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
							meshPath, meshFileName, window, false, false);
					if (objectType == "AdvancedTweeningObject")
						return new AdvancedTweeningCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
							meshPath, meshFileName, window, false, false);
					return new StandardCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
						meshPath, meshFileName, window, false, false);
				});
			}
			try
			{
				File.Delete(xFile);
			}
			catch (IOException) { }
		}
	}
}
