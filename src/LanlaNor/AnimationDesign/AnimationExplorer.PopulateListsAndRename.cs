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
		private void menuItemTVCNewStudioFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				string newName = "New_Studio";
				ArrayList nameList = new ArrayList();
				DataSet dataSet = AnimationStorer.GetCharacterListDataSet();
				if (dataSet != null)
				{
					foreach (DataRow row in dataSet.Tables["StudioTable"].Rows)
						nameList.Add((string)row["Name"]);
					newName = My3DUtil.GetUniqueName(nameList, newName);
					string studioInfo = string.Empty;
					string studioLink = string.Empty;
					string uniqueIndex = Guid.NewGuid().ToString();
					// With studio info setting enabled the user fills in the info and link first.
					if (this.studioInfoSettingEnabled)
					{
						StudioEditWindow studioEditWindow = new StudioEditWindow(this.graphicWindow, this, null, null, uniqueIndex, this.studioInfoSettingEnabled);
						this.graphicWindow.ShowDialog(studioEditWindow);
						studioInfo = studioEditWindow.StudioInfo;
						studioLink = studioEditWindow.StudioLink;
					}
					AnimationStorer.AddStudioEntry(this.dsCharacterList, newName, studioInfo, studioLink, uniqueIndex);
					BaseExplorerOperation.TVCNodeAttribute newNode = new BaseExplorerOperation.TVCNodeAttribute(newName);
					newNode.AddTo(this.treeViewCharacter.Nodes);
					this.treeViewCharacter.SelectedNode = newNode;
					this.menuItemTVCRename_Click(null, null);
				}
			}
			catch { }
			base.UpdateScene();
		}

		/// <summary>Adds a project under the selected studio (or beside the selected project) and starts renaming it.</summary>
		private void menuItemTVCNewFirstGroup_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
				if (tvcn != null && (tvcn.isRootNode || tvcn.isTypeNode))
				{
					TreeNode rootNode = tvcn.rootNode;
					string newName = My3DUtil.GetUniqueName(NodeTexts(rootNode.Nodes), "New_Project");
					AnimationStorer.AddProjectEntry(dsCharacterList, rootNode.Text, newName);
					BaseExplorerOperation.TVCNodeAttribute newNode = new BaseExplorerOperation.TVCNodeAttribute(newName);
					newNode.AddTo(rootNode.Nodes);
					this.treeViewCharacter.SelectedNode = newNode;
					this.menuItemTVCRename_Click(null, null);
				}
			}
			catch { }
		}

		/// <summary>Adds a group under the selected project (or beside the selected group, named after it) and starts renaming it.</summary>
		private void menuItemTVCNewSecondGroup_Click(object sender, System.EventArgs e)
		{
			try
			{
				BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
				if (tvcn != null && (tvcn.isTypeNode || tvcn.isGroupNode))
				{
					TreeNode typeNode = tvcn.typeNode;
					string newName = tvcn.isGroupNode ? tvcn.Text.Trim() : "New_Group";
					newName = My3DUtil.GetUniqueName(NodeTexts(typeNode.Nodes), newName);
					AnimationStorer.AddGroupEntry(dsCharacterList, tvcn.rootNode.Text, typeNode.Text, newName);
					BaseExplorerOperation.TVCNodeAttribute newNode = new BaseExplorerOperation.TVCNodeAttribute(newName);
					newNode.AddTo(typeNode.Nodes);
					this.treeViewCharacter.SelectedNode = newNode;
					this.menuItemTVCRename_Click(null, null);
				}
			}
			catch { }
		}

		private static ArrayList NodeTexts(TreeNodeCollection nodes)
		{
			ArrayList names = new ArrayList();
			foreach (TreeNode node in nodes) names.Add(node.Text);
			return names;
		}
		#endregion

		#region Studio visibility and properties
		/// <summary>Marks the selected studio hidden in the character list and takes it out of the tree.</summary>
		private void menuItemTVCHideStudio_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			try
			{
				if (treeViewCharacter.SelectedNode != null)
				{
					foreach (DataRow row in this.dsCharacterList.Tables["StudioTable"].Rows)
					{
						if ((string)row["Name"] == this.treeViewCharacter.SelectedNode.Text)
						{
							row["Hidden"] = true;
							AnimationStorer.WriteCharacterListDataSet(this.dsCharacterList);
							this.treeViewCharacter.SelectedNode.Remove();
							break;
						}
					}
				}
			}
			catch { }
		}

		/// <summary>Lets the user unhide studios, then rebuilds the tree keeping the selection.</summary>
		private void menuItemTVCViewHiddenStudio_Click(object sender, System.EventArgs e)
		{
			this.TopMost = false;
			HiddenStudioFolderForm hiddenStudioFolderForm = new HiddenStudioFolderForm(this.graphicWindow, this, this.dsCharacterList);
			if (DialogResult.OK == this.graphicWindow.ShowDialog(hiddenStudioFolderForm))
			{
				BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
				if (tvcn != null)
					PopulateTypeAndCharacterTreeNodes(
						tvcn.rootNode == null ? null : tvcn.rootNode.Text,
						tvcn.typeNode == null ? null : tvcn.typeNode.Text,
						tvcn.groupNode == null ? null : tvcn.groupNode.Text,
						tvcn.characterNode == null ? null : tvcn.characterNode.Text,
						tvcn.meshNode == null ? null : tvcn.meshNode.Text);
				else
					PopulateTypeAndCharacterTreeNodes(null, null, null, null, null);
			}
			base.UpdateScene();
		}

		private void menuItemPropertiesCharacter_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode != null)
				AnimationStorer.ShowCharacterFileInfo((BaseExplorerOperation.TVCNodeAttribute)this.treeViewCharacter.SelectedNode,
					this.graphicWindow, true, ref this.dsCharacterIndividual);
		}

		/// <summary>
		/// Return loads the selected character, Escape closes the explorer; the keys that end a
		/// rename belong to the node's label.
		/// </summary>
		private void AnimationExplorer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			foreach (TreeView tv in new TreeView[] { treeViewCharacter, treeViewAnimationList, treeViewEngageAnimationList })
				if (tv.SelectedNode != null && tv.SelectedNode.IsEditing)
					return;
			if (e.KeyCode == Keys.Return)
				btnSelectCharacter_Click(null, null);
			else if (e.KeyCode == Keys.Escape)
				this.Close();
		}
		#endregion

		#region Character tree mouse and drag
		/// <summary>Records the press for double-click detection and as the drag source; a right press selects the node.</summary>
		private void treeViewCharacter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeView tv = (TreeView)sender;
			if (tv.SelectedNode != null && tv.SelectedNode.IsEditing)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcNode = tv.GetNodeAt(e.X, e.Y) as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcNode == null)
				return;
			if (e.Button == MouseButtons.Left)
			{
				this.characterNodeSavedTime2 = this.characterNodeSavedTime;
				this.characterNodeSavedTime = DateTime.Now;
				this.mouseDownOnSameNodeTVC = (tvcNode == this.characterNodeSaved);
				this.characterNodeSaved = tvcNode;
				if (!tvcNode.isMeshNode)
					this.tvcDragDropNodeSave = tvcNode;
			}
			else if (e.Button == MouseButtons.Right)
			{
				tv.SelectedNode = tvcNode;
			}
		}

		/// <summary>A quick second click on the same node loads it, as the Load button does.</summary>
		private void treeViewCharacter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			double milliSeconds = (DateTime.Now - this.characterNodeSavedTime2).TotalMilliseconds;
			if (e.Button == MouseButtons.Left && this.mouseDownOnSameNodeTVC && milliSeconds < this.clickInterval)
			{
				this.mouseDownOnSameNodeTVC = false;
				this.characterNodeSaved = null;
				btnSelectCharacter_Click(null, null);
			}
		}

		private void treeViewCharacter_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				if (this.tvcDragDropNodeSave != null)
					this.tvcDragDropNodeSave.ForeColor = ((TreeView)sender).ForeColor;
				this.tvcDragDropNodeSave = null;
			}
			if (e.Button == MouseButtons.Left && this.tvcDragDropNodeSave != null)
			{
				BaseExplorerOperation.TVCNodeAttribute tvcNode = (BaseExplorerOperation.TVCNodeAttribute)this.tvcDragDropNodeSave;
				// Studio and mesh nodes are never dragged.
				if (!tvcNode.isRootNode && !tvcNode.isMeshNode)
				{
					this.tvcDragDropNodeSave.ForeColor = System.Drawing.Color.Purple;
					((TreeView)sender).DoDragDrop(this.tvcDragDropNodeSave, DragDropEffects.Move);
				}
			}
		}

		/// <summary>Only nodes dragged within this same tree are accepted.</summary>
		private void treeViewCharacter_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode node = e.Data.GetData(typeof(BaseExplorerOperation.TVCNodeAttribute)) as TreeNode;
			e.Effect = (node != null && node.TreeView == sender) ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void treeViewCharacter_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcNode = e.Data.GetData(typeof(BaseExplorerOperation.TVCNodeAttribute)) as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcNode == null || tvcNode.isTypeNode || tvcNode.isGroupNode || tvcNode.isCharacterNode)
				BaseExplorerOperation.PerformMovingNodeParentSelectionOnDragOver((TreeView)sender, e,
					typeof(BaseExplorerOperation.TVCNodeAttribute), true, ref this.TVCdragOverTimeSave, false, false);
		}

		/// <summary>
		/// Moves the dragged project, group or character one level under the selected studio,
		/// project or group, in the stored character list and then in the tree. A same-named
		/// node in the target refuses the move.
		/// </summary>
		private void treeViewCharacter_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				BaseExplorerOperation.TVCNodeAttribute target = ((TreeView)sender).SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
				BaseExplorerOperation.TVCNodeAttribute dragged = e.Data.GetData(typeof(BaseExplorerOperation.TVCNodeAttribute)) as BaseExplorerOperation.TVCNodeAttribute;
				if (target == null || dragged == null || dragged.Parent == target)
					return;
				foreach (TreeNode node in target.Nodes)
				{
					if (node.Text == dragged.Text)
					{
						MessageBox.Show("Failed to relocate the node. Because the destination node already has a node with the same name.");
						return;
					}
				}
				bool success = false;
				if (dragged.isTypeNode && target.isRootNode)
				{
					success = true;
					AnimationStorer.RelocateProjectEntry(this.dsCharacterList, dragged.rootNode.Text, target.Text, dragged.Text);
				}
				else if (dragged.isGroupNode && target.isTypeNode)
				{
					success = true;
					AnimationStorer.RelocateGroupEntry(this.dsCharacterList, dragged.rootNode.Text, dragged.typeNode.Text,
						target.rootNode.Text, target.typeNode.Text, dragged.Text);
				}
				else if (dragged.isCharacterNode && target.isGroupNode)
				{
					success = true;
					AnimationStorer.RelocateCharacterEntry(this.dsCharacterList, dragged.rootNode.Text, dragged.typeNode.Text, dragged.groupNode.Text,
						target.rootNode.Text, target.typeNode.Text, target.groupNode.Text, dragged.Text);
				}
				if (success)
				{
					this.dsCharacterIndividual = null;
					if (this.dsCharacterList != null)
						this.dsCharacterList.Dispose();
					this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
					dragged.Remove();
					target.Nodes.Add(dragged);
					BaseExplorerOperation.UpdateCharacterNodeHierarchyInfo(treeViewCharacter);
					treeViewCharacter.SelectedNode = null;
					treeViewCharacter.SelectedNode = dragged;
					treeViewCharacter.SelectedNode.EnsureVisible();
				}
			}
			catch { }
		}
		#endregion

		#region Animation and engaged-animation tree clicks
		/// <summary>Records a left press for double-click detection; a right press selects the node under the cursor.</summary>
		private static void RecordPress(TreeView tv, MouseEventArgs e, ref TreeNode nodeSaved, ref DateTime savedTime, ref DateTime savedTime2, ref bool sameNode)
		{
			if (tv.SelectedNode != null && tv.SelectedNode.IsEditing)
				return;
			TreeNode node = tv.GetNodeAt(e.X, e.Y);
			if (node == null)
				return;
			if (e.Button == MouseButtons.Left)
			{
				savedTime2 = savedTime;
				savedTime = DateTime.Now;
				sameNode = (node == nodeSaved);
				nodeSaved = node;
			}
			else if (e.Button == MouseButtons.Right)
			{
				tv.SelectedNode = node;
			}
		}

		private void treeViewAnimationList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RecordPress((TreeView)sender, e, ref animationNodeSaved, ref animationNodeSavedTime, ref animationNodeSavedTime2, ref mouseDownOnSameNodeTVA);
		}

		/// <summary>A quick second click on the same animation loads it with the character, as the button does.</summary>
		private void treeViewAnimationList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.mouseDownOnSameNodeTVA &&
				(DateTime.Now - this.animationNodeSavedTime2).TotalMilliseconds < this.clickInterval)
			{
				this.mouseDownOnSameNodeTVA = false;
				this.animationNodeSaved = null;
				btnSelectWithAnimation_Click(null, null);
			}
		}

		private void treeViewEngageAnimationList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RecordPress((TreeView)sender, e, ref engageAnimationNodeSaved, ref engageAnimationNodeSavedTime, ref engageAnimationNodeSavedTime2, ref mouseDownOnSameNodeTVE);
		}

		/// <summary>A quick second click on the same engaged animation loads it, as the button does.</summary>
		private void treeViewEngageAnimationList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.mouseDownOnSameNodeTVE &&
				(DateTime.Now - this.engageAnimationNodeSavedTime2).TotalMilliseconds < this.clickInterval)
			{
				this.mouseDownOnSameNodeTVE = false;
				this.engageAnimationNodeSaved = null;
				btnSelectEngagedAnimation_Click(null, null);
			}
		}
		#endregion

		#region Animation groups
		/// <summary>Adds a uniquely named animation group to the type selected in the animation list (or the type of the selected group).</summary>
		private void mnuNewAniGroup_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			if (anode == null || dsCharacterIndividual == null)
				return;
			TreeNode typeNode = anode.isTypeNode ? anode : anode.isGroupNode ? anode.Parent : anode.isAnimationNode ? anode.Parent.Parent : null;
			if (typeNode == null)
				return;
			string typeName = typeNode.Text;
			string newGroupName = My3DUtil.GetUniqueName(NodeTexts(typeNode.Nodes), AnimationStorer.NewGroupFolderName);
			AnimationStorer.CreateNewAnimationGroup(dsCharacterIndividual, typeName, newGroupName);
			AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
			PopulateAnimationList(typeName, newGroupName, null);
		}
		#endregion

		#region Animation rename
		/// <summary>Starts renaming an animation group or animation; intrinsic ones, types and engaged animations (renamed in the engage tree) keep their names.</summary>
		private void menuItemTVARename_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			if (anode == null || anode.isTypeNode || anode.isIntrinsic || dsCharacterIndividual == null)
				return;
			TreeNode typeNode = anode.isGroupNode ? anode.Parent : anode.Parent.Parent;
			if (typeNode.Text == BoneAction.Type.Engaged.ToString())
				return;
			BeginRename(treeViewAnimationList);
		}

		/// <summary>
		/// Applies a new group name (its ActionGroupTable row and the group's actions) or action
		/// name (its ActionTable row) in the listed character's data set and saves it. Empty,
		/// over-long, invalid and duplicate names are refused.
		/// </summary>
		private void treeViewAnimationList_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			((TreeView)sender).LabelEdit = false;
			if (e.Label == null)
				return;
			BaseExplorerOperation.AnimationNode anode = e.Node as BaseExplorerOperation.AnimationNode;
			string newName = e.Label.Trim();
			bool clash = false;
			if (e.Node.Parent != null)
				foreach (TreeNode node in e.Node.Parent.Nodes)
					if (node != e.Node && node.Text == newName) clash = true;
			if (anode == null || anode.isTypeNode || e.Label.Length > 100 || newName == string.Empty || clash || dsCharacterIndividual == null ||
				AnimationStorer.NameContainsInvalidCharacterWhiteSpaceAllowed(newName, true))
			{
				e.CancelEdit = true;
				return;
			}
			string oldName = e.Node.Text;
			if (anode.isGroupNode)
			{
				string typeName = e.Node.Parent.Text;
				foreach (DataRow row in dsCharacterIndividual.Tables["ActionGroupTable"].Rows)
					if ((string)row["TypeName"] == typeName && (string)row["Name"] == oldName)
						row["Name"] = newName;
				foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
					if ((string)row["TypeName"] == typeName && (string)row["GroupName"] == oldName)
						row["GroupName"] = newName;
			}
			else if (anode.isAnimationNode)
			{
				foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
					if ((int)row["ID"] == anode.actionID)
						row["Name"] = newName;
			}
			AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
			e.CancelEdit = true;
			e.Node.Text = newName;
		}
		#endregion

		#region Engaged-animation rename
		/// <summary>Starts renaming an engage entry or group; intrinsic entries and character nodes keep their names.</summary>
		private void menuItemTVERename_Click(object sender, System.EventArgs e)
		{
			if (treeViewEngageAnimationList.SelectedNode == null)
				return;
			TVENodeAttribute tven = new TVENodeAttribute(treeViewEngageAnimationList.SelectedNode, this);
			if (tven.isCharacterNode || tven.isIntrinsic)
				return;
			BeginRename(treeViewEngageAnimationList);
		}

		/// <summary>
		/// Applies a new engage entry name (the rows' GroupName) or group name (the row's Name) in
		/// dsEngage and saves it. Empty names, names over 100 characters, invalid characters and
		/// names already used beside the node are refused.
		/// </summary>
		private void treeViewEngageAnimationList_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			((TreeView)sender).LabelEdit = false;
			if (e.Label == null)
				return;
			string newName = e.Label.Trim();
			TVENodeAttribute tven = new TVENodeAttribute(e.Node, this);
			TreeNodeCollection siblings = (e.Node.Parent == null) ? ((TreeView)sender).Nodes : e.Node.Parent.Nodes;
			bool clash = false;
			foreach (TreeNode node in siblings)
				if (node != e.Node && node.Text == newName) clash = true;
			if (e.Label.Length > 100 || newName == string.Empty || clash || tven.isCharacterNode || dsEngage == null ||
				AnimationStorer.NameContainsInvalidCharacterWhiteSpaceAllowed(newName, true))
			{
				e.CancelEdit = true;
				return;
			}
			string oldName = e.Node.Text;
			// Each engaged character's actions carry the entry and group names of their engage
			// row, so they are renamed with it.
			Hashtable renamed = new Hashtable();
			foreach (DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
			{
				if (tven.isGroupNode && (row["GroupName"] as string) == oldName)
					row["GroupName"] = newName;
				else if (tven.isAnimationNode && (row["GroupName"] as string) == e.Node.Parent.Text && (row["Name"] as string) == oldName)
					row["Name"] = newName;
				else
					continue;
				renamed[(int)row["ID"]] = row;
			}
			Hashtable characterIDs = new Hashtable();
			foreach (DataRow setRow in dsEngage.Tables["SetTable"].Rows)
				if (renamed.ContainsKey((int)setRow["EngageID"]))
					characterIDs[(int)setRow["CharacterID"]] = true;
			foreach (int characterID in characterIDs.Keys)
			{
				DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
				if (dsCharacter == null)
					continue;
				foreach (DataRow actionRow in dsCharacter.Tables["ActionTable"].Rows)
				{
					if ((string)actionRow["TypeName"] != BoneAction.Type.Engaged.ToString() || !(actionRow["EngageID"] is int))
						continue;
					DataRow engageRow = renamed[(int)actionRow["EngageID"]] as DataRow;
					if (engageRow == null)
						continue;
					actionRow["GroupName"] = engageRow["GroupName"];
					actionRow["Name"] = engageRow["Name"];
				}
				AnimationStorer.WriteCharacterIndividualDataSet(dsCharacter);
			}
			AnimationStorer.WriteEngageActionDataSet(dsEngage);
			// The cached data set of the listed character is reread so it sees the new names.
			if (dsCharacterIndividual != null && ListedCharacterNode != null && characterIDs.ContainsKey(ListedCharacterNode.characterID))
				dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(ListedCharacterNode.characterID);
			e.CancelEdit = true;
			e.Node.Text = newName;
		}
		#endregion

		#region Copy animation
		/// <summary>The character whose animations the animation list shows: that of the node selected in the character tree.</summary>
		private BaseExplorerOperation.TVCNodeAttribute ListedCharacterNode
		{
			get
			{
				BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
				if (tvcn == null || tvcn.characterNode == null || tvcn.characterNode.characterID == -1)
					return null;
				return tvcn.characterNode;
			}
		}

		/// <summary>
		/// Remembers the selected animation type, group or single animation of the selected
		/// character for a later paste; the levels below the selected one stay null.
		/// </summary>
		private void mnuCopyAnimation_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			BaseExplorerOperation.TVCNodeAttribute character = ListedCharacterNode;
			if (anode == null || character == null)
			{
				animationCopyInfo = null;
				return;
			}
			AnimationCopyInfo info = new AnimationCopyInfo();
			info.characterID = character.characterID;
			info.characterType = character.characterType;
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

		/// <summary>
		/// Copies the remembered type, group or animation into the selected character. A single
		/// animation goes into the group selected in the animation list (or a group of its own
		/// name when none is selected); groups and types keep their group names. The list is
		/// then rebuilt on the pasted items.
		/// </summary>
		private void mnuPasteAnimation_Click(object sender, System.EventArgs e)
		{
			AnimationCopyInfo info = animationCopyInfo;
			BaseExplorerOperation.TVCNodeAttribute character = ListedCharacterNode;
			if (info == null || character == null || dsCharacterIndividual == null)
				return;
			if (!info.CopyWholeType && !info.CopyWholeGroup && !info.CopySingleAnimation)
				return;
			string destGroupName = info.groupName;
			if (info.CopySingleAnimation)
			{
				BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
				if (anode != null && anode.isGroupNode)
					destGroupName = anode.Text;
				else if (anode != null && anode.isAnimationNode)
					destGroupName = anode.Parent.Text;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool copied = AnimationStorer.CopyAnimation(info.characterID, info.typeName, info.groupName, info.animationName,
				character.characterID, dsCharacterIndividual, destGroupName);
			Cursor.Current = Cursors.Default;
			if (copied)
				PopulateAnimationList(info.typeName, info.CopyWholeType ? null : destGroupName, info.animationName);
		}
		#endregion
	}
}
