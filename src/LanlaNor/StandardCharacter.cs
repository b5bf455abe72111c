/*
 * Defines the "StandardObject" character type, a mesh object that can be exported to an X file;
 * every constructor ends up clearing notMaintainBaseMatixOnBindingAtAll, and Clone hands a fresh
 * instance to the Clone(Character) overload.
 */
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// A character loaded from a mesh file: its frames carry the (skinned) meshes and its bone
	/// action moves them.
	/// </summary>
	[Character("StandardObject", IsMeshObject = true, CanExportToXFile = true)]
	public class StandardCharacter : Character
	{
		public StandardCharacter()
			: base()
		{
			// Set after base() has run, so this value replaces whatever the base constructor left
			// in the field.
			this.notMaintainBaseMatixOnBindingAtAll = false;
		}

		public StandardCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
			string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
			string bodyMeshPath, string bodyMeshFileName,
			AbstractGraphicWindow graphicWindow,
			bool isInDesignMode, bool isInModifying)
			: base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic,
				bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
		{
			// The shorter overload chains here, so a character made by any constructor ends with
			// this field false.
			this.notMaintainBaseMatixOnBindingAtAll = false;
		}

		/// <summary>
		/// A character made outside design and modification mode.
		/// </summary>
		public StandardCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
			string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
			string bodyMeshPath, string bodyMeshFileName,
			AbstractGraphicWindow graphicWindow)
			: this(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic,
				bodyMeshPath, bodyMeshFileName, graphicWindow, false, false)
		{
		}

		public override Character Clone()
		{
			// The Clone(Character) overload gets a new StandardCharacter, so the copy has this
			// type and already has the field set to false.
			return this.Clone(new StandardCharacter());
		}
	}
}
