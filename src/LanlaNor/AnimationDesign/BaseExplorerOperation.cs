/*
 * Builds and maintains the WinForms tree views of an animation design tool from ADO.NET DataSets.
 * One tree nests studios, projects, groups, characters and, on demand, one character's meshes.
 * Another holds a character's action types, action groups and actions, and a third holds studios,
 * projects, groups and play sets. Each populate method clears its tree, adds nodes level by level
 * by matching parent names or GUIDs across tables, sorts every level and then selects a requested
 * path. The node classes work out their level, cached ancestor links and icon from their depth
 * when added. The per-character DataSet is passed by ref so callers can keep one loaded copy and
 * reuse it.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;


using LanlaNor.AnimationPlay;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Holds only static helpers and nested node types, with no static fields, so every call works
    /// only on the tree views and DataSets passed in.
    /// </summary>
    public class BaseExplorerOperation
    {
        /// <summary>
        /// Switches a node between italic and regular while keeping the family name and point size
        /// of the given font. Any other style on that font, such as bold, is dropped because the
        /// new font carries only the one style.
        /// </summary>
        public static void SetTreeNodeFont(TreeNode node, Font oldFont, bool isIntrinsic)
        {
            // With no font given, the node's tree view font is used. A node not yet attached to a
            // TreeView has no such fallback.
            if (oldFont == null && node.TreeView != null && node.TreeView.Font != null)
                oldFont = node.TreeView.Font;
            // If no font can be found at all, the node is left unchanged instead of building a
            // font from nothing.
            if (oldFont == null)
                return;

            if (isIntrinsic)
                node.NodeFont = new Font(oldFont.FontFamily.Name, oldFont.SizeInPoints, FontStyle.Italic);
            else
                node.NodeFont = new Font(oldFont.FontFamily.Name, oldFont.SizeInPoints, FontStyle.Regular);
        }

        /// <summary>
        /// Same as the overload below with updatingMeshNodeSupressed set to false, so selecting a
        /// mesh path may load that character's mesh nodes.
        /// </summary>
        public static void PopulateCharacterTreeView(bool showHiddenStudios, bool showModelObject, bool showInUsing, bool showUnderModified, bool clearEmptyNodes, 
            bool showOnlyCharacterNodeSameCharacterTypeAsSelectedNode, bool showMeshCharacterOnly,
                TreeView tv, DataSet dsCharacterList, ref TreeNode characterNodeOfDataSet, ref DataSet dsCharacter, string rootNodeName, string typeName, string groupName, string characterName, string meshName)
        {
            PopulateCharacterTreeView(showHiddenStudios, showModelObject, showInUsing, showUnderModified, clearEmptyNodes,
                    showOnlyCharacterNodeSameCharacterTypeAsSelectedNode, showMeshCharacterOnly, tv, dsCharacterList,
                    ref characterNodeOfDataSet, ref dsCharacter, rootNodeName, typeName, groupName, characterName, meshName, false);
        }

        /// <summary>
        /// Rebuilds the whole character tree from dsCharacterList, then selects the path given by
        /// the name arguments. The two ref arguments carry the character node whose meshes were
        /// loaded and that character's DataSet back to the caller. Any exception is caught and
        /// discarded, so on bad data the tree can be left partly built, with no error reported.
        /// </summary>
        public static void PopulateCharacterTreeView(bool showHiddenStudios, bool showModelObject, bool showInUsing, bool showUnderModified, bool clearEmptyNodes, 
            bool showOnlyCharacterNodeSameCharacterTypeAsSelectedNode, bool showMeshCharacterOnly,
                TreeView tv, DataSet dsCharacterList, ref TreeNode characterNodeOfDataSet, ref DataSet dsCharacter, string rootNodeName, string typeName, 
            string groupName, string characterName, string meshName, bool updatingMeshNodeSupressed)
        {
            try
            {
                // The tree is emptied even when dsCharacterList is null, so a null list leaves an
                // empty tree.
                tv.Nodes.Clear();

                if (dsCharacterList != null)
                {
                    TVCNodeAttribute studioNode;
                    TVCNodeAttribute projectNode;
                    TVCNodeAttribute groupFolderNode;
                    TVCNodeAttribute characterNode;
                    // Studios, projects, groups and characters are joined by name. Each inner
                    // table is scanned in full once per matching parent row, so rows whose parent
                    // names match no row above never appear.
                    foreach (DataRow sRow in dsCharacterList.Tables["StudioTable"].Rows)
                    {
                        // A hidden studio is skipped along with everything under it unless
                        // showHiddenStudios is set. A DBNull in Hidden would throw on the cast and
                        // end the whole build through the outer catch.
                        if (!((bool)sRow["Hidden"]) || showHiddenStudios)
                        {
                            studioNode = new TVCNodeAttribute((string)sRow["Name"]);
                            // A DBNull IsIntrinsic counts as false. The Original copy records the
                            // loaded value so later edits can be compared against it.
                            studioNode.isIntrinsic = (sRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)sRow["IsIntrinsic"] : false;
                            studioNode.isIntrinsicOriginal = studioNode.isIntrinsic;
                            studioNode.AddTo(tv.Nodes);
                            foreach (DataRow pRow in dsCharacterList.Tables["ProjectTable"].Rows)
                            {
                                if ((string)pRow["StudioName"] == studioNode.Text)
                                {
                                    projectNode = new TVCNodeAttribute((string)pRow["Name"]);
                                    projectNode.isIntrinsic = (pRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)pRow["IsIntrinsic"] : false;
                                    projectNode.isIntrinsicOriginal = projectNode.isIntrinsic;
                                    projectNode.AddTo(studioNode.Nodes);
                                    foreach (DataRow gRow in dsCharacterList.Tables["GroupTable"].Rows)
                                    {
                                        if ((string)gRow["StudioName"] == studioNode.Text
                                            && (string)gRow["ProjectName"] == projectNode.Text)
                                        {
                                            groupFolderNode = new TVCNodeAttribute((string)gRow["Name"]);
                                            groupFolderNode.isIntrinsic = (gRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)gRow["IsIntrinsic"] : false;
                                            groupFolderNode.isIntrinsicOriginal = groupFolderNode.isIntrinsic;
                                            groupFolderNode.AddTo(projectNode.Nodes);
                                            foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                                            {
                                                if ((string)cRow["StudioName"] == studioNode.Text
                                                    && (string)cRow["ProjectName"] == projectNode.Text
                                                    && (string)cRow["GroupName"] == groupFolderNode.Text)
                                                {
                                                    // The three filters are applied in order and each
                                                    // drops the character row with continue.
                                                    if (showMeshCharacterOnly && !((bool)cRow["IsMeshObject"]))
                                                        continue;

                                                    // A character is kept only if its modifying state is
                                                    // among the shown ones. For example, with
                                                    // showInUsing true and showUnderModified false, a
                                                    // row with IsInModifying true is dropped, and with
                                                    // both false every character is dropped.
                                                    if (!((showInUsing && !((bool)cRow["IsInModifying"]))
                                                            || (showUnderModified && ((bool)cRow["IsInModifying"]))))
                                                        continue;

                                                    // MeshModel and CurveModel characters appear only
                                                    // when showModelObject is set.
                                                    if (!showModelObject && (((string)cRow["CharacterType"] == "MeshModel")
                                                            || ((string)cRow["CharacterType"] == "CurveModel")))
                                                        continue;

                                                    characterNode = new TVCNodeAttribute((string)cRow["Name"]);
                                                    characterNode.characterGuid = (string)cRow["GUID"];
                                                    characterNode.characterID = (int)cRow["ID"];
                                                    characterNode.isIntrinsic = (cRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)cRow["IsIntrinsic"] : false;
                                                    characterNode.isIntrinsicOriginal = characterNode.isIntrinsic;

                                                    // The character attributes are passed in here
                                                    // because AddTo stores them and then uses
                                                    // characterType to pick the icon. Setting them after
                                                    // AddTo would leave the default icon.
                                                    // ExportToXFileDisabled is always false for
                                                    // character nodes built here.
                                                    characterNode.AddTo(groupFolderNode.Nodes, (string)cRow["CharacterType"],
                                                        (int)cRow["NumBones"], (bool)cRow["IsMeshObject"],
                                                        (bool)cRow["IsEffectObject"], (bool)cRow["IsPictureObject"], (bool)cRow["IsTextureContainerObject"],
                                                        (bool)cRow["IsSoundContainerObject"], (bool)cRow["CanExportToXFile"],
                                                        false, (bool)cRow["IsPlayVisible"], (bool)cRow["CanHaveMultipleSkin"]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Sorting happens before selection so that the selected node and the nodes
                    // removed below are those of the final order. Nodes built here keep ordinal
                    // -1, so every level sorts alphabetically without regard to case.
                    TreeNodeSorter.SortTreeNodesCascade(tv.Nodes);
                    // Selection can also load the selected character's mesh nodes, so by this
                    // point the tree may hold a fifth level under one character.
                    SelectNode(tv, dsCharacterList, ref characterNodeOfDataSet, ref dsCharacter, rootNodeName, typeName, groupName, characterName, meshName, updatingMeshNodeSupressed);

                    //to remove some character Nodes in case
                    //showOnlyCharacterNodeSameCharacterTypeAsSelectedNode is set to true
                    if (tv.SelectedNode != null && showOnlyCharacterNodeSameCharacterTypeAsSelectedNode)
                    {
                        // The cast holds because every node in this tree is a TVCNodeAttribute.
                        TVCNodeAttribute selectedNode = (TVCNodeAttribute)tv.SelectedNode;
                        if (selectedNode.isCharacterNode || selectedNode.isMeshNode)
                        {
                            // Nodes to drop are gathered first and removed afterwards, because
                            // removing nodes from a TreeNodeCollection while it is being
                            // enumerated throws.
                            ArrayList alist = new ArrayList();
                            foreach (TVCNodeAttribute rNode in tv.Nodes)
                            {
                                foreach (TVCNodeAttribute tNode in rNode.Nodes)
                                {
                                    foreach (TVCNodeAttribute gNode in tNode.Nodes)
                                    {
                                        foreach (TVCNodeAttribute cNode in gNode.Nodes)
                                        {
                                            // The comparison uses the selected node's character
                                            // node, so when a mesh is selected its own character
                                            // shares the type and is kept.
                                            if (cNode.characterType != selectedNode.characterNode.characterType)
                                                alist.Add(cNode);
                                        }
                                    }
                                }
                            }
                            foreach (TVCNodeAttribute rNode in alist)
                                rNode.Remove();
                        }
                    }

                    // Pruning runs last, so groups emptied by the filters above or by the type
                    // filter are also removed.
                    if (clearEmptyNodes)
                        ClearEmptyFolderNodes(tv);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes empty folders bottom-up in three passes: groups with no characters, then
        /// projects with no groups left, then studios with no projects left. The order matters
        /// because each pass can empty the level above. For example, a studio whose only project
        /// has one empty group loses the group in pass one, the project in pass two and itself in
        /// pass three.
        /// </summary>
        public static void ClearEmptyFolderNodes(TreeView tv)
        {
            ArrayList dList;
            foreach (TreeNode sNode in tv.Nodes)
            {
                foreach (TreeNode pNode in sNode.Nodes)
                {
                    // Each pass gathers nodes in a separate list and removes them after its loop,
                    // because the collection being enumerated cannot be changed during the loop.
                    dList = new ArrayList();
                    foreach (TreeNode gNode in pNode.Nodes)
                    {
                        if (gNode.Nodes.Count == 0)
                            dList.Add(gNode);
                    }
                    foreach (TreeNode gNode in dList)
                        pNode.Nodes.Remove(gNode);
                }
            }

            foreach (TreeNode sNode in tv.Nodes)
            {
                dList = new ArrayList();
                foreach (TreeNode pNode in sNode.Nodes)
                {
                    if (pNode.Nodes.Count == 0)
                        dList.Add(pNode);
                }
                foreach (TreeNode pNode in dList)
                    sNode.Nodes.Remove(pNode);
            }

            dList = new ArrayList();
            foreach (TreeNode sNode in tv.Nodes)
            {
                if (sNode.Nodes.Count == 0)
                    dList.Add(sNode);
            }
            foreach (TreeNode sNode in dList)
                tv.Nodes.Remove(sNode);
        }

        /// <summary>
        /// Selects the deepest node along studio, type, group, character and mesh names, then
        /// expands it and scrolls it into view. Partial matches are kept: if only the studio and
        /// type names are found, the type node is selected. Any exception is swallowed and the
        /// current selection may stay.
        /// </summary>
        public static void SelectNode(TreeView tv, DataSet dsCharacterList, ref TreeNode characterNodeOfDataSet, ref DataSet dsCharacter, string rootNodeName, string typeName, string groupName, string characterName, string meshName, bool updatingMeshNodeSupressed)
        {
            try
            {
                // With no mesh name, the trailing empty entry ends the path, so the search stops
                // at the character level.
                if (meshName == null || meshName == string.Empty)
                {
                    tv.SelectedNode = TreeNodeSorter.FindTreeNodeCascade(tv.Nodes, true, 
                        new string[] {rootNodeName, typeName, groupName, characterName, meshName});

                }
                else
                {
                    // The character is found first because its mesh nodes exist only after being
                    // loaded from the per-character DataSet.
                    TreeNode characterNode = TreeNodeSorter.FindTreeNodeCascade(tv.Nodes, true,
                         new string[] { rootNodeName, typeName, groupName, characterName });
                    if (characterNode != null && ((TVCNodeAttribute)characterNode).isCharacterNode)
                    {
                        // Meshes are loaded only when the character shows no children yet, so an
                        // already expanded character is not rebuilt. When loading is suppressed, a
                        // mesh name that is not already in the tree resolves to its character.
                        if (characterNode.Nodes.Count == 0 && !updatingMeshNodeSupressed)
                            PopulatMeshListNodes(tv, characterNode, dsCharacterList, ref characterNodeOfDataSet, ref dsCharacter);
                        tv.SelectedNode = TreeNodeSorter.FindTreeNodeCascade(tv.Nodes, true,
                            new string[] { rootNodeName, typeName, groupName, characterName, meshName });
                    }
                    else
                        tv.SelectedNode = TreeNodeSorter.FindTreeNodeCascade(tv.Nodes, true,
                            new string[] { rootNodeName, typeName, groupName});
                }

                if (tv.SelectedNode != null)
                {
                    tv.SelectedNode.Expand();
                    tv.SelectedNode.EnsureVisible();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the mesh nodes of one character into the tree after clearing every character's
        /// mesh nodes. As a result, at most one character shows meshes at any time. The character
        /// DataSet is fetched again only when the cached one is null or belongs to another
        /// character. Exceptions are caught and discarded.
        /// </summary>
        public static void PopulatMeshListNodes(TreeView tv, TreeNode characterNode, DataSet dsCharacterList, ref TreeNode characterNodeOfCharacterDataSet, ref DataSet dsCharacter)
        {
            try
            {
                // The node must be a TVCNodeAttribute whose ancestor links are set, since the row
                // lookup below reads them.
                TVCNodeAttribute cNode = (TVCNodeAttribute)characterNode;

                ClearMeshNodes(tv);

                if (dsCharacterList != null)
                {
                    // The node is reported back as the loaded character before its row is found,
                    // so the caller sees it even when no matching row exists.
                    characterNodeOfCharacterDataSet = cNode;
                    int characterID = -1;
                    // The first row that matches on name, studio, project and group gives the ID.
                    // Later duplicates are ignored.
                    foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if (cNode.Text == (string)cRow["Name"]
                            && cNode.rootNode.Text == (string)cRow["StudioName"]
                            && cNode.typeNode.Text == (string)cRow["ProjectName"]
                            && cNode.groupNode.Text == (string)cRow["GroupName"])
                        {
                            characterID = (int)cRow["ID"];
                            break;
                        }
                    }
                    if (characterID != -1)
                    {
                        // Reuse rule: a loaded DataSet whose character ID equals the one found is
                        // kept, which avoids reloading when the same character is opened again.
                        if (dsCharacter == null || AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dsCharacter) != characterID)
                            dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                        // Meshes are listed only for characters flagged CanHaveMultipleSkin. Other
                        // characters are expanded with no mesh children.
                        if (dsCharacter != null && cNode.CanHaveMultipleSkin)
                            GenerateMeshNodes(characterNode, dsCharacter);
                        characterNode.Expand();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void GenerateMeshNodes(TreeNode characterNode, DataSet dsCharacter)
        {
            if (dsCharacter != null)
            {
                string[] paidOriginalMeshGuids, paidModifiedMeshGuids;
                // The paid GUID lists are read once for all rows. Only the original list is used
                // below, and a null list means nothing is counted as paid.
                AnimationStorer.GetPaidMeshGuids(out paidOriginalMeshGuids, out paidModifiedMeshGuids);

                TVCNodeAttribute mNode;
                foreach (DataRow mRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                {
                    mNode = new TVCNodeAttribute((string)mRow["Description"]);
                    mNode.meshGuid = (string)mRow["GUID"];
                    mNode.originalMeshGuid = (string)mRow["OriginalGUID"];
                    // A mesh with no original GUID is treated as its own original, so the paid
                    // check below can still match it by its own GUID.
                    if (mNode.originalMeshGuid == string.Empty)
                        mNode.originalMeshGuid = mNode.meshGuid; //very important
                    mNode.meshID = (int)mRow["ID"];

                    mNode.ExportToXFileDisabled = (bool)mRow["ExportToXFileDisabled"];

                    mNode.copyRightProtectionEnabled = true; //always on for merely "share" function
                    mNode.copyRightProtectionEnabledOriginal = true; //always on for merely "share" function
                    mNode.copyRightProtected = (bool)mRow["CopyRightProtected"];
                    mNode.copyRightProtectedOriginal = mNode.copyRightProtected;
                    mNode.shareProtectionEnabled = true;
                    mNode.shareProtectionEnabledOriginal = true;
                    mNode.shareProtected = (bool)mRow["ShareProtected"];
                    mNode.shareProtectedOriginal = mNode.shareProtected;
                    mNode.isIntrinsic = (bool)mRow["IsIntrinsic"];
                    mNode.isIntrinsicOriginal = mNode.isIntrinsic;

                    mNode.copyRightProtectedFinal = mNode.copyRightProtectionEnabled && mNode.copyRightProtected;
                    if (mNode.copyRightProtectedFinal && paidOriginalMeshGuids != null)
                    {
                        foreach (string paidOriginalMeshGuid in paidOriginalMeshGuids)
                        {
                            if (paidOriginalMeshGuid == mNode.originalMeshGuid)
                            {
                                mNode.copyRightProtectedFinal = false;
                                break;
                            }
                        }
                    }

                    mNode.AddTo(characterNode.Nodes);
                }
            }
        }

        /// <summary>
        /// Empties the children of every fourth-level node, which in the character tree are the
        /// mesh nodes. Studio, project, group and character nodes are kept.
        /// </summary>
        public static void ClearMeshNodes(TreeView tv)
        {
            foreach (TreeNode sNode in tv.Nodes)
            {
                foreach (TreeNode pNode in sNode.Nodes)
                {
                    foreach (TreeNode gNode in pNode.Nodes)
                    {
                        foreach (TreeNode cNode in gNode.Nodes)
                        {
                            try
                            {
                                cNode.Nodes.Clear();
                            }
                            catch
                            {
                                // If clearing throws, the selection is dropped and the clear is
                                // tried once more. An error on the second try reaches the caller.
                                tv.SelectedNode = null;
                                cNode.Nodes.Clear();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the character ID of the selected character or mesh node. It also resolves a
        /// mesh ID and, for a character, the palette modifier of its first mesh. Every output
        /// starts at -1 or 0 and keeps that value when nothing matches. dsCharacter is reloaded
        /// through the storer when it is null or belongs to another character, and the loaded copy
        /// is returned to the caller.
        /// </summary>
        public static void FindSelectedCharacterIDAndMeshID(DataSet dsCharacterList, ref DataSet dsCharacter, TreeNode node, out int characterID, out int meshID, out float meshPaletteEntriesModifier)
        {
            characterID = -1;
            meshID = -1;
            meshPaletteEntriesModifier = 0.0f;

            TVCNodeAttribute selectedNode = (TVCNodeAttribute)node;

            // Nodes above the character level return the defaults without touching dsCharacter.
            if (selectedNode.isCharacterNode || selectedNode.isMeshNode)
            {
                foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    // The character row is matched on all four names, read from the node's cached
                    // ancestor links, which must be current.
                    if (selectedNode.characterNode.Text == (string)cRow["Name"]
                        && selectedNode.groupNode.Text == (string)cRow["GroupName"]
                        && selectedNode.typeNode.Text == (string)cRow["ProjectName"]
                        && selectedNode.rootNode.Text == (string)cRow["StudioName"])
                    {
                        characterID = (int)cRow["ID"];
                        break;
                    }
                }


                if (dsCharacter == null || characterID != AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dsCharacter))
                    dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                if (dsCharacter != null)
                {
                    // A mesh node is matched by its Description text, and the first row with that
                    // text wins.
                    if (selectedNode.isMeshNode)
                    {
                        foreach (DataRow cRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                        {
                            if (selectedNode.meshNode.Text == (string)cRow["Description"])
                            {
                                meshID = (int)cRow["ID"];
                                break;
                            }
                        }
                    }
                    else if (selectedNode.isCharacterNode)
                    {
                        try
                        {
                            // For a character, the first mesh row supplies both values. With no
                            // mesh rows the loop does not run, and the defaults -1 and 0 stay.
                            foreach (DataRow cRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                meshID = (int)cRow["ID"]; //just use the first one in the case of character
                                meshPaletteEntriesModifier = (float)cRow["MeshPaletteEntriesModifier"];
                                break;
                            }
                        }
                        catch
                        {
                        } //the character may not have any meshes
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that discards the ID and alpha outputs of the full version below.
        /// </summary>
        public static void FindSelectedCharacterGUIDAndMeshGUID(DataSet dsCharacterList, ref DataSet dsCharacter, TreeNode node, out string characterGUID, out string meshGUID)
        {
            int characterID, meshID;
            bool hasAlpha;
            FindSelectedCharacterGUIDAndMeshGUID(dsCharacterList, ref dsCharacter, node, out characterGUID, out meshGUID, out characterID, out meshID,
                out hasAlpha);
        }

        /// <summary>
        /// Resolves GUIDs, IDs and the alpha flag for a selected mesh or character node. Outputs
        /// start at null, -1 and false. Here dsCharacter is loaded only when it is null, so a
        /// non-null DataSet passed in must already belong to the selected character.
        /// </summary>
        public static void FindSelectedCharacterGUIDAndMeshGUID(DataSet dsCharacterList, ref DataSet dsCharacter, TreeNode node, out string characterGUID, out string meshGUID, out int characterID, out int meshID, out bool hasAlpha)
        {
            characterGUID = null;
            meshGUID = null;

            TVCNodeAttribute selectedNode = (TVCNodeAttribute)node;
            characterID = -1;
            meshID = -1;
            hasAlpha = false;

            // A mesh node yields its own mesh row, matched by Description.
            if (selectedNode.isMeshNode)
            {
                foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if (selectedNode.rootNode.Text == (string)cRow["StudioName"]
                        && selectedNode.typeNode.Text == (string)cRow["ProjectName"]
                        && selectedNode.groupNode.Text == (string)cRow["GroupName"]
                        && selectedNode.characterNode.Text == (string)cRow["Name"])
                    {
                        characterGUID = (string)cRow["GUID"];
                        characterID = (int)cRow["ID"];
                        break;
                    }
                }

                if (dsCharacter == null)
                    dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                if (dsCharacter != null)
                {
                    foreach (DataRow cRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                    {
                        if (selectedNode.meshNode.Text == (string)cRow["Description"])
                        {
                            meshGUID = (string)cRow["GUID"];
                            meshID = (int)cRow["ID"];
                            hasAlpha = (bool)cRow["HasAlpha"];
                            break;
                        }
                    }
                }
            }
            else if (selectedNode.isCharacterNode)
            {
                foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if (selectedNode.rootNode.Text == (string)cRow["StudioName"]
                        && selectedNode.typeNode.Text == (string)cRow["ProjectName"]
                        && selectedNode.groupNode.Text == (string)cRow["GroupName"]
                        && selectedNode.characterNode.Text == (string)cRow["Name"])
                    {
                        characterGUID = (string)cRow["GUID"];
                        characterID = (int)cRow["ID"];
                        break;
                    }
                }

                if (dsCharacter == null)
                    dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                if (dsCharacter != null)
                {
                    foreach (DataRow cRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                    {
                        meshGUID = (string)cRow["GUID"]; //just use the first one in the case of character
                        meshID = (int)cRow["ID"];
                        hasAlpha = (bool)cRow["HasAlpha"];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the IDs of a mesh node and asks the storer to delete that mesh, then removes
        /// the node from the tree. dsCharacter is a value parameter here, so a DataSet reloaded
        /// during the lookup stays local to this call.
        /// </summary>
        public static void DeleteMesh(TreeNode meshNode, DataSet dsCharacterList, DataSet dsCharacter)
        {
            int characterID;
            int meshID;
            float meshPaletteEntriesModifier;
            FindSelectedCharacterIDAndMeshID(dsCharacterList, ref dsCharacter, meshNode, out characterID, out meshID, out meshPaletteEntriesModifier);
            // The storer call is made even when an ID is -1. The node itself is removed only when
            // both IDs were found.
            AnimationStorer.DeleteMesh(dsCharacter, characterID, meshID);
            if (characterID != -1 && meshID != -1)
            {
                try
                {
                    // An error while removing the node is swallowed, so the tree may keep the node
                    // after the storer delete.
                    meshNode.Remove();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same as the overload below without the FirstStepAttachingFree filter.
        /// </summary>
        public static void PopulateAnimationList(TreeView tv, DataSet dsCharacterList, DataSet dsEngage, DataSet dsCharacter,
            string typeName, string actionGroupName, string actionName)
        {
            PopulateAnimationList(tv, dsCharacterList, dsEngage, dsCharacter, typeName, actionGroupName, actionName, false);
        }

        /// <summary>
        /// Rebuilds the action tree for the character held in dsCharacter: one type node per
        /// ActionTypeTable row, groups under each type and actions under each group. The Engaged
        /// type takes its groups and names from dsEngage, and every other type takes them from the
        /// character's own tables. The node named by typeName, actionGroupName and actionName, or
        /// its deepest found ancestor, is then selected.
        /// </summary>
        public static void PopulateAnimationList(TreeView tv, DataSet dsCharacterList, DataSet dsEngage, DataSet dsCharacter, 
            string typeName, string actionGroupName, string actionName, bool showFirstStepAttachingFreeOnly)
        {
            tv.Nodes.Clear();

            // A null dsCharacter leaves the tree empty.
            if (dsCharacter != null)
            {
                int characterID = AnimationStorer.GetCharacterIDFromCharacterIndividualDataSet(dsCharacter);

                foreach (DataRow cRow in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if ((int)cRow["ID"] == characterID)
                    {
                        string characterType = (string)cRow["CharacterType"];
                        // Texture and sound containers have no actions, so the tree stays empty
                        // for them. A character missing from the list does not stop the build.
                        if (characterType == "TextureContainerObject" || characterType == "SoundContainerObject")
                            return;
                        break;
                    }
                }

                AnimationNode aTypeNode, aGroupNode, aNode;
                // Type nodes come from the shared list DataSet, so every character gets the same
                // type nodes even when a type has no actions.
                foreach (DataRow aRow in dsCharacterList.Tables["ActionTypeTable"].Rows)
                {
                    aTypeNode = new AnimationNode((string)aRow["Name"]);
                    aTypeNode.characterID = characterID;
                    aTypeNode.AddTo(tv.Nodes);
                }

                foreach (TreeNode typeNode in tv.Nodes)
                {
                    if (typeNode.Text == BoneAction.Type.Engaged.ToString())
                    {
                        // Group names are gathered in first-seen order, and intrinsicList keeps
                        // the IsIntrinsic of the first engage row of each group at the same index.
                        // Only engage rows with a matching Engaged action row on ID, group and
                        // name count, so groups without actions for this character are left out.
                        ArrayList groupList = new ArrayList();
                        ArrayList intrinsicList = new ArrayList();
                        foreach (DataRow engageRow in dsEngage.Tables["EngageIDTable"].Rows)
                        {
                            foreach (DataRow actionRow in dsCharacter.Tables["ActionTable"].Rows)
                            {
                                if ((string)actionRow["TypeName"] == BoneAction.Type.Engaged.ToString()
                                    && (int)actionRow["EngageID"] == (int)engageRow["ID"]
                                    && (string)actionRow["GroupName"] == (string)engageRow["GroupName"]
                                    && (string)actionRow["Name"] == (string)engageRow["Name"])
                                {
                                    bool gExists = false;
                                    foreach (string gName in groupList)
                                    {
                                        if (gName == (string)engageRow["GroupName"])
                                        {
                                            gExists = true;
                                            break;
                                        }
                                    }
                                    if (!gExists)
                                    {
                                        groupList.Add((string)engageRow["GroupName"]);
                                        intrinsicList.Add((engageRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)engageRow["IsIntrinsic"] : false);
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < groupList.Count; i++)
                        {
                            string groupName = (string)groupList[i];
                            bool isIntrinsic = (bool)intrinsicList[i];

                            aGroupNode = new AnimationNode(groupName);
                            aGroupNode.characterID = characterID;
                            aGroupNode.isIntrinsic = isIntrinsic;
                            aGroupNode.isIntrinsicOriginal = aGroupNode.isIntrinsic;
                            aGroupNode.AddTo(typeNode.Nodes);

                            // For each action row, the first engage row that matches on type, ID,
                            // group and name decides the outcome, and every branch then breaks out
                            // of the inner loop. An action therefore yields at most one node, and
                            // it is added only if that engage row's group is the current one.
                            foreach (DataRow actionRow in dsCharacter.Tables["ActionTable"].Rows)
                            {
                                foreach (DataRow engageRow in dsEngage.Tables["EngageIDTable"].Rows)
                                {
                                    if ((string)actionRow["TypeName"] == BoneAction.Type.Engaged.ToString()
                                        && (int)actionRow["EngageID"] == (int)engageRow["ID"]
                                        && (string)actionRow["GroupName"] == (string)engageRow["GroupName"]
                                        && (string)actionRow["Name"] == (string)engageRow["Name"])
                                    {
                                        if ((string)engageRow["GroupName"] != groupName)
                                            break;

                                        bool nameDuplicateExists = false;
                                        foreach (TreeNode actionNode in aGroupNode.Nodes)
                                        {
                                            if (actionNode.Text == (string)engageRow["Name"])
                                            {
                                                nameDuplicateExists = true;
                                                break;
                                            }
                                        }
                                        // If another action of the same name is already under the
                                        // group, this action is skipped, so the first action row
                                        // in table order wins.
                                        if (nameDuplicateExists)
                                            break;

                                        // When showFirstStepAttachingFreeOnly is set, actions
                                        // whose FirstStepAttachingFree is false are left out.
                                        if (showFirstStepAttachingFreeOnly && !((bool)actionRow["FirstStepAttachingFree"]))
                                            break;

                                        aNode = new AnimationNode((string)engageRow["Name"]);
                                        aNode.actionID = (int)actionRow["ID"];
                                        aNode.characterID = characterID;
                                        aNode.isIntrinsic = (bool)engageRow["IsIntrinsic"];
                                        aNode.isIntrinsicOriginal = aNode.isIntrinsic;
                                        aNode.AddTo(aGroupNode.Nodes);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-engaged types take their groups from ActionGroupTable rows with the
                        // same TypeName, and their actions from ActionTable rows with the same
                        // type and group.
                        foreach (DataRow agRow in dsCharacter.Tables["ActionGroupTable"].Rows)
                        {
                            if (typeNode.Text == (string)agRow["TypeName"])
                            {
                                aGroupNode = new AnimationNode((string)agRow["Name"]);
                                aGroupNode.characterID = characterID;
                                aGroupNode.isIntrinsic = (agRow["IsIntrinsic"] != System.DBNull.Value) ? (bool)agRow["IsIntrinsic"] : false;
                                aGroupNode.isIntrinsicOriginal = aGroupNode.isIntrinsic;

                                aGroupNode.AddTo(typeNode.Nodes);
                                foreach (DataRow aaRow in dsCharacter.Tables["ActionTable"].Rows)
                                {
                                    // Duplicate action names within a group are dropped, keeping
                                    // the first row.
                                    if ((string)aaRow["TypeName"] == typeNode.Text && (string)aaRow["GroupName"] == aGroupNode.Text)
                                    {
                                        bool nameDuplicateExists = false;
                                        foreach (TreeNode actionNode in aGroupNode.Nodes)
                                        {
                                            if (actionNode.Text == (string)aaRow["Name"])
                                            {
                                                nameDuplicateExists = true;
                                                break;
                                            }
                                        }
                                        if (!nameDuplicateExists)
                                        {
                                            aNode = new AnimationNode((string)aaRow["Name"]);
                                            aNode.actionID = (int)aaRow["ID"];
                                            aNode.characterID = characterID;
                                            aNode.isIntrinsic = (bool)aaRow["IsIntrinsic"];
                                            aNode.isIntrinsicOriginal = aNode.isIntrinsic;
                                            aNode.AddTo(aGroupNode.Nodes);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                TreeNodeSorter.SortTreeNodesCascade(tv.Nodes);

                TreeNode selectedNodeType = null;
                TreeNode selectedNodeGroup = null;
                TreeNode selectedNode = null;
                // An empty typeName skips the search, so nothing is selected.
                if (typeName != string.Empty)
                {
                    // The search stops early only when an exact action match is found. Otherwise
                    // it goes on through the remaining nodes and keeps the last type and group
                    // whose names matched.
                    bool finish = false;
                    foreach (TreeNode tNode in tv.Nodes)
                    {
                        if (tNode.Text == typeName)
                        {
                            selectedNodeType = tNode;
                            foreach (TreeNode gNode in tNode.Nodes)
                            {
                                if (gNode.Text == actionGroupName)
                                {
                                    selectedNodeGroup = gNode;
                                    foreach (TreeNode aNode1 in gNode.Nodes)
                                    {
                                        if (aNode1.Text == actionName)
                                        {
                                            selectedNode = aNode1;
                                            finish = true;
                                            break;
                                        }
                                    }
                                }
                                if (finish)
                                    break;
                            }
                        }
                        if (finish)
                            break;
                    }
                }
                // Selection falls back from action to group to type. For example, if the action
                // name is missing but the group exists, the group is selected.
                if (selectedNode != null)
                {
                    tv.SelectedNode = selectedNode;
                }
                else if (selectedNodeGroup != null)
                {
                    tv.SelectedNode = selectedNodeGroup;
                }
                else if (selectedNodeType != null)
                {
                    tv.SelectedNode = selectedNodeType;
                }

                if (tv.SelectedNode != null)
                {
                    tv.SelectedNode.Expand();
                    tv.SelectedNode.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Builds the play-set tree of studios, projects, groups and sets, then selects the path
        /// given by the names. A null studio table or play-set DataSet is first loaded from its
        /// storer. Before building, play-set projects and hidden-studio entries whose studio GUID
        /// is no longer in the studio list are deleted. The play-set list is written back only when
        /// hidden-studio rows were deleted.
        /// </summary>
        public static void PopulateAnimationPlaySetTreeNode(TreeView tv, DataTable dtStudioList, 
            DataSet dsAnimationPlaySetList, string studioName, string projectName, string groupName, string setName, bool showHiddenStudio)
        {
            if (dtStudioList == null)
                dtStudioList = AnimationStorer.GetStudioListTable();
            if (dsAnimationPlaySetList == null)
                dsAnimationPlaySetList = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();

            // If either source is still null after loading, the tree is left as it was, without
            // being cleared.
            if (dtStudioList != null && dsAnimationPlaySetList != null)
            {
                // Rows are gathered first and deleted afterwards so the Rows collection is not
                // changed during enumeration.
                ArrayList deleteList = new ArrayList();

                //delete PLAYSET that studio does not exist (Project table)
                foreach (DataRow pRow in dsAnimationPlaySetList.Tables["ProjectTable"].Rows)
                {
                    string studioGuid = (string)pRow["StudioGuid"];
                    if (CharacterAnimationPlayStorer.FindStudioName(dtStudioList, studioGuid) == null)
                        deleteList.Add(pRow);
                }
                foreach (DataRow pRow in deleteList)
                    CharacterAnimationPlayStorer.DeleteProject(dsAnimationPlaySetList, (string)pRow["StudioGuid"], (string)pRow["Name"]);


                //delete PLAYSET that studio does not exist (HiddenStudio table)
                ArrayList hiddenStudioDeleteList = new ArrayList();
                foreach (DataRow hsRow in dsAnimationPlaySetList.Tables["HiddenStudioTable"].Rows)
                {
                    string studioGuid = (string)hsRow["StudioGuid"];
                    if (CharacterAnimationPlayStorer.FindStudioName(dtStudioList, studioGuid) == null)
                        hiddenStudioDeleteList.Add(hsRow);
                }
                foreach (DataRow hsRow in hiddenStudioDeleteList)
                    hsRow.Delete();
                if (hiddenStudioDeleteList.Count > 0)
                    CharacterAnimationPlayStorer.WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);

                tv.Nodes.Clear();

                AnimationPlayTreeNode hsNode, pNode, gNode, sNode;
                // Studio nodes come from the studio table and are joined to projects, groups and
                // sets by studio GUID plus parent names, while the nodes show the studio names.
                // Unlike the character tree, a studio with no projects still gets a node.
                foreach (DataRow hsRow in dtStudioList.Rows)
                {
                    bool isHidden = false;
                    // A studio listed in HiddenStudioTable is left out with all its sets, unless
                    // showHiddenStudio is set.
                    if (!showHiddenStudio)
                    {
                        foreach (DataRow hRow in dsAnimationPlaySetList.Tables["HiddenStudioTable"].Rows)
                        {
                            if ((string)hRow["StudioGuid"] == (string)hsRow["GUID"])
                            {
                                isHidden = true;
                                break;
                            }
                        }
                    }

                    if (!isHidden)
                    {
                        hsNode = new AnimationPlayTreeNode((string)hsRow["Name"]);
                        hsNode.AddTo(tv.Nodes);
                        foreach (DataRow pRow in dsAnimationPlaySetList.Tables["ProjectTable"].Rows)
                        {
                            if ((string)pRow["StudioGuid"] == (string)hsRow["GUID"])
                            {
                                pNode = new AnimationPlayTreeNode((string)pRow["Name"]);
                                pNode.AddTo(hsNode.Nodes);
                                foreach (DataRow gRow in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
                                {
                                    if ((string)gRow["StudioGuid"] == (string)hsRow["GUID"]
                                        && (string)gRow["ProjectName"] == (string)pRow["Name"])
                                    {
                                        gNode = new AnimationPlayTreeNode((string)gRow["Name"]);
                                        gNode.AddTo(pNode.Nodes);
                                        foreach (DataRow sRow in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
                                        {
                                            if ((string)sRow["StudioGuid"] == (string)hsRow["GUID"]
                                                && (string)sRow["ProjectName"] == (string)pRow["Name"]
                                                && (string)sRow["GroupName"] == (string)gRow["Name"])
                                            {
                                                // Set nodes show SetName and keep SetID. IsIntrinsic
                                                // is set before AddTo so the italic font is applied
                                                // when the node is added.
                                                sNode = new AnimationPlayTreeNode((string)sRow["SetName"]);
                                                sNode.setID = (int)sRow["SetID"];
                                                sNode.isIntrinsic = (bool)sRow["IsIntrinsic"];
                                                sNode.isIntrinsicOriginal = sNode.isIntrinsic;
                                                sNode.AddTo(gNode.Nodes);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                TreeNodeSorter.SortTreeNodesCascade(tv.Nodes);
                // The last matched node is selected, so a missing set name selects its group.
                // Unlike the other trees, the selection here is not expanded or scrolled into
                // view.
                tv.SelectedNode = TreeNodeSorter.FindTreeNodeCascade(tv.Nodes, true,
                    new string[] { studioName, projectName, groupName, setName });
            }
        }

        /// <summary>
        /// Drag-over handler that works out a drop target for moving a node to a new parent at its
        /// current depth. It highlights the target by selecting it, sets the Move effect and, when
        /// scrolling is allowed, scrolls the tree while the pointer is near its top or bottom edge.
        /// dragOverTimeSave keeps the time of the last scroll step across calls, which is why it is
        /// passed by ref.
        /// </summary>
        public static void PerformMovingNodeParentSelectionOnDragOver(TreeView tv, DragEventArgs e,
            Type nodeType, bool canPerformScroll, ref float dragOverTimeSave,
            bool firstLevelNodeMustBeCommonNode, bool secondLevelNodeMustBeCommonNode)
        {
            // Drops are accepted only for data of nodeType that comes from this same tree view.
            if (e.Data.GetData(nodeType) == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            TreeNode node = (TreeNode)e.Data.GetData(nodeType);

            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if ((tv != node.TreeView))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            bool stimulateMove = false;
            // Scrolling is rate-limited to one step per 0.3 seconds of timer time, so holding the
            // pointer at an edge does not race through the list.
            float time = DXUtil.Timer(DirectXTimer.GetElapsedTime);
            if (time - dragOverTimeSave > 0.3f)
            {
                stimulateMove = true;
                dragOverTimeSave = time;
            }

            Point pos = tv.PointToClient(new Point(e.X, e.Y));
            TreeNode selectedNode = tv.GetNodeAt(pos);
            if (selectedNode != null)
            {
                if (canPerformScroll && stimulateMove)
                {
                    // Scroll up and down
                    if (pos.Y < tv.ItemHeight)
                    {
                        tv.SelectedNode = selectedNode.PrevVisibleNode;
                    }
                    else if ((tv.ClientSize.Height - pos.Y) < tv.ItemHeight)
                    {
                        tv.SelectedNode = selectedNode.NextVisibleNode;
                    }
                }

                // The dragged node's depth is counted as its number of ancestors, and its root and
                // its ancestor just below the root are recorded. For a root node the depth is 0
                // and that ancestor is null.
                int heightOfCharacterNode = 0;
                TreeNode parentNode = node;
                TreeNode heightOfCharacterNodeParentNode = null;
                while (parentNode.Parent != null)
                {
                    heightOfCharacterNode++;
                    heightOfCharacterNodeParentNode = parentNode;
                    parentNode = parentNode.Parent;
                }
                TreeNode characterNodeParentNode = parentNode;

                // The same depth, root and below-root ancestor are found for the node under the
                // pointer.
                int heightOfSelectedNode = 0;
                parentNode = selectedNode;
                TreeNode heightOfSelectedNodeParentNode = null;
                while (parentNode.Parent != null)
                {
                    heightOfSelectedNode++;
                    heightOfSelectedNodeParentNode = parentNode;
                    parentNode = parentNode.Parent;
                }
                TreeNode selectedNodeParentNode = parentNode;

                // A target exists only if the hovered node is at least as deep as the dragged
                // node's parent level.
                if (heightOfSelectedNode >= heightOfCharacterNode - 1)
                {
                    // Walking up highDiff steps from the hovered node reaches the ancestor that
                    // sits one level above the dragged node. For example, when dragging a
                    // character at depth 3 over a mesh at depth 4, highDiff is 4 - 3 + 1 = 2, and
                    // two steps up from the mesh gives the group that would hold the character.
                    int highDiff = heightOfSelectedNode - heightOfCharacterNode + 1;
                    TreeNode parentOfCandidateNode = selectedNode;
                    while (highDiff > 0)
                    {
                        highDiff--;
                        parentOfCandidateNode = parentOfCandidateNode.Parent;
                    }

                    bool mostDepthNodeEqualityPassed = false;
                    // Hovering inside the dragged node's current parent offers no target, since
                    // the move would not change anything.
                    if (parentOfCandidateNode != node.Parent)
                    {
                        if (firstLevelNodeMustBeCommonNode || secondLevelNodeMustBeCommonNode)
                        {

                            // When both flags are set, the below-root ancestor check wins. In that
                            // case the target must share both the dragged node's root and its
                            // branch under that root, and the root-only check is not applied.
                            if (secondLevelNodeMustBeCommonNode)
                            {
                                if (heightOfCharacterNodeParentNode == heightOfSelectedNodeParentNode)
                                    mostDepthNodeEqualityPassed = true;
                            }
                            else if (firstLevelNodeMustBeCommonNode)
                            {
                                if (characterNodeParentNode == selectedNodeParentNode)
                                    mostDepthNodeEqualityPassed = true;
                            }
                        }
                        else
                            mostDepthNodeEqualityPassed = true;
                    }

                    if (mostDepthNodeEqualityPassed)
                    {
                        tv.SelectedNode = parentOfCandidateNode;
                        e.Effect = DragDropEffects.Move;
                        return;
                    }
                }
            }

            // Any case that does not produce a target ends here with no selection and no drop
            // effect.
            tv.SelectedNode = null;
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Rewrites the cached ancestor links of every node in a character tree from its actual
        /// position. This is needed after nodes are moved, because the name lookups above read
        /// these links. Level flags and each node's link to itself are not changed here.
        /// </summary>
        public static void UpdateCharacterNodeHierarchyInfo(TreeView tv)
        {
            foreach (TVCNodeAttribute SNode in tv.Nodes)
            {
                foreach (TVCNodeAttribute PNode in SNode.Nodes)
                {
                    PNode.rootNode = SNode;
                    foreach (TVCNodeAttribute GNode in PNode.Nodes)
                    {
                        GNode.typeNode = PNode;
                        GNode.rootNode = SNode;
                        foreach (TVCNodeAttribute CNode in GNode.Nodes)
                        {
                            CNode.groupNode = GNode;
                            CNode.typeNode = PNode;
                            CNode.rootNode = SNode;
                            foreach (TVCNodeAttribute MNode in CNode.Nodes)
                            {
                                MNode.characterNode = CNode;
                                MNode.groupNode = GNode;
                                MNode.typeNode = PNode;
                                MNode.rootNode = SNode;
                            }
                        }
                    }
                }
            }
        }

        #region Nested type: TVCNodeAttribute

        /// <summary>
        /// Node of the character tree. It records its level, its ancestors and the character or
        /// mesh attributes that AddTo and the lookup methods read. Level and ancestor fields are
        /// filled by AddTo from the node's depth, so they are only valid once the node is in a
        /// tree.
        /// </summary>
        public class TVCNodeAttribute : BaseTreeNode
        {
            public bool isRootNode = false;
            public bool isTypeNode = false;
            public bool isGroupNode = false;
            public bool isCharacterNode = false;
            public bool isMeshNode = false;
            public TVCNodeAttribute rootNode;
            public TVCNodeAttribute typeNode;
            public TVCNodeAttribute groupNode;
            public TVCNodeAttribute characterNode;
            public TVCNodeAttribute meshNode;
            public int characterID = -1;
            public int meshID = -1;

            public bool IsMeshObject = false;
            public bool IsEffectObject = false;
            public bool IsPictureObject = false;
            public bool IsTextureContainerObject = false;
            public bool IsSoundContainerObject = false;
            public bool CanExportToXFile = false;
            public bool ExportToXFileDisabled = false;
            public bool IsPlayVisible = false;
            public bool CanHaveMultipleSkin = false;
            public string characterType;
            public int numBones;
            public string characterGuid;
            public string meshGuid;
            /// <summary>
            /// GUID used to match the paid list, equal to meshGuid when the mesh row has no
            /// original GUID.
            /// </summary>
            public string originalMeshGuid;
            public bool copyRightProtectionEnabled;
            public bool copyRightProtectionEnabledOriginal;
            public bool shareProtectionEnabled;
            public bool shareProtectionEnabledOriginal;
            public bool copyRightProtected;
            public bool copyRightProtectedOriginal;
            public bool shareProtected;
            public bool shareProtectedOriginal;
            public bool isIntrinsic;
            public bool isIntrinsicOriginal;
            public bool copyRightProtectedFinal;

            public TVCNodeAttribute(string name) : base(name)
            {
            }

            public TVCNodeAttribute Copy()
            {
                TVCNodeAttribute node = new TVCNodeAttribute(this.Text);
                node.IsMeshObject = this.IsMeshObject;
                node.IsEffectObject = this.IsEffectObject;
                node.IsPictureObject = this.IsPictureObject;
                node.IsTextureContainerObject = this.IsTextureContainerObject;
                node.IsSoundContainerObject = this.IsSoundContainerObject;
                node.CanExportToXFile = this.CanExportToXFile;
                node.ExportToXFileDisabled = this.ExportToXFileDisabled;
                node.IsPlayVisible = this.IsPlayVisible;
                node.CanHaveMultipleSkin = this.CanHaveMultipleSkin;
                node.ordinal = this.ordinal;
                node.isRootNode = this.isRootNode;
                node.isTypeNode = this.isTypeNode;
                node.isGroupNode = this.isGroupNode;
                node.isCharacterNode = this.isCharacterNode;
                node.isMeshNode = this.isMeshNode;
                node.characterType = this.characterType;
                node.numBones = this.numBones;
                node.characterGuid = this.characterGuid;
                node.meshGuid = this.meshGuid;
                node.characterID = this.characterID;
                node.meshID = this.meshID;
                node.copyRightProtected = this.copyRightProtected;
                node.shareProtected = this.shareProtected;
                node.copyRightProtectedOriginal = this.copyRightProtectedOriginal;
                node.shareProtectedOriginal = this.shareProtectedOriginal;
                node.isIntrinsic = this.isIntrinsic;
                node.isIntrinsicOriginal = this.isIntrinsicOriginal;
                node.copyRightProtectionEnabled = this.copyRightProtectionEnabled;
                node.shareProtectionEnabled = this.shareProtectionEnabled;
                node.copyRightProtectionEnabledOriginal = this.copyRightProtectionEnabledOriginal;
                node.shareProtectionEnabledOriginal = this.shareProtectionEnabledOriginal;

                return node;
            }

            /// <summary>
            /// Adds the node using the attribute values it already holds. A new node keeps the
            /// defaults, so a mesh node added this way has no characterType and gets its icon from
            /// its parent character.
            /// </summary>
            public void AddTo(TreeNodeCollection nodes)
            {
                this.AddTo(nodes, this.characterType, this.numBones, this.IsMeshObject,
                    this.IsEffectObject, this.IsPictureObject, this.IsTextureContainerObject,
                    this.IsSoundContainerObject, this.CanExportToXFile, this.ExportToXFileDisabled,
                    this.IsPlayVisible, this.CanHaveMultipleSkin);
            }

            /// <summary>
            /// The node is added before its level is worked out, because Parent is only available
            /// once the node is in a collection. Level flags are only ever set to true here, so a
            /// node should be added at one depth only.
            /// </summary>
            public void AddTo(TreeNodeCollection nodes, string characterType, int numBones, bool IsMeshObject,
                bool IsEffectObject, bool IsPictureObject, bool IsTextureContainerObject,
                bool IsSoundContainerObject, bool CanExportToXFile,
                bool ExportToXFileDisabled, bool IsPlayVisible, bool CanHaveMultipleSkin)
            {
                nodes.Add(this);

                this.characterType = characterType;
                this.numBones = numBones;
                this.IsMeshObject = IsMeshObject;
                this.IsEffectObject = IsEffectObject;
                this.IsPictureObject = IsPictureObject;
                this.IsTextureContainerObject = IsTextureContainerObject;
                this.IsSoundContainerObject = IsSoundContainerObject;
                this.CanExportToXFile = CanExportToXFile;
                this.ExportToXFileDisabled = ExportToXFileDisabled;
                this.IsPlayVisible = IsPlayVisible;
                this.CanHaveMultipleSkin = CanHaveMultipleSkin;

                // Depth maps to level: root is studio, then project (type), group, character and
                // mesh. A node deeper than five levels gets no level flag.
                if (this.Parent == null)
                {
                    this.isRootNode = true;
                }
                else if (this.Parent.Parent == null)
                {
                    this.isTypeNode = true;
                }
                else if (this.Parent.Parent.Parent == null)
                {
                    this.isGroupNode = true;
                }
                else if (this.Parent.Parent.Parent.Parent == null)
                {
                    this.isCharacterNode = true;
                }
                else if (this.Parent.Parent.Parent.Parent.Parent == null)
                {
                    this.isMeshNode = true;
                }

                if (this.isRootNode)
                {
                    this.rootNode = this;
                    this.ImageIndex = 0;
                    this.SelectedImageIndex = 0;
                }
                else if (this.isTypeNode)
                {
                    this.rootNode = (TVCNodeAttribute)this.Parent;
                    this.typeNode = this;
                    this.ImageIndex = 1;
                    this.SelectedImageIndex = 1;
                }
                else if (this.isGroupNode)
                {
                    this.rootNode = (TVCNodeAttribute)this.Parent.Parent;
                    this.typeNode = (TVCNodeAttribute)this.Parent;
                    this.groupNode = this;
                    this.ImageIndex = 2;
                    this.SelectedImageIndex = 2;
                }
                else if (this.isCharacterNode)
                {
                    this.rootNode = (TVCNodeAttribute)this.Parent.Parent.Parent;
                    this.typeNode = (TVCNodeAttribute)this.Parent.Parent;
                    this.groupNode = (TVCNodeAttribute)this.Parent;
                    this.characterNode = this;

                    // Icon index follows characterType. StandardObject, StandardSingleMeshObject
                    // and unknown types share index 3, and LightObject and the two model types use
                    // 26 to 28.
                    if (this.characterType == "StandardObject")
                    {
                        this.ImageIndex = 3;
                        this.SelectedImageIndex = 3;
                    }
                    else if (this.characterType == "StandardSingleMeshObject")
                    {
                        this.ImageIndex = 3;
                        this.SelectedImageIndex = 3;
                    }
                    else if (this.characterType == "BladeObject")
                    {
                        this.ImageIndex = 4;
                        this.SelectedImageIndex = 4;
                    }
                    else if (this.characterType == "TerrainObject")
                    {
                        this.ImageIndex = 5;
                        this.SelectedImageIndex = 5;
                    }
                    else if (this.characterType == "SkyDomeObject")
                    {
                        this.ImageIndex = 6;
                        this.SelectedImageIndex = 6;
                    }
                    else if (this.characterType == "TweeningObject")
                    {
                        this.ImageIndex = 7;
                        this.SelectedImageIndex = 7;
                    }

                    else if (this.characterType == "AdvancedTweeningObject")
                    {
                        this.ImageIndex = 8;
                        this.SelectedImageIndex = 8;
                    }
                    else if (this.characterType == "SkyBoxObject")
                    {
                        this.ImageIndex = 9;
                        this.SelectedImageIndex = 9;
                    }

                    else if (this.characterType == "BillBoardObject")
                    {
                        this.ImageIndex = 10;
                        this.SelectedImageIndex = 10;
                    }
                    else if (this.characterType == "WaterObject")
                    {
                        this.ImageIndex = 11;
                        this.SelectedImageIndex = 11;
                    }
                    else if (this.characterType == "FlagObject")
                    {
                        this.ImageIndex = 12;
                        this.SelectedImageIndex = 12;
                    }
                    else if (this.characterType == "CameraObject")
                    {
                        this.ImageIndex = 13;
                        this.SelectedImageIndex = 13;
                    }
                    else if (this.characterType == "DummyObject")
                    {
                        this.ImageIndex = 14;
                        this.SelectedImageIndex = 14;
                    }

                    else if (this.characterType == "ExplosionObject")
                    {
                        this.ImageIndex = 15;
                        this.SelectedImageIndex = 15;
                    }
                    else if (this.characterType == "FlameObject")
                    {
                        this.ImageIndex = 16;
                        this.SelectedImageIndex = 16;
                    }
                    else if (this.characterType == "SweepFlameObject")
                    {
                        this.ImageIndex = 17;
                        this.SelectedImageIndex = 17;
                    }

                    else if (this.characterType == "HallowObject")
                    {
                        this.ImageIndex = 18;
                        this.SelectedImageIndex = 18;
                    }
                    else if (this.characterType == "CurveObject")
                    {
                        this.ImageIndex = 19;
                        this.SelectedImageIndex = 19;
                    }
                    else if (this.characterType == "TextureContainerObject")
                    {
                        this.ImageIndex = 20;
                        this.SelectedImageIndex = 20;
                    }
                    else if (this.characterType == "SoundContainerObject")
                    {
                        this.ImageIndex = 21;
                        this.SelectedImageIndex = 21;
                    }
                    else if (this.characterType == "LightObject")
                    {
                        this.ImageIndex = 26;
                        this.SelectedImageIndex = 26;
                    }
                    else if (this.characterType == "MeshModel")
                    {
                        this.ImageIndex = 27;
                        this.SelectedImageIndex = 27;
                    }
                    else if (this.characterType == "CurveModel")
                    {
                        this.ImageIndex = 28;
                        this.SelectedImageIndex = 28;
                    }
                    else
                    {
                        this.ImageIndex = 3;
                        this.SelectedImageIndex = 3;
                    }
                }
                else if (this.isMeshNode)
                {
                    this.rootNode = (TVCNodeAttribute)this.Parent.Parent.Parent.Parent;
                    this.typeNode = (TVCNodeAttribute)this.Parent.Parent.Parent;
                    this.groupNode = (TVCNodeAttribute)this.Parent.Parent;
                    this.characterNode = (TVCNodeAttribute)this.Parent;
                    this.meshNode = this;

                    // Mesh icons depend on the parent character's container flags: sound uses 25
                    // and texture uses 24. Other meshes use 22, with 23 when selected.
                    if (this.characterNode.IsSoundContainerObject)
                    {
                        this.ImageIndex = 25;
                        this.SelectedImageIndex = 25;
                    }
                    else if (this.characterNode.IsTextureContainerObject)
                    {
                        this.ImageIndex = 24;
                        this.SelectedImageIndex = 24;
                    }
                    else if (this.characterNode.IsTextureContainerObject)
                    {
                        this.ImageIndex = 22;
                        this.SelectedImageIndex = 22;
                    }
                    else
                    {
                        this.ImageIndex = 22;
                        this.SelectedImageIndex = 23;
                    }

                    if (this.copyRightProtectedFinal)
                        this.ForeColor = Color.Gray;
                }

                // The italic font is applied after the node is in the collection. If NodeFont is
                // unset, the tree view's font is read, which needs the node to be part of a
                // TreeView.
                if (this.isIntrinsic)
                    SetTreeNodeFont(this, this.NodeFont != null ? this.NodeFont : this.TreeView.Font, true);
            }

            /// <summary>
            /// Reports whether the node or any node checked below it is marked intrinsic. A mesh
            /// checks itself, and a character checks itself and its meshes. Group, type and root
            /// nodes check only the character level under them, not meshes or the folder nodes
            /// themselves.
            /// </summary>
            public bool ContainsProtected()
            {
                if (this.isMeshNode)
                {
                    return this.isIntrinsic;
                }
                else if (this.isCharacterNode)
                {
                    if (this.isIntrinsic)
                        return true;
                    foreach (TVCNodeAttribute mNode in this.Nodes)
                    {
                        if (mNode.isIntrinsic)
                            return true;
                    }
                }
                else if (this.isGroupNode)
                {
                    foreach (TVCNodeAttribute cNode in this.Nodes)
                    {
                        if (cNode.isIntrinsic)
                            return true;
                    }
                }
                else if (this.isTypeNode)
                {
                    foreach (TVCNodeAttribute gNode in this.Nodes)
                    {
                        foreach (TVCNodeAttribute cNode in gNode.Nodes)
                        {
                            if (cNode.isIntrinsic)
                                return true;
                        }
                    }
                }
                else if (this.isRootNode)
                {
                    foreach (TVCNodeAttribute pNode in this.Nodes)
                    {
                        foreach (TVCNodeAttribute gNode in pNode.Nodes)
                        {
                            foreach (TVCNodeAttribute cNode in gNode.Nodes)
                            {
                                if (cNode.isIntrinsic)
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        #region Nested type: AnimationPlayTreeNode

        /// <summary>
        /// Node of the play-set tree, with levels studio, project, group and set. Unlike the
        /// character node, it resets every level flag and ancestor link on each AddTo, so a node
        /// can be added again after a move.
        /// </summary>
        public class AnimationPlayTreeNode : BaseTreeNode
        {
            public bool isStudioNode = false;
            public bool isProjectNode = false;
            public bool isGroupNode = false;
            public bool isSetNode = false;
            public AnimationPlayTreeNode studioNode = null;
            public AnimationPlayTreeNode projectNode = null;
            public AnimationPlayTreeNode groupNode = null;
            public AnimationPlayTreeNode setNode = null;
            public int setID = -1;
            public bool isIntrinsic = false;
            public bool isIntrinsicOriginal = false;

            public AnimationPlayTreeNode(string name) : base(name)
            {
            }

            /// <summary>
            /// Copies the flags, ordinal and set ID but not children or ancestor links, which AddTo
            /// sets again when the copy is added.
            /// </summary>
            public AnimationPlayTreeNode Copy()
            {
                AnimationPlayTreeNode node = new AnimationPlayTreeNode(this.Text);
                node.ordinal = this.ordinal;
                node.isStudioNode = this.isStudioNode;
                node.isProjectNode = this.isProjectNode;
                node.isGroupNode = this.isGroupNode;
                node.isSetNode = this.isSetNode;
                node.setID = this.setID;
                node.isIntrinsic = this.isIntrinsic;
                node.isIntrinsicOriginal = this.isIntrinsicOriginal;

                return node;
            }

            public void AddTo(TreeNodeCollection nodes)
            {
                nodes.Add(this);

                if (this.Parent == null)
                {
                    //studio node
                    this.isStudioNode = true;
                    this.isProjectNode = false;
                    this.isGroupNode = false;
                    this.isSetNode = false;
                    this.studioNode = this;
                    this.projectNode = null;
                    this.groupNode = null;
                    this.setNode = null;

                    this.ImageIndex = 0;
                    this.SelectedImageIndex = 0;
                }
                else if (this.Parent.Parent == null)
                {
                    //project node
                    this.isStudioNode = false;
                    this.isProjectNode = true;
                    this.isGroupNode = false;
                    this.isSetNode = false;
                    this.studioNode = (AnimationPlayTreeNode)this.Parent;
                    this.projectNode = this;
                    this.groupNode = null;
                    this.setNode = null;

                    this.ImageIndex = 1;
                    this.SelectedImageIndex = 1;
                }
                else if (this.Parent.Parent.Parent == null)
                {
                    //group node
                    this.isStudioNode = false;
                    this.isProjectNode = false;
                    this.isGroupNode = true;
                    this.isSetNode = false;
                    this.studioNode = (AnimationPlayTreeNode)this.Parent.Parent;
                    this.projectNode = (AnimationPlayTreeNode)this.Parent;
                    this.groupNode = this;
                    this.setNode = null;

                    this.ImageIndex = 2;
                    this.SelectedImageIndex = 2;
                }
                else if (this.Parent.Parent.Parent.Parent == null)
                {
                    //set node
                    this.isStudioNode = false;
                    this.isProjectNode = false;
                    this.isGroupNode = false;
                    this.isSetNode = true;
                    this.studioNode = (AnimationPlayTreeNode)this.Parent.Parent.Parent;
                    this.projectNode = (AnimationPlayTreeNode)this.Parent.Parent;
                    this.groupNode = (AnimationPlayTreeNode)this.Parent;
                    this.setNode = this;

                    this.ImageIndex = 3;
                    // Set nodes use image 3 and switch to image 4 while selected.
                    this.SelectedImageIndex = 4;
                }

                
                if (this.isIntrinsic)
                    SetTreeNodeFont(this, this.NodeFont != null ? this.NodeFont : this.TreeView.Font, true);
            }
        }

        #endregion

        #region Nested type: AnimationNode

        /// <summary>
        /// Node of the action tree, with levels type, group and animation. The engaged, standard
        /// and embedded flags come from the text of the node's type ancestor, compared with the
        /// BoneAction.Type names.
        /// </summary>
        public class AnimationNode : BaseTreeNode
        {
            public bool isTypeNode = false;
            public bool isGroupNode = false;
            public bool isAnimationNode = false;
            public bool isEngageType = false;
            public bool isStandardType = false;
            public bool isEmbededType = false;
            public AnimationNode typeNode;
            public AnimationNode groupNode;
            public AnimationNode animationNode;
            public int characterID = -1;
            public int actionID = -1;
            public bool isIntrinsic = false;
            public bool isIntrinsicOriginal = false;

            public AnimationNode(string name) : base(name)
            {
            }

            /// <summary>
            /// Copies flags and IDs but not children or ancestor links, so the copy needs AddTo
            /// before its links can be used.
            /// </summary>
            public AnimationNode Copy()
            {
                AnimationNode node = new AnimationNode(this.Text);
                node.isTypeNode = this.isTypeNode;
                node.isGroupNode = this.isGroupNode;
                node.isAnimationNode = this.isAnimationNode;
                node.isEngageType = this.isEngageType;
                node.isStandardType = this.isStandardType;
                node.isEmbededType = this.isEmbededType;
                node.actionID = this.actionID;
                node.characterID = this.characterID;
                node.isIntrinsic = this.isIntrinsic;
                node.isIntrinsicOriginal = this.isIntrinsicOriginal;

                return node;
            }

            public void AddTo(TreeNodeCollection nodes)
            {
                nodes.Add(this);

                if (this.Parent == null)
                {
                    this.isTypeNode = true;
                    this.typeNode = this;

                    this.ImageIndex = 0;
                    this.SelectedImageIndex = 0;
                }
                else if (this.Parent.Parent == null)
                {
                    this.isGroupNode = true;
                    this.typeNode = (AnimationNode)this.Parent;
                    this.groupNode = this;

                    this.ImageIndex = 1;
                    this.SelectedImageIndex = 1;
                }
                else if (this.Parent.Parent.Parent == null)
                {
                    this.isAnimationNode = true;
                    this.typeNode = (AnimationNode)this.Parent.Parent;
                    this.groupNode = (AnimationNode)this.Parent;
                    this.animationNode = this;
                    // Engaged actions use images 4 and 5, and every other type uses 2 and 3, the
                    // second index being the selected image.
                    if (this.IsEngageType(this.typeNode))
                    {
                        this.ImageIndex = 4;
                        this.SelectedImageIndex = 5;
                    }
                    else
                    {
                        this.ImageIndex = 2;
                        this.SelectedImageIndex = 3;
                    }
                }

                
                if (this.isIntrinsic)
                    SetTreeNodeFont(this, this.NodeFont != null ? this.NodeFont : this.TreeView.Font, true);

                // The type flags are worked out on every add from the type ancestor's text, which
                // is why typeNode must be set by the level checks above. Level flags themselves
                // are never cleared, so a node should be added at one depth only.
                isEngageType = this.IsEngageType(this.typeNode);
                isStandardType = this.IsStandardType(this.typeNode);
                isEmbededType = this.IsEmbededType(this.typeNode);
            }

            /// <summary>
            /// Reports whether any action at or below this node is intrinsic. Only animation-level
            /// nodes are checked, so a type or group that is itself intrinsic but has no intrinsic
            /// actions returns false.
            /// </summary>
            public bool ContainsProtected()
            {
                if (this.isTypeNode)
                {
                    foreach (AnimationNode gNode in this.Nodes)
                    {
                        foreach (AnimationNode aNode in gNode.Nodes)
                        {
                            if (aNode.isIntrinsic)
                                return true;
                        }
                    }
                }
                else if (this.isGroupNode)
                {
                    foreach (AnimationNode aNode in this.Nodes)
                    {
                        if (aNode.isIntrinsic)
                            return true;
                    }
                }
                else if (this.isAnimationNode)
                {
                    return this.isIntrinsic;
                }
                return false;
            }

            private bool IsEngageType(TreeNode typeNode)
            {
                return typeNode.Text == BoneAction.Type.Engaged.ToString();
            }

            private bool IsStandardType(TreeNode typeNode)
            {
                return typeNode.Text == BoneAction.Type.Standard.ToString();
            }

            private bool IsEmbededType(TreeNode typeNode)
            {
                return typeNode.Text == BoneAction.Type.Embeded.ToString();
            }
        }

        #endregion

        #region Nested type: BaseTreeNode

        /// <summary>
        /// Common base of the three node kinds. Its ordinal picks the sort mode: -1 sorts by text,
        /// and any other value sorts by that number.
        /// </summary>
        public class BaseTreeNode : TreeNode
        {
            public int ordinal = -1;

            public BaseTreeNode(string name) : base(name)
            {
                My3DUtil.CreateTreeViewNodeFont(this);
            }
        }

        #endregion

        #region Nested type: TreeNodeSorter

        public class TreeNodeSorter
        {
            /// <summary>
            /// Sorts every level of the tree, parents before their children.
            /// </summary>
            public static void SortTreeNodesCascade(TreeNodeCollection nodes)
            {
                SortTreeNodes(nodes);
                foreach (TreeNode tn in nodes)
                    SortTreeNodesCascade(tn.Nodes);
            }

            /// <summary>
            /// Sorts by copying the nodes into a list, sorting it and re-adding them in the new
            /// order. ArrayList.Sort is not stable, so nodes that compare equal may change places.
            /// </summary>
            private static void SortTreeNodes(TreeNodeCollection nodes)
            {
                ArrayList nodeList = new ArrayList();
                foreach (TreeNode tn in nodes)
                    nodeList.Add(tn);

                nodeList.Sort(new TreeNodeSortClass());

                nodes.Clear();
                foreach (TreeNode tn in nodeList)
                    nodes.Add(tn);
            }

            /// <summary>
            /// Walks the tree one name per level and returns a node on the path. Names are used
            /// only up to the first null or empty one: {"A", "", "C"} searches for "A" alone. With
            /// selectLastMatchedNode true, the deepest node found is returned, so a missing last
            /// name yields its parent. With it false, a missing name yields null. An empty or null
            /// names array returns null.
            /// </summary>
            public static TreeNode FindTreeNodeCascade(TreeNodeCollection nodes, bool selectLastMatchedNode, params string[] names)
            {
                if (names != null && names.Length > 0)
                {
                    ArrayList namesValided = new ArrayList();
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (names[i] == null || !(names[i] != string.Empty))
                            break;
                        namesValided.Add(names[i]);
                    }

                    ArrayList matchedNodes = new ArrayList();
                    TreeNodeCollection collectionToSearch = nodes;
                    TreeNode matchedNode = null;
                    for (int i = 0; i < namesValided.Count; i++)
                    {
                        matchedNode = FindTreeNodeInSingleCollection(collectionToSearch, (string)namesValided[i]);
                        if (matchedNode == null)
                            break;
                        collectionToSearch = matchedNode.Nodes;
                        matchedNodes.Add(matchedNode);
                    }

                    if (selectLastMatchedNode && matchedNodes.Count > 0)
                        return (TreeNode)matchedNodes[matchedNodes.Count - 1];
                    else
                        return matchedNode;
                }
                return null;
            }

            /// <summary>
            /// Same walk as above but returns null as soon as any valid name is not found. With no
            /// valid names at all, it returns null.
            /// </summary>
            public static TreeNode FindTreeNodeCascade(TreeNodeCollection nodes, params string[] names)
            {
                ArrayList namelist = new ArrayList();
                for (int i = 0; i < names.Length; ++i)
                { 
                    if (names[i] == null || names[i] == string.Empty)
                        break;
                    namelist.Add(names[i]);
                }
                TreeNodeCollection currentNodeCollection = nodes;
                TreeNode resultNode = null;
                for (int i = 0; i < namelist.Count; ++i)
                {
                    resultNode = FindTreeNodeInSingleCollection(currentNodeCollection, (string)namelist[i]);
                    if (resultNode == null)
                        break;
                    currentNodeCollection = resultNode.Nodes;
                }
                return resultNode;
            }

            /// <summary>
            /// Returns the first child whose text matches exactly, with case counted, or null.
            /// </summary>
            private static TreeNode FindTreeNodeInSingleCollection(TreeNodeCollection nodes, string nodeText)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Text == nodeText)
                        return node;
                }
                return null;
            }

            /// <summary>
            /// Stores each node's current position as its ordinal at every level, so a later sort
            /// keeps this order instead of the alphabetical one. Every node must be a BaseTreeNode,
            /// or the cast throws.
            /// </summary>
            public static void SetTreeNodeOrdinalCascade(TreeNodeCollection nodes)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    ((BaseTreeNode)nodes[i]).ordinal = i;
                }

                foreach (TreeNode node in nodes)
                {
                    SetTreeNodeOrdinalCascade(node.Nodes);
                }
            }

            #region Nested type: TreeNodeSortClass

            private class TreeNodeSortClass : IComparer
            {
                #region IComparer Members

                /// <summary>
                /// The mode is chosen from the left node alone. If it is not a BaseTreeNode or its
                /// ordinal is -1, the texts are compared without regard to case, so "apple" sorts
                /// before "Banana". Otherwise the ordinals are compared, so ordinals 2 and 5 give
                /// -1. Null items compare as equal.
                /// </summary>
                public int Compare(object left, object right)
                {
                    if (left == null || right == null)
                        return 0;

                    TreeNode leftTreeNode = (TreeNode)left;
                    TreeNode rightTreeNode = (TreeNode)right;

                    if (!(leftTreeNode is BaseTreeNode) || (((BaseTreeNode)leftTreeNode).ordinal == -1))
                    {
                        int valueAlphabetical = string.Compare(leftTreeNode.Text, rightTreeNode.Text, true);
                        if (valueAlphabetical == 0)
                            return 0;
                        else if (valueAlphabetical < 0)
                            return -1;
                        else
                            return 1;
                    }
                    else
                    {
                        BaseTreeNode leftBaseTreeNode = (BaseTreeNode)leftTreeNode;
                        BaseTreeNode rightBaseTreeNode = (BaseTreeNode)rightTreeNode;
                        if (leftBaseTreeNode.ordinal == rightBaseTreeNode.ordinal)
                            return 0;
                        else if (leftBaseTreeNode.ordinal < rightBaseTreeNode.ordinal)
                            return -1;
                        else
                            return 1;
                    }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
