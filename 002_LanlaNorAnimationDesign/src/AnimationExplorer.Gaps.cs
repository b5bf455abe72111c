using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationExplorer : LanlaNor.FrontOperationForm
	{
		/// <summary>
		/// Rebuilds the animation list of the selected character from its data set and selects the
		/// given type, group and animation where they exist.
		/// </summary>
		private void PopulateAnimationList(string typeName, string actionGroupName, string actionName)
		{
			BaseExplorerOperation.PopulateAnimationList(this.treeViewAnimationList, this.dsCharacterList,
				this.dsEngage, this.dsCharacterIndividual, typeName, actionGroupName, actionName);
		}

		/// <summary>
		/// Rebuilds the engaged-animation tree from dsEngage: an "EngageIDTable" row's GroupName is
		/// the top node, its Name the node below (in the intrinsic colour when IsIntrinsic), and
		/// the characters of its "SetTable" rows the nodes below that. The node path
		/// engageName/groupName is selected again when it still exists.
		/// </summary>
		private void PopulateEngageAnimationTreeView(string engageName, string groupName)
		{
			if (this.dsEngage == null)
				this.dsEngage = AnimationStorer.GetEngageActionDataSet();
			treeViewEngageAnimationList.BeginUpdate();
			treeViewEngageAnimationList.Nodes.Clear();
			TreeNode toSelect = null;
			if (this.dsEngage != null && this.dsEngage.Tables["EngageIDTable"] != null)
			{
				DataTable setTable = this.dsEngage.Tables["SetTable"];
				foreach (DataRow row in this.dsEngage.Tables["EngageIDTable"].Rows)
				{
					string engage = (row["GroupName"] is string) ? (string)row["GroupName"] : string.Empty;
					string name = (row["Name"] is string) ? (string)row["Name"] : string.Empty;
					TreeNode engageNode = null;
					foreach (TreeNode n in treeViewEngageAnimationList.Nodes)
						if (n.Text == engage) { engageNode = n; break; }
					if (engageNode == null)
						engageNode = treeViewEngageAnimationList.Nodes.Add(engage);
					TreeNode groupNode = engageNode.Nodes.Add(name);
					groupNode.Tag = row["ID"];
					if (row["IsIntrinsic"] is bool && (bool)row["IsIntrinsic"])
						groupNode.ForeColor = intrinsicColor;
					if (setTable != null)
					{
						foreach (DataRow setRow in setTable.Rows)
						{
							if (!setRow["EngageID"].Equals(row["ID"])) continue;
							TreeNode characterNode = groupNode.Nodes.Add((setRow["CharacterName"] is string) ? (string)setRow["CharacterName"] : string.Empty);
							characterNode.Tag = setRow["CharacterID"];
						}
					}
					if (engage == engageName)
					{
						if (toSelect == null) toSelect = engageNode;
						if (name == groupName) toSelect = groupNode;
					}
				}
			}
			treeViewEngageAnimationList.EndUpdate();
			if (toSelect != null)
			{
				treeViewEngageAnimationList.SelectedNode = toSelect;
				toSelect.EnsureVisible();
			}
		}

		#region Rename
		/// <summary>Starts editing the selected node's label; the tree's AfterLabelEdit handler applies the new name.</summary>
		private static void BeginRename(TreeView tv)
		{
			if (tv.SelectedNode == null) return;
			tv.LabelEdit = true;
			tv.SelectedNode.BeginEdit();
		}

		private void menuItemTVCRename_Click(object sender, System.EventArgs e)
		{
			BeginRename(treeViewCharacter);
		}
		#endregion

		#region New studio, project and group
		private string UniqueChildName(TreeNodeCollection nodes, string baseName)
		{
			ArrayList names = new ArrayList();
			foreach (TreeNode node in nodes) names.Add(node.Text);
			return My3DUtil.GetUniqueName(names, baseName);
		}

		/// <summary>Adds a studio (top-level folder) and selects it for renaming.</summary>
		private void menuItemTVCNewStudioFolder_Click(object sender, System.EventArgs e)
		{
			string name = UniqueChildName(treeViewCharacter.Nodes, "studio");
			AnimationStorer.AddStudioEntry(dsCharacterList, name, string.Empty, string.Empty, Guid.NewGuid().ToString());
			dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(name, null, null, null, null);
			TreeNode node = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, new string[] { name });
			if (node != null) { treeViewCharacter.SelectedNode = node; BeginRename(treeViewCharacter); }
		}

		/// <summary>Adds a project (first-level group) under the selected studio.</summary>
		private void menuItemTVCNewFirstGroup_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isRootNode) return;
			string studio = tvcn.Text;
			string name = UniqueChildName(tvcn.Nodes, "project");
			AnimationStorer.AddProjectEntry(dsCharacterList, studio, name);
			dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(studio, name, null, null, null);
			TreeNode node = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, new string[] { studio, name });
			if (node != null) { treeViewCharacter.SelectedNode = node; BeginRename(treeViewCharacter); }
		}

		/// <summary>Adds a group (second-level group) under the selected project.</summary>
		private void menuItemTVCNewSecondGroup_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isTypeNode) return;
			string studio = tvcn.rootNode.Text;
			string project = tvcn.Text;
			string name = UniqueChildName(tvcn.Nodes, "group");
			AnimationStorer.AddGroupEntry(dsCharacterList, studio, project, name);
			dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(studio, project, name, null, null);
			TreeNode node = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, new string[] { studio, project, name });
			if (node != null) { treeViewCharacter.SelectedNode = node; BeginRename(treeViewCharacter); }
		}
		#endregion

		#region Copy animation
		/// <summary>
		/// Remembers the selected animation type, group or single animation of the selected
		/// character for a later paste; the levels below the selected one stay null.
		/// </summary>
		private void mnuCopyAnimation_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			if (anode == null || selectedCharacterID == -1)
			{
				animationCopyInfo = null;
				return;
			}
			AnimationCopyInfo info = new AnimationCopyInfo();
			info.characterID = selectedCharacterID;
			info.characterType = selectedCharacterType;
			if (anode.isTypeNode)
				info.typeName = anode.Text;
			else if (anode.isGroupNode)
			{
				info.typeName = anode.Parent.Text;
				info.groupName = anode.Text;
			}
			else if (anode.isAnimationNode)
			{
				info.typeName = anode.Parent.Parent.Text;
				info.groupName = anode.Parent.Text;
				info.animationName = anode.Text;
			}
			animationCopyInfo = info;
		}
		#endregion
	}
}
