/*
 * Gathers file counts and byte totals for a character's stored data on disk and shows them in a
 * property dialog. If that dialog returns OK with protection applied, it writes the chosen
 * IsIntrinsic flag to the tree nodes and to the persisted character-list, per-character or engage
 * data sets. ShowCharacterFileInfo and ShowAnimationFileInfo each turn the selected tree node into
 * character, mesh, action-type or action IDs and pass them to a private counter that reads folders
 * below ApplicationFolderPathData. The protection update can only run after the dialog closes,
 * because the flag comes from the form. The remaining methods compare bone hierarchies, either of
 * two data sets or of a loaded Character against a data set, and report flags or an error message,
 * optionally renaming bones to match.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        #region Get information from file
        /// <summary>
        /// Works in two stages. First it collects character IDs from the node's level (root, type,
        /// group, character or mesh), counts their files and shows ObjectPropertyInfoForm. Then, on
        /// OK with ApplyProtection, it repeats the same level walk to set isIntrinsic on tree nodes
        /// and persisted rows. The ref dsCharacter is replaced only in the character and mesh
        /// branches of that second stage; in every other case the caller's value is left untouched.
        /// </summary>
        public static void ShowCharacterFileInfo(BaseExplorerOperation.TVCNodeAttribute tvcNode, BaseGraphicWindow graphicWindow, bool canEditProtection, ref DataSet dsCharacter)
        {
            // Holds boxed ints; GetCharacterFileInfo unboxes them again with a foreach over int.
            ArrayList characterIDs = new ArrayList();
            // Stays -1 for every level except a mesh node; that value tells GetCharacterFileInfo
            // to count whole character folders instead of one Mesh_ folder.
            int meshID = -1;
            // Left empty when the node carries none of the five level flags; the fallback below
            // then uses the node text.
            string itemName = string.Empty;
            if (tvcNode.isRootNode)
            {
                //retrieve all character ids under the root node
                foreach (TreeNode nodeType in tvcNode.Nodes)
                {
                    foreach (TreeNode nodeGroup in nodeType.Nodes)
                    {
                        // The foreach casts each child at the character level to TVCNodeAttribute,
                        // so any other node type there throws InvalidCastException; this
                        // collecting stage sits outside the try block further down.
                        foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in nodeGroup.Nodes)
                        {
                            characterIDs.Add(nodeCharacter.characterID);
                        }
                    }
                }
                // The Studio, Project and Group prefixes match the StudioName, ProjectName and
                // GroupName columns that the protection stage filters on for the same three
                // levels.
                itemName = "Studio: " + tvcNode.Text;
            }
            else if (tvcNode.isTypeNode)
            {
                //retrieve all character ids under the type node
                foreach (TreeNode nodeGroup in tvcNode.Nodes)
                {
                    // A type node sits two levels above the characters: type, then group, then
                    // character.
                    foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in nodeGroup.Nodes)
                    {
                        characterIDs.Add(nodeCharacter.characterID);
                    }
                }
                // The prefix is only for display; the row filters below use the bare trimmed node
                // text.
                itemName = "Project: " + tvcNode.Text;
            }
            else if (tvcNode.isGroupNode)
            {
                //retrieve all character ids under the group node
                foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in tvcNode.Nodes)
                {
                    // A group node's direct children are the character nodes.
                    characterIDs.Add(nodeCharacter.characterID);
                }
                // Only the group level gets a prefix here; character and mesh nodes are shown by
                // plain text.
                itemName = "Group: " + tvcNode.Text;
            }
            else if (tvcNode.isCharacterNode)
            {
                //retrieve the only character
                characterIDs.Add(tvcNode.characterID);
                // A character node supplies exactly one ID, so the count covers that character's
                // whole folder.
                itemName = tvcNode.Text;
            }
            else if (tvcNode.isMeshNode)
            {
                //retrieve the single mesh of the character
                characterIDs.Add(((BaseExplorerOperation.TVCNodeAttribute)tvcNode.Parent).characterID);
                // A mesh node's parent is its character node, which supplies the ID. Setting
                // meshID narrows the count to that character's Mesh_<meshID> folder.
                meshID = tvcNode.meshID;
                // Mesh nodes are shown by their plain text, with no prefix.
                itemName = tvcNode.Text;
            }
            //get the file size and number of files
            string strNumFiles;
            string strTotalBytes;
            // Covers a node that matched none of the level flags; characterIDs is then empty and
            // the counts come back as zero.
            if (itemName == string.Empty)
            {
                // Plain node text is the label for this fallback case.
                itemName = tvcNode.Text;
            }
            // Both out strings are always assigned, even when the folder reads fail, because
            // GetCharacterFileInfo swallows its exceptions.
            GetCharacterFileInfo(itemName, characterIDs, meshID, out strNumFiles, out strTotalBytes);
            //display information to user
            ObjectPropertyInfoForm frmInfo = new ObjectPropertyInfoForm(itemName, strNumFiles, strTotalBytes, tvcNode.ContainsProtected(), canEditProtection, graphicWindow, null);
            // Any result other than OK skips the whole update, so closing the dialog never touches
            // tree nodes or stored data.
            if (frmInfo.ShowDialog() == DialogResult.OK)
            {
                // Both are needed: the caller must allow edits and the user must have asked to
                // apply them in the form.
                if (canEditProtection && frmInfo.ApplyProtection)
                {
                    // Exceptions are shown only when graphicWindow.Debuging is set and are
                    // otherwise dropped. Tree nodes updated before a failure keep their new flag
                    // even if the data set was not written.
                    try
                    {
                        if (tvcNode.isRootNode)
                        {
                            foreach (TreeNode nodeType in tvcNode.Nodes)
                            {
                                foreach (TreeNode nodeGroup in nodeType.Nodes)
                                {
                                    foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in nodeGroup.Nodes)
                                    {
                                        // Each character node's flag and font are updated
                                        // together, so the bold or normal look follows the
                                        // protection state.
                                        nodeCharacter.isIntrinsic = frmInfo.ItemProtected;
                                        // Passes the node's own font and new flag so the display
                                        // matches isIntrinsic.
                                        BaseExplorerOperation.SetTreeNodeFont(nodeCharacter, nodeCharacter.NodeFont, nodeCharacter.isIntrinsic);
                                    }
                                }
                            }
                            // Loads the character list fresh from storage and flags every row
                            // whose StudioName equals the trimmed root text. It writes the list
                            // back once, even when no row matched.
                            DataSet dsCharacterList = GetCharacterListDataSet();
                            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                            {
                                // Only the node text is trimmed; the stored StudioName is compared
                                // exactly as stored.
                                if ((string)rowCharacter["StudioName"] == tvcNode.Text.Trim())
                                {
                                    // Every matching row gets the flag, so all characters of the
                                    // studio change together.
                                    rowCharacter["IsIntrinsic"] = frmInfo.ItemProtected;
                                }
                            }
                            // One write covers all the rows changed in the loop above.
                            WriteCharacterListDataSet(dsCharacterList);
                        }
                        else if (tvcNode.isTypeNode)
                        {
                            // Walks group then character under the type node, the same two levels
                            // used when collecting IDs.
                            foreach (TreeNode nodeGroup in tvcNode.Nodes)
                            {
                                foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in nodeGroup.Nodes)
                                {
                                    // Each character under the project gets the form's chosen
                                    // flag.
                                    nodeCharacter.isIntrinsic = frmInfo.ItemProtected;
                                    // Refreshes the font so the character shows its new protection
                                    // state.
                                    BaseExplorerOperation.SetTreeNodeFont(nodeCharacter, nodeCharacter.NodeFont, nodeCharacter.isIntrinsic);
                                }
                            }
                            // A fresh list is loaded here too, so rows are never changed on a
                            // stale copy.
                            DataSet dsCharacterList = GetCharacterListDataSet();
                            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                            {
                                // Matching on both project and studio keeps a project of the same
                                // name under another studio from being flagged.
                                if ((string)rowCharacter["ProjectName"] == tvcNode.Text.Trim() &&
                                    (string)rowCharacter["StudioName"] == tvcNode.rootNode.Text.Trim())
                                {
                                    // Every character row in that studio and project is flagged.
                                    rowCharacter["IsIntrinsic"] = frmInfo.ItemProtected;
                                }
                            }
                            // Written once after the loop, whether or not any row matched.
                            WriteCharacterListDataSet(dsCharacterList);
                        }
                        else if (tvcNode.isGroupNode)
                        {
                            // Only the direct character children of the group are flagged in the
                            // tree.
                            foreach (BaseExplorerOperation.TVCNodeAttribute nodeCharacter in tvcNode.Nodes)
                            {
                                // Each character in the group takes the chosen flag.
                                nodeCharacter.isIntrinsic = frmInfo.ItemProtected;
                                // Keeps the font in step with the new flag.
                                BaseExplorerOperation.SetTreeNodeFont(nodeCharacter, nodeCharacter.NodeFont, nodeCharacter.isIntrinsic);
                            }
                            // The fresh list is then filtered by group, project and studio.
                            DataSet dsCharacterList = GetCharacterListDataSet();
                            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                            {
                                // All three names must match, so a group with the same name under
                                // a different project or studio is left alone.
                                if ((string)rowCharacter["GroupName"] == tvcNode.Text.Trim() &&
                                    (string)rowCharacter["ProjectName"] == tvcNode.typeNode.Text.Trim() &&
                                    (string)rowCharacter["StudioName"] == tvcNode.rootNode.Text.Trim())
                                {
                                    // Every row in that group is flagged.
                                    rowCharacter["IsIntrinsic"] = frmInfo.ItemProtected;
                                }
                            }
                            // One write for all the group's rows.
                            WriteCharacterListDataSet(dsCharacterList);
                        }
                        else if (tvcNode.isCharacterNode)
                        {
                            // A character node sets its own flag and then each of its mesh
                            // children, so the mesh nodes follow the character.
                            tvcNode.isIntrinsic = frmInfo.ItemProtected;
                            // The character's font follows its new flag.
                            BaseExplorerOperation.SetTreeNodeFont(tvcNode, tvcNode.NodeFont, tvcNode.isIntrinsic);
                            //set all its mesh node attribute
                            foreach (BaseExplorerOperation.TVCNodeAttribute nodeMesh in tvcNode.Nodes)
                            {
                                // Each mesh node takes the same flag as its character.
                                nodeMesh.isIntrinsic = frmInfo.ItemProtected;
                                // Refreshes the mesh node's font for its new state.
                                BaseExplorerOperation.SetTreeNodeFont(nodeMesh, nodeMesh.NodeFont, nodeMesh.isIntrinsic);
                            }
                            // A fresh list is searched for this one character's row.
                            DataSet dsCharacterList = GetCharacterListDataSet();
                            foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                            {
                                // The row is identified by all four names. Only the first match is
                                // changed and written, and the loop breaks; if nothing matches,
                                // the list is not written.
                                if ((string)rowCharacter["Name"] == tvcNode.Text.Trim() &&
                                    (string)rowCharacter["GroupName"] == tvcNode.groupNode.Text.Trim() &&
                                    (string)rowCharacter["ProjectName"] == tvcNode.typeNode.Text.Trim() &&
                                    (string)rowCharacter["StudioName"] == tvcNode.rootNode.Text.Trim())
                                {
                                    // The character row takes the chosen flag.
                                    rowCharacter["IsIntrinsic"] = frmInfo.ItemProtected;
                                    // Written inside the match, so the write happens only when a
                                    // row was found.
                                    WriteCharacterListDataSet(dsCharacterList);
                                    // Stops at the first matching row.
                                    break;
                                }
                            }
                            // Replaces the caller's dsCharacter with a freshly loaded
                            // per-character set, then flags every row of its CharacterMeshTable.
                            // The caller therefore sees this new instance after the call.
                            dsCharacter = GetCharacterIndividualDataSet(tvcNode.characterID);
                            // Each mesh row takes the flag, matching the mesh nodes flagged above.
                            foreach (DataRow rowMesh in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                // Every mesh row gets the same value.
                                rowMesh["IsIntrinsic"] = frmInfo.ItemProtected;
                            }
                            // The per-character set is written once after all mesh rows are set.
                            WriteCharacterIndividualDataSet(dsCharacter);
                        }
                        else if (tvcNode.isMeshNode)
                        {
                            // A mesh node changes only itself in the tree, then its own row, which
                            // is found by Description.
                            tvcNode.isIntrinsic = frmInfo.ItemProtected;
                            // The mesh node's font follows its flag.
                            BaseExplorerOperation.SetTreeNodeFont(tvcNode, tvcNode.NodeFont, tvcNode.isIntrinsic);
                            // Loads the per-character set of the parent character node into the
                            // caller's dsCharacter.
                            dsCharacter = GetCharacterIndividualDataSet(((BaseExplorerOperation.TVCNodeAttribute)tvcNode.Parent).characterID);
                            foreach (DataRow rowMesh in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                // The mesh row is identified by Description equal to the trimmed
                                // node text. Only the first such row is changed and written.
                                if ((string)rowMesh["Description"] == tvcNode.Text.Trim())
                                {
                                    // Takes the value from the node, which was just set from the
                                    // form.
                                    rowMesh["IsIntrinsic"] = tvcNode.isIntrinsic;
                                    // Written only when a matching mesh row was found.
                                    WriteCharacterIndividualDataSet(dsCharacter);
                                    // Stops at the first matching mesh row.
                                    break;
                                }
                            }
                            //keep character protection state in response to this node
                            if (tvcNode.isIntrinsic == true && tvcNode.characterNode.isIntrinsic == false)
                            {
                                // The character node takes the mesh's protection.
                                tvcNode.characterNode.isIntrinsic = tvcNode.isIntrinsic;
                                // The character node's font is refreshed for its new state.
                                BaseExplorerOperation.SetTreeNodeFont(tvcNode.characterNode, tvcNode.characterNode.NodeFont, tvcNode.characterNode.isIntrinsic);
                                // Loads the list fresh to persist the character's new flag.
                                DataSet dsCharacterList = GetCharacterListDataSet();
                                foreach (DataRow rowCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                                {
                                    tvcNode.characterNode.isIntrinsic = tvcNode.isIntrinsic;
                                    // The character row is found by its four names; the first
                                    // match is written and the loop ends.
                                    if ((string)rowCharacter["Name"] == tvcNode.characterNode.Text.Trim() &&
                                        (string)rowCharacter["GroupName"] == tvcNode.groupNode.Text.Trim() &&
                                        (string)rowCharacter["ProjectName"] == tvcNode.typeNode.Text.Trim() &&
                                        (string)rowCharacter["StudioName"] == tvcNode.rootNode.Text.Trim())
                                    {
                                        // Takes the value just given to the character node.
                                        rowCharacter["IsIntrinsic"] = tvcNode.characterNode.isIntrinsic;
                                        // Written only when the character row was found.
                                        WriteCharacterListDataSet(dsCharacterList);
                                        // Stops at the first matching character row.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Debuging gates the message box, so outside debug mode a failed update
                        // gives no feedback.
                        if (graphicWindow.Debuging)
                        {
                            // Shows the full exception text, including the stack trace.
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has two modes chosen by meshID. With -1 it adds up every existing Character_&lt;id&gt;
        /// folder in the list. Otherwise it counts only Character_&lt;first
        /// id&gt;\Mesh_&lt;meshID&gt;. A null or empty list leaves both totals at zero. Any
        /// exception is swallowed, so the strings report whatever was counted before the failure.
        /// </summary>
        private static void GetCharacterFileInfo(string itemName, ArrayList characterIDs, int meshID, out string strNumFiles, out string strTotalBytes)
        {
            // Both totals are passed by ref into the recursive GetFileInfos calls below, which add
            // to them.
            int numFiles = 0;
            // A long total keeps large character folders from overflowing the byte sum.
            long totalBytes = 0;
            try
            {
                // Whole-character mode: each listed character's folder is added to the same
                // running totals.
                if (characterIDs != null && characterIDs.Count > 0 && meshID == -1)
                {
                    //animation data information
                    foreach (int characterID in characterIDs)
                    {
                        // Example: ID 7 gives <data folder>\Media\Animation Data\Characters Data
                        // Sets\Character_7.
                        DirectoryInfo diCharacter = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData
                            + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString());
                        // A character with no folder on disk is skipped and adds nothing.
                        if (diCharacter.Exists)
                        {
                            // Passes the totals by ref so every folder adds to one running count.
                            GetFileInfos(diCharacter, ref numFiles, ref totalBytes);
                        }
                    }
                }
                else if (characterIDs != null && characterIDs.Count > 0 && meshID != -1)
                {
                    //animation data information
                    DirectoryInfo diCharacter = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData
                        + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + ((int)characterIDs[0]).ToString()
                        + "\\" + "Mesh_" + meshID.ToString());
                    // A missing mesh folder leaves both totals at zero.
                    if (diCharacter.Exists)
                    {
                        // Counts the mesh folder and every folder below it.
                        GetFileInfos(diCharacter, ref numFiles, ref totalBytes);
                    }
                }
            }
            catch
            {
            }
            // Reached both on success and after a swallowed exception. The three spaces are part
            // of the display text, e.g. "12   files".
            strNumFiles = numFiles.ToString() + "   files";
            // GetFileSizeString turns the byte total into the form's size text.
            strTotalBytes = GetFileSizeString(totalBytes);
        }

        /// <summary>
        /// Recursively adds files to the ref totals. Files placed directly in a folder named
        /// Animation or Sound are not counted, because ShowAnimationFileInfo reports those
        /// separately. Subfolders are always visited, including those below Animation or Sound.
        /// </summary>
        private static void GetFileInfos(DirectoryInfo di, ref int numFiles, ref long totalFileBytes)
        {
            // The name test is exact and case-sensitive, and it applies only to this folder's own
            // files.
            if (di.Name != "Animation"
                && di.Name != "Sound")
            {
                // GetFiles lists only this folder's direct files; deeper levels are reached by the
                // recursion below.
                foreach (FileInfo file in di.GetFiles())
                {
                    // Adds one to the file count for each direct file.
                    numFiles += 1;
                    // Adds the file's size to the running byte total.
                    totalFileBytes += file.Length;
                }
            }
            // Where '\' is no separator (Linux), the store's files lie beside the folder, named
            // with their path below it ("Character_1\Mesh_1\MeshSource.srm").
            foreach (FileInfo file in Path.DirectorySeparatorChar == '\\' ? new FileInfo[0] : di.Parent.GetFiles(di.Name + "\\*"))
            {
                // Example: "Character_1\Mesh_1\MeshSource.srm" splits into three parts, and the
                // second-last, "Mesh_1", is the folder the file belongs to. The search pattern
                // requires a backslash in the name, so there are always at least two parts.
                string[] folders = file.Name.Split('\\');
                // Applies the same Animation and Sound exclusion as the check above, here to the
                // folder part of the name.
                if (folders[folders.Length - 2] != "Animation" && folders[folders.Length - 2] != "Sound")
                {
                    // Counts each such file once.
                    numFiles += 1;
                    // Adds its size to the running total.
                    totalFileBytes += file.Length;
                }
            }
            // Recurses into every subfolder, with the totals shared by ref.
            foreach(DirectoryInfo folder in di.GetDirectories())
            {
                // Adds each subfolder's files to the same totals.
                GetFileInfos(folder, ref numFiles, ref totalFileBytes);
            }
        }

        /// <summary>
        /// An AnimationNode is counted at its own level: a whole action type, one group within a
        /// type, or one action. Any other node counts the whole Animation and Sound folders of the
        /// characterID argument, shows an empty name and turns protection editing off. The
        /// protection stage updates tree nodes and either dsEngage (for the Engaged type) or
        /// dsCharacter, which is loaded into the caller's ref when null.
        /// </summary>
        public static void ShowAnimationFileInfo(TreeNode node, int characterID, BaseGraphicWindow graphicWindow, bool canEditProtection, ref DataSet dsEngage, ref DataSet dsCharacter)
        {
            string itemName = null;
            string strNumFiles = null;
            string strTotalBytes = null;
            string strNumSoundFiles = null;
            string strTotalSoundBytes = null;
            // Stays false for non-animation nodes, so the form then starts unprotected.
            bool includesProtected = false;
            // Stays null for any other node type; the protection stage checks it so only animation
            // nodes can be changed.
            BaseExplorerOperation.AnimationNode animationNode = null;
            if (node is BaseExplorerOperation.AnimationNode)
            {
                animationNode = (BaseExplorerOperation.AnimationNode)node;
                // Seeds the dialog with the node's current protection state.
                includesProtected = animationNode.ContainsProtected();
                itemName = animationNode.Text;
                // Maps the node text to a BoneAction.Type by comparing ToString names. Text that
                // matches none leaves actionType at -1. With actionID also -1,
                // GetAnimationFileInfo then counts the character's whole Animation and Sound
                // folders.
                if (animationNode.isTypeNode)
                {
                    // -1 stands for no type until one of the names below matches.
                    int actionType = -1;
                    if (animationNode.Text == BoneAction.Type.Offensive.ToString())
                    {
                        actionType = (int)BoneAction.Type.Offensive;
                    }
                    else if (animationNode.Text == BoneAction.Type.TransiantExpression.ToString())
                    {
                        actionType = (int)BoneAction.Type.TransiantExpression;
                    }
                    else if (animationNode.Text == BoneAction.Type.Engaged.ToString())
                    {
                        actionType = (int)BoneAction.Type.Engaged;
                    }
                    // A null group name means every group of the type.
                    GetAnimationFileInfo(null, animationNode.characterID, -1, actionType, null,
                        out strNumFiles, out strTotalBytes, out strNumSoundFiles, out strTotalSoundBytes);
                }
                else if (animationNode.isGroupNode)
                {
                    // The same name mapping as above, but the type comes from the parent node.
                    int actionType = -1;
                    // A group node's parent is its type node.
                    string typeName = ((BaseExplorerOperation.AnimationNode)animationNode.Parent).Text;
                    if (typeName == BoneAction.Type.Offensive.ToString())
                    {
                        actionType = (int)BoneAction.Type.Offensive;
                    }
                    else if (typeName == BoneAction.Type.TransiantExpression.ToString())
                    {
                        actionType = (int)BoneAction.Type.TransiantExpression;
                    }
                    else if (typeName == BoneAction.Type.Engaged.ToString())
                    {
                        actionType = (int)BoneAction.Type.Engaged;
                    }
                    // The group text narrows the count to rows of this type whose GroupName equals
                    // it.
                    GetAnimationFileInfo(null, animationNode.characterID, -1, actionType, animationNode.Text,
                        out strNumFiles, out strTotalBytes, out strNumSoundFiles, out strTotalSoundBytes);
                }
                else if (animationNode.isAnimationNode)
                {
                    // One action: its .ani file, plus its .wav and _BG.wav sounds when present.
                    GetAnimationFileInfo(null, animationNode.characterID, animationNode.actionID, -1, null,
                        out strNumFiles, out strTotalBytes, out strNumSoundFiles, out strTotalSoundBytes);
                }
            }
            else
            {
                // Any other node only shows totals; forcing canEditProtection off keeps the dialog
                // from offering protection changes.
                itemName = string.Empty;
                // This assignment changes only the local copy of the parameter, not the caller's
                // value.
                canEditProtection = false;
                // Both -1 values select the whole-folder count for the given characterID.
                GetAnimationFileInfo(null, characterID, -1, -1, null,
                    out strNumFiles, out strTotalBytes, out strNumSoundFiles, out strTotalSoundBytes);
            }
            // Stays null only for an AnimationNode with none of the three level flags, in which
            // case no dialog opens.
            if (strNumFiles != null)
            {
                // The form gets the animation and sound totals as separate lines.
                AnimationPropertyForm frmAnimationInfo
                    = new AnimationPropertyForm(itemName,
                    strNumFiles, strTotalBytes, strNumSoundFiles, strTotalSoundBytes,
                    includesProtected, canEditProtection, graphicWindow, null);
                // Only OK leads on to the protection update.
                if (frmAnimationInfo.ShowDialog() == DialogResult.OK)
                {
                    // All three conditions must hold; animationNode is null for any other node
                    // type.
                    if (canEditProtection && frmAnimationInfo.ApplyProtection && animationNode != null)
                    {
                        // Failures are shown only in debug mode; tree nodes already changed keep
                        // their new state.
                        try
                        {
                            // Loaded at most once per call and handed back through the ref, so the
                            // caller can reuse it.
                            if (dsCharacter == null)
                            {
                                // Loaded for the character that owns this animation node.
                                dsCharacter = GetCharacterIndividualDataSet(animationNode.characterID);
                            }
                            // Engaged actions keep their protection in EngageIDTable of dsEngage,
                            // matched by Name and GroupName. All other types use ActionTable of
                            // the per-character set. When dsEngage is null, the Engaged branch
                            // changes nothing at all, not even the tree.
                            if (animationNode.typeNode.Text == BoneAction.Type.Engaged.ToString())
                            {
                                
                                if (dsEngage != null)
                                {
                                    if (animationNode.isTypeNode)
                                    {
                                        // Type level: every animation in every group is flagged in
                                        // the tree and in each matching engage row.
                                        foreach (BaseExplorerOperation.AnimationNode nodeGroup in animationNode.Nodes)
                                        {
                                            foreach (BaseExplorerOperation.AnimationNode nodeAnim in nodeGroup.Nodes)
                                            {
                                                // Each animation node takes the form's flag.
                                                nodeAnim.isIntrinsic = frmAnimationInfo.ItemProtected;
                                                // Keeps the node's font in step with its flag.
                                                BaseExplorerOperation.SetTreeNodeFont(nodeAnim, nodeAnim.NodeFont, nodeAnim.isIntrinsic);
                                                // Scans the whole table for each node, and every row
                                                // matching both names is flagged, not only the
                                                // first.
                                                foreach (DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
                                                {
                                                    if ((string)row["Name"] == nodeAnim.Text.Trim()
                                                        && (string)row["GroupName"] == nodeGroup.Text.Trim())
                                                    {
                                                        // A matching engage row takes the same flag as its
                                                        // node.
                                                        row["IsIntrinsic"] = frmAnimationInfo.ItemProtected;
                                                    }
                                                }
                                            }
                                        }
                                        // Written once after all groups, whether or not any row
                                        // matched.
                                        WriteEngageActionDataSet(dsEngage);
                                    }
                                    else if (animationNode.isGroupNode)
                                    {
                                        // Group level: only this group's animations, with rows
                                        // matched against this node's own text as the group name.
                                        foreach (BaseExplorerOperation.AnimationNode nodeAnim in animationNode.Nodes)
                                        {
                                            // Each animation in the group takes the form's flag.
                                            nodeAnim.isIntrinsic = frmAnimationInfo.ItemProtected;
                                            // Refreshes the font for the new state.
                                            BaseExplorerOperation.SetTreeNodeFont(nodeAnim, nodeAnim.NodeFont, nodeAnim.isIntrinsic);
                                            // Every engage row with this animation's name and this
                                            // group's name is flagged.
                                            foreach (DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
                                            {
                                                if ((string)row["Name"] == nodeAnim.Text.Trim()
                                                    && (string)row["GroupName"] == animationNode.Text.Trim())
                                                {
                                                    // The row takes the same flag as its node.
                                                    row["IsIntrinsic"] = frmAnimationInfo.ItemProtected;
                                                }
                                            }
                                        }
                                        // One write for the whole group.
                                        WriteEngageActionDataSet(dsEngage);
                                    }
                                    else if (animationNode.isAnimationNode)
                                    {
                                        // Single animation: the tree flag changes even if no
                                        // engage row matches, but the set is written only on a
                                        // match.
                                        animationNode.isIntrinsic = frmAnimationInfo.ItemProtected;
                                        // The node's font follows its new flag.
                                        BaseExplorerOperation.SetTreeNodeFont(animationNode, animationNode.NodeFont, animationNode.isIntrinsic);
                                        foreach (DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
                                        {
                                            // The row is identified by the animation name and its
                                            // group node's text.
                                            if ((string)row["Name"] == animationNode.Text.Trim()
                                                && (string)row["GroupName"] == animationNode.groupNode.Text.Trim())
                                            {
                                                // The first matching row takes the flag.
                                                row["IsIntrinsic"] = frmAnimationInfo.ItemProtected;
                                                // Written inside the match, so an unmatched
                                                // animation is never written.
                                                WriteEngageActionDataSet(dsEngage);
                                                // Stops at the first matching row.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Type level for non-Engaged types: tree nodes two levels down are
                                // flagged, then the ActionTable rows of this type.
                                if (animationNode.isTypeNode)
                                {
                                    foreach (BaseExplorerOperation.AnimationNode nodeGroup in animationNode.Nodes)
                                    {
                                        foreach (BaseExplorerOperation.AnimationNode nodeAction in nodeGroup.Nodes)
                                        {
                                            // Each action node under the type takes the form's
                                            // flag.
                                            nodeAction.isIntrinsic = frmAnimationInfo.ItemProtected;
                                            // Keeps each action node's font in step with its flag.
                                            BaseExplorerOperation.SetTreeNodeFont(nodeAction, nodeAction.NodeFont, nodeAction.isIntrinsic);
                                        }
                                    }
                                    // Skips the write when no row belongs to this type, avoiding
                                    // an unneeded write of the per-character set.
                                    bool needWrite = false;
                                    foreach (DataRow row in dsCharacter.Tables["ActionTable"].Rows)
                                    {
                                        // Rows are matched by TypeName against the trimmed text of
                                        // the node's typeNode.
                                        if ((string)row["TypeName"] == animationNode.typeNode.Text.Trim())
                                        {
                                            // Every action row of the type takes the flag.
                                            row["IsIntrinsic"] = frmAnimationInfo.ItemProtected;
                                            needWrite = true;
                                        }
                                    }
                                    // Written only if at least one row changed.
                                    if (needWrite)
                                    {
                                        WriteCharacterIndividualDataSet(dsCharacter);
                                    }
                                }
                                else if (animationNode.isGroupNode)
                                {
                                    // Group level: this group's action nodes are flagged first.
                                    foreach (BaseExplorerOperation.AnimationNode nodeAction in animationNode.Nodes)
                                    {
                                        // Each action node in the group takes the form's flag.
                                        nodeAction.isIntrinsic = frmAnimationInfo.ItemProtected;
                                        // Refreshes the font for the new state.
                                        BaseExplorerOperation.SetTreeNodeFont(nodeAction, nodeAction.NodeFont, nodeAction.isIntrinsic);
                                    }
                                    // Set only when a row matches, so an empty group is not
                                    // written.
                                    bool needWrite = false;
                                    foreach (DataRow row in dsCharacter.Tables["ActionTable"].Rows)
                                    {
                                        // Matching on both group and type keeps a same-named group
                                        // under another type unchanged.
                                        if ((string)row["GroupName"] == animationNode.groupNode.Text.Trim()
                                            && (string)row["TypeName"] == animationNode.typeNode.Text.Trim())
                                        {
                                            // Every action row in that group and type takes the
                                            // flag.
                                            row["IsIntrinsic"] = frmAnimationInfo.ItemProtected;
                                            needWrite = true;
                                        }
                                    }
                                    if (needWrite)
                                    {
                                        // Written once, only after a match.
                                        WriteCharacterIndividualDataSet(dsCharacter);
                                    }
                                }
                                else if (animationNode.isAnimationNode)
                                {
                                    // Single action: the node is flagged, then its row is found by
                                    // name, group and type.
                                    animationNode.isIntrinsic = frmAnimationInfo.ItemProtected;
                                    // The action node's font follows its new flag.
                                    BaseExplorerOperation.SetTreeNodeFont(animationNode, animationNode.NodeFont, animationNode.isIntrinsic);
                                    foreach (DataRow row in dsCharacter.Tables["ActionTable"].Rows)
                                    {
                                        // All three names must match; only the first such row is
                                        // changed.
                                        if ((string)row["Name"] == animationNode.Text.Trim()
                                            && (string)row["GroupName"] == animationNode.groupNode.Text.Trim()
                                            && (string)row["TypeName"] == animationNode.typeNode.Text.Trim())
                                        {
                                            // Takes the value just set on the node from the form.
                                            row["IsIntrinsic"] = animationNode.isIntrinsic;
                                            // Written only when the row was found.
                                            WriteCharacterIndividualDataSet(dsCharacter);
                                            // Stops after the first matching action row.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Without Debuging, any exception from the update is dropped silently.
                            if (graphicWindow.Debuging)
                            {
                                MessageBox.Show(ex.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mode is picked in order. A real actionID counts that one action. Otherwise
        /// actionType -1 counts every file directly in the Animation and Sound folders. Otherwise
        /// ActionTable rows of that type, and of groupName when it is not null, are counted one by
        /// one. Each action can add one .ani to the animation totals and up to two .wav files to
        /// the sound totals. Exceptions are swallowed, and the strings still report what was
        /// counted.
        /// </summary>
        private static void GetAnimationFileInfo(DataSet dsCharacter, int characterID, int actionID, int actionType, string groupName, out string strNumFiles, out string strTotalBytes, out string strNumSoundFiles, out string strTotalSoundBytes)
        {
            // Animation and sound files are totalled separately because the form shows them on
            // separate lines.
            int numFiles = 0;
            long totalFileBytes = 0;
            int numSoundFiles = 0;
            long totalSoundFileBytes = 0;
            try
            {
                // Example: character 3 gives ...\Characters Data Sets\Character_3\Animation, and
                // the sound folder below is ...\Character_3\Sound.
                string dirAniPath = AbstractGraphicWindow.ApplicationFolderPathData
                    + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
                    + "\\Animation";
                string dirSoundPath = AbstractGraphicWindow.ApplicationFolderPathData
                    + "\\Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
                    + "\\Sound";
                // A set actionID wins over actionType and groupName, which are then ignored.
                if (actionID != -1)
                {
                    // Example: action 12 looks for 12.ani here, then 12.wav and 12_BG.wav in the
                    // sound folder. A missing file adds nothing.
                    FileInfo aniFile = new FileInfo(dirAniPath + "\\" + actionID.ToString() + ".ani");
                    // Only files that exist are counted.
                    if (aniFile.Exists)
                    {
                        // One animation file for this action.
                        numFiles++;
                        // Adds its size to the animation byte total.
                        totalFileBytes += aniFile.Length;
                    }
                    // The variable is reused for the sound files; each one is checked for
                    // existence on its own.
                    aniFile = new FileInfo(dirSoundPath + "\\" + actionID.ToString() + ".wav");
                    if (aniFile.Exists)
                    {
                        // The plain sound file counts as one sound file.
                        numSoundFiles++;
                        totalSoundFileBytes += aniFile.Length;
                    }
                    // The _BG variant is a second, separate sound file for the same action.
                    aniFile = new FileInfo(dirSoundPath + "\\" + actionID.ToString() + "_BG.wav");
                    if (aniFile.Exists)
                    {
                        // Counted in the sound totals as well.
                        numSoundFiles++;
                        totalSoundFileBytes += aniFile.Length;
                    }
                }
                else if (actionType == -1)
                {
                    // Whole-character mode: every file directly in Animation, whatever its
                    // extension, without descending into subfolders.
                    DirectoryInfo diCharacter = new DirectoryInfo(dirAniPath);
                    if (diCharacter.Exists)
                    {
                        // Each direct file adds one to the count and its size to the total.
                        foreach (FileInfo aniFile in diCharacter.GetFiles())
                        {
                            numFiles++;
                            totalFileBytes += aniFile.Length;
                        }
                    }
                    // The same folder variable is reused for the Sound folder, which gets the same
                    // direct-file count.
                    diCharacter = new DirectoryInfo(dirSoundPath);
                    if (diCharacter.Exists)
                    {
                        // Each direct sound file is added to the sound totals.
                        foreach (FileInfo aniFile in diCharacter.GetFiles())
                        {
                            numSoundFiles++;
                            totalSoundFileBytes += aniFile.Length;
                        }
                    }
                }
                else
                {
                    // The callers in this file always pass null, so the per-character set is
                    // loaded here for characterID.
                    if (dsCharacter == null)
                    {
                        dsCharacter = GetCharacterIndividualDataSet(characterID);
                    }
                    // If no set is available, all totals stay at zero.
                    if (dsCharacter != null)
                    {
                        // Each action row is tested against the requested type and group.
                        foreach (DataRow row in dsCharacter.Tables["ActionTable"].Rows)
                        {
                            // && binds tighter than ||, so each of the three clauses pairs one
                            // actionType with its matching TypeName name and the group test.
                            // Example: actionType Engaged with groupName "G1" counts only Engaged
                            // rows whose GroupName is "G1". A null groupName accepts every group.
                            // A type outside these three matches no row.
                            if (actionType == (int)BoneAction.Type.Offensive && (string)row["TypeName"] == BoneAction.Type.Offensive.ToString()
                                && (groupName == null || groupName == (string)row["GroupName"])
                                || actionType == (int)BoneAction.Type.TransiantExpression && (string)row["TypeName"] == BoneAction.Type.TransiantExpression.ToString()
                                && (groupName == null || groupName == (string)row["GroupName"])
                                || actionType == (int)BoneAction.Type.Engaged && (string)row["TypeName"] == BoneAction.Type.Engaged.ToString()
                                && (groupName == null || groupName == (string)row["GroupName"]))
                            {
                                // Overwriting the parameter does not affect the mode, which is
                                // already chosen; it only supplies the file name stem for this
                                // row.
                                actionID = (int)row["ID"];
                                // Each matching action gets the same three file lookups as the
                                // single-action case.
                                FileInfo aniFile = new FileInfo(dirAniPath + "\\" + actionID.ToString() + ".ani");
                                if (aniFile.Exists)
                                {
                                    // Adds the action's animation file to the running totals.
                                    numFiles++;
                                    totalFileBytes += aniFile.Length;
                                }
                                // Checks for the action's plain sound file.
                                aniFile = new FileInfo(dirSoundPath + "\\" + actionID.ToString() + ".wav");
                                if (aniFile.Exists)
                                {
                                    // Adds the plain sound file to the sound totals.
                                    numSoundFiles++;
                                    totalSoundFileBytes += aniFile.Length;
                                }
                                // Checks for the action's _BG sound file.
                                aniFile = new FileInfo(dirSoundPath + "\\" + actionID.ToString() + "_BG.wav");
                                if (aniFile.Exists)
                                {
                                    // Adds the _BG sound file to the sound totals.
                                    numSoundFiles++;
                                    totalSoundFileBytes += aniFile.Length;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // The three spaces and the words are part of the display text, e.g. "4   animation
            // files".
            strNumFiles = numFiles.ToString() + "   animation files";
            strTotalBytes = GetFileSizeString(totalFileBytes);
            // The sound count uses its own label so the form can tell the two totals apart.
            strNumSoundFiles = numSoundFiles.ToString() + "   sound files";
            // Both byte totals go through GetFileSizeString for display.
            strTotalSoundBytes = GetFileSizeString(totalSoundFileBytes);
        }

        /// <summary>
        /// Reads the ID from everything after the first underscore of DataSetName. Example:
        /// "Character_42" has the underscore at index 9, so Substring(10, 12 - 9 - 1) gives "42". A
        /// name without an underscore passes the whole name to int.Parse, which throws a
        /// FormatException for non-numeric text. A null data set returns -1.
        /// </summary>
        public static int GetCharacterIDFromCharacterIndividualDataSet(DataSet dsCharacter)
        {
            // Null input skips parsing and falls through to -1.
            if (dsCharacter != null)
            {
                // The substring length is the total length minus the underscore index minus one,
                // i.e. every character after the underscore.
                return int.Parse(dsCharacter.DataSetName.Substring(dsCharacter.DataSetName.IndexOf('_') + 1, dsCharacter.DataSetName.Length - dsCharacter.DataSetName.IndexOf('_') - 1));
            }
            // -1 is the result only for a null data set.
            return -1;
        }

        #endregion

        #region Check dataset structure compatible
        /// <summary>
        /// Compares FrameTable rows of two sets pair by pair, by position. A different row count,
        /// ID or ParentFrameID clears structureTheSame and stops. A handedness or matrix difference
        /// clears matrixTheSame and stops. A name difference only clears namingTheSame and checking
        /// goes on. The two hash tables map A's IDs and names to B's for the rows checked so far,
        /// so they are complete only when no early return happens.
        /// </summary>
        public static void CheckIFTwoObjectHierarchyTheSame(DataSet dsCharacterA, DataSet dsCharacterB, out bool structureTheSame, out bool namingTheSame, out bool matrixTheSame, out Hashtable frameIDA_frameIDB_table, out Hashtable frameNameA_frameNameB_table)
        {
            // All three flags start true; each failing check clears only its own flag before any
            // early return.
            structureTheSame = true;
            namingTheSame = true;
            matrixTheSame = true;
            // Created before any check so callers always get non-null tables, even when the method
            // returns early.
            frameIDA_frameIDB_table = new Hashtable();
            frameNameA_frameNameB_table = new Hashtable();
            // Defaults to 1 when A has no mesh rows; otherwise only the first mesh row's
            // ObjectRadiusStatic is read.
            float radiusA = 1f;
            foreach (DataRow row in dsCharacterA.Tables["CharacterMeshTable"].Rows)
            {
                radiusA = (float)row["ObjectRadiusStatic"];
                break;
            }
            // B uses the same default and the same first-row rule.
            float radiusB = 1f;
            foreach (DataRow row in dsCharacterB.Tables["CharacterMeshTable"].Rows)
            {
                radiusB = (float)row["ObjectRadiusStatic"];
                break;
            }
            // The average radius is the tolerance scale passed to IsTwoMatricesIdentical. Example:
            // radii 2 and 4 give 3.
            float radius = 0.5f * (radiusA + radiusB);
            System.Data.DataTable dtRowsA = dsCharacterA.Tables["FrameTable"];
            System.Data.DataTable dtRowsB = dsCharacterB.Tables["FrameTable"];
            //check number of bones
            if (dtRowsA.Rows.Count != dtRowsB.Rows.Count)
            {
                structureTheSame = false;
                return;
            }
            //for every bone
            for (int i = 0; i < dtRowsA.Rows.Count; i++)
            {
                // Rows are paired by index, so the same bones stored in a different row order
                // count as a different structure.
                DataRow rowA = dtRowsA.Rows[i];
                string nameCharacterA = (string)rowA["Name"];
                int idCharacterA = (int)rowA["ID"];
                int idParentA = (int)rowA["ParentFrameID"];
                bool isLeftHandCA = (bool)rowA["LeftHanded"];
                // All sixteen elements are filled from the MatM columns, so the new Matrix's
                // starting values do not matter.
                Matrix matCharacterA = new Matrix();
                matCharacterA.M11 = (float)rowA["MatM11"];
                matCharacterA.M12 = (float)rowA["MatM12"];
                matCharacterA.M13 = (float)rowA["MatM13"];
                matCharacterA.M14 = (float)rowA["MatM14"];
                matCharacterA.M21 = (float)rowA["MatM21"];
                matCharacterA.M22 = (float)rowA["MatM22"];
                matCharacterA.M23 = (float)rowA["MatM23"];
                matCharacterA.M24 = (float)rowA["MatM24"];
                matCharacterA.M31 = (float)rowA["MatM31"];
                matCharacterA.M32 = (float)rowA["MatM32"];
                matCharacterA.M33 = (float)rowA["MatM33"];
                matCharacterA.M34 = (float)rowA["MatM34"];
                matCharacterA.M41 = (float)rowA["MatM41"];
                matCharacterA.M42 = (float)rowA["MatM42"];
                matCharacterA.M43 = (float)rowA["MatM43"];
                matCharacterA.M44 = (float)rowA["MatM44"];
                DataRow rowB = dtRowsB.Rows[i];
                string nameCharacterB = (string)rowB["Name"];
                int idCharacterB = (int)rowB["ID"];
                int idParentB = (int)rowB["ParentFrameID"];
                bool isLeftHandCB = (bool)rowB["LeftHanded"];
                // B's matrix is built the same way, element for element.
                Matrix matCharacterB = new Matrix();
                matCharacterB.M11 = (float)rowB["MatM11"];
                matCharacterB.M12 = (float)rowB["MatM12"];
                matCharacterB.M13 = (float)rowB["MatM13"];
                matCharacterB.M14 = (float)rowB["MatM14"];
                matCharacterB.M21 = (float)rowB["MatM21"];
                matCharacterB.M22 = (float)rowB["MatM22"];
                matCharacterB.M23 = (float)rowB["MatM23"];
                matCharacterB.M24 = (float)rowB["MatM24"];
                matCharacterB.M31 = (float)rowB["MatM31"];
                matCharacterB.M32 = (float)rowB["MatM32"];
                matCharacterB.M33 = (float)rowB["MatM33"];
                matCharacterB.M34 = (float)rowB["MatM34"];
                matCharacterB.M41 = (float)rowB["MatM41"];
                matCharacterB.M42 = (float)rowB["MatM42"];
                matCharacterB.M43 = (float)rowB["MatM43"];
                matCharacterB.M44 = (float)rowB["MatM44"];
                // Recorded but not fatal, so two rigs with renamed bones can still be found
                // structurally equal.
                if (nameCharacterA != nameCharacterB)
                {
                    namingTheSame = false;
                }
                // IDs and parent IDs must be equal, not merely equivalent, for the hierarchy to
                // count as the same.
                if (idCharacterA != idCharacterB || idParentA != idParentB)
                {
                    structureTheSame = false;
                    return;
                }
                // A handedness difference is reported through matrixTheSame, not structureTheSame.
                if (isLeftHandCA != isLeftHandCB)
                {
                    matrixTheSame = false;
                    return;
                }
                // Compared within the averaged radius, so small numeric differences relative to
                // model size may still pass.
                if (!My3DUtil.IsTwoMatricesIdentical(matCharacterA, matCharacterB, radius))
                {
                    matrixTheSame = false;
                    return;
                }
                // Added only after the row passes every check, so a table entry implies that pair
                // matched.
                frameIDA_frameIDB_table[idCharacterA] = idCharacterB;
                // Name mapping is built alongside the ID mapping for the same rows.
                frameNameA_frameNameB_table[nameCharacterA] = nameCharacterB;
            }
        }

        /// <summary>
        /// Pairs character.allFrames[i] with FrameTable row i. Each pair must have the same parent
        /// position and matching handedness, and unless autoRenameFrame is set, the same name. It
        /// returns the first error message found, or null on success. Renaming runs only after
        /// every pair has passed, so a failed check never leaves the character partly renamed.
        /// nameChanged is true only when at least one bone was renamed.
        /// </summary>
        public static string CheckIFNewSkinFrameStructureCompatible(Character character, DataSet dsCharacter, bool autoRenameFrame, out bool nameChanged)
        {
            nameChanged = false;
            System.Data.DataTable dtRows = dsCharacter.Tables["FrameTable"];
            //number of bones
            if (character.allFrames.Length != dtRows.Rows.Count)
            {
                // A bone count mismatch is rejected before any per-bone work.
                return "New skin bone structure not the same as selected object.";
            }
            //check the leftHanded property
            //check the parent child bone relationship
            for (int i = 0; i < character.allFrames.Length; i++)
            {
                FrameDerived frameOld = character.allFrames[i];
                //find the index of the parent bone for the old skin
                int oldParentIndex = -1;//-1 indicates that the parent of this bone is null
                // A root frame keeps -1; on the new side, a ParentFrameID that matches no row's ID
                // also gives -1, so the two roots compare equal.
                if (frameOld.parentFrame != null)
                {
                    for (int j = 0; j < character.allFrames.Length; j++)
                    {
                        // Parents are found by reference in allFrames, turning the object link
                        // into an index that can be compared with the row index.
                        if (character.allFrames[j] == frameOld.parentFrame)
                        {
                            oldParentIndex = j;
                            break;
                        }
                    }
                }
                //find the index of the parent bone for the new skin
                DataRow rowFrameNew = dtRows.Rows[i];
                int newParentIndex = -1;
                // A linear search over rows; the first row whose ID equals this row's
                // ParentFrameID gives the new parent's index.
                for (int j = 0; j < dtRows.Rows.Count; j++)
                {
                    if ((int)dtRows.Rows[j]["ID"] == (int)rowFrameNew["ParentFrameID"])
                    {
                        newParentIndex = j;
                        break;
                    }
                }
                //compare index for the parent frame of the old skin and the new skin
                if (oldParentIndex != newParentIndex
                    || frameOld.isRightHanded == (bool)rowFrameNew["LeftHanded"])
                {
                    return "New skin bone structure not the same as selected object.";
                }
                //check the name of the bone
                if (!autoRenameFrame && frameOld.Name != (string)rowFrameNew["Name"])
                {
                    return "New skin bone namings not the same as the selected object."
                        + Environment.NewLine
                        + "Bone with name '" + frameOld.Name + "' can not be found in the selected object.";
                }
            }
            //at this point the structure of the new skin is sound
            if (autoRenameFrame)
            {
                // Reached only after all positions passed, so each old frame is renamed to the
                // name in the row at the same index.
                for (int i = 0; i < character.allFrames.Length; i++)
                {
                    FrameDerived frameOld = character.allFrames[i];
                    DataRow rowFrameNew = dtRows.Rows[i];
                    // Only bones whose names differ are renamed.
                    if (frameOld.Name != (string)rowFrameNew["Name"])
                    {
                        // Tells the caller that at least one bone got a new name.
                        nameChanged = true;
                        Character.RenameFrame(character, frameOld, (string)rowFrameNew["Name"]);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches frames to rows by name instead of by index. For each old frame it finds the
        /// first row with the same name, or an empty row name when the frame's name is null, and
        /// checks handedness and the parent's name. Without a name match it renames the frame to
        /// row i's name when autoRenameFrame is set, or fails otherwise. A final pass requires
        /// every non-empty row name to exist among the old frame names.
        /// </summary>
        public static string CheckIFNewSkinFrameStructureCompatible_Obselete(Character character, DataSet dsCharacter, bool autoRenameFrame, out bool nameChanged)
        {
            // Starts false; it is set only when a frame is renamed.
            nameChanged = false;
            //number of bones
            if (character.allFrames.Length != dsCharacter.Tables["FrameTable"].Rows.Count)
            {
                // Bone counts must match before names are compared.
                return "New skin bone structure not the same as selected object.";
            }
            //check the leftHanded property
            //check the parent child bone relationship
            for (int i = 0; i < character.allFrames.Length; i++)
            {
                FrameDerived frameOld = character.allFrames[i];
                // Records whether any row carries this frame's name.
                bool nameExists = false;
                foreach (DataRow rowFrameNew in dsCharacter.Tables["FrameTable"].Rows)
                {
                    // An empty row name stands in for a frame whose Name is null.
                    if ((string)rowFrameNew["Name"] == frameOld.Name
                        || ((string)rowFrameNew["Name"] == string.Empty && frameOld.Name == null))
                    {
                        nameExists = true;
                        // LeftHanded must be the opposite of isRightHanded.
                        if ((bool)rowFrameNew["LeftHanded"] != !frameOld.isRightHanded)
                        {
                            return "New skin bone structure not the same as selected object.";
                        }
                        // Finds the row's parent row by ID. When none matches, the loop ends
                        // without a parent check. An old frame with no parent fails only if a
                        // parent row is found.
                        foreach (DataRow rowFrameParentNew in dsCharacter.Tables["FrameTable"].Rows)
                        {
                            if ((int)rowFrameNew["ParentFrameID"] == (int)rowFrameParentNew["ID"])
                            {
                                if (frameOld.parentFrame != null)
                                {
                                    // A null parent name on the old frame accepts any parent row.
                                    if ((string)rowFrameParentNew["Name"] == frameOld.parentFrame.Name
                                        || frameOld.parentFrame.Name == null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // This message names both parents so the user can see
                                        // where the hierarchies differ.
                                        return "New skin bone structure not the same as selected object." + "\r" +
                                            "frame " + frameOld.Name + " has parent frame " + frameOld.parentFrame.Name + "\r" +
                                            "frame " + (string)rowFrameNew["Name"] + " has parent frame " + (string)rowFrameParentNew["Name"];
                                    }
                                }
                                else
                                {
                                    return "New skin bone structure not the same as selected object.";
                                }
                            }
                        }
                        // Only the first row with a matching name is checked.
                        break;
                    }
                }
                // A frame without a matching row is either renamed by index or rejected.
                if (!nameExists)
                {
                    if (autoRenameFrame)
                    {
                        if (i < dsCharacter.Tables["FrameTable"].Rows.Count)
                        {
                            nameChanged = true;
                            // Takes the name of the row at the frame's own index.
                            Character.RenameFrame(character, frameOld, (string)dsCharacter.Tables["FrameTable"].Rows[i]["Name"]);
                        }
                        else
                        {
                            return "New skin bone structure not the same as selected object.";
                        }
                    }
                    else
                    {
                        // Without auto-rename, a missing name stops the check with this message.
                        return "New skin bone names not the same as the selected object."
                            + "\r"
                            + "bone with name \"" + frameOld.Name + "\" is not found in selected object.";
                    }
                }
            }
            //at this point the structure of the new skin is sound
            foreach (DataRow rowFrameNew in dsCharacter.Tables["FrameTable"].Rows)
            {
                // Every named row must have an old frame of the same name; empty row names are not
                // checked here.
                string frameNameNew = (string)rowFrameNew["Name"];
                if (frameNameNew != string.Empty)
                {
                    bool nameExists = false;
                    foreach (FrameDerived frameOld in character.allFrames)
                    {
                        // Names are compared exactly, including case.
                        if (frameNameNew == frameOld.Name)
                        {
                            nameExists = true;
                            break;
                        }
                    }
                    if (!nameExists)
                    {
                        // Reports the first new bone name that has no counterpart among the old
                        // frames.
                        return "New skin bone names not the same as the selected object."
                            + "\r"
                            + "bone with name \"" + frameNameNew + "\" can not be found in new skin.";
                    }
                }
            }
            // null means every check passed.
            return null;
        }

        /// <summary>
        /// Compares two loaded characters: a different bone count fails at once; otherwise the
        /// result comes from CheckIFNewSkinFrameStructureCompatibleCascade, starting at both root
        /// frames.
        /// </summary>
        public static bool CheckIFNewSkinFrameStructureCompatible(Character characterL, Character characterR)
        {
            if (characterL.allFrames.Length != characterR.allFrames.Length)
            {
                return false;
            }
            return CheckIFNewSkinFrameStructureCompatibleCascade(characterL.frameRoot, characterR.frameRoot);
        }
        #endregion
    }
}
