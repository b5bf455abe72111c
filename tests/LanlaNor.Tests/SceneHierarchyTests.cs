/*
 * Drives the Scene Explorer's context menus through the shared DesignerFixture. Each test creates
 * boxes from the main menu, raises a right mouse-down on a node, or on empty space, of the
 * Hierarchy or Object Groups tree, and then clicks a menu item; the order matters because the
 * items act on the node the menu was opened for. The checks then read the designer's character
 * lists and the node and object flags. Both the constructor and Dispose clear the scene, so every
 * test starts from and leaves an empty scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Scene Explorer's Hierarchy and Object Groups menu items that work on the node they were opened on.</summary>
    [Collection("GraphicWindow")]
    public class SceneHierarchyTests : IClassFixture<DesignerFixture>, IDisposable
    {
        readonly DesignerFixture f;

        public SceneHierarchyTests(DesignerFixture f)
        {
            this.f = f;
            Clear();
        }

        public void Dispose() { Clear(); }

        void Clear()
        {
            // Clear Scene runs inside a Modal scope given DialogResult.Yes, the answer its
            // confirmation needs.
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
        }

        CharacterHolder[] Boxes(int n)
        {
            for (int i = 0; i < n; i++) f.Click("mnuCreateBox");
            // This returns every character in the scene, not only the new ones; it equals the n
            // created boxes only because the scene starts empty.
            return f.md.AllCharacters.Cast<CharacterHolder>().ToArray();
        }

        T Explorer<T>(string name) { return DesignerFixture.Field<T>(f.md.sceneExplorerControl, name); }

        /// <summary>Right click on the node (null: on empty space) of the tree, then the menu item.</summary>
        void Menu(string tree, TreeNode node, string item)
        {
            TreeView t = Explorer<TreeView>(tree);
            // With no node, the point sits 2 pixels inside the bottom-left corner of the client
            // area, taken as empty space below the nodes.
            int y = node != null ? node.Bounds.Y + 2 : t.ClientSize.Height - 2;
            ModelingCommandTests.Mouse(t, "OnMouseDown", MouseButtons.Right, node != null ? node.Bounds.X + 2 : 2, y);
            Explorer<ToolStripMenuItem>(item).PerformClick();
        }

        /// <summary>A new group in the Object Groups tree holding the selected objects.</summary>
        TreeNode NewGroup()
        {
            TreeView groups = Explorer<TreeView>("treeViewGroups");
            Menu("treeViewGroups", null, "mnuNewGroup");
            // The group just made is taken to be the last top-level node.
            return groups.Nodes[groups.Nodes.Count - 1];
        }

        [Fact]
        public void DuplicateItemsOnAGroupMakeANewGroupOfCopiesInstancesOrTheSameObjects()
        {
            CharacterHolder[] boxes = Boxes(2);
            f.Click("mnuSelectAll");
            TreeNode group = NewGroup();
            Menu("treeViewGroups", group, "mnuDuplicateNormally");
            // Two boxes plus the two plain copies give 4.
            Assert.Equal(4, f.md.meshSplineCharacters.Count);
            TreeNodeCollection groups = Explorer<TreeView>("treeViewGroups").Nodes;
            // The newest group should hold exactly the two copies, the nodes whose Tag is not an
            // original box.
            Assert.Equal(2, groups[groups.Count - 1].Nodes.Cast<TreeNode>().Count(n => !boxes.Contains(n.Tag)));
            Menu("treeViewGroups", group, "mnuDuplicateOutInstancesOnly");
            Assert.Equal(2, f.md.instanceCharacters.Count);
            Menu("treeViewGroups", group, "mnuDuplicateWithoutCreateNewObject");
            // The 4 mesh objects plus the 2 instances give 6, so this duplicate adds no object,
            // and its new group holds the original boxes in order.
            Assert.Equal(6, f.md.AllCharacters.Count);
            Assert.Equal(boxes, groups[groups.Count - 1].Nodes.Cast<TreeNode>().Select(n => n.Tag));
        }

        [Fact]
        public void RenderOptionsSetTheDrawModeEdgeStyleAndCageOfTheNodesObject()
        {
            CharacterHolder box = Boxes(1)[0];
            Menu("treeViewHierarchy", box.hierarchyNode, "mnuWireMesh");
            Assert.True(box.character.drawInWireFrame);
            Menu("treeViewHierarchy", box.hierarchyNode, "mnuSolidGray");
            Assert.True(box.character.drawInGray && !box.character.drawInWireFrame);
            Menu("treeViewHierarchy", box.hierarchyNode, "mnuRenderInSmoothlEdges");
            Assert.True(box.renderInSoftEdges);
            Menu("treeViewHierarchy", box.hierarchyNode, "showSubdivisionCageToolStripMenuItem");
            Assert.True(box.ShowSubdCage);
        }

        [Fact]
        public void ObjectNodeDeleteRemovesFromTheGroupOrDeletesTheObject()
        {
            CharacterHolder[] boxes = Boxes(2);
            f.Click("mnuSelectAll");
            TreeNode group = NewGroup();
            // Node 1 is the second box; deleting it from a group node removes it from the scene
            // and leaves only boxes[0].
            Menu("treeViewGroups", group.Nodes[1], "deleteObjectToolStripMenuItem");
            Assert.Equal(new[] { boxes[0] }, f.md.AllCharacters.Cast<CharacterHolder>());
            // Removing the last member empties the group, while the box stays in the scene.
            Menu("treeViewGroups", group.Nodes[0], "mnuRemoveObjFromGroup");
            Assert.Empty(group.Nodes);
            Assert.Single(f.md.AllCharacters);
        }

        [Fact]
        public void ObjectGuideLinesHideUnhideAndDelete()
        {
            CharacterHolder box = Boxes(1)[0];
            f.Click("mnuSelectAll");
            // Guide lines are made from the edges selected in edge mode; body mode is restored
            // before the menus are used.
            f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            f.Click("mnuSelectAll");
            f.Click("mnuCreateGuidLines");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Assert.NotEmpty(f.md.guidlineCharacters);
            Menu("treeViewHierarchy", null, "mnuHideGuidLines");
            Assert.All(f.md.guidlineCharacters.Cast<CharacterHolder>(), g => Assert.True(g.hidden_XXX));
            Menu("treeViewHierarchy", null, "mnuUnhideGuidLines");
            Assert.All(f.md.guidlineCharacters.Cast<CharacterHolder>(), g => Assert.False(g.hidden_XXX));
            Menu("treeViewHierarchy", null, "mnuDeleteGuidLines");
            // Deleting the guide lines leaves the box as the only character.
            Assert.Equal(new[] { box }, f.md.AllCharacters.Cast<CharacterHolder>());
        }

        [Fact]
        public void CopyPutsTheNodesObjectOnTheClipboardForPaste()
        {
            CharacterHolder box = Boxes(2)[1];
            Menu("treeViewHierarchy", box.hierarchyNode, "copyHierarchyNodeToolStripMenuItem");
            f.Click("mnuClipboardPaste");
            File.Delete(Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.obj"));
            // The two boxes plus the pasted copy give 3.
            Assert.Equal(3, f.md.AllCharacters.Count);
        }

        [Fact]
        public void RevealCheckedExpandsTheHierarchyDownToTheCheckedNodes()
        {
            CharacterHolder[] boxes = Boxes(2);
            f.Click("mnuSelectAll");
            f.Click("mnuSetHierarchyFromSelection");
            // Set Hierarchy From Selection leaves the current character as the parent, so the
            // other box is its child.
            CharacterHolder parent = f.md.CharacterCurrent, child = boxes.Single(b => b != parent);
            // The parent is collapsed and only the child is checked, so Reveal Checked has to
            // expand the parent to reach it.
            parent.hierarchyNode.Collapse();
            child.hierarchyNode.Checked = true;
            Menu("treeViewHierarchy", null, "revealCheckedToolStripMenuItem");
            Assert.True(parent.hierarchyNode.IsExpanded);
        }

        [Fact]
        public void ToggleOrganicSwitchesTheNodesObject()
        {
            CharacterHolder box = Boxes(1)[0];
            bool organic = box.isOrganicType;
            Menu("treeViewHierarchy", box.hierarchyNode, "toggleOrganicToolStripMenuItem");
            // The check compares only against the starting value, so it holds whichever way the
            // flag starts.
            Assert.NotEqual(organic, box.isOrganicType);
        }

        /// <summary>Undo of a click on an object's Hierarchy node gives back the selection before it, Redo the click's.</summary>
        [Fact]
        public void UndoOfAHierarchyClickGivesBackTheSelectionBefore()
        {
            CharacterHolder box = Boxes(1)[0];
            f.Click("mnuCreateSphere");
            // A left mouse-up inside a node's bounds stands for a click on that node.
            Action<CharacterHolder> click = ch => ModelingCommandTests.Mouse(Explorer<TreeView>("treeViewHierarchy"), "OnMouseUp", MouseButtons.Left, ch.hierarchyNode.Bounds.X + 2, ch.hierarchyNode.Bounds.Y + 2);
            // The sphere is current right after it is created, so this click selects it and
            // records the sphere's name.
            click(f.md.CharacterCurrent);
            string sphere = f.md.CharacterCurrent.name;
            click(box);
            Assert.Equal(new[] { box }, f.md.AllSelectedCharacters.Cast<CharacterHolder>());
            // Undo of the click on the box brings back the sphere selection from the earlier
            // click.
            f.Click("mnuUndo");
            Assert.Equal(new[] { sphere }, f.md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
            f.Click("mnuRedo");
            Assert.Equal(new[] { box }, f.md.AllSelectedCharacters.Cast<CharacterHolder>());
        }
    }
}
