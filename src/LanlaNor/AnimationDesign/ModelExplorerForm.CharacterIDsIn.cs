using System.Collections;
using System.Data;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelExplorerForm
	{
		/// <summary>
		/// The IDs of the library characters in the studio (and project, group and name, where
		/// given), read before a rename changes those names.
		/// </summary>
		private static ArrayList CharacterIDsIn(DataSet dsCharacterList, string studioName, string projectName, string groupName, string genericName)
		{
			ArrayList ids = new ArrayList();
			foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
			{
				if ((string)row["StudioName"] == studioName
					&& (projectName == null || (string)row["ProjectName"] == projectName)
					&& (groupName == null || (string)row["GroupName"] == groupName)
					&& (genericName == null || (string)row["Name"] == genericName))
				{
					ids.Add((int)row["ID"]);
				}
			}
			return ids;
		}
	}
}
