/*
 * Defines an effect character, registered under the "DummyObject" name, that is hidden during play
 * and adds no drawing of its own: it clones into its own type and passes rendering to the base
 * class, outside the solid-materials pass only.
 */
using SlimDX.Direct3D9;

namespace LanlaNor
{
	[Character("DummyObject", IsEffectObject = true, IsPlayVisible = false, CanHaveMultipleSkin = false)]
	public class DummyEffectCharacter : EffectCharacter
	{
	
		public DummyEffectCharacter()
		{
		}
		public DummyEffectCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,  string characterName, string typeName, string characterGroupName, 
			string characterGuid, bool isCharacterIntrinsic,
			string bodyMeshPath, string bodyMeshFileName, 
			AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying) 
			: base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, 
			characterGuid, isCharacterIntrinsic, 
			bodyMeshPath, bodyMeshFileName, 
			graphicWindow, isInDesignMode, isInModifying)
		{
		}

		/// <summary>
		/// Creates an empty instance of this type and lets the base Clone(Character) fill it, so
		/// the copy stays a DummyEffectCharacter.
		/// </summary>
		public override Character Clone()
		{
			DummyEffectCharacter newClone = new DummyEffectCharacter();			

			return Clone(newClone);
		}


		#region Operation
		/// <summary>
		/// render character
		/// </summary>
		public override void Render()
		{		
			// Skips drawing entirely during the solid-materials pass; at all other times the base
			// render runs unchanged.
			if(renderSolidMaterials == false)
				base.Render ();
		}
		#endregion
	}
}
