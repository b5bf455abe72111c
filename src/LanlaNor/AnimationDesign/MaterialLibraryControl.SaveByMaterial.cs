namespace LanlaNor.AnimationDesign
{
	public partial class MaterialLibraryControl
	{
		/// <summary>Selects the objects of the selected material and saves them to a scene file of their own.</summary>
		public void SelectObjectsAndSaveAsByMaterial(bool add)
		{
			SelectObjectsByMaterial(add);
			mainForm.MenuSaveModelSceneSelected.PerformClick();
		}

		/// <summary>Puts every material used in the scene into the library (each once).</summary>
		public void SaveBySceneMaterials()
		{
			foreach (BaseComponent com in AllComponents())
			{
				foreach (SkinMaterial sm in com.skinMaterialsUsed)
				{
					AddMaterial(sm);
				}
			}
		}
	}
}
