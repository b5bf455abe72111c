/*
 * Runs the character side of an animation explorer dialog. On load it reads the character-list and
 * engage data sets, builds the character tree, and tries to preselect the node for the graphic
 * window's current character and mesh. Selecting nodes updates shared fields: selectedCharacterID,
 * selectedMeshID, selectedCharacterType and dsCharacterIndividual. It also updates the thumbnail,
 * the vertex and face counts, and the animation list. Three button handlers read those fields or
 * the animation and engage trees, set an action ID, and close with OK once the IDs resolve. Label
 * edits are validated and then written back through AnimationStorer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Management;
using System.Globalization;


#pragma warning disable CS0618
#pragma warning disable CS0436

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationExplorer : LanlaNor.FrontOperationForm
    {
        /// <summary>
        /// Both data sets are read before any tree is built, because the tree population and the
        /// preselection lookups below read dsCharacterList. Any exception in the whole sequence
        /// ends in one generic message box instead of propagating out of the Load event.
        /// </summary>
        private void AnimationExplorer_Load(object sender, System.EventArgs e)
        {
            // The wait cursor is reset at the end of the method on both the success path and the
            // caught-failure path.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // dsCharacterList feeds the character tree and every ID lookup in this class.
                // dsEngage feeds the engage tree, the engaged-selection button and the scene
                // check.
                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                dsEngage = AnimationStorer.GetEngageActionDataSet();

                // Rebuilds the character tree from the five saved node texts, one per level:
                // studio, project, group, generic and mesh.
                PopulateTypeAndCharacterTreeNodes(characterRootNodeTextSave, characterTypeNodeTextSave, characterGroupNodeTextSave, characterNodeTextSave, characterMeshNodeTextSave);

                // When the graphic window already holds a character, its
                // studio/project/group/generic path is looked up so the same node can be selected
                // again.
                if (((AnimationDesignGraphicWindow)this.graphicWindow).SelectedCharacter != null)
                {
                    Character selected = ((AnimationDesignGraphicWindow)this.graphicWindow).SelectedCharacter;
                    string studioName;
                    string projectName;
                    string groupName;
                    string genericName;
                    AnimationStorer.FindCharacterGroupingInfo(dsCharacterList, selected.characterID, out studioName, out projectName, out groupName, out genericName);
                    // The last path element is null, so this search targets the character-level
                    // node rather than a mesh under it.
                    TreeNode unselectedDefaultNode = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, new string[] { studioName, projectName, groupName, genericName, null });

                    if (unselectedDefaultNode != null)
                    {
                        // The character node is selected first, so it stays selected if the mesh
                        // step below finds nothing or throws.
                        treeViewCharacter.SelectedNode = unselectedDefaultNode;

                        // Failures while resolving the mesh name are swallowed. The
                        // character-level selection made just above stays in place.
                        try
                        {
                            // Resolves the display name of the selected character's mesh, so the
                            // second search can go one level deeper than the first.
                            string meshName = AnimationStorer.FindMeshName(null, selected.characterID, selected.meshID);
                            TreeNode selectedNode2 = TreeNodeSorter.FindTreeNodeCascade(treeViewCharacter.Nodes, new string[] { studioName, projectName, groupName, genericName, meshName });
                            // Only replaces the selection when the full five-part path, mesh
                            // included, is found in the tree.
                            if (selectedNode2 != null)
                            {
                                treeViewCharacter.SelectedNode = selectedNode2;
                            }
                        }
                        catch
                        {
                        }
                    }


                }

                // The animation list is filled only when some node ended up selected and its
                // character is not a texture container.
                if (treeViewCharacter.SelectedNode != null)
                {
                    BaseExplorerOperation.TVCNodeAttribute selectedNodeTVC = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;

                    if (selectedNodeTVC.characterNode != null && !selectedNodeTVC.characterNode.IsTextureContainerObject)
                    {
                        PopulateAnimationList(AnimationExplorer.animationTypeNodeTextSave, AnimationExplorer.animationGroupNodeTextSave, AnimationExplorer.animationNodeTextSave);
                    }

                }


                // The engage tree is filled on every load, whether or not a character was
                // preselected.
                PopulateEngageAnimationTreeView(AnimationExplorer.engageAnimationTypeNodeTextSave, AnimationExplorer.engageAnimationGroupNodeTextSave);
            }
            catch (Exception e1)
            {
                // In debug mode the full exception text is shown first, then the same generic
                // message users always see.
                if (this.graphicWindow.Debuging)
                {
                    MessageBox.Show(e1.ToString());
                }

                MessageBox.Show("Failed to read files. They may have been damaged or removed.");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Closes the dialog with a character and mesh but no action. It silently does nothing for
        /// root, type and group nodes, for MeshModel and CurveModel character nodes, and for
        /// texture or sound containers.
        /// </summary>
        private void btnSelectCharacter_Click(object sender, System.EventArgs e)
        {
            // All three select buttons lock the form, so their handlers do not interleave while
            // they write the shared selection fields.
            lock (this)
            {
                if (this.treeViewCharacter.SelectedNode != null)
                {
                    BaseExplorerOperation.TVCNodeAttribute selectedNodeTVC = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;

                    if (selectedNodeTVC.isCharacterNode || selectedNodeTVC.isMeshNode)
                    {
                        if (selectedNodeTVC.isCharacterNode)
                        {
                            if (selectedNodeTVC.characterType == "MeshModel" || selectedNodeTVC.characterType == "CurveModel")
                            {
                                return;
                            }
                        }

                        if (selectedNodeTVC.characterNode.IsTextureContainerObject || selectedNodeTVC.characterNode.IsSoundContainerObject)
                        {
                            return;
                        }


                        // Clearing the action ID means an OK result from this button always
                        // carries character and mesh only.
                        selectedActionID = -1;
                        TreeNode treeNodeForCharacter = selectedNodeTVC;


                        // For mesh and picture objects the lookup must receive a mesh-level node.
                        // A tweening mesh node is redirected to the first mesh under its parent. A
                        // character node stands in for its first child only when it has exactly
                        // one child or is a tweening type. For example, a picture character with
                        // three meshes that is not tweening returns here, so the user has to pick
                        // a mesh node.
                        if (selectedNodeTVC.characterNode.IsMeshObject || selectedNodeTVC.characterNode.IsPictureObject)
                        {
                            if (selectedNodeTVC.isMeshNode)
                            {
                                if (selectedNodeTVC.characterNode.characterType == "TweeningObject" || selectedNodeTVC.characterNode.characterType == "AdvancedTweeningObject")
                                {
                                    treeNodeForCharacter = treeNodeForCharacter.Parent.Nodes[0];
                                }
                            }
                            else if (selectedNodeTVC.isCharacterNode)
                            {
                                if (selectedNodeTVC.Nodes.Count == 1 || (selectedNodeTVC.characterType == "TweeningObject" || selectedNodeTVC.characterType == "AdvancedTweeningObject"))
                                {
                                    treeNodeForCharacter = selectedNodeTVC.Nodes[0];
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }


                        // Fills selectedCharacterID, selectedMeshID and
                        // selectedMeshPaletteEntriesModifier from the chosen node.
                        // dsCharacterIndividual is passed by reference, so it can be replaced with
                        // the chosen character's data set.
                        BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, treeNodeForCharacter, out selectedCharacterID, out selectedMeshID, out selectedMeshPaletteEntriesModifier);


                        // The dialog closes with OK only when both IDs resolved. Setting
                        // DialogResult on a modal form is what closes it.
                        if (selectedCharacterID != -1 && selectedMeshID != -1)
                        {
                            selectedActionID = -1;

                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes the dialog with the selected character and the ID of the animation chosen in the
        /// animation list. It needs dsCharacterIndividual, which is only loaded after a character
        /// or mesh node has been selected.
        /// </summary>
        private void btnSelectWithAnimation_Click(object sender, System.EventArgs e)
        {
            lock (this)
            {
                if (dsCharacterIndividual == null)
                {
                    return;
                }

                // The flag turns true when any group node under any type node has at least one
                // animation leaf. The break leaves only the inner loop, but the flag stays true.
                // If the list has no leaves at all, the button does nothing.
                bool overRideDesignModeForEmbeded = false;

                foreach (TreeNode typeNode in treeViewAnimationList.Nodes)
                {
                    foreach (TreeNode groupNode in typeNode.Nodes)
                    {
                        if (groupNode.Nodes.Count > 0)
                        {
                            overRideDesignModeForEmbeded = true;
                            break;
                        }
                    }
                }

                if (overRideDesignModeForEmbeded)
                {
                    //No Animation was selected
                    if (treeViewAnimationList.SelectedNode == null)
                    {
                        return;
                    }

                    // The selected animation must sit at least two levels below a root (type, then
                    // group, then animation), because its parent and grandparent texts identify
                    // the action row.
                    if (treeViewAnimationList.SelectedNode.Parent == null)
                    {
                        return;
                    }

                    if (treeViewAnimationList.SelectedNode.Parent.Parent == null)
                    {
                        return;
                    }

                    // The mesh ID is cleared first. Only selectedCharacterID is checked
                    // afterwards, so an unresolved mesh does not block the result.
                    selectedMeshID = -1;

                    TreeNode treeNodeForCharacter = treeViewCharacter.SelectedNode;

                    if (treeNodeForCharacter == null)
                    {
                        return;
                    }

                    // A root-level character-tree node has no character to resolve, so it is
                    // rejected here.
                    if (treeNodeForCharacter.Parent == null)
                    {
                        return;
                    }

                    BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, treeNodeForCharacter, out selectedCharacterID, out selectedMeshID, out selectedMeshPaletteEntriesModifier);

                    // Only the character ID is checked, so the dialog can close with
                    // selectedMeshID still -1.
                    if (selectedCharacterID != -1)
                    {
                        foreach (System.Data.DataRow currentAction in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
                        {

                            // An action row matches when its Name, GroupName and TypeName equal
                            // the selected node's text, its parent's text and its grandparent's
                            // text.
                            if (    ((string)currentAction["Name"] == this.treeViewAnimationList.SelectedNode.Text) &&
                                    ((string)currentAction["GroupName"] == this.treeViewAnimationList.SelectedNode.Parent.Text) &&
                                    ((string)currentAction["TypeName"] == this.treeViewAnimationList.SelectedNode.Parent.Parent.Text))
                            {
                                // Embeded and Engaged actions first go through the scene check.
                                // When that check returns true, loading is abandoned and the
                                // dialog closes with Cancel.
                                if ((string)currentAction["TypeName"] == BoneAction.Type.Embeded.ToString() || (string)currentAction["TypeName"] == BoneAction.Type.Engaged.ToString())
                                {
                                    if (CheckCurrentSeceneAnimationSaving((string)currentAction["TypeName"] == BoneAction.Type.Embeded.ToString(), (string)currentAction["TypeName"] == BoneAction.Type.Engaged.ToString(), (int)currentAction["EngageID"]))
                                    {
                                        this.DialogResult = DialogResult.Cancel;
                                        return;
                                    }
                                }

                                // If no row matches, selectedActionID keeps whatever value it held
                                // before this click.
                                selectedActionID = (int)currentAction["ID"];

                                break;
                            }
                        }

                        // Embedded design mode follows the type node's text, whether or not a
                        // matching action row was found.
                        if (treeViewAnimationList.SelectedNode.Parent.Parent.Text == BoneAction.Type.Embeded.ToString())
                        {
                            ((AnimationDesignGraphicWindow)this.graphicWindow).DesignModeForEmbeded = true;
                        }
                        else
                        {
                            ((AnimationDesignGraphicWindow)this.graphicWindow).DesignModeForEmbeded = false;
                        }

                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an engage entry from the engage tree and takes its character and action IDs
        /// from the first matching SetTable row.
        /// </summary>
        private void btnSelectEngagedAnimation_Click(object sender, System.EventArgs e)
        {
            lock (this)
            {
                if (treeViewEngageAnimationList.SelectedNode == null)
                {
                    return;
                }

                selectedMeshID = -1;
                string groupName = string.Empty;
                string engageName = string.Empty;

                // A second-level node gives the group name from its own text and the engage name
                // from its parent. A third-level node gives them from its parent and grandparent.
                // A root node or a deeper node leaves groupName empty, and nothing happens.
                if (treeViewEngageAnimationList.SelectedNode.Parent != null && treeViewEngageAnimationList.SelectedNode.Parent.Parent == null)
                {
                    groupName = treeViewEngageAnimationList.SelectedNode.Text;
                    engageName = treeViewEngageAnimationList.SelectedNode.Parent.Text;
                }
                else if (treeViewEngageAnimationList.SelectedNode.Parent != null && treeViewEngageAnimationList.SelectedNode.Parent.Parent != null && treeViewEngageAnimationList.SelectedNode.Parent.Parent.Parent == null)
                {
                    groupName = treeViewEngageAnimationList.SelectedNode.Parent.Text;
                    engageName = treeViewEngageAnimationList.SelectedNode.Parent.Parent.Text;
                }

                if (groupName != string.Empty)
                {
                    int selectedEngageID = -1;

                    // The top-level engage text is compared with the GroupName column, and the
                    // second-level text with the Name column.
                    foreach (System.Data.DataRow currentEngageID in this.dsEngage.Tables["EngageIDTable"].Rows)
                    {
                        if ((string)currentEngageID["GroupName"] == engageName && (string)currentEngageID["Name"] == groupName)
                        {
                            selectedEngageID = (int)currentEngageID["ID"];
                            break;
                        }
                    }

                    if (selectedEngageID != -1)
                    {
                        // The engaged variant of the scene check may clear the scene or, on the
                        // user's choice, cancel the dialog.
                        if (CheckCurrentSeceneAnimationSaving(false, true, selectedEngageID))
                        {
                            this.DialogResult = DialogResult.Cancel;
                            return;
                        }

                        ((AnimationDesignGraphicWindow)this.graphicWindow).DesignModeForEmbeded = false;

                        // The first SetTable row carrying the engage ID supplies both IDs and
                        // closes the dialog. With no such row the dialog stays open.
                        foreach (System.Data.DataRow currentSet in this.dsEngage.Tables["SetTable"].Rows)
                        {
                            if ((int)currentSet["EngageID"] == selectedEngageID)
                            {
                                selectedCharacterID = (int)currentSet["CharacterID"];
                                selectedActionID = (int)currentSet["ActionID"];
                                this.DialogResult = DialogResult.OK;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the caller should abandon loading. Engaged loads prompt only when a
        /// scene character's name matches a character in the engage set; answering No removes every
        /// scene character. Embedded loads prompt only when the scene has characters and keyChanged
        /// is set, and then always clear the scene unless the answer is Yes. With both flags false
        /// it returns true.
        /// </summary>
        private bool CheckCurrentSeceneAnimationSaving(bool loadingEmbeded, bool loadingEngaged, int engageID)
        {
            if (loadingEmbeded || loadingEngaged)
            {
                if (loadingEngaged)
                {
                    //If it contains character and the current character is different from engage animaiton to be loaded
                    //user has to remove the current character or rename one of the character in the engage animation
                    if (((AnimationDesignGraphicWindow)(this.graphicWindow)).containedCharacters.Count > 0)
                    {
                        // Collects the CharacterName of every SetTable row for this engage ID.
                        // Duplicates are kept, which only affects how often a name is compared.
                        System.Collections.ArrayList characterNameSet = new System.Collections.ArrayList();

                        foreach (System.Data.DataRow currentSet in this.dsEngage.Tables["SetTable"].Rows)
                        {
                            if ((int)currentSet["EngageID"] == engageID)
                            {
                                characterNameSet.Add((string)currentSet["CharacterName"]);
                            }
                        }

                        // Once one conflict has been handled, this flag ends the outer loop too,
                        // so the user sees at most one prompt.
                        bool showDialog = false;
                        foreach (LanlaNor.Character currentCharacter in this.graphicWindow.containedCharacters)
                        {
                            foreach (string characterName in characterNameSet)
                            {
                                if (characterName == currentCharacter.characterName)
                                {
                                    showDialog = true;
                                    // CanRenderAllTime is set while the message box is open and
                                    // cleared once it closes, followed by a scene update, on
                                    // either answer.
                                    this.CanRenderAllTime = true;

                                    if (DialogResult.Yes == MessageBox.Show("An object named '" + characterName + "' in the scene must be renamed before the new animation can be added into the scene. \rDo you want to stop the animation loading and rename the object? Otherwise all the objects in scene will be removed and the current animation will be lost.", "Adding object to scene", MessageBoxButtons.YesNo))
                                    {
                                        this.CanRenderAllTime = false;
                                        this.UpdateScene();
                                        return true;
                                    }

                                    ((AnimationDesignGraphicWindow)(this.graphicWindow)).RemoveAllCharacters(false);
                                    // After the scene has been emptied, the remaining names cannot
                                    // conflict, which is why the inner loop stops here.
                                    this.CanRenderAllTime = false;
                                    this.UpdateScene();
                                    break;
                                }
                            }

                            if (showDialog)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The prompt appears only when there are characters and keyChanged is set. The
                    // removal after this block runs in every embedded case, including an empty
                    // scene.
                    if (((AnimationDesignGraphicWindow)(this.graphicWindow)).containedCharacters.Count > 0 && ((AnimationDesignGraphicWindow)(this.graphicWindow)).keyChanged)
                    {
                        this.CanRenderAllTime = true;
                        if (DialogResult.Yes == MessageBox.Show("When Loading embeded, all the objects in current scene will be removed.\r\rDo you want to save current animtion?", "Adding object to scene", MessageBoxButtons.YesNo))
                        {
                            this.CanRenderAllTime = false;
                            this.UpdateScene();
                            return true;
                        }

                        this.CanRenderAllTime = false;
                        this.UpdateScene();
                    }

                    ((AnimationDesignGraphicWindow)(this.graphicWindow)).RemoveAllCharacters(false);
                }

                // Returning false lets the caller go on loading.
                return false;
            }

            // Reached only when neither flag is set.
            return true;
        }

        /// <summary>
        /// Builds the character tree through BaseExplorerOperation, resetting dsCharacterIndividual
        /// first so no previous character's data survives the rebuild. In embedded design mode it
        /// then prunes every fourth-level character node whose characterType is not
        /// "StandardObject".
        /// </summary>
        public void PopulateTypeAndCharacterTreeNodes(string studioName, string projectName, string groupName, string genericName, string meshName)
        {
            dsCharacterIndividual = null;
            BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, false,false, false, this.treeViewCharacter, this.dsCharacterList, ref characterNodeOfcurrentCharacterDataSet, ref dsCharacterIndividual, studioName, projectName, groupName, genericName, meshName);

            if (((AnimationDesignGraphicWindow)this.graphicWindow).DesignModeForEmbeded)
            {
                foreach (TreeNode rootNode in this.treeViewCharacter.Nodes)
                {
                    foreach (TreeNode typeNode in rootNode.Nodes)
                    {
                        foreach (TreeNode groupNode in typeNode.Nodes)
                        {
                            // Nodes are gathered first and removed afterwards, so groupNode.Nodes
                            // is not changed while it is being enumerated.
                            System.Collections.ArrayList nonStandardCharacterList = new System.Collections.ArrayList();

                            foreach (TreeNode characterNode in groupNode.Nodes)
                            {
                                if ((characterNode as BaseExplorerOperation.TVCNodeAttribute).characterType != "StandardObject")
                                {
                                    nonStandardCharacterList.Add(characterNode);
                                }
                            }

                            foreach (TreeNode removingNode in nonStandardCharacterList)
                            {
                                removingNode.Remove();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the thumbnail for a character or mesh node. The character ID comes from the
        /// CharacterTable row whose Name, StudioName, ProjectName and GroupName equal the texts of
        /// the node's character, root, type and group nodes. The mesh ID is the mesh node's own
        /// match or, for a character node, the first mesh row.
        /// </summary>
        public static void ShowThumbNeilImage(System.Data.DataSet dsCharacterList, System.Data.DataSet dsCharacter, TreeNode node, PictureBox pictureBox)
        {
            BaseExplorerOperation.TVCNodeAttribute getThumbNeilNode = node as BaseExplorerOperation.TVCNodeAttribute;
            // Stays -1 when no row matches, and is passed to the image lookup as is.
            int characterID = -1;

            //Character ID For Mesh
            foreach (System.Data.DataRow currentRow in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if (getThumbNeilNode.characterNode.Text == (string)(currentRow["Name"]))
                {
                    if (getThumbNeilNode.rootNode.Text == (string)(currentRow["StudioName"]))
                    {
                        if (getThumbNeilNode.typeNode.Text == (string)(currentRow["ProjectName"]))
                        {
                            if (getThumbNeilNode.groupNode.Text == (string)(currentRow["GroupName"]))
                            {
                                characterID = (int)(currentRow["ID"]);
                                break;
                            }
                        }
                    }
                }
            }

            // A mesh node is matched to its CharacterMeshTable row by the Description column.
            if (!getThumbNeilNode.isCharacterNode)
            {
                int selectedMeshID = -1;

                foreach (System.Data.DataRow currentRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                {
                    if (getThumbNeilNode.meshNode.Text == (string)(currentRow["Description"]))
                    {
                        selectedMeshID = (int)(currentRow["ID"]);
                        break;
                    }
                }

                // The previous image is disposed before being replaced, so repeated selections do
                // not keep old bitmaps alive.
                if (pictureBox.Image != null)
                {
                    pictureBox.Image.Dispose();
                    pictureBox.Image = null;
                }

                pictureBox.Image = AnimationStorer.GetCharacterThumbneilImage(characterID, selectedMeshID);
            }
            else
            {
                int getThumbneilMeshID = -1;
                // With no individual data set, the mesh ID stays -1 for the image lookup.
                if (dsCharacter != null)
                {
                    foreach (System.Data.DataRow currentRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                    {
                        // Only the first mesh row is taken; the loop exits after one iteration.
                        getThumbneilMeshID = (int)currentRow["ID"];
                        break;
                    }
                }

                if (pictureBox.Image != null)
                {
                    pictureBox.Image.Dispose();
                    pictureBox.Image = null;
                }

                pictureBox.Image = AnimationStorer.GetCharacterThumbneilImage(characterID, getThumbneilMeshID);
            }
        }

        /// <summary>
        /// Keeps the selection fields, thumbnail, counts and animation list in step with the
        /// character tree. Root, type and group nodes clear everything. Character nodes load their
        /// mesh children on demand. Mesh nodes show their own counts.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The label and the faces box are reset on every selection, because the CurveModel
            // branch hides them.
            lblFaces.Text = "Num Faces";
            this.lblFaces.Visible = true;
            this.txtFaces.Visible = true;

            BaseExplorerOperation.TVCNodeAttribute selectedNodeTVC = e.Node as BaseExplorerOperation.TVCNodeAttribute;

            // The counts are cleared up front, so a node without usable counts shows empty boxes
            // rather than the previous node's numbers.
            this.txtVertices.Text = null;
            this.txtFaces.Text = null;

            if (selectedNodeTVC.isRootNode || selectedNodeTVC.isTypeNode || selectedNodeTVC.isGroupNode)
            {
                selectedCharacterID = -1;
                selectedCharacterType = null;
                selectedMeshID = -1;

                if (this.pictureBox1.Image != null)
                {
                    this.pictureBox1.Image.Dispose();
                    this.pictureBox1.Image = null;
                }

                // Clearing the animation list here makes the mesh branch below rebuild it on the
                // next mesh selection.
                treeViewAnimationList.Nodes.Clear();

                return;
            }
            else if (selectedNodeTVC.isCharacterNode)
            {
                // The previous ID lets the animation list be rebuilt only when the character
                // actually changes. Reselecting the same character after viewing one of its meshes
                // keeps the list and its selection.
                int previousSelectedID = selectedCharacterID;
                selectedCharacterType = selectedNodeTVC.characterType;
                BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, selectedNodeTVC, out selectedCharacterID, out selectedMeshID, out selectedMeshPaletteEntriesModifier);


                if (this.pictureBox1.Image != null)
                {
                    this.pictureBox1.Image.Dispose();
                    this.pictureBox1.Image = null;
                }

                // Mesh child nodes are created lazily, on the first selection of a character node
                // that has none.
                if (selectedNodeTVC.Nodes.Count == 0)
                {
                    BaseExplorerOperation.PopulatMeshListNodes(treeViewCharacter, selectedNodeTVC, this.dsCharacterList, ref characterNodeOfcurrentCharacterDataSet, ref this.dsCharacterIndividual);
                }

                ShowThumbNeilImage(this.dsCharacterList, this.dsCharacterIndividual, selectedNodeTVC, this.pictureBox1);


                if (selectedCharacterID != previousSelectedID)
                {
                    PopulateAnimationList(string.Empty, string.Empty, string.Empty);
                }


                if (selectedNodeTVC.characterType == "MeshModel" || selectedNodeTVC.characterType == "CurveModel")
                {
                    if (selectedNodeTVC.characterType == "CurveModel")
                    {
                        lblFaces.Visible = false;
                        this.txtFaces.Visible = false;
                    }

                    if (dsCharacterIndividual != null)
                    {
                        // Only the first mesh row is shown, and its counts only when it has more
                        // than zero vertices.
                        foreach (System.Data.DataRow currentFace in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                        {

                            // The en-US format with "N0" fixes the separator regardless of the
                            // user's culture. For example, 12345 faces displays as "12,345".
                            NumberFormatInfo numberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
                            int numVertices = (int)currentFace["NumVertices"];
                            int numFaces = (int)currentFace["NumFaces"];

                            if (numVertices > 0)
                            {
                                this.txtVertices.Text = numVertices.ToString("N0", numberFormatInfo);
                                this.txtFaces.Text = numFaces.ToString("N0", numberFormatInfo);
                            }

                            break;
                        }
                    }
                }
            }
            else if (selectedNodeTVC.isMeshNode)
            {
                // Resolves IDs for the mesh node itself, replacing any values left by a previous
                // character selection.
                BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, selectedNodeTVC, out selectedCharacterID, out selectedMeshID, out selectedMeshPaletteEntriesModifier);
                ShowThumbNeilImage(this.dsCharacterList, this.dsCharacterIndividual, selectedNodeTVC, this.pictureBox1);

                if (dsCharacterIndividual != null)
                {
                    foreach (System.Data.DataRow currentMesh in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                    {
                        // The row is matched by the meshID stored on the node, not by its display
                        // text.
                        if ((int)currentMesh["ID"] == selectedNodeTVC.meshID)
                        {
                            NumberFormatInfo numberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
                            int numVertices = (int)currentMesh["NumVertices"];
                            int numFaces = (int)currentMesh["NumFaces"];

                            if (numVertices > 0)
                            {
                                this.txtVertices.Text = numVertices.ToString("N0", numberFormatInfo);
                                this.txtFaces.Text = numFaces.ToString("N0", numberFormatInfo);
                            }

                            break;
                        }
                    }
                }


                // The list is built only when empty. Moving between meshes of the same character
                // keeps the existing list.
                if (treeViewAnimationList.Nodes.Count == 0)
                {
                    PopulateAnimationList(string.Empty, string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Validates an inline rename and stores it through AnimationStorer. Every path sets
        /// CancelEdit, including success. The node text is assigned by hand, so the tree does not
        /// overwrite it with the raw, untrimmed label.
        /// </summary>
        private void treeViewCharacter_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            ((TreeView)sender).LabelEdit = false;

            // A null label means the edit was cancelled, so nothing is checked or stored.
            if (e.Label != null)
            {
                // The 100-character limit is applied before trimming, so padding spaces count
                // towards it.
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;

                    return;
                }

                if (e.Label.Trim() == string.Empty)
                {
                    e.CancelEdit = true;

                    return;
                }

                string newName = e.Label.Trim();

                // A name with characters that AnimationStorer rejects refreshes the scene and is
                // refused.
                if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newName, true))
                {
                    this.RefreshScene();

                    e.CancelEdit = true;
                    return;
                }

                // Angle brackets and both kinds of slash are refused on top of the storer's own
                // check.
                if (newName == string.Empty || newName.IndexOfAny(new char[] { '<', '>', '\\', '/' }) != -1)
                {
                    e.CancelEdit = true;

                    return;
                }

                // An unchanged name is dropped without writing anything.
                if (newName == e.Node.Text)
                {
                    e.CancelEdit = true;

                    return;
                }

                BaseExplorerOperation.TVCNodeAttribute selectedNodeTVC = e.Node as BaseExplorerOperation.TVCNodeAttribute;

                if (selectedNodeTVC.isMeshNode)
                {
                    // Texture and sound container meshes keep their original file extension. The
                    // extensions are compared without regard to case. If the typed extension
                    // differs, the new body is joined to the original extension.
                    if (selectedNodeTVC.characterNode.IsTextureContainerObject || selectedNodeTVC.characterNode.IsSoundContainerObject)
                    {
                        string fileBody, fileOriginalExtenison;
                        AnimationStorer.GetFileBodyAndFileExtensionFromFileName(selectedNodeTVC.Text, out fileBody, out fileOriginalExtenison);

                        string fileExtensionFromName, fileBodyFromName;
                        AnimationStorer.GetFileBodyAndFileExtensionFromFileName(newName, out fileBodyFromName, out fileExtensionFromName);

                        // A name with no file body, such as an extension alone, is refused.
                        if (fileBodyFromName == null || fileBodyFromName == string.Empty)
                        {
                            e.CancelEdit = true;

                            return;
                        }

                        if (string.Compare(fileExtensionFromName, fileOriginalExtenison, true) != 0)
                        {
                            newName = fileBodyFromName + fileOriginalExtenison;
                        }

                    }
                }

                // Non-root nodes must be unique among their siblings, compared without regard to
                // case. The node being edited is skipped.
                if (e.Node.Parent != null)
                {
                    foreach (TreeNode nameCompareChild in e.Node.Parent.Nodes)
                    {
                        if (nameCompareChild as BaseExplorerOperation.TVCNodeAttribute != e.Node as BaseExplorerOperation.TVCNodeAttribute)
                        {
                            if (0 == string.Compare(newName, nameCompareChild.Text, true))
                            {
                                this.CanRenderAllTime = true;
                                MessageBox.Show("The selected name \"" + newName + "\" has already been used.\r\nPlease select another name.");
                                this.CanRenderAllTime = false;
                                this.UpdateScene();

                                e.CancelEdit = true;
                                return;
                            }
                        }
                    }
                }
                else
                {

                    // Root names are checked against the StudioTable of a freshly read character
                    // list, using exact, case-sensitive comparison.
                    bool nameFound = false;

                    System.Data.DataSet characterList = AnimationStorer.GetCharacterListDataSet();
                    if (characterList != null)
                    {
                        foreach (System.Data.DataRow currentStudioRow in characterList.Tables["StudioTable"].Rows)
                        {
                            if ((string)(currentStudioRow["Name"]) == newName)
                            {
                                nameFound = true;
                            }
                        }
                    }
                    else
                    {
                        // If the list cannot be read, the name is treated as taken, so the rename
                        // is refused.
                        nameFound = true;
                    }


                    if (nameFound)
                    {
                        this.CanRenderAllTime = true;
                        MessageBox.Show("The selected name \"" + newName + "\" has already been used.\r\nPlease select another name.");
                        this.CanRenderAllTime = false;
                        this.UpdateScene();

                        e.CancelEdit = true;
                        return;
                    }

                }
  

                // Every refusal above has already returned, so reaching this point means the name
                // was accepted.
                if (!e.CancelEdit)
                {
                    if (selectedNodeTVC.isRootNode)
                    {
                        // Each level is renamed in dsCharacterList through the current texts of
                        // its ancestor nodes, which act as the key path.
                        AnimationStorer.RenameStudioEntry(this.dsCharacterList, selectedNodeTVC.rootNode.Text, newName);
                    }
                    else if (selectedNodeTVC.isTypeNode)
                    {
                        AnimationStorer.RenameProjectEntry(this.dsCharacterList, selectedNodeTVC.rootNode.Text, selectedNodeTVC.typeNode.Text, newName);
                    }
                    else if (selectedNodeTVC.isGroupNode)
                    {
                        AnimationStorer.RenameGroupEntry(this.dsCharacterList, selectedNodeTVC.rootNode.Text, selectedNodeTVC.typeNode.Text, selectedNodeTVC.groupNode.Text, newName);
                    }
                    else if (selectedNodeTVC.isCharacterNode)
                    {
                        AnimationStorer.RenameCharacterEntry(this.dsCharacterList, selectedNodeTVC.rootNode.Text, selectedNodeTVC.typeNode.Text, selectedNodeTVC.groupNode.Text, selectedNodeTVC.characterNode.Text, newName);
                    }
                    else if (selectedNodeTVC.isMeshNode)
                    {
                        // For a mesh, the first row whose Description equals the old text is
                        // updated. The individual data set is then written, even if no row
                        // matched.
                        foreach (System.Data.DataRow currentRow in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                        {
                            if ((string)(currentRow["Description"]) == e.Node.Text)
                            {
                                currentRow["Description"] = newName;
                                break;
                            }
                        }

                        AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
                    }

                    // Sets the node text to the final, possibly adjusted name. CancelEdit then
                    // stops the tree from applying e.Label over it.
                    e.Node.Text = newName;
                    e.CancelEdit = true;
                }
            }
        }
    }
}
