/*
 * Tracks per-character change state, counts paint-stack layers, runs the save dialog and supplies
 * comparers and small data types for characters in the scene. ChangeFlags setters raise the owning
 * holder's flagsValueChanged and, for geometric changes, updatePolyScrRectRequired, and Clear
 * copies the per-pass flags into their Prev fields before resetting them. The save form checks
 * each target name against the CharacterTable rows of the chosen studio, project and group,
 * refuses protected entries, asks before overwriting and then calls SaveAsNewMeshModel once per
 * character. The IComparer classes order CharacterHolder lists by projected depth along the view
 * direction, by name or by selection time. GuidLine keeps an object-space segment plus screen
 * points that IsUnderCursor uses for a two-step pick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Change flags for one CharacterHolder. Setting a flag to true raises the owner's
        /// flagsValueChanged, and setting it to false never lowers it. Several getters combine this
        /// holder's flags with the flags of every component. Clear ends a pass: it saves the
        /// current values into the Prev fields, then resets the per-pass flags.
        /// </summary>
        public class ChangeFlags
        {
            /// <summary>
            /// The owner whose flagsValueChanged and updatePolyScrRectRequired get raised.
            /// SetFlagsValueChanged checks it for null, but the aggregate getters and three of the
            /// setters dereference it directly.
            /// </summary>
            private CharacterHolder character;
            /// <summary>
            /// Starts true, so a newly built holder reports itself as newly added until the first
            /// Clear.
            /// </summary>
            private bool newAddedIntoSceneInternal = true;
            /// <summary>
            /// Like every flag setter here, it calls SetFlagsValueChanged before storing. Only a
            /// true value marks the owner as changed.
            /// </summary>
            public bool newAddedIntoScene
            {
                get { return newAddedIntoSceneInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    newAddedIntoSceneInternal = value;
                }
            }
            private bool hiddenFlagDisabledInternal;
            public bool hiddenFlagDisabled
            {
                get { return hiddenFlagDisabledInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    hiddenFlagDisabledInternal = value;
                }
            }
            private bool modifiedPersistInternal;
            /// <summary>
            /// Clear does not reset this flag, so once set it stays set across passes until code
            /// assigns false.
            /// </summary>
            public bool modifiedPersist
            {
                get { return modifiedPersistInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    modifiedPersistInternal = value;
                }
            }
            /// <summary>
            /// True if the owner's own modified member, this modifiedPersist or any component's
            /// modifiedPersist is set. It differs from modified only by also checking
            /// character.modified. A holder with no components falls back to its own two flags.
            /// </summary>
            public bool ModifiedPersist
            {
                get
                {
                    if (character.modified) return true;
                    if (modifiedPersist) return true;
                    foreach (Component component in character.components)
                    {
                        if (component.changeFlags.modifiedPersist) return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Ignores character.modified. It reports only this holder's modifiedPersist or any
            /// component's modifiedPersist.
            /// </summary>
            public bool modified
            {
                get
                {
                    if (modifiedPersist) return true;
                    foreach (Component component in character.components)
                    {
                        if (component.changeFlags.modifiedPersist) return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Public backing field. Writing it directly skips the setter's side effects: no owner
            /// flag, no modifiedPersist and no screen-rect update.
            /// </summary>
            public bool transformedInternal;
            /// <summary>
            /// Setting true also sets modifiedPersist, which raises the owner flag again, and
            /// requests a screen-rectangle update. Setting false touches neither.
            /// </summary>
            public bool transformed
            {
                get { return transformedInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    if (value) modifiedPersist = true;
                    transformedInternal = value;
                    if (value) character.updatePolyScrRectRequired = true;
                }
            }
            /// <summary>
            /// Same pattern as transformed: true marks the character persistently modified and asks
            /// for the screen rectangle to be recomputed.
            /// </summary>
            public bool boneTransformedInternal;
            public bool boneTransformed
            {
                get { return boneTransformedInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    if (value) modifiedPersist = true;
                    boneTransformedInternal = value;
                    if (value) character.updatePolyScrRectRequired = true;
                }
            }
            /// <summary>
            /// Same pattern as transformed and boneTransformed, for skin changes.
            /// </summary>
            public bool skinModifiedInternal;
            public bool skinModified
            {
                get { return skinModifiedInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    if (value) modifiedPersist = true;
                    skinModifiedInternal = value;
                    if (value) character.updatePolyScrRectRequired = true;
                }
            }
            public bool visibilityChangedInternal;
            /// <summary>
            /// Unlike the three flags above, true does not set modifiedPersist. It only raises the
            /// owner flag and requests the screen-rectangle update.
            /// </summary>
            public bool visibilityChanged
            {
                get { return visibilityChangedInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    visibilityChangedInternal = value;
                    if (value) character.updatePolyScrRectRequired = true;
                }
            }
            /// <summary>
            /// True when any component's transformed flag is set. It returns false for an empty
            /// component list and ignores this holder's own transformed.
            /// </summary>
            public bool componentTransformed
            {
                get
                {
                    foreach (Component component in character.components)
                    {
                        if (component.changeFlags.transformed) return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Snapshots filled in by Clear, holding each flag's value from the pass before the
            /// latest reset.
            /// </summary>
            public bool transformedPrev;
            public bool boneTransformedPrev;
            public bool skinModifiedPrev;
            public bool visibilityChangedPrev;
            /// <summary>
            /// Starts true so that the first pass treats the crease settings as changed.
            /// </summary>
            private bool edgeSubdCreaseSettingChangedInternal = true;
            public bool edgeSubdCreaseSettingChanged
            {
                get { return edgeSubdCreaseSettingChangedInternal; }
                set
                {
                    SetFlagsValueChanged(value);
                    edgeSubdCreaseSettingChangedInternal = value;
                }
            }

            /// <summary>
            /// Looks only at components' modifiedPrev. This holder has no own modifiedPrev field to
            /// include.
            /// </summary>
            public bool modifiedPrev
            {
                get
                {
                    foreach (Component component in character.components)
                    {
                        if (component.changeFlags.modifiedPrev) return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// True when any component's transformedPrev was set, so it reflects component
            /// transforms from the previous pass.
            /// </summary>
            public bool componentTransformedPrev
            {
                get
                {
                    foreach (Component component in character.components)
                    {
                        if (component.changeFlags.transformedPrev) return true;
                    }
                    return false;
                }
            }
            public ChangeFlags(CharacterHolder character)
            {
                this.character = character;
            }
            /// <summary>
            /// Only a true value matters. It raises the owner's flagsValueChanged and skips the
            /// write when no owner was given. Nothing here ever clears that flag.
            /// </summary>
            private void SetFlagsValueChanged(bool val)
            {
                if (val)
                {
                    if (character != null)
                    {
                        character.flagsValueChanged = true;
                    }
                }
            }
            /// <summary>
            /// Order matters: each Prev copy must be taken before its flag is reset, or the Prev
            /// fields would always read false. The false assignments go through the setters, but
            /// false never lowers the owner's flag. modifiedPersist is left as it is.
            /// </summary>
            public void Clear()
            {
                newAddedIntoScene = false;
                hiddenFlagDisabled = false;
                transformedPrev = transformed;
                boneTransformedPrev = boneTransformed;
                skinModifiedPrev = skinModified;
                visibilityChangedPrev = visibilityChanged;
                transformed = false;
                boneTransformed = false;
                skinModified = false;
                visibilityChanged = false;
                edgeSubdCreaseSettingChanged = false;
            }
        }

        /// <summary>
        /// Returns one more than the highest stackIndex painted on any material used by an enabled
        /// component. The first pass sets generalFlag on each material whose fileNameOnObject
        /// matches a texture name of those components. The second pass scans the pixel stacks of
        /// the flagged materials. Example: a top stackIndex of 3 gives 4. With no paint it gives 0.
        /// </summary>
        public int GetImagePaintStackNumber()
        {
            int stackEndNumber = -1;
            ArrayList allMaterialList = GetUsedMaterialList();
            foreach (Component component in components)
            {
                // Disabled components contribute no materials, so their paint layers are not
                // counted.
                if (component.Disabled) continue;
                // Components with no mesh container or no attribute table are skipped entirely.
                MeshContainerDerived meshContainer = (MeshContainerDerived)component.frame.MeshContainer;
                if (meshContainer != null && meshContainer.attrTable != null)
                {
                    AttributeRange[] attrTable = meshContainer.attrTable;
                    ExtendedMaterial[] materials = meshContainer.GetMaterials();
                    meshContainer.GetTextureBundles();
                    for (int i = 0; i < materials.Length; i++)
                    {
                        // Marks only the first material whose file name matches this texture, then
                        // stops looking for that texture.
                        foreach (SkinMaterial skinMaterial in allMaterialList)
                        {
                            if (skinMaterial.fileNameOnObject == materials[i].TextureFileName)
                            {
                                skinMaterial.generalFlag = true;
                                break;
                            }
                        }
                    }
                }
            }
            // Only materials flagged in the first pass are scanned for paint layers.
            foreach (SkinMaterial skinMaterial in allMaterialList)
            {
                if (!skinMaterial.generalFlag)
                {
                    continue;
                }
                if (skinMaterial.pixelPaintStacks != null && skinMaterial.pixelPaintStacks != null)
                {
                    SkinMaterial.PixelPaintStack[,] pixelPaintStacks = skinMaterial.pixelPaintStacks;
                    // GetUpperBound is inclusive, so both loops use <= and start at the array's
                    // own lower bounds.
                    int length0 = pixelPaintStacks.GetUpperBound(0);
                    int length1 = pixelPaintStacks.GetUpperBound(1);
                    for (int i = pixelPaintStacks.GetLowerBound(0); i <= length0; i++)
                    {
                        for (int j = pixelPaintStacks.GetLowerBound(1); j <= length1; j++)
                        {
                            SkinMaterial.PixelPaintStack pixelPaintStack = pixelPaintStacks[i, j];
                            // Cells without a stack hold no paint and are passed over.
                            if (pixelPaintStack is null)
                            {
                                continue;
                            }
                            foreach (SkinMaterial.PixelPaintStack.PixelPaint pixelPaint in pixelPaintStack.pixelPaints)
                            {
                                // Keeps a running maximum of stackIndex over every paint in every
                                // cell.
                                if (stackEndNumber < pixelPaint.stackIndex)
                                {
                                    stackEndNumber = pixelPaint.stackIndex;
                                }
                            }
                        }
                    }
                }
            }
            // Adds one to turn the highest index into a count: -1 becomes 0 when nothing is
            // painted.
            return stackEndNumber + 1;
        }

        /// <summary>
        /// Returns at once when there is no modelDesigner or when the UV unwrap operation is
        /// active. Otherwise it sets each component's uvmapingSelected to true in component object
        /// mode and to false in any other mode.
        /// </summary>
        public void SetUVEdgeSeamRenderState(bool showUVSeam)
        {
            if (modelDesigner != null)
            {
                if(modelDesigner.currentOperation == modelDesigner.uvUnwrapOp) return;
                foreach (Component component in components)
                {
                    component.uvmapingSelected = (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)? true : false;
                }
            }
        }

        /// <summary>
        /// Static settings shared by every CharacterHolder.
        /// </summary>
        public static bool SnapToFrozenObjectEnabled = false;
        public static System.Drawing.Color BoundingLineColorActive = System.Drawing.Color.Yellow;
        public static System.Drawing.Color BoundingLineColorInactive = System.Drawing.Color.FromArgb(50, 50, 50);

        private static bool RenderPolyScrRect = false;

        /// <summary>
        /// Save dialog for one character that also holds the list of scene characters for Save All.
        /// Save writes the single character after checking names and protection. btnSave_Click
        /// validates input and reports every failure in one message box. btnSaveAll_Click checks
        /// all names first and saves only when none is protected or clashes.
        /// </summary>
        private class ModelSaveFormDerived : ModelSaveForm
        {
            private CharacterHolder character;
            private ArrayList characters;
            private Bitmap newBitmap;
            /// <summary>
            /// Copies the ID and name of each scene character into the base form's lists in list
            /// order, sets the title and name fields, and for non-instances builds a thumbnail.
            /// newBitmap stays null for instances.
            /// </summary>
            public ModelSaveFormDerived(CharacterHolder character, ArrayList characters,
                BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(character.characterID, character.name, graphicWindow, parentForm)
            {
                this.characters = characters;
                foreach (CharacterHolder character2 in characters)
                {
                    this.characterIDs.Add(character2.characterID);
                    characterNames.Add(character2.name);
                }
                this.character = character;
                this.Text = "Save Object: " + this.character.name;
                this.lblObjectCurrentName.Text = this.character.name;
                this.txtName.Text = this.character.name;
                if (!this.character.isInstance)
                {
                    // Counts as frozen unless some component has polygons. A character with no
                    // components stays frozen.
                    bool frozenObject = true;
                    foreach (Component component in this.character.components)
                    {
                        if (component.totalNumPolys > 0) { frozenObject = false; break; }
                    }
                    // Curve characters use the parameterless thumbnail overload. Other characters
                    // pass the frozen state.
                    if (this.character.CharacterObject is CurveCharacter)
                    {
                        newBitmap = this.character.character.GenerateThumbneilImage();
                    }
                    else
                    {
                        newBitmap = this.character.character.GenerateThumbneilImage(frozenObject);
                    }

                    this.pbxNew.Image = newBitmap;
                }
            }
            /// <summary>
            /// Looks for a CharacterTable row with the same studio, project, group and name. If
            /// that row has the same model type, it refuses when the row or its single individual
            /// mesh row is intrinsic, otherwise asks for confirmation and keeps the row ID to
            /// overwrite. A row of the other type throws. With no match, duplicatedOldID stays -1
            /// and a new entry is saved.
            /// </summary>
            private bool Save(string studioName, string projectName, string groupName, string newName)
            {
                int duplicatedOldID = -1;
                foreach (DataRow dr in this.dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if ((string)dr["StudioName"] == studioName && (string)dr["ProjectName"] == projectName && (string)dr["GroupName"] == groupName &&
                        (string)dr["Name"] == newName)
                    {
                        // A row matches only when its CharacterType agrees with isMeshObject:
                        // MeshModel for mesh objects, CurveModel for everything else.
                        if((character.isMeshObject && (string)dr["CharacterType"] == "MeshModel") 
                            ||
                            (!character.isMeshObject && (string)dr["CharacterType"] == "CurveModel"))
                        {
                            if ((bool)dr["IsIntrinsic"])
                            {
                                ((AnimationDesignGraphicWindow)graphicWindow).myMessageBox.Show("Object: '" + studioName + " -> " + projectName +
                                    " -> " + groupName + " -> " +
                                    newName + "' is override protected.", "Saving model", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            else
                            {
                                // Second protection check: the per-character dataset is consulted,
                                // and it blocks the save only when CharacterMeshTable holds
                                // exactly one row marked IsIntrinsic.
                                DataSet individualDS = AnimationStorer.GetCharacterIndividualDataSet((int)dr["ID"]);
                                if (individualDS != null)
                                {
                                    DataTable individualCharacterTable = individualDS.Tables["CharacterMeshTable"];
                                    if (individualCharacterTable != null)
                                    {
                                        if (individualCharacterTable.Rows.Count == 1)
                                        {
                                            if ((bool)individualCharacterTable.Rows[0]["IsIntrinsic"])
                                            {
                                                ((AnimationDesignGraphicWindow)graphicWindow).myMessageBox.Show("Object: '" + studioName + " -> " + 
                                                    projectName + " -> " + groupName + " -> " + newName + "' is override protected.", "Saving model", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                            // Only an explicit No cancels. The row ID is then recorded for
                            // overwriting.
                            DialogResult result = ((AnimationDesignGraphicWindow)graphicWindow).myMessageBox.Show("Are you sure you want to override object: '" + studioName + " -> " + projectName +
                                    " -> " + groupName + " -> " +
                                    newName + "'", "Saving model", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (System.Windows.Forms.DialogResult.No == result) return false;
                            duplicatedOldID = (int)dr["ID"];
                            // Stops at the first matching row, so later duplicates are not
                            // examined.
                            break;
                        }
                        else
                        {
                            // Selects the name so the user can retype it. The exception goes up to
                            // btnSave_Click, which shows it in a message box.
                            this.txtName.SelectAll();
                            this.txtName.Focus();
                            throw new Exception(
                                "The selected name has already been used by another object. please choose another one.");
                        }
                    }
                }
                string typeGroup;
                if (character.isMeshObject) typeGroup = "MeshModel";
                else typeGroup = "CurveModel";
                // The result of SaveAsNewMeshModel becomes Save's result, and btnSave_Click uses
                // it to decide whether to rename.
                return SaveAsNewMeshModel(dsCharacterList, character, newBitmap, studioName, projectName, groupName, newName, typeGroup, duplicatedOldID);
            }
            /// <summary>
            /// Checks run in this order: empty name, invalid characters, a selected location, then
            /// a name clash with another scene character. Only then does it show wait cursors and
            /// call Save. Every thrown exception ends in the outer catch and is shown as a message.
            /// </summary>
            protected override void btnSave_Click(object sender, EventArgs e)
            {
                try
                {
                    // Trimmed first, so a name of only spaces counts as empty.
                    string name = this.txtName.Text.Trim();
                    if (name == string.Empty)
                    {
                        this.txtName.Focus();
                        throw new Exception("The name field can not be empty.");
                    }
                    // When the name check reports a problem, the scene is refreshed and the name
                    // selected again, with no exception thrown.
                    if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(name, true))
                    {
                        this.RefreshScene();
                        this.txtName.SelectAll();
                        this.txtName.Focus();
                        return;
                    }
                    string studioName = null;
                    string projectName = null;
                    string groupName = null;
                    // Group, character and mesh nodes all give the same root, type and group
                    // texts. Any other node, or no selection, leaves groupName null.
                    if (treeViewCharacter.SelectedNode != null)
                    {
                        BaseExplorerOperation.TVCNodeAttribute selectedAttribute =
                        (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
                        if (selectedAttribute.isGroupNode)
                        {
                            studioName = selectedAttribute.rootNode.Text;
                            projectName = selectedAttribute.typeNode.Text;
                            groupName = selectedAttribute.groupNode.Text;
                        }
                        else if (selectedAttribute.isCharacterNode || selectedAttribute.isMeshNode)
                        {
                            studioName = selectedAttribute.rootNode.Text;
                            projectName = selectedAttribute.typeNode.Text;
                            groupName = selectedAttribute.groupNode.Text;
                        }
                    }
                    if (groupName is null) throw new Exception("Please select a group location.");
                    // Skips the character being saved. String == compares ordinally, so names
                    // differing only in case do not clash.
                    foreach (CharacterHolder ch in characters)
                    {
                        if (ch == character) {
                            continue;
                        }
                        if (ch.name == name) {
                            throw new Exception("The selected name has already been used by another object in the scene. please choose another one.");
                        }
                    }
                    // Both the form's cursor and the main form's cursor are saved so that the
                    // success path and the inner catch can restore them.
                    Cursor original = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    Cursor original2 = graphicWindow.mainForm.Cursor;
                    graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                    try
                    {
                        if (Save(studioName, projectName, groupName, name) == true)
                        {
                            // Renames the in-scene character only when Save succeeded and the name
                            // changed, then sets the dialog result to OK.
                            if (character.name != name) character.Rename(name, true);
                            this.DialogResult = DialogResult.OK;

                            ModelExplorerForm.characterRootNodeTextSave = studioName;
                            ModelExplorerForm.characterTypeNodeTextSave = projectName;
                            ModelExplorerForm.characterGroupNodeTextSave = groupName;
                            ModelExplorerForm.characterNodeTextSave = name;
                        }
                        // These four statics are assigned again after the if, so they hold the
                        // chosen location and name even when Save returned false.
                        ModelExplorerForm.characterRootNodeTextSave = studioName;
                        ModelExplorerForm.characterTypeNodeTextSave = projectName;
                        ModelExplorerForm.characterGroupNodeTextSave = groupName;
                        ModelExplorerForm.characterNodeTextSave = name;

                        this.Cursor = original;
                        graphicWindow.mainForm.Cursor = original2;
                        ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.RefreshModelExplorerFor();
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = original;
                        graphicWindow.mainForm.Cursor = original2;
                        // Cursors are already restored at this point. The exception moves on to
                        // the outer handler for display.
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // CanRenderAllTime is true only while the error box is up. It is then turned
                    // off and the scene refreshed.
                    this.CanRenderAllTime = true;
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Save Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.CanRenderAllTime = false;
                    this.RefreshScene();
                }
            }

            /// <summary>
            /// Replaces the typed name with the result of CreateUniqueName, then runs the normal
            /// single-save path, including all of its validation.
            /// </summary>
            protected override void btnSavePlus_Click(object sender, EventArgs e)
            {
                this.txtName.Text = LanlaNor.My3DUtil.CreateUniqueName(this.txtName.Text);
                this.btnSave_Click(null, null);
            }

            /// <summary>
            /// Works in two passes. The first pass classifies every name against the CharacterTable
            /// rows of the selected group, and a clash with the other model type aborts at once. If
            /// any name is protected nothing is saved. If any will be overwritten, the user must
            /// confirm. The second pass saves each character with no thumbnail.
            /// </summary>
            protected override void btnSaveAll_Click(object sender, EventArgs e)
            {
                // An empty name list leaves the dialog open and does nothing.
                if (characterNames.Count == 0) return;

                string studioName = null;
                string projectName = null;
                string groupName = null;
                if (treeViewCharacter.SelectedNode != null)
                {
                    BaseExplorerOperation.TVCNodeAttribute selectedAttribute =
                        (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
                    if (selectedAttribute.isGroupNode)
                    {
                        studioName = selectedAttribute.rootNode.Text;
                        projectName = selectedAttribute.typeNode.Text;
                        groupName = selectedAttribute.groupNode.Text;
                    }
                    else if (selectedAttribute.isCharacterNode || selectedAttribute.isMeshNode)
                    {
                        studioName = selectedAttribute.rootNode.Text;
                        projectName = selectedAttribute.typeNode.Text;
                        groupName = selectedAttribute.groupNode.Text;
                    }
                }
                // Unlike the single save, a missing location is reported with an information box
                // and the method returns.
                if (groupName == null)
                {
                    MessageBox.Show("Please select a group location.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                System.Collections.ArrayList protectedNameAlreadyUsed = new System.Collections.ArrayList();
                System.Collections.ArrayList duplicatedUnkownButOverridable = new System.Collections.ArrayList();
                // Parallel to characterNames. An entry of -1 means no existing row, so a new entry
                // is created. Otherwise it holds the row ID to overwrite.
                int[] duplicatedOldIDs = new int[this.characterNames.Count];
                for (int i = 0; i < characterNames.Count; i++)
                {
                    // characters and characterNames are read with the same index i, so entry i of
                    // each must describe the same holder.
                    CharacterHolder character = (CharacterHolder)characters[i];
                    string name = (string)characterNames[i];
                    duplicatedOldIDs[i] = -1;
                    foreach (System.Data.DataRow dr in this.dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if ((string)dr["StudioName"] == studioName && (string)dr["ProjectName"] == projectName && (string)dr["GroupName"] == groupName &&
                            (string)dr["Name"] == name)
                        {
                            if((character.isMeshObject && (string)dr["CharacterType"] == "MeshModel") 
                                ||
                                (!character.isMeshObject && (string)dr["CharacterType"] == "CurveModel"))
                            {
                                // A protected name is recorded and the row loop ends, so the name
                                // is never also listed as overridable.
                                if ((bool)dr["IsIntrinsic"])
                                {
                                    protectedNameAlreadyUsed.Add(name);
                                    break;
                                }
                                else
                                {
                                    DataSet individualDS = AnimationStorer.GetCharacterIndividualDataSet((int)dr["ID"]);
                                    if (individualDS != null)
                                    {
                                        DataTable individualCharacterTable = individualDS.Tables["CharacterMeshTable"];
                                        if (individualCharacterTable != null)
                                        {
                                            if (individualCharacterTable.Rows.Count == 1)
                                            {
                                                if ((bool)individualCharacterTable.Rows[0]["IsIntrinsic"])
                                                {
                                                    protectedNameAlreadyUsed.Add(name);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached only when neither protection check fired. The name is
                                // queued for the overwrite prompt together with its row ID.
                                duplicatedUnkownButOverridable.Add(name);
                                duplicatedOldIDs[i] = (int)dr["ID"];
                                break;
                            }
                            else
                            {
                                // A name clash with an entry of the other model type ends Save All
                                // without saving anything.
                                MessageBox.Show("The name '" + name + "' has already been used by another object. please choose another one.\r\n\r\nAction aborted.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }

                // A single protected name cancels the whole batch before anything is written, and
                // the box lists every protected name.
                if (protectedNameAlreadyUsed.Count > 0)
                {
                    string message = "These objects are override-protected:\r\n\r\n";
                    foreach (string name in protectedNameAlreadyUsed)
                    {
                        message += name + "\r\n";
                    }
                    message += "\r\nAction aborted.";
                    MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (duplicatedUnkownButOverridable.Count > 0)
                {
                    string message = "These objects will be overridden:\r\n\r\n";
                    foreach (string name in duplicatedUnkownButOverridable)
                    {
                        message += name + "\r\n";
                    }
                    message += "\r\nDo you want to coninue?";
                    // Anything but Yes cancels the batch with nothing saved.
                    if (DialogResult.Yes != MessageBox.Show(message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }
                Cursor original = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                Cursor original2 = graphicWindow.mainForm.Cursor;
                graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    // Saves in list order, using the IDs gathered in the first pass.
                    for (int i = 0; i < this.characterNames.Count; i++)
                    {
                        string name = (string)characterNames[i];
                        int duplicatedOldID = duplicatedOldIDs[i];
                        CharacterHolder character = (CharacterHolder)characters[i];
                        string typeGroup;
                        if (character.isMeshObject) typeGroup = "MeshModel";
                        else typeGroup = "CurveModel";
                        CharacterHolder.SaveAsNewMeshModel(dsCharacterList, character, null, studioName, projectName, groupName, name, typeGroup, duplicatedOldID);
                        // Instances skip the material reset that follows.
                        if (character.isInstance)
                        {
                            continue;
                        }
                        foreach (SkinMaterial skinMaterial in character.GetMaterialList())
                        {
                            // For characters with their own materials, each material's temporary
                            // file is deleted, its character and mesh IDs are set to -1, its
                            // machine path is cleared and its source name is taken from
                            // fileNameOnObject.
                            if (character.useSelfMaterials)
                            {
                                skinMaterial.DeleteTemperaryFile();
                                skinMaterial.characterID = -1;
                                skinMaterial.meshID = -1;
                                skinMaterial.fileNameOnMachine = null;
                                skinMaterial.fileNameOnSource = skinMaterial.fileNameOnObject;
                            }
                        }
                    }
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.RefreshModelExplorerFor();
                }
                catch
                {
                    this.CanRenderAllTime = true;
                    System.Windows.Forms.MessageBox.Show("Failed to save some or all of the objects", "Save Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.CanRenderAllTime = false;
                    this.RefreshScene();
                }
                this.Cursor = original;
                graphicWindow.mainForm.Cursor = original2;
                // Cursors are restored and the form closes whether or not the saves succeeded.
                this.Close();
            }
        }
    }

    /// <summary>
    /// Orders characters for ray picking. Mesh objects come before non-mesh objects. Between two
    /// holders that both have a ray hit point, each hit is moved to world space by the instance
    /// matrix or the object matrix and projected onto the view direction, and the larger projection
    /// sorts first. A holder without a hit point sorts before one with a hit point.
    /// </summary>
    public class CharacterHolderSortByRayIntersectPointClass : IComparer
    {
        /// <summary>
        /// Eye point and view direction are captured once in the constructor, so camera moves after
        /// construction do not affect the order.
        /// </summary>
        private SlimDX.Vector3 vEye, globalDirection;
        public CharacterHolderSortByRayIntersectPointClass(AbstractGraphicWindow graphicWindow)
        {
            vEye = graphicWindow.selectedPresentTarget.vEyePt;
            // Not normalized, so projections scale with the eye-to-look-at distance. The order is
            // unaffected because both sides use the same vector.
            globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt -
                    graphicWindow.selectedPresentTarget.vEyePt;
        }
        #region IComparer Members
        public int Compare(Object left, Object right)
        {
            // A null on either side counts as equal, so nulls are left in place relative to the
            // other entry.
            if (left == null || right == null) return 0;
            CharacterHolder leftCh = (CharacterHolder)left;
            CharacterHolder rightCh = (CharacterHolder)right;
            if (!leftCh.isMeshObject && rightCh.isMeshObject)
            {
                return 1;
            }
            else if (leftCh.isMeshObject && !rightCh.isMeshObject)
            {
                return -1;
            }
            if (leftCh.rayIntersetPoint != null && rightCh.rayIntersetPoint != null)
            {
                Vector3 lVDis;
                if (leftCh.isInstance)
                {
                    lVDis = Vector3.TransformCoordinate(leftCh.rayIntersetPoint.v, leftCh.InstanceTransformMatrix) - vEye;
                }
                else
                {
                    lVDis = Vector3.TransformCoordinate(leftCh.rayIntersetPoint.v, leftCh.CharacterObject.ObjectMatrix) - vEye;
                }

                Vector3 rVDis;
                if (rightCh.isInstance)
                {
                    rVDis = Vector3.TransformCoordinate(rightCh.rayIntersetPoint.v, rightCh.InstanceTransformMatrix) - vEye;
                }
                else
                {
                    rVDis = Vector3.TransformCoordinate(rightCh.rayIntersetPoint.v, rightCh.CharacterObject.ObjectMatrix) - vEye;
                }

                // Example: lDis 2 and rDis 5 give 1, so the right holder, being further along the
                // view direction, sorts first.
                float lDis = Vector3.Dot(lVDis, globalDirection);
                float rDis = Vector3.Dot(rVDis, globalDirection);
                if (lDis == rDis)
                    return 0;
                else if (lDis < rDis)
                    return 1;
                else
                    return -1;
            }
            else if (leftCh.rayIntersetPoint != null)
            {
                return 1;
            }
            else if (rightCh.rayIntersetPoint != null)
            {
                return -1;
            }
            return 0;


        }
        #endregion
    }

    /// <summary>
    /// Orders characters by projected distance along the view direction, with the farthest first.
    /// Instances use the holder's Position and other holders use CharacterObject.Position. The eye
    /// and direction are fixed when the comparer is constructed.
    /// </summary>
    public class CharacterHolderSortClass : IComparer
    {
        private SlimDX.Vector3 vEye, globalDirection;
        public CharacterHolderSortClass(AbstractGraphicWindow graphicWindow)
        {
            vEye = graphicWindow.selectedPresentTarget.vEyePt;
            globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt -
                    graphicWindow.selectedPresentTarget.vEyePt;
        }
        #region IComparer Members
        //compare by order of distance from camera
        public int Compare(Object left, Object right)
        {
            if (left == null || right == null) return 0;
            CharacterHolder leftCh = (CharacterHolder)left;
            CharacterHolder rightCh = (CharacterHolder)right;

            Vector3 lVDis;
            if (leftCh.isInstance)
            {
                lVDis = leftCh.Position - vEye;
            }
            else
            {
                lVDis = leftCh.CharacterObject.Position - vEye;
            }

            Vector3 rVDis;
            if (rightCh.isInstance)
            {
                rVDis = rightCh.Position - vEye;
            }
            else
            {
                rVDis = rightCh.CharacterObject.Position - vEye;
            }

            // A dot product with the view vector gives depth along the view, so objects to the
            // side at the same depth compare equal.
            float lDis = Vector3.Dot(lVDis, globalDirection);
            float rDis = Vector3.Dot(rVDis, globalDirection);
            if (lDis == rDis)
                return 0;
            else if (lDis < rDis)
                return 1;
            else
                return -1;
        }
        #endregion
    }

    /// <summary>
    /// Sorts ascending by name using String.Compare, which is culture-sensitive and places a null
    /// name before any other name.
    /// </summary>
    public class CharacterHolderSortByNameClass : IComparer
    {
        #region IComparer Members
        public int Compare(Object left, Object right)
        {
            if (left == null || right == null) return 0;
            CharacterHolder rightCh = (CharacterHolder)left;
            CharacterHolder leftCh = (CharacterHolder)right;
            return String.Compare(rightCh.name, leftCh.name);
        }
        #endregion
    }

    /// <summary>
    /// Sorts ascending by selectedTime, so the holder with the smallest selectedTime comes first.
    /// </summary>
    public class CharacterHolderSortBySelectedTimeClass : IComparer
    {
        #region IComparer Members
        public int Compare(Object left, Object right)
        {
            if (left == null || right == null) return 0;
            CharacterHolder leftCh = (CharacterHolder)left;
            CharacterHolder rightCh = (CharacterHolder)right;
            if (leftCh.selectedTime == rightCh.selectedTime)
                return 0;
            else if (leftCh.selectedTime > rightCh.selectedTime)
                return 1;
            else
                return -1;
        }
        #endregion
    }

    /// <summary>
    /// Depth comparer whose eye, direction and sort direction come from the caller. With
    /// isBackToFront the larger projection sorts first. Otherwise the smaller one does. Example:
    /// lDis 1 and rDis 4 give 1 back-to-front and -1 front-to-back.
    /// </summary>
    public class CharacterHolderSortByPositionClass : IComparer
    {
        private SlimDX.Vector3 vEye, globalDirection;
        private bool isBackToFront;
        public CharacterHolderSortByPositionClass(Vector3 vEye, Vector3 globalDirection, bool isBackToFront)
        {
            this.vEye = vEye;
            this.globalDirection = globalDirection;
            this.isBackToFront = isBackToFront;
        }
        #region IComparer Members
        //compare by order of distance from camera
        public int Compare(Object left, Object right)
        {
            if (left == null || right == null) return 0;
            CharacterHolder leftCh = (CharacterHolder)left;
            CharacterHolder rightCh = (CharacterHolder)right;
            // An image plane drawn in front always sorts first; if both sides are such planes they
            // are ordered by depth like any other pair.
            bool leftFront = leftCh.character != null && leftCh.character.isImagePlane && leftCh.character.renderImagelPlaneInFront;
            bool rightFront = rightCh.character != null && rightCh.character.isImagePlane && rightCh.character.renderImagelPlaneInFront;
            if (leftFront != rightFront)
                return leftFront ? -1 : 1;
            // Uses the holder's Position for instances and non-instances alike, unlike
            // CharacterHolderSortClass.
            Vector3 lVDis = leftCh.Position - vEye;
            Vector3 rVDis = rightCh.Position - vEye;
            float lDis = Vector3.Dot(lVDis, globalDirection);
            float rDis = Vector3.Dot(rVDis, globalDirection);
            if (lDis == rDis)
                return 0;
            else if (this.isBackToFront)
            {
                return (lDis < rDis) ? 1 : -1;
            }
            else
            {
                return (lDis < rDis) ? -1 : 1;
            }
        }
        #endregion
    }

    /// <summary>
    /// A segment stored in its owner's object space, with screen points and inView filled in by
    /// other code and used for hit testing.
    /// </summary>
    public class GuidLine
    {
        public CharacterHolder characterHolder;
        public Vector3 vPtA, vPtB;
        public bool hidden;
        public bool inView;
        public System.Drawing.PointF scrPtA, scrPtB;
        public GuidLine() { }
        public GuidLine(CharacterHolder characterHolder, Vector3 vPtA, Vector3 vPtB)
        {
            this.characterHolder = characterHolder;
            this.vPtA = vPtA;
            this.vPtB = vPtB;
        }
        /// <summary>
        /// Copies the endpoints and the hidden flag onto a new owner. inView and the screen points
        /// keep their defaults until they are computed again.
        /// </summary>
        public GuidLine Clone(CharacterHolder characterHolder)
        {
            return new GuidLine { characterHolder = characterHolder, vPtA = this.vPtA, vPtB = this.vPtB, hidden = this.hidden };
        }
        /// <summary>
        /// Two-step pick. It first tests the cursor against the segment's screen points within the
        /// selection allowance. It then builds a ray from the eye through the cursor's world point,
        /// moves the endpoints to world space, and finds where the ray and the segment pass
        /// closest. interceptPt is A + t(B - A), so t = 0.5 gives the midpoint. On a miss it
        /// returns false and interceptPt stays zero.
        /// </summary>
        public static bool IsUnderCursor(GuidLine gl, float x, float y, out Vector3 interceptPt)
        {
            interceptPt = Vector3.Zero;
            // Lines that are not Visible, or not in view, never count as picked.
            if (gl.Visible && gl.inView)
            {
                System.Drawing.PointF pt = new System.Drawing.PointF(x, y);
                System.Drawing.PointF pt1 = gl.scrPtA;
                System.Drawing.PointF pt2 = gl.scrPtB;
                float t;
                if (My3DUtil.FindMouseOverLinePosition(pt, pt1, pt2, ModelDesigner.mouseSelectionAllowance, true, out t))
                {
                    AbstractGraphicWindow graphicWindow = gl.characterHolder.modelDesigner.graphicWindow;
                    Vector3 vEyePt = graphicWindow.selectedPresentTarget.vEyePt;
                    Vector3 vEyeLookAtPt = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(x, y);
                    float s;
                    // In an orthographic view all view rays are parallel, so the ray starts at the
                    // cursor's world point and runs one unit along the view direction.
                    if (graphicWindow.selectedPresentTarget.orthographicView)
                    {
                        Vector3 normal = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt);
                        vEyePt = vEyeLookAtPt;
                        vEyeLookAtPt = vEyePt + normal;
                    }
                    Vector3 vPtA = Vector3.TransformCoordinate(gl.vPtA, gl.characterHolder.character.ObjectMatrix);
                    Vector3 vPtB = Vector3.TransformCoordinate(gl.vPtB, gl.characterHolder.character.ObjectMatrix);
                    // t from the screen test is overwritten here with the parameter along the
                    // world-space segment.
                    if (My3DUtil.GetCrossLineIntersectPosition(vEyePt, vEyeLookAtPt, vPtA, vPtB, 0.0f, out t, out s))
                    {
                        interceptPt = vPtA + t * (vPtB - vPtA);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The hidden flag is ignored for guide-line objects. The line also needs its owner not
        /// hidden_XXX and the designer's ShowGuidLines turned on.
        /// </summary>
        public bool Visible
        {
            get { return (!hidden || characterHolder.isGuidLineObject) && !characterHolder.hidden_XXX && characterHolder.modelDesigner.ShowGuidLines; }
        }
    }
    /// <summary>
    /// Plain data record tied to a component. The constructor stores only the component, and every
    /// other field keeps its default until set.
    /// </summary>
    public class LatticeVertex
    {
        public LatticeVertex(Component component)
        {
            this.component = component;
        }

        public Component component;
        public int x, y, z;
        public float weight;
        public int color;
        public Vector3 vPos;
        public Vertex vertex;
        public bool hidden;
        public Vector3 scrPt0, scrPt1, scrPt2, scrPt3;
    }
}
