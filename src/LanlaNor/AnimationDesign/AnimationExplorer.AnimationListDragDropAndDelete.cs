/*
 * Handles the explorer's animation tree, engage tree and character tree: it moves nodes by drag
 * and drop, deletes them, shows information, imports, copies and exports. A drag starts in
 * MouseMove from the node recorded at selection time. It is coloured purple and stored in a guard
 * field until the drop or the next buttonless mouse move clears it. DragDrop reads its target from
 * the tree's SelectedNode, so it relies on the DragOver helper to keep the selection on the node
 * under the cursor. Each edit runs in the same order: change rows in dsCharacterIndividual,
 * dsEngage or dsCharacterList, write them through AnimationStorer, then rebuild the affected trees
 * from the stored data.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationExplorer : LanlaNor.FrontOperationForm
	{
		#region Animation list selection and drag
		/// <summary>
		/// Selection state is saved here because MouseMove starts a drag from animationNodeSaved
		/// rather than from the node under the cursor.
		/// </summary>
		private void treeViewAnimationList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.SaveATVSelectionInfo();
		}

		/// <summary>A pressed animation (not intrinsic, not engaged) is dragged while the left button is held.</summary>
		private void treeViewAnimationList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeView tv = (TreeView)sender;
			// With no button held, any earlier drag is over: its node gets the tree's colour back
			// and the guard is cleared so that the next press can start a new drag.
			if (e.Button == MouseButtons.None)
			{
				if (this.tvaDragDropNodeSave != null)
					this.tvaDragDropNodeSave.ForeColor = tv.ForeColor;
				this.tvaDragDropNodeSave = null;
				return;
			}
			BaseExplorerOperation.AnimationNode anode = this.animationNodeSaved as BaseExplorerOperation.AnimationNode;
			// The null check on anode comes before anode.Parent.Parent is read. Parent.Parent is
			// the type node (animation, then group, then type), and animations under the Engaged
			// type are moved in the engage tree instead.
			if (e.Button == MouseButtons.Left && this.tvaDragDropNodeSave == null && anode != null && anode.isAnimationNode
				&& !anode.isIntrinsic && anode.Parent.Parent.Text != BoneAction.Type.Engaged.ToString())
			{
				this.tvaDragDropNodeSave = anode;
				anode.ForeColor = System.Drawing.Color.Purple;
				// DoDragDrop blocks until the drag ends, and the guard field stops further mouse
				// moves during it from starting a second drag.
				tv.DoDragDrop(anode, DragDropEffects.Move);
			}
		}

		private void treeViewAnimationList_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode node = e.Data.GetData(typeof(BaseExplorerOperation.AnimationNode)) as TreeNode;
			// Only an AnimationNode from this same tree is accepted, so data dragged from other
			// controls shows the no-drop effect.
			e.Effect = (node != null && node.TreeView == sender) ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void treeViewAnimationList_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			BaseExplorerOperation.PerformMovingNodeParentSelectionOnDragOver((TreeView)sender, e,
				typeof(BaseExplorerOperation.AnimationNode), true, ref this.TVAdragOverTimeSave, false, false);
		}

		/// <summary>Moves the dragged animation into the group under the cursor (same type only) and saves the character.</summary>
		private void treeViewAnimationList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The target is the selected node rather than the point of the drop, which is why the
			// DragOver handler has to keep the selection under the cursor.
			BaseExplorerOperation.AnimationNode target = ((TreeView)sender).SelectedNode as BaseExplorerOperation.AnimationNode;
			BaseExplorerOperation.AnimationNode dragged = e.Data.GetData(typeof(BaseExplorerOperation.AnimationNode)) as BaseExplorerOperation.AnimationNode;
			if (dragged != null)
				dragged.ForeColor = ((TreeView)sender).ForeColor;
			// Colour and guard are reset before the checks below, so a rejected drop also leaves
			// the node in its normal colour.
			this.tvaDragDropNodeSave = null;
			if (target == null || dragged == null || !dragged.isAnimationNode || dsCharacterIndividual == null)
				return;
			// A drop on an animation means that animation's group, and a drop on a type node gives
			// null and is ignored.
			TreeNode targetGroup = target.isGroupNode ? target : target.isAnimationNode ? target.Parent : null;
			// Dropping into its own group changes nothing. A group under a different type node is
			// rejected, so an animation never changes its type.
			if (targetGroup == null || targetGroup == dragged.Parent || targetGroup.Parent != dragged.Parent.Parent)
				return;
			string typeName = targetGroup.Parent.Text;
			// Only the stored row is changed, not the tree. The tree is rebuilt from the written
			// data below, with the new group and the animation's name passed in.
			foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
			{
				if ((int)row["ID"] == dragged.actionID)
					row["GroupName"] = targetGroup.Text;
			}
			AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
			PopulateAnimationList(typeName, targetGroup.Text, dragged.Text);
		}
		#endregion

		#region Engaged-animation selection and drag
		private void treeViewEngageAnimationList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.SaveETVSelectionInfo();
		}

		/// <summary>A pressed engage entry (not intrinsic) is dragged while the left button is held.</summary>
		private void treeViewEngageAnimationList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeView tv = (TreeView)sender;
			// Same cleanup as in the animation tree, but using the engage tree's own guard field.
			if (e.Button == MouseButtons.None)
			{
				if (this.tveDragDropNodeSave != null)
					this.tveDragDropNodeSave.ForeColor = tv.ForeColor;
				this.tveDragDropNodeSave = null;
				return;
			}
			if (e.Button == MouseButtons.Left && this.tveDragDropNodeSave == null && this.engageAnimationNodeSaved != null)
			{
				// TVENodeAttribute classifies the saved node, so only non-intrinsic animation
				// entries can be dragged, while groups and characters stay in place.
				TVENodeAttribute tven = new TVENodeAttribute(this.engageAnimationNodeSaved, this);
				if (tven.isAnimationNode && !tven.isIntrinsic)
				{
					this.tveDragDropNodeSave = this.engageAnimationNodeSaved;
					this.tveDragDropNodeSave.ForeColor = System.Drawing.Color.Purple;
					tv.DoDragDrop(this.tveDragDropNodeSave, DragDropEffects.Move);
				}
			}
		}

		private void treeViewEngageAnimationList_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
			e.Effect = (node != null && node.TreeView == sender) ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void treeViewEngageAnimationList_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			BaseExplorerOperation.PerformMovingNodeParentSelectionOnDragOver((TreeView)sender, e,
				typeof(TreeNode), true, ref this.TVEdragOverTimeSave, false, false);
		}

		/// <summary>
		/// Moves the dragged engage entry into the engage group under the cursor: its engage row
		/// and the engaged actions of its characters take the new group name.
		/// </summary>
		private void treeViewEngageAnimationList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode dragged = e.Data.GetData(typeof(TreeNode)) as TreeNode;
			TreeNode target = ((TreeView)sender).SelectedNode;
			if (dragged != null)
				dragged.ForeColor = ((TreeView)sender).ForeColor;
			this.tveDragDropNodeSave = null;
			// An entry's Tag holds its engage ID as an int, and a node without one is not an entry
			// that can be moved.
			if (dragged == null || target == null || dsEngage == null || !(dragged.Tag is int))
				return;
			// The code climbs at most two levels to reach a top-level group. A top-level node is
			// the group itself, its child gives its parent, and a node three levels deep (group,
			// entry, child) gives its grandparent.
			TreeNode targetGroup = target.Parent == null ? target : target.Parent.Parent == null ? target.Parent : target.Parent.Parent;
			if (targetGroup == dragged.Parent)
				return;
			// Names must be unique within a group, and a clash stops the move before any data
			// changes.
			foreach (TreeNode node in targetGroup.Nodes)
			{
				if (node.Text == dragged.Text)
				{
					MessageBox.Show("Failed to relocate the node. Because the destination node already has a node with the same name.");
					return;
				}
			}
			int engageID = (int)dragged.Tag;
			// The engage row changes only in memory here and is written after every character's
			// dataset has been updated.
			foreach (DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
			{
				if ((int)row["ID"] == engageID)
					row["GroupName"] = targetGroup.Text;
			}
			// The group name is also stored on each participating character's Engaged action rows,
			// so each of those datasets is loaded, updated and written in turn.
			foreach (int characterID in EngagedCharacterIDs(engageID))
			{
				DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
				if (dsCharacter == null)
					continue;
				foreach (DataRow actionRow in dsCharacter.Tables["ActionTable"].Rows)
				{
					// The `is int` test skips rows whose EngageID is empty before the cast.
					if ((string)actionRow["TypeName"] == BoneAction.Type.Engaged.ToString() && actionRow["EngageID"] is int && (int)actionRow["EngageID"] == engageID)
						actionRow["GroupName"] = targetGroup.Text;
				}
				AnimationStorer.WriteCharacterIndividualDataSet(dsCharacter);
			}
			AnimationStorer.WriteEngageActionDataSet(dsEngage);
			PopulateEngageAnimationTreeView(targetGroup.Text, dragged.Text);
		}

		// The characters taking part in the engage entry.
		private ArrayList EngagedCharacterIDs(int engageID)
		{
			// Each character is added only once even when it has several SetTable rows for the
			// entry, so its dataset is loaded and written only once. An entry with no rows gives
			// an empty list.
			ArrayList characterIDs = new ArrayList();
			foreach (DataRow setRow in dsEngage.Tables["SetTable"].Rows)
			{
				if ((int)setRow["EngageID"] == engageID && !characterIDs.Contains((int)setRow["CharacterID"]))
					characterIDs.Add((int)setRow["CharacterID"]);
			}
			return characterIDs;
		}
		#endregion

		#region Deleting
		/// <summary>
		/// Deletes the selected animation, or the selected group with its animations, from the
		/// listed character after confirmation. Intrinsic and engaged animations are kept (engaged
		/// ones are deleted in the engage tree).
		/// </summary>
		private void menuItemTVADelete_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			// Type nodes and intrinsic nodes cannot be deleted.
			if (anode == null || anode.isTypeNode || anode.isIntrinsic || dsCharacterIndividual == null)
				return;
			// A group sits one level below its type node and an animation two levels below.
			TreeNode typeNode = anode.isGroupNode ? anode.Parent : anode.Parent.Parent;
			string typeName = typeNode.Text;
			if (typeName == BoneAction.Type.Engaged.ToString())
				return;
			if (MessageBox.Show("Delete \"" + anode.Text + "\"?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			string groupName = anode.isGroupNode ? anode.Text : anode.Parent.Text;
			if (anode.isAnimationNode)
			{
				AnimationStorer.DeleteActionEntryInIndividualDataSet(dsCharacterIndividual, anode.actionID);
			}
			else
			{
				// The IDs are collected first so that the deletions do not run while the Rows
				// collection is being enumerated.
				ArrayList actionIDs = new ArrayList();
				foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
				{
					if ((string)row["TypeName"] == typeName && (string)row["GroupName"] == groupName)
						actionIDs.Add((int)row["ID"]);
				}
				foreach (int actionID in actionIDs)
					AnimationStorer.DeleteActionEntryInIndividualDataSet(dsCharacterIndividual, actionID);
				// Select() returns an array of the rows, so row.Delete() inside the loop does not
				// disturb the enumeration.
				foreach (DataRow row in dsCharacterIndividual.Tables["ActionGroupTable"].Select())
				{
					if ((string)row["TypeName"] == typeName && (string)row["Name"] == groupName)
						row.Delete();
				}
				// AcceptChanges removes the rows marked as deleted and also commits every other
				// pending change in the dataset.
				dsCharacterIndividual.AcceptChanges();
			}
			AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
			// After deleting an animation its group is passed back, and after deleting a whole
			// group null is passed instead.
			PopulateAnimationList(typeName, anode.isAnimationNode ? groupName : null, null);
		}

		/// <summary>
		/// Deletes the selected engage entry, or every entry of the selected engage group, after
		/// confirmation: the engaged actions of its characters, its rows and its sounds.
		/// Intrinsic entries are kept.
		/// </summary>
		private void menuItemTVEDelete_Click(object sender, System.EventArgs e)
		{
			TreeNode node = treeViewEngageAnimationList.SelectedNode;
			if (node == null || dsEngage == null)
				return;
			TVENodeAttribute tven = new TVENodeAttribute(node, this);
			// Character nodes and intrinsic nodes are never deleted. Inside a group, intrinsic
			// children are recognised below by their colour.
			if (tven.isCharacterNode || tven.isIntrinsic)
				return;
			if (MessageBox.Show("Delete \"" + node.Text + "\"?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// Entries are collected before deletion, and a group contributes only its children
			// that are not drawn in intrinsicColor.
			ArrayList entries = new ArrayList();
			if (tven.isAnimationNode)
				entries.Add(node);
			else
				foreach (TreeNode child in node.Nodes)
					if (child.ForeColor != intrinsicColor)
						entries.Add(child);
			foreach (TreeNode entry in entries)
			{
				if (!(entry.Tag is int))
					continue;
				int engageID = (int)entry.Tag;
				foreach (int characterID in EngagedCharacterIDs(engageID))
				{
					DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					if (dsCharacter == null)
						continue;
					// The Engaged actions for this engage ID are removed from each participating
					// character and saved before the engage entry itself is removed.
					AnimationStorer.DeleteActionEntryInIndividualDataSet(dsCharacter, characterID, string.Empty, string.Empty, engageID, BoneAction.Type.Engaged.ToString());
					AnimationStorer.WriteCharacterIndividualDataSet(dsCharacter);
				}
				AnimationStorer.DeleteEntryInEngageDataSet(dsEngage, engageID, -1, -1);
			}
			AnimationStorer.WriteEngageActionDataSet(dsEngage);
			// The listed character's dataset is reloaded so that the animation list shows the
			// Engaged actions removed above.
			if (ListedCharacterNode != null)
				dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(ListedCharacterNode.characterID);
			// When a single entry is deleted, its group is passed so that the engage tree returns
			// to it.
			PopulateEngageAnimationTreeView(tven.isAnimationNode ? node.Parent.Text : null, null);
			PopulateAnimationList(string.Empty, string.Empty, string.Empty);
		}

		/// <summary>
		/// Deletes the selected studio, project, group, character or skin from the library after
		/// confirmation. A character in use in the scene is kept.
		/// </summary>
		private void menuItemTVCDelete_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || tvcn.isIntrinsic)
				return;
			if (tvcn.isCharacterNode)
			{
				// A character found among the graphic window's contained characters cannot be
				// deleted, and the method returns before the confirmation.
				foreach (Character character in ((AbstractGraphicWindow)this.graphicWindow).containedCharacters)
				{
					if (character.characterID == tvcn.characterID)
					{
						MessageBox.Show("The object is in use in the scene and can not be deleted.");
						return;
					}
				}
			}
			if (MessageBox.Show("Delete \"" + tvcn.Text + "\"?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// The engage dataset is loaded on demand because deleting a character, group, project
			// or studio also changes engage data.
			if (this.dsEngage == null)
				this.dsEngage = AnimationStorer.GetEngageActionDataSet();
			// The texts are captured before the deletion so that the tree can be rebuilt at the
			// right place afterwards.
			string rootText = tvcn.rootNode != null ? tvcn.rootNode.Text : null;
			string typeText = tvcn.typeNode != null ? tvcn.typeNode.Text : null;
			string groupText = tvcn.groupNode != null ? tvcn.groupNode.Text : null;
			// Exactly one branch runs, chosen by the kind of node that was selected.
			if (tvcn.isMeshNode)
				BaseExplorerOperation.DeleteMesh(tvcn, this.dsCharacterList, this.dsCharacterIndividual);
			else if (tvcn.isCharacterNode)
				AnimationStorer.DeleteCharacterEntry(this.dsCharacterList, this.dsEngage, rootText, typeText, groupText, tvcn.Text);
			else if (tvcn.isGroupNode)
				AnimationStorer.DeleteGroupEntry(this.dsCharacterList, this.dsEngage, rootText, typeText, tvcn.Text);
			else if (tvcn.isTypeNode)
				AnimationStorer.DeleteProjectEntry(this.dsCharacterList, this.dsEngage, rootText, tvcn.Text);
			else if (tvcn.isRootNode)
				AnimationStorer.DeleteStudioEntry(this.dsCharacterList, this.dsEngage, tvcn.Text);
			AnimationStorer.WriteEngageActionDataSet(this.dsEngage);

			// The listed character may have been deleted, so its dataset is dropped and the
			// animation list is emptied.
			this.dsCharacterIndividual = null;
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			treeViewAnimationList.Nodes.Clear();
			// After deleting a skin, its character is passed back. Otherwise the deleted level and
			// those below it become null; deleting a group, for example, passes root and type with
			// a null group.
			if (tvcn.isMeshNode)
				PopulateTypeAndCharacterTreeNodes(rootText, typeText, groupText, tvcn.characterNode.Text, null);
			else
				PopulateTypeAndCharacterTreeNodes(tvcn.isRootNode ? null : rootText, tvcn.isRootNode || tvcn.isTypeNode ? null : typeText,
					tvcn.isCharacterNode ? groupText : null, null, null);
			PopulateEngageAnimationTreeView(null, null);
		}
		#endregion

		#region Information and import
		/// <summary>Shows the information and link stored for the studio of the selected node.</summary>
		private void menuItemTVCStudioInfo_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || tvcn.rootNode == null || this.dsCharacterList == null)
				return;
			// The first studio row whose name matches is shown, and if none matches no message
			// appears.
			foreach (DataRow row in this.dsCharacterList.Tables["StudioTable"].Rows)
			{
				if ((string)row["Name"] != tvcn.rootNode.Text)
					continue;
				string information = row["Information"] as string;
				string link = row["Link"] as string;
				MessageBox.Show((string.IsNullOrEmpty(information) ? "No information." : information)
					+ (string.IsNullOrEmpty(link) ? string.Empty : "\r\n\r\n" + link), tvcn.rootNode.Text);
				return;
			}
		}

		/// <summary>Shows the type, group, name, length and sound of the selected animation.</summary>
		private void menuItemTVAPropery_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			if (anode == null || !anode.isAnimationNode || dsCharacterIndividual == null)
				return;
			foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
			{
				if ((int)row["ID"] != anode.actionID)
					continue;
				// Empty or missing values fall back to zero. For example, 120 time scales at 0.05
				// s each give a length of 6, shown as "6" by the "0.###" format.
				int maxTimeScaleReading = row["MaxTimeScaleReading"] is int ? (int)row["MaxTimeScaleReading"] : 0;
				float secondsPerTimeScale = row["SecondsPerTimeScale"] is float ? (float)row["SecondsPerTimeScale"] : 0f;
				BaseExplorerOperation.TVCNodeAttribute character = ListedCharacterNode;
				// Sound files are named from the character and action IDs: character 3 with action
				// 17 gives CH_3_AC_17.wav.
				bool hasSound = character != null && File.Exists(Path.Combine(BaseSoundManager.soundFilePath, "CH_" + character.characterID + "_AC_" + anode.actionID + ".wav"));
				MessageBox.Show(
					"Type: " + row["TypeName"] + "\r\n" +
					"Group: " + row["GroupName"] + "\r\n" +
					"Name: " + row["Name"] + "\r\n" +
					"Time scales: " + maxTimeScaleReading + "\r\n" +
					"Length: " + (maxTimeScaleReading * secondsPerTimeScale).ToString("0.###") + " s\r\n" +
					"Sound: " + (hasSound ? "yes" : "no"),
					"Animation Properties");
				return;
			}
		}

		/// <summary>Imports a DirectX (.x) model into the selected group under its file name (made unique in the group).</summary>
		private void menuItemTVCImportCharacter_X_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isGroupNode)
				return;
			MyOpenFileDialog dialog = new MyOpenFileDialog((AbstractGraphicWindow)this.graphicWindow, null, true,
				AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", "x files (*.x)|*.x", 0, false, false);
			if (dialog.ShowMyDialog() != DialogResult.OK)
				return;
			// The base name is the chosen file's name without its extension, made unique among the
			// group's nodes.
			string name = UniqueNameInGroup(tvcn, AnimationStorer.GetFileNameNoExtensionFromFullName(dialog.FileName));
			StandardCharacter character;
			Cursor.Current = Cursors.WaitCursor;
			bool imported = AnimationStorer.ImportCharacterStatic(this.dsCharacterList, (AbstractGraphicWindow)this.graphicWindow, dialog.FileName,
				out character, null, tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, name, string.Empty);
			Cursor.Current = Cursors.Default;
			if (!imported)
			{
				MessageBox.Show("The selected file is not a valid x file.");
				return;
			}
			// The list dataset is reloaded and the tree rebuilt with the new name so that the
			// imported character is shown.
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, name, null);
		}
		#endregion

		#region Copying and exporting
		/// <summary>Makes a copy of the selected character, animations included, under a unique name in its group.</summary>
		private void menuItemTVCCopy_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			// A characterID of -1 excludes the node from copying.
			if (tvcn == null || !tvcn.isCharacterNode || tvcn.characterID == -1)
				return;
			ArrayList names = new ArrayList();
			foreach (TreeNode node in tvcn.groupNode.Nodes)
				names.Add(node.Text);
			// The new name is made unique against the texts of all nodes in the character's group.
			string newName = My3DUtil.GetUniqueName(names, tvcn.Text);
			int newCharacterID;
			string genericName;
			Cursor.Current = Cursors.WaitCursor;
			AnimationStorer.CreateCharacterCopy(false, true, this.dsCharacterList, tvcn.characterID, newName, out newCharacterID, out genericName);
			Cursor.Current = Cursors.Default;
			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			// The tree is rebuilt using genericName as returned by CreateCharacterCopy, not the
			// newName passed in.
			PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, genericName, null);
		}

		/// <summary>Saves the recorded sound of the selected animation as a wave file.</summary>
		private void menuItemTVAExportSound_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			BaseExplorerOperation.TVCNodeAttribute character = ListedCharacterNode;
			if (anode == null || !anode.isAnimationNode || character == null)
				return;
			// This uses the same CH_<character>_AC_<action>.wav pattern as the property dialog.
			string soundFile = Path.Combine(BaseSoundManager.soundFilePath, "CH_" + character.characterID + "_AC_" + anode.actionID + ".wav");
			if (!File.Exists(soundFile))
			{
				MessageBox.Show("The animation has no sound.");
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "Wave files (*.wav)|*.wav";
				dialog.FileName = anode.Text + ".wav";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					File.Copy(soundFile, dialog.FileName, true);
			}
		}

		/// <summary>Saves the morph (tween) settings of the selected animation as an XML file.</summary>
		private void menuItemTVAExportMorphSetting_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.AnimationNode anode = treeViewAnimationList.SelectedNode as BaseExplorerOperation.AnimationNode;
			BaseExplorerOperation.TVCNodeAttribute character = ListedCharacterNode;
			if (anode == null || !anode.isAnimationNode || character == null || dsCharacterIndividual == null)
				return;
			// A null result means the animation has no morph settings to export.
			DataSet morphSettings = AnimationStorer.GetMorphSettingExportDataSet(dsCharacterIndividual, character.characterID, anode.actionID);
			if (morphSettings == null)
			{
				MessageBox.Show("The animation has no morph setting.");
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "XML files (*.xml)|*.xml";
				dialog.FileName = anode.Text + ".xml";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					morphSettings.WriteXml(dialog.FileName, XmlWriteMode.WriteSchema);
			}
		}
		#endregion
	}
}
