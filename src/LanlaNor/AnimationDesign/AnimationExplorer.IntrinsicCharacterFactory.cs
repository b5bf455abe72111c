using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Creating the intrinsic objects (light, camera, spline) and the effect objects in the
	/// character library: the object is built with its default settings, initialized, and written
	/// to the character list and its own data set like an imported character.
	/// </summary>
	public partial class AnimationExplorer
	{
		private delegate Character IntrinsicCharacterFactory(string characterName, string typeName, string groupName, string guid);

		/// <summary>
		/// Builds a character with the factory, initializes it and adds it to the library under
		/// studio/project/group. False (with a message) when it cannot be initialized or saved.
		/// </summary>
		private bool CreateIntrinsicCharacter(string studioName, string projectName, string groupName, string characterName,
			string typeName, IntrinsicCharacterFactory factory)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			Character character = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				character = factory(characterName, typeName, groupName, Guid.NewGuid().ToString());
				if (!character.InitializeCharacter(window.device, true))
				{
					MessageBox.Show("Failed to create the " + characterName + " object.");
					return false;
				}
				if (this.dsCharacterList == null)
					this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				int characterID, meshID;
				AnimationStorer.AddCharacterToDataSet(this.dsCharacterList, character, studioName, projectName, groupName,
					characterName, "Default", out characterID, out meshID);
				character.characterID = characterID;
				character.meshID = meshID;
				this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				return true;
			}
			catch (Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
				MessageBox.Show("Failed to create the " + characterName + " object.");
				return false;
			}
			finally
			{
				if (character != null)
					character.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}

		private bool CreateLightCharacter(string studioName, string projectName, string groupName, string characterName)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			return CreateIntrinsicCharacter(studioName, projectName, groupName, characterName, "LightObject",
				delegate(string name, string type, string group, string guid)
				{
					return new LightCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false);
				});
		}

		private bool CreateCameraCharacter(string studioName, string projectName, string groupName, string characterName)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			return CreateIntrinsicCharacter(studioName, projectName, groupName, characterName, "CameraObject",
				delegate(string name, string type, string group, string guid)
				{
					return new CameraCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false);
				});
		}

		private bool CreateSplineCharacter(string studioName, string projectName, string groupName, string characterName)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			return CreateIntrinsicCharacter(studioName, projectName, groupName, characterName, "CurveObject",
				delegate(string name, string type, string group, string guid)
				{
					return new CurveCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false);
				});
		}

		/// <summary>
		/// Creates an effect object of the given type ("DummyObject", "ExplosionObject",
		/// "FlameObject", "HallowObject", "SweepFlameObject") in the selected group, named after
		/// the type and made unique in the group.
		/// </summary>
		private void CreateEffectObject(string typeName)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isGroupNode)
				return;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			IntrinsicCharacterFactory factory;
			string baseName;
			switch (typeName)
			{
				case "DummyObject":
					baseName = "dummy";
					factory = delegate(string name, string type, string group, string guid)
					{ return new DummyEffectCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false); };
					break;
				case "ExplosionObject":
					baseName = "explosion";
					factory = delegate(string name, string type, string group, string guid)
					{ return new ExplosionEffectCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false); };
					break;
				case "FlameObject":
					baseName = "flame";
					factory = delegate(string name, string type, string group, string guid)
					{ return new FlameEffectCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false); };
					break;
				case "HallowObject":
					baseName = "hallow";
					factory = delegate(string name, string type, string group, string guid)
					{ return new HallowEffectCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false); };
					break;
				case "SweepFlameObject":
					baseName = "sweepFlame";
					factory = delegate(string name, string type, string group, string guid)
					{ return new SweepFlameEffectCharacter(-1, -1, guid, true, name, type, group, guid, true, null, null, window, false, false); };
					break;
				default:
					return;
			}
			string studioName = tvcn.rootNode.Text;
			string projectName = tvcn.typeNode.Text;
			string groupName = tvcn.Text;
			string characterName = UniqueNameInGroup(tvcn, baseName);
			if (CreateIntrinsicCharacter(studioName, projectName, groupName, characterName, typeName, factory))
				PopulateTypeAndCharacterTreeNodes(studioName, projectName, groupName, characterName, string.Empty);
		}
	}
}
