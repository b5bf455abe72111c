using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            #region duplicate

            /// <summary>Selects the objects of the node the menu was opened on, for the commands that work on the selection; false when it has none.</summary>
            private bool SelectMenuNodeObjects()
            {
                if (this.menuNode == null || NodeObjects(this.menuNode).Count == 0)
                {
                    return false;
                }
                this.modelDesigner.MergeCharacterSelection(NodeObjects(this.menuNode), SelectionOperator.replace);
                return true;
            }

            /// <summary>A group node's duplicates (they are the selection now) make a new group beside it.</summary>
            private void GroupDuplicates()
            {
                if (!(this.menuNode.Tag is CharacterHolder))
                {
                    this.btnRefresh_Click(this, EventArgs.Empty);
                    this.NewGroup(this.menuTree, this.menuNode.Parent);
                }
            }

            /// <summary>Duplicate Normally: the node's objects are copied (instances as new instances), as Edit > Duplicate does.</summary>
            protected override void DuplicateNormally()
            {
                if (this.SelectMenuNodeObjects())
                {
                    this.modelDesigner.Duplicate();
                    this.GroupDuplicates();
                }
            }

            /// <summary>Create Instances Only: an instance of each of the node's objects, as Create Instant Instance makes.</summary>
            protected override void DuplicateOutInstancesOnly()
            {
                if (this.SelectMenuNodeObjects())
                {
                    this.modelDesigner.CreateInstantInstance();
                    this.GroupDuplicates();
                }
            }

            /// <summary>Do not Create New Objects: a new group of the same objects.</summary>
            protected override void DuplicateWithoutCreateNewObjects()
            {
                if (this.SelectMenuNodeObjects())
                {
                    this.GroupDuplicates();
                }
            }

            #endregion

            #region render options

            /// <summary>The draw mode of the node's objects (of the sources of instances), as the object list sets it: all false is solid.</summary>
            private void SetDrawMode(bool gray, bool transparent, bool wireFrame)
            {
                if (this.menuNode != null)
                {
                    this.SetDrawModeOf(NodeObjects(this.menuNode), transparent, gray, wireFrame);
                }
            }

            protected override void RenderInSolid()
            {
                this.SetDrawMode(false, false, false);
            }

            protected override void RenderInSolidGray()
            {
                this.SetDrawMode(true, false, false);
            }

            protected override void RenderInTransparent()
            {
                this.SetDrawMode(false, true, false);
            }

            protected override void RenderInWireMesh()
            {
                this.SetDrawMode(false, false, true);
            }

            private void SetNodeEdgeStyle(EdgeStyle style)
            {
                if (this.menuNode != null)
                {
                    this.modelDesigner.SetEdgeStyle(NodeObjects(this.menuNode), style);
                }
            }

            protected override void RenderInNormalEdges()
            {
                this.SetNodeEdgeStyle(EdgeStyle.normal);
            }

            protected override void RenderInSharpEdges()
            {
                this.SetNodeEdgeStyle(EdgeStyle.sharp);
            }

            protected override void RenderInSoftEdges()
            {
                this.SetNodeEdgeStyle(EdgeStyle.smooth);
            }

            protected override void SetCageRenderOption(bool showSubdCage)
            {
                if (this.menuNode != null)
                {
                    ArrayList objects = NodeObjects(this.menuNode);
                    this.modelDesigner.SetSubdCageShown(delegate (CharacterHolder ch) { return objects.Contains(ch); }, showSubdCage);
                }
            }

            /// <summary>Toggle Organic: the node's mesh objects (the sources of instances) switch between organic and hard surface.</summary>
            protected override void toggleOrganicToolStripMenuItem_Click(object sender, EventArgs e)
            {
                if (this.menuNode == null)
                {
                    return;
                }
                ArrayList toggled = new ArrayList();
                foreach (CharacterHolder ch in NodeObjects(this.menuNode))
                {
                    CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
                    if (ct != null && ct.isMeshObject && !toggled.Contains(ct))
                    {
                        ct.isOrganicType = !ct.isOrganicType;
                        ct.modified = true;
                        toggled.Add(ct);
                    }
                }
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion

            #region object node

            /// <summary>Delete > Remove From Group: the object leaves the group the node is in; the object stays.</summary>
            protected override void DeleteFromCharacterNode_RemoveFromGroupOnly()
            {
                if (this.menuNode != null && this.menuNode.Tag is CharacterHolder && this.menuNode.Parent != null)
                {
                    this.menuNode.Remove();
                }
            }

            /// <summary>Delete > Delete Object: the node's object leaves the scene (its nodes go with it).</summary>
            protected override void DeleteFromCharacterNode_DeleteCharacter()
            {
                if (this.menuNode != null && this.menuNode.Tag is CharacterHolder)
                {
                    this.modelDesigner.DeleteCharacters(new ArrayList { this.menuNode.Tag });
                }
            }

            /// <summary>Copy: the node's objects go to the clipboard folder, as File > Clipboard > Copy_Obj writes the selection, for Paste.</summary>
            protected override void copyHierarchyNodeToolStripMenuItem_Click(object sender, EventArgs e)
            {
                if (this.menuNode != null && NodeObjects(this.menuNode).Count > 0)
                {
                    this.modelDesigner.sceneIO.ExportOBJ(NodeObjects(this.menuNode), ClipboardObjFileName);
                }
            }

            /// <summary>Reveal Checked: the hierarchy is expanded down to the checked nodes.</summary>
            protected override void RevealCheckNodes()
            {
                foreach (TreeNode node in this.CheckedNodes())
                {
                    node.EnsureVisible();
                }
            }

            #endregion

            #region guide lines

            /// <summary>
            /// Object Guide Lines > Hide / Unhide: the guide line objects among the node's objects
            /// (on empty space, the scene's) are hidden or shown as objects, as View's Hide Guide
            /// Lines does; the guide lines other objects carry take the hidden flag.
            /// </summary>
            private void SetGuidLinesHidden(bool hidden)
            {
                ArrayList lineObjects = new ArrayList();
                foreach (CharacterHolder ch in this.menuNode != null ? NodeObjects(this.menuNode) : this.modelDesigner.AllCharacters)
                {
                    if (ch.isGuidLineObject)
                    {
                        if (ch.hidden_XXX != hidden) lineObjects.Add(ch);
                    }
                    else
                    {
                        foreach (GuidLine gl in ch.guidLines)
                        {
                            gl.hidden = hidden;
                        }
                    }
                }
                this.modelDesigner.SetCharactersHidden(lineObjects, hidden, hidden ? "Hide guide lines" : "Unhide guide lines");
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            protected override void HideGuidLines()
            {
                this.SetGuidLinesHidden(true);
            }

            protected override void UnhideGuidLines()
            {
                this.SetGuidLinesHidden(false);
            }

            /// <summary>Object Guide Lines > Delete: the guide line objects leave the scene as one undo step; other objects drop their guide lines.</summary>
            protected override void DeleteGuidLines()
            {
                ArrayList lineObjects = new ArrayList();
                foreach (CharacterHolder ch in this.menuNode != null ? NodeObjects(this.menuNode) : this.modelDesigner.AllCharacters)
                {
                    if (ch.isGuidLineObject)
                    {
                        lineObjects.Add(ch);
                    }
                    else if (ch.guidLines.Count > 0)
                    {
                        ch.guidLines.Clear();
                        ch.modified = true;
                    }
                }
                if (lineObjects.Count > 0 && !this.modelDesigner.UIProcessBlocked)
                {
                    this.modelDesigner.OnInfoAddRemoveCharacterHolder("Delete guide lines", null, null, null, null, null, null, null, lineObjects, true, false, false);
                }
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            #endregion
        }
    }
}
