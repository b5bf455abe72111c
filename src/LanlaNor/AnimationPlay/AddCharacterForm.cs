/*
 * Works as a two-list editor over playSet. The library tree on the left feeds
 * btnAddCharacter_Click, which turns the selected node into a MasterCharacterInfo holding GUIDs
 * and one animation info per usable action row. The right-hand lists are always rebuilt from
 * playSet by PopulateSetCharacters and PopulateAnimations. Their selected indexes are used
 * directly as indexes into characterInfos and animationInfos, so every change must be followed by
 * a rebuild to keep the two in step. The key picker reads and writes keys only through
 * GetCurrentAnimationKey and SetAnimationKey, which act on whatever animation is selected at that
 * moment.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.DirectInput;
using LanlaNor.AnimationDesign;
using TVCNodeAttribute = LanlaNor.AnimationDesign.BaseExplorerOperation.TVCNodeAttribute;

namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// Edits the characters of a play set. Characters are picked from the character library tree
	/// and come with all their animations; each animation can be given a keyboard key. Play sets
	/// can be opened from and saved to the play-set library. After OK the caller reads playSet.
	/// </summary>
	public class AddCharacterForm : FrontOperationForm
	{
		#region Save field
		/// <summary>
		/// Last selected library path, kept across dialogs and stored with the window's settings.
		/// </summary>
		public static string characterRootNodeTextSave;
		/// <summary>
		/// These hold the type, group, character and mesh levels of the same remembered path.
		/// btnAddCharacter_Click writes all five, null where the node has no such level, and Load
		/// hands them back to the tree builder.
		/// </summary>
		public static string characterTypeNodeTextSave;
		public static string characterGroupNodeTextSave;
		public static string characterNodeTextSave;
		public static string characterMeshNodeTextSave;
		#endregion

		/// <summary>
		/// The set being edited; its characterInfos are MasterCharacterInfo objects.
		/// </summary>
		public AnimationPlaySet playSet;

		/// <summary>
		/// The open key picker, or null; the picker clears it when it closes.
		/// </summary>
		public AnimationShortCutKeyForm animationShortCutKeyForm = null;

		/// <summary>
		/// This is filled in Load. If loading fails it stays null, and the add handler then has no
		/// library to read.
		/// </summary>
		private DataSet dsCharacterList;
		/// <summary>
		/// This is passed by ref with characterNodeOfDataSet to the BaseExplorerOperation helpers,
		/// which may replace both as the tree selection moves between characters.
		/// </summary>
		private DataSet dsCharacterIndividual;
		private TreeNode characterNodeOfDataSet;

		#region Controls definitions
		private System.Windows.Forms.Label lblLibrary;
		private System.Windows.Forms.TreeView treeViewCharacter;
		private System.Windows.Forms.Button btnAddCharacter;
		private System.Windows.Forms.Label lblSetCharacters;
		private System.Windows.Forms.ListBox lbxSetCharacters;
		private System.Windows.Forms.Button btnRemoveCharacter;
		private System.Windows.Forms.Label lblAnimations;
		private System.Windows.Forms.ListBox lbxAnimations;
		private System.Windows.Forms.Button btnKey;
		private System.Windows.Forms.Button btnOpenSet;
		private System.Windows.Forms.Button btnSaveSet;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// The set is held by reference, so adds, removes and key changes alter the caller's object
		/// as they happen; only Open Set swaps in a different object.
		/// </summary>
		public AddCharacterForm(AnimationPlayGraphicWindow graphicWindow, AnimationPlaySet playSet)
			: base(graphicWindow, null)
		{
			InitializeComponent();

			this.Icon = AbstractGraphicWindow.FormIcon;
			this.playSet = playSet;
		}
		#endregion

		#region Clean up code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private new void InitializeComponent()
		{
			this.lblLibrary = new System.Windows.Forms.Label();
			this.treeViewCharacter = new System.Windows.Forms.TreeView();
			this.btnAddCharacter = new System.Windows.Forms.Button();
			this.lblSetCharacters = new System.Windows.Forms.Label();
			this.lbxSetCharacters = new System.Windows.Forms.ListBox();
			this.btnRemoveCharacter = new System.Windows.Forms.Button();
			this.lblAnimations = new System.Windows.Forms.Label();
			this.lbxAnimations = new System.Windows.Forms.ListBox();
			this.btnKey = new System.Windows.Forms.Button();
			this.btnOpenSet = new System.Windows.Forms.Button();
			this.btnSaveSet = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblLibrary
			// 
			this.lblLibrary.Location = new System.Drawing.Point(8, 8);
			this.lblLibrary.Name = "lblLibrary";
			this.lblLibrary.Size = new System.Drawing.Size(240, 16);
			this.lblLibrary.TabIndex = 0;
			this.lblLibrary.Text = "Character library";
			// 
			// treeViewCharacter
			// 
			this.treeViewCharacter.HideSelection = false;
			this.treeViewCharacter.Location = new System.Drawing.Point(8, 28);
			this.treeViewCharacter.Name = "treeViewCharacter";
			this.treeViewCharacter.Size = new System.Drawing.Size(240, 340);
			this.treeViewCharacter.TabIndex = 1;
			this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
			this.treeViewCharacter.DoubleClick += new System.EventHandler(this.btnAddCharacter_Click);
			// 
			// btnAddCharacter
			// 
			this.btnAddCharacter.Location = new System.Drawing.Point(256, 180);
			this.btnAddCharacter.Name = "btnAddCharacter";
			this.btnAddCharacter.Size = new System.Drawing.Size(56, 23);
			this.btnAddCharacter.TabIndex = 2;
			this.btnAddCharacter.Text = "Add >>";
			this.btnAddCharacter.Click += new System.EventHandler(this.btnAddCharacter_Click);
			// 
			// lblSetCharacters
			// 
			this.lblSetCharacters.Location = new System.Drawing.Point(320, 8);
			this.lblSetCharacters.Name = "lblSetCharacters";
			this.lblSetCharacters.Size = new System.Drawing.Size(224, 16);
			this.lblSetCharacters.TabIndex = 3;
			this.lblSetCharacters.Text = "Characters in the play set";
			// 
			// lbxSetCharacters
			// 
			this.lbxSetCharacters.Location = new System.Drawing.Point(320, 28);
			this.lbxSetCharacters.Name = "lbxSetCharacters";
			this.lbxSetCharacters.Size = new System.Drawing.Size(224, 134);
			this.lbxSetCharacters.TabIndex = 4;
			this.lbxSetCharacters.SelectedIndexChanged += new System.EventHandler(this.lbxSetCharacters_SelectedIndexChanged);
			// 
			// btnRemoveCharacter
			// 
			this.btnRemoveCharacter.Location = new System.Drawing.Point(464, 168);
			this.btnRemoveCharacter.Name = "btnRemoveCharacter";
			this.btnRemoveCharacter.Size = new System.Drawing.Size(80, 23);
			this.btnRemoveCharacter.TabIndex = 5;
			this.btnRemoveCharacter.Text = "Remove";
			this.btnRemoveCharacter.Click += new System.EventHandler(this.btnRemoveCharacter_Click);
			// 
			// lblAnimations
			// 
			this.lblAnimations.Location = new System.Drawing.Point(320, 196);
			this.lblAnimations.Name = "lblAnimations";
			this.lblAnimations.Size = new System.Drawing.Size(224, 16);
			this.lblAnimations.TabIndex = 6;
			this.lblAnimations.Text = "Animations [key]";
			// 
			// lbxAnimations
			// 
			this.lbxAnimations.Location = new System.Drawing.Point(320, 216);
			this.lbxAnimations.Name = "lbxAnimations";
			this.lbxAnimations.Size = new System.Drawing.Size(224, 121);
			this.lbxAnimations.TabIndex = 7;
			this.lbxAnimations.DoubleClick += new System.EventHandler(this.btnKey_Click);
			this.lbxAnimations.SelectedIndexChanged += new System.EventHandler(this.lbxAnimations_SelectedIndexChanged);
			// 
			// btnKey
			// 
			this.btnKey.Location = new System.Drawing.Point(464, 344);
			this.btnKey.Name = "btnKey";
			this.btnKey.Size = new System.Drawing.Size(80, 23);
			this.btnKey.TabIndex = 8;
			this.btnKey.Text = "Key...";
			this.btnKey.Click += new System.EventHandler(this.btnKey_Click);
			// 
			// btnOpenSet
			// 
			this.btnOpenSet.Location = new System.Drawing.Point(8, 380);
			this.btnOpenSet.Name = "btnOpenSet";
			this.btnOpenSet.Size = new System.Drawing.Size(88, 23);
			this.btnOpenSet.TabIndex = 9;
			this.btnOpenSet.Text = "Open Set...";
			this.btnOpenSet.Click += new System.EventHandler(this.btnOpenSet_Click);
			// 
			// btnSaveSet
			// 
			this.btnSaveSet.Location = new System.Drawing.Point(104, 380);
			this.btnSaveSet.Name = "btnSaveSet";
			this.btnSaveSet.Size = new System.Drawing.Size(88, 23);
			this.btnSaveSet.TabIndex = 10;
			this.btnSaveSet.Text = "Save Set...";
			this.btnSaveSet.Click += new System.EventHandler(this.btnSaveSet_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(384, 380);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(469, 380);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// AddCharacterForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(552, 412);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnSaveSet);
			this.Controls.Add(this.btnOpenSet);
			this.Controls.Add(this.btnKey);
			this.Controls.Add(this.lbxAnimations);
			this.Controls.Add(this.lblAnimations);
			this.Controls.Add(this.btnRemoveCharacter);
			this.Controls.Add(this.lbxSetCharacters);
			this.Controls.Add(this.lblSetCharacters);
			this.Controls.Add(this.btnAddCharacter);
			this.Controls.Add(this.treeViewCharacter);
			this.Controls.Add(this.lblLibrary);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddCharacterForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Play Set Characters";
			this.Load += new System.EventHandler(this.AddCharacterForm_Load);
			this.HandleDestroyed += new System.EventHandler(this.AddCharacterForm_HandleDestroyed);
			this.ResumeLayout(false);
		}
		#endregion

		#region Form events
		private void AddCharacterForm_Load(object sender, EventArgs e)
		{
			// On failure only the message is shown. The set list below is still filled, so an
			// existing set can be edited without the library.
			try
			{
				this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, false, false, false,
					this.treeViewCharacter, this.dsCharacterList, ref this.characterNodeOfDataSet, ref this.dsCharacterIndividual,
					characterRootNodeTextSave, characterTypeNodeTextSave, characterGroupNodeTextSave, characterNodeTextSave, characterMeshNodeTextSave);
			}
			catch (Exception)
			{
				MessageBox.Show("Failed to load the character library.", "Play Set Characters", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.PopulateSetCharacters(0);
		}

		/// <summary>
		/// The key picker closes with this dialog. Not on Closed: that comes while this dialog is
		/// still the modal form, and Mono closes no other form then; the handle goes after.
		/// </summary>
		private void AddCharacterForm_HandleDestroyed(object sender, EventArgs e)
		{
			if (this.animationShortCutKeyForm != null)
			{
				this.animationShortCutKeyForm.Close();
			}
		}

		/// <summary>
		/// A selected character node shows its meshes, so a particular skin can be chosen.
		/// </summary>
		private void treeViewCharacter_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The cast yields null for any node not of type TVCNodeAttribute, and such nodes are
			// ignored.
			TVCNodeAttribute node = e.Node as TVCNodeAttribute;
			if (node != null && node.isCharacterNode)
			{
				BaseExplorerOperation.PopulatMeshListNodes(this.treeViewCharacter, node, this.dsCharacterList, ref this.characterNodeOfDataSet, ref this.dsCharacterIndividual);
			}
		}

		/// <summary>
		/// Changing the character resets the animation selection to the first entry.
		/// </summary>
		private void lbxSetCharacters_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.PopulateAnimations(0);
			// This is called explicitly because an empty animation list leaves SelectedIndex at -1
			// and raises no change event, yet an open picker must still be refreshed.
			this.lbxAnimations_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// The open key picker shows the keys of the animation now selected.
		/// </summary>
		private void lbxAnimations_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.animationShortCutKeyForm != null)
			{
				this.animationShortCutKeyForm.SetKeyCheckBoxCheckeState();
			}
		}
		#endregion

		#region Characters
		private MasterCharacterInfo SelectedCharacterInfo
		{
			// This indexes characterInfos with the list box index, which is valid only because
			// PopulateSetCharacters adds one item per character in list order.
			get { return this.lbxSetCharacters.SelectedIndex < 0 ? null : (MasterCharacterInfo)this.playSet.characterInfos[this.lbxSetCharacters.SelectedIndex]; }
		}

		private AnimationInfo SelectedAnimationInfo
		{
			get
			{
				MasterCharacterInfo characterInfo = this.SelectedCharacterInfo;
				if (characterInfo == null || this.lbxAnimations.SelectedIndex < 0)
				{
					return null;
				}
				// The same pairing holds here: lbxAnimations has one item per entry of the
				// selected character's animationInfos, in order.
				return (AnimationInfo)characterInfo.animationInfos[this.lbxAnimations.SelectedIndex];
			}
		}

		private void PopulateSetCharacters(int selectedIndex)
		{
			this.lbxSetCharacters.Items.Clear();
			foreach (MasterCharacterInfo characterInfo in this.playSet.characterInfos)
			{
				this.lbxSetCharacters.Items.Add(characterInfo.characterName);
			}
			// The requested index is clamped to the list. For example, 5 with 3 items selects
			// index 2, and any value with 0 items gives -1, meaning no selection.
			this.lbxSetCharacters.SelectedIndex = Math.Min(selectedIndex, this.lbxSetCharacters.Items.Count - 1);
			// This runs even when no selection event fired, so the animation list is emptied when
			// the set has no characters.
			this.PopulateAnimations(0);
		}

		private void PopulateAnimations(int selectedIndex)
		{
			this.lbxAnimations.Items.Clear();
			MasterCharacterInfo characterInfo = this.SelectedCharacterInfo;
			if (characterInfo == null)
			{
				return;
			}
			foreach (AnimationInfo animationInfo in characterInfo.animationInfos)
			{
				// An animation "Walk" with strKey "A" is shown as "Walk [A]"; with an empty key
				// only "Walk" is shown.
				this.lbxAnimations.Items.Add(animationInfo.strKey == string.Empty ? animationInfo.aniName : animationInfo.aniName + " [" + animationInfo.strKey + "]");
			}
			this.lbxAnimations.SelectedIndex = Math.Min(selectedIndex, this.lbxAnimations.Items.Count - 1);
		}

		/// <summary>
		/// Adds the selected library character (or one of its meshes) with all its animations. The
		/// character gets no start placement yet and a name unique in the set.
		/// </summary>
		private void btnAddCharacter_Click(object sender, EventArgs e)
		{
			TVCNodeAttribute node = this.treeViewCharacter.SelectedNode as TVCNodeAttribute;
			if (node == null || !(node.isCharacterNode || node.isMeshNode))
			{
				MessageBox.Show("Select a character or one of its meshes first.", "Play Set Characters", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			int characterID, meshID;
			float meshPaletteEntriesModifier;
			// A -1 in either ID means the node could not be resolved to a character and a mesh;
			// that case and a missing individual data set end with the message below.
			BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, node, out characterID, out meshID, out meshPaletteEntriesModifier);
			if (characterID == -1 || meshID == -1 || this.dsCharacterIndividual == null)
			{
				MessageBox.Show("The character has no mesh to show.", "Play Set Characters", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			string characterGuid = null;
			// The set stores GUIDs rather than IDs. When the scene is built,
			// AddCharacterFromSetting matches them back to library rows and skips any character or
			// animation it cannot find. If no row has the ID here, the GUID stays null.
			foreach (DataRow cRow in this.dsCharacterList.Tables["CharacterTable"].Rows)
			{
				if ((int)cRow["ID"] == characterID)
				{
					characterGuid = (string)cRow["GUID"];
					break;
				}
			}
			string meshGuid = null;
			foreach (DataRow mRow in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
			{
				if ((int)mRow["ID"] == meshID)
				{
					meshGuid = (string)mRow["GUID"];
					break;
				}
			}

			ArrayList names = new ArrayList();
			foreach (MasterCharacterInfo characterInfo in this.playSet.characterInfos)
			{
				names.Add(characterInfo.characterName);
			}
			// The names of all characters already in the set are passed in, and the base name is
			// the library character node's text, even when a mesh node was picked.
			MasterCharacterInfo newCharacterInfo = new MasterCharacterInfo(My3DUtil.GetUniqueName(names, node.characterNode.Text), characterGuid, meshGuid, Matrix.Identity, 0f);

			foreach (DataRow aRow in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
			{
				string typeName = (string)aRow["TypeName"];
				// Action rows whose TypeName is not exactly a BoneAction.Type member name are left
				// out of the set.
				if (!Enum.IsDefined(typeof(BoneAction.Type), typeName))
				{
					continue;
				}
				BoneAction.Type type = (BoneAction.Type)Enum.Parse(typeof(BoneAction.Type), typeName);
				string aniName = (string)aRow["Name"];
				string aniGuid = (string)aRow["GUID"];
				// Embeded actions get EmbededAnimationInfo and every other type gets
				// MainAnimationInfo. Only the latter can later draw engaged characters into the
				// scene.
				if (type == BoneAction.Type.Embeded)
				{
					newCharacterInfo.animationInfos.Add(new EmbededAnimationInfo(newCharacterInfo, aniName, aniGuid, type));
				}
				else
				{
					newCharacterInfo.animationInfos.Add(new MainAnimationInfo(newCharacterInfo, aniName, aniGuid, type));
				}
			}

			this.playSet.characterInfos.Add(newCharacterInfo);

			// The path is saved only after a successful add, so the next dialog reopens the tree
			// at this node.
			characterRootNodeTextSave = node.rootNode == null ? null : node.rootNode.Text;
			characterTypeNodeTextSave = node.typeNode == null ? null : node.typeNode.Text;
			characterGroupNodeTextSave = node.groupNode == null ? null : node.groupNode.Text;
			characterNodeTextSave = node.characterNode == null ? null : node.characterNode.Text;
			characterMeshNodeTextSave = node.meshNode == null ? null : node.meshNode.Text;

			// The new character is the last entry, so it becomes selected and its animations are
			// listed.
			this.PopulateSetCharacters(this.playSet.characterInfos.Count - 1);
		}

		private void btnRemoveCharacter_Click(object sender, EventArgs e)
		{
			int index = this.lbxSetCharacters.SelectedIndex;
			if (index >= 0)
			{
				// Passing the same index selects the following character, or the new last one
				// after removing the last. For example, removing index 2 of 3 leaves 2 items and
				// selects index 1.
				this.playSet.characterInfos.RemoveAt(index);
				this.PopulateSetCharacters(index);
			}
		}
		#endregion

		#region Animation keys
		/// <summary>
		/// Opens the key picker for the selected animation; it stays open beside this form.
		/// </summary>
		private void btnKey_Click(object sender, EventArgs e)
		{
			// Without a selected animation there is nothing for the picker to edit.
			if (this.SelectedAnimationInfo == null)
			{
				return;
			}
			// At most one picker exists. A second click refreshes the existing picker's check
			// boxes and brings it to the front instead of opening another.
			if (this.animationShortCutKeyForm == null)
			{
				this.animationShortCutKeyForm = new AnimationShortCutKeyForm(this, this.graphicWindow, this);
				this.animationShortCutKeyForm.Show();
			}
			else
			{
				this.animationShortCutKeyForm.SetKeyCheckBoxCheckeState();
				this.animationShortCutKeyForm.Activate();
			}
		}

		/// <summary>
		/// The key of the selected animation, and the keys of all animations of its character.
		/// </summary>
		public void GetCurrentAnimationKey(out string currentKey, out ArrayList allKeys)
		{
			// allKeys skips animations with no key and includes the selected animation's own key.
			// For keys "A", "" and "B" the result is A and B.
			allKeys = new ArrayList();
			AnimationInfo selected = this.SelectedAnimationInfo;
			currentKey = selected == null ? string.Empty : selected.strKey;
			MasterCharacterInfo characterInfo = this.SelectedCharacterInfo;
			if (characterInfo != null)
			{
				foreach (AnimationInfo animationInfo in characterInfo.animationInfos)
				{
					if (animationInfo.strKey != string.Empty)
					{
						allKeys.Add(animationInfo.strKey);
					}
				}
			}
		}

		/// <summary>
		/// Gives the selected animation the key named by a letter; an empty string removes it.
		/// </summary>
		public void SetAnimationKey(string key)
		{
			AnimationInfo animationInfo = this.SelectedAnimationInfo;
			if (animationInfo == null)
			{
				return;
			}
			animationInfo.strKey = key;
			// An empty key stores Key.Space in key. Any other string must be a Key member name for
			// Enum.Parse, and strKey is assigned before that parse.
			animationInfo.key = key == string.Empty ? Key.Space : (Key)Enum.Parse(typeof(Key), key);
			// The labels are rebuilt and the same animation stays selected, so the new key shows
			// at once.
			this.PopulateAnimations(this.lbxAnimations.SelectedIndex);
		}
		#endregion

		#region Play set library
		private void btnOpenSet_Click(object sender, EventArgs e)
		{
			AnimationPlaySetExplorer explorer = new AnimationPlaySetExplorer(true, this.playSet, this.graphicWindow, this);
			// The set is replaced only on OK with a non-null result. The new object is what the
			// caller reads after this dialog closes, and its list starts at the first character.
			if (DialogResult.OK == explorer.ShowDialog() && explorer.playSet != null)
			{
				this.playSet = explorer.playSet;
				this.PopulateSetCharacters(0);
			}
		}

		private void btnSaveSet_Click(object sender, EventArgs e)
		{
			AnimationPlaySetExplorer explorer = new AnimationPlaySetExplorer(false, this.playSet, this.graphicWindow, this);
			// The current set is passed to the explorer, and its dialog result is not used here.
			explorer.ShowDialog();
		}
		#endregion
	}
}
